/*
 * Two-button message dialog. Each button runs its callback, if one is set, and then closes the
 * dialog. OnDisable clears both callbacks so that none carry into the next use.
 */
using UnityEngine;

public class UI_Warning : UI_Popups
{
    UILabel button_OK;
    UILabel button_Close;
    UILabel mLabel;

    public GameEvent onOK;
    public GameEvent onClose;

    protected override void Awake()
    {
        base.Awake();

        mLabel = transform.Find("Root/Label").GetComponent<UILabel>();

        button_OK = transform.Find("Root/Grid/Ok").GetComponentInChildren<UILabel>();
        button_Close = transform.Find("Root/Grid/Close").GetComponentInChildren<UILabel>();

        UIEventListener.Get(transform.Find("Root/Grid/Ok").gameObject).onClick = (obj) =>
        {
            if (onOK != null)
            {
                onOK();
            }
            Close(null);
        };

        // Close clears both callbacks right after onClose runs. OK leaves the clearing to
        // OnDisable.
        UIEventListener.Get(transform.Find("Root/Grid/Close").gameObject).onClick = (go) =>
        {
            if (onClose != null)
            {
                onClose();
                onClose = null;
                onOK = null;
            }
            else
            {
                onClose = null;
            }
            Close(null);
        };
    }

    void OnDisable()
    {
        onClose = null;
        onOK = null;
    } 

    public void Show(string text,string ok,string close)
    {
        mLabel.text = text;
        button_OK.text = ok;
        button_Close.text = close;

        transform.Find("Root/Grid/Ok").gameObject.SetActive(true);
        transform.Find("Root/Grid/Close").gameObject.SetActive(true);
        // After the buttons are toggled, the grid is laid out again. The two-argument Show hides
        // OK so that Close sits alone.
        transform.Find("Root/Grid").GetComponent<UIGrid>().Reposition();
    }
    public void Show(string text,  string close)
    {
        mLabel.text = text;
        button_Close.text = close;

        transform.Find("Root/Grid/Ok").gameObject.SetActive(false);
        transform.Find("Root/Grid").GetComponent<UIGrid>().Reposition();

    }


}
