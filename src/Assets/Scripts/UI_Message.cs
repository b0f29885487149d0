/*
 * Shows a fading floating message through one shared UI_Message. Start assigns it from the first
 * object to start, or ShowFlowMessage opens one through UIMgr if none exists yet. Each message
 * hides the direction arrows, sets the label text and replays its alpha tween from the beginning.
 * The directional overload also lights one arrow and stores a callback that runs when the tween
 * finishes.
 */
using UnityEngine;

public class UI_Message : MonoBehaviour
{
    private static UI_Message instance;

    [HideInInspector]
    public enum Direction
    {
        Up,
        Down,
        Left,
        Right
    }

    /// <summary>
    /// Run once by OnTweenFinish and then cleared; OnDisable also clears it.
    /// </summary>
    private GameEvent onFinish;

    /**
	* (1)全局实例定义如下
	*/
    public static UI_Message Instance
    {
        get
        {
            return UI_Message.instance;
        }
    }

    public static void ShowFlowMessage(string msg)
    {
        Debug.Log(Instance + "ShowFlowMessage" + msg);

        // Opening the UI here gives CloseAllDir and the lines below an instance to work on. When
        // Start later runs on that object, it finds Instance set and skips assigning it.
        if (Instance == null)
        {
            instance = UIMgr.Instance().OpenUi("UI_Message").GetComponent<UI_Message>();
        }
        CloseAllDir();
        Instance.transform.Find("FlowMessages/Label").gameObject.SetActive(true);
        Instance.transform.Find("FlowMessages/Label").GetComponent<UILabel>().text = msg;
        Instance.transform.Find("FlowMessages/Label").GetComponent<TweenAlpha>().ResetToBeginning();
        Instance.transform.Find("FlowMessages/Label").GetComponent<TweenAlpha>().PlayForward();
    }

    public static void ShowFlowMessage(string msg, Direction direction, GameEvent ge)
    {
        ShowFlowMessage(msg);
        switch (direction)
        {
            case Direction.Up:
                Instance.transform.Find("FlowMessages/Label/Container/Up").gameObject.SetActive(true);
                break;
            case Direction.Down:
                Instance.transform.Find("FlowMessages/Label/Container/Down").gameObject.SetActive(true);
                break;
            case Direction.Left:
                Instance.transform.Find("FlowMessages/Label/Container/Left").gameObject.SetActive(true);
                break;
            case Direction.Right:
                Instance.transform.Find("FlowMessages/Label/Container/Right").gameObject.SetActive(true);
                break;

        }
        // Replaces any callback still pending from an earlier directional message; the plain
        // overload leaves a pending one in place.
        Instance.onFinish = ge;
    }

    public static void CloseAllDir()
    {
        var container = Instance.transform.Find("FlowMessages/Label/Container");
        for (int i = 0; i < container.childCount; i++)
        {
            container.GetChild(i).gameObject.SetActive(false);
        }
    }

    // Use this for initialization
    void Start()
    {
        if (Instance == null)
        {
            instance = this;
            Instance.transform.Find("FlowMessages/Label").GetComponent<TweenAlpha>().ResetToBeginning();
        }
        // Added on every instance, including one that did not become Instance.
        transform.Find("FlowMessages/Label").GetComponent<TweenAlpha>().onFinished.Add(new EventDelegate(OnTweenFinish));
    }

    void OnTweenFinish()
    {
        Debug.Log("OnTweenFinish");
        if (onFinish != null)
        {
            onFinish();
            onFinish = null;
        }
    }

    void OnDisable()
    {
        onFinish = null;
    }

    // Update is called once per frame
    void Update()
    {

    }

}
