/*
 * Fills the assistance popup: one label pairs the value low with a not-enough-coins caption, and
 * the other shows give.
 */
using UnityEngine;

/*
 *  供与金币玩家救助
 * 
 */
public class UI_GiveAssistance : UI_Popups {

    public UI_GiveAssistance()
    {
    }

    public void Show(int low,int give)
    {
        transform.Find("Root/Label").GetComponent<UILabel>().text = "金币不足 " + low + "\n获得补助";
        transform.Find("Root/LabelNum").GetComponent<UILabel>().text = give.ToString();

    }

}
