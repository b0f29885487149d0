// Stand-in for the Unity engine's Input: the keys and the pointer press the host gives for one frame
// (EngineHost.PressKey / PointerDown) are seen during that frame only.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        internal static HashSet<KeyCode> nextKeys = new HashSet<KeyCode>();
        internal static bool nextMouseDown;
        internal static GameObject nextUnder;
        static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static bool mouseDown;
        internal static GameObject under;   // the object under the pointer this frame (Physics.Raycast)

        public static bool GetKeyDown(KeyCode key)
        {
            return keys.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return keys.Contains(key);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && mouseDown;
        }

        // The middle of the screen: the object under the pointer is given by the host, not found from this.
        public static Vector3 mousePosition
        {
            get { return new Vector3(Screen.width / 2f, Screen.height / 2f, 0f); }
        }

        internal static void BeginFrame()
        {
            keys = nextKeys;
            nextKeys = new HashSet<KeyCode>();
            mouseDown = nextMouseDown;
            under = nextUnder;
            nextMouseDown = false;
            nextUnder = null;
        }

        internal static void EndFrame()
        {
            keys.Clear();
            mouseDown = false;
            under = null;
        }

        internal static void Clear()
        {
            BeginFrame();
            EndFrame();
        }
    }
}
