/*
 * Shows a reward popup. ShowItems fills or clones the next item row and starts the displayed money
 * at GameSave.WinPoint minus the awarded amount. Once the money panel's position tween finishes,
 * Update eases the number toward the saved total. Callers run Clean first so rows restart at the
 * first child. The button calls onClose and deactivates the object, and OnDisable stops the
 * counter.
 */
using UnityEngine;

public class UI_GongXiHuoDe : MonoBehaviour
{
    public Transform btn;
    private int index;

    public TweenScale headInfo;
    public TweenScale goldInfo;
    public TweenScale btn_GXHD;

    public UILabel showMoney;
    private bool isUpdateMoney;
    private int increaseMoney;
    private float displayedMoney;
    private long gameWinPoint;

    public System.Action onClose;

    private void OnEnable()
    {
        headInfo.ResetToBeginning();
        headInfo.PlayForward();

        goldInfo.ResetToBeginning();
        goldInfo.PlayForward();

        btn_GXHD.ResetToBeginning();
        btn_GXHD.PlayForward();
    }

    private void OnDisable()
    {
        isUpdateMoney = false;
    }

    private void Start()
    {
        UIEventListener.Get(btn.gameObject).onClick = OnGXHD;
    }

    public void ShowItems(string name, string text, string icon)
    {
        Transform items = base.transform.Find("GongXi/Items");
        Transform item;
        if (index < items.childCount)
        {
            item = items.GetChild(index);
        }
        else
        {
            item = GameObject.Instantiate<Transform>(items.GetChild(0), items);
        }
        item.Find("Label").GetComponentInChildren<UILabel>().text = text;
        item.gameObject.SetActive(true);

        index++;

        items.GetComponent<UIGrid>().Reposition();
        gameWinPoint = GameSave.WinPoint;
        // text must parse as an int. Callers pass digit strings such as "20000", and a non-numeric
        // or out-of-range value makes int.Parse throw.
        increaseMoney = int.Parse(text);
        displayedMoney = GameSave.WinPoint - increaseMoney;

        showMoney.text = displayedMoney.ToString();
        showMoney.transform.parent.GetComponent<TweenPosition>().ResetToBeginning();
        showMoney.transform.parent.GetComponent<TweenPosition>().PlayForward();
        showMoney.transform.parent.GetComponent<TweenPosition>().SetOnFinished(delegate
        {
            isUpdateMoney = true;
        });
    }

    public void ShowItems(string name, string text, string icon, string title)
    {
        ShowItems(name, text, icon);
    }

    public void Clean()
    {
        index = 0;
        Transform items = base.transform.Find("GongXi/Items");
        for (int i = 0; i < items.childCount; i++)
        {
            items.GetChild(i).gameObject.SetActive(false);
        }
    }

    private void OnGXHD(GameObject go)
    {
        if (onClose != null)
        {
            onClose();
        }
        gameObject.SetActive(false);
    }

    private void Update()
    {
        if (isUpdateMoney)
        {
            // Each frame moves a fraction of the remaining gap, so the value approaches WinPoint
            // without exactly reaching it. Ceiling makes the label show the target once the value
            // is within 1 below it.
            displayedMoney = Mathf.Lerp(displayedMoney, gameWinPoint, 5 * Time.deltaTime);
            showMoney.text = System.Math.Ceiling(displayedMoney).ToString();
        }
    }
}
