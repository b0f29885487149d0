// Stand-in for the Unity engine's Android bridge (AndroidJavaObject, AndroidJavaClass). The Android activity of the
// ad, billing and sign-in SDK is not rebuilt: each call on it is logged as "[Android] name(args)" and answered as a
// device with no ads and no payments would, through SendMessage to the object named AndroidSDK at the start of the
// next frame, as Unity's UnitySendMessage does: Pay -> PayCallBack("") (unpaid), ShowVideoAd ->
// OnVideoAdCallBack("0"), ShowInterstitialAd -> OnInterstitialAdClick("0"), AppQuit (the back key's exit) ->
// AppQuit(""); other calls get no answer.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        internal static readonly List<KeyValuePair<string, string>> answers = new List<KeyValuePair<string, string>>();
        readonly string className;
        readonly List<string> entries = new List<string>();   // what a java.util.HashMap was given with put

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            var shown = new List<string>();
            foreach (object arg in args)
            {
                shown.Add(arg == null ? "null" : arg.ToString());
            }
            Debug.Log("[Android] " + methodName + "(" + string.Join(", ", shown) + ")");
            switch (methodName)
            {
                case "Pay":
                    answers.Add(new KeyValuePair<string, string>("PayCallBack", ""));
                    break;
                case "ShowVideoAd":
                    answers.Add(new KeyValuePair<string, string>("OnVideoAdCallBack", "0"));
                    break;
                case "ShowInterstitialAd":
                    answers.Add(new KeyValuePair<string, string>("OnInterstitialAdClick", "0"));
                    break;
                case "AppQuit":
                    answers.Add(new KeyValuePair<string, string>("AppQuit", ""));
                    break;
            }
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            if (methodName == "put" && args.Length == 2)
            {
                entries.Add(args[0] + "=" + args[1]);
            }
            return default(ReturnType);
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            if (typeof(FieldType) == typeof(AndroidJavaObject))
            {
                return (FieldType)(object)new AndroidJavaObject(className + "." + fieldName);
            }
            return default(FieldType);
        }

        public override string ToString()
        {
            return className == "java.util.HashMap" ? "{" + string.Join(", ", entries) + "}" : className;
        }

        // The answers queued during the last frame go to the AndroidSDK object.
        internal static void DeliverAnswers()
        {
            KeyValuePair<string, string>[] queued = answers.ToArray();
            answers.Clear();
            foreach (KeyValuePair<string, string> answer in queued)
            {
                GameObject sdk = GameObject.Find("AndroidSDK");
                if (sdk != null)
                {
                    sdk.SendMessage(answer.Key, answer.Value);
                }
            }
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
