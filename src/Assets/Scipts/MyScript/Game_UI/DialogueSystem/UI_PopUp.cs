/*
 * Shows a pop-up message with a confirm button; each enable replays the pop-up's scale tween, and
 * confirming either invokes back or hides this object.
 */
using UnityEngine;

public class UI_PopUp : MonoBehaviour
{
    private GameObject btn_Ensure;
    private GameObject popUp;

    public GameEvent back;


    void OnEnable()
    {
        popUp = transform.Find("PopUp").gameObject;

        btn_Ensure = transform.Find("PopUp/Btn_Ensure").gameObject;
        // Resetting first makes every re-enable replay the scale-in from its start.
        popUp.GetComponent<TweenScale>().ResetToBeginning();
        popUp.GetComponent<TweenScale>().PlayForward();
    }

    // Start is called before the first frame update
    void Start()
    {
        // Start runs after the first OnEnable has set popUp, and binds the handler only once.
        UIEventListener.Get(popUp.transform.Find("Btn_Ensure").gameObject).onClick = OnClose;
    }

    public void ShowLabel(string str)
    {
        transform.Find("PopUp/Label").GetComponent<UILabel>().text = str;
    }

    void OnClose(GameObject go)
    {
        // When back is set, this object is not hidden here.
        if (back != null)
            back();
        else
            gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
