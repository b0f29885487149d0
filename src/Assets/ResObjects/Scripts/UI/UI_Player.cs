/*
 * Drives one player's seat on the game table. NewRound finds the seat's child objects and hides
 * all effects, win/lose marks and point-change labels; the other methods then show them as play
 * goes on. Every field except flashIcon is set only in NewRound, so NewRound must run before the
 * other methods. Point changes appear as a + or - label whose tweens replay on each change, and
 * Flash toggles a blinking alpha tween on the info panel.
 */
using UnityEngine;

public class UI_Player : MonoBehaviour
{
    private GameObject effect_Hu;
    private GameObject effect_Gang;
    private GameObject effect_Chi;
    private GameObject effect_Peng;
    private GameObject declarer;
    private UISprite blank;
    private GameObject win;
    private GameObject lose;
    private UILabel winPointLabel;
    private UILabel mLabelAdd;
    private UILabel mLabelCost;
    private UISprite mIcon;
    private TweenAlpha flashIcon;
    /// <summary>
    /// Last value passed to SetWinPoint.
    /// </summary>
    private long winPoint;
    // Use this for initialization
    void Start()
    {
        // Stops any blink the prefab starts with. Flash finds its tween on first use, so this
        // works before NewRound has run.
        Flash(false);
    }
    public void NewRound()
    {
        this.effect_Hu = this.transform.Find("Effect/NGUI_Hu").gameObject;
        this.effect_Gang = this.transform.Find("Effect/NGUI_Gang").gameObject;
        this.effect_Chi = this.transform.Find("Effect/NGUI_Chi").gameObject;
        this.effect_Peng = this.transform.Find("Effect/NGUI_Peng").gameObject;
        this.declarer = this.transform.Find("Icons/Declarer").gameObject;
        this.blank = this.transform.Find("Icons/Blank/Move").GetComponent<UISprite>();
        this.winPointLabel = this.transform.Find("Icons/Info/LabelPoint").GetComponent<UILabel>();
        this.mLabelAdd = this.transform.Find("PointChange/LabelAdd").GetComponent<UILabel>();
        this.mLabelCost = this.transform.Find("PointChange/LabelCost").GetComponent<UILabel>();

        this.lose = this.transform.Find("Lose").gameObject;
        this.win = this.transform.Find("Win").gameObject;
        this.mIcon = this.transform.Find("Icons/Info/Icon").GetComponent<UISprite>();

        effect_Hu.SetActive(false);
        effect_Gang.SetActive(false);
        effect_Chi.SetActive(false);
        effect_Peng.SetActive(false);
        declarer.SetActive(false);
        lose.SetActive(false);
        win.SetActive(false);
        blank.gameObject.SetActive(false);

        winPointLabel.text = string.Empty;
        Flash(false);

        // Disabling and rewinding these tweens keeps the last round's point popup from showing or
        // playing on.
        foreach (var item in transform.Find("PointChange").gameObject.GetComponents<UITweener>())
        {
            item.enabled = false;
            item.ResetToBeginning();
        }
    }
    internal void Win()
    {
        win.SetActive(true);
    }

    /// <summary>
    /// 设置杠牌的样式
    /// </summary>
    /// <param name="type"></param>
    public void SetBlank(TileType type)
    {
        // Tile types other than these three keep the previous sprite name while the marker is
        // still shown.
        blank.gameObject.SetActive(true);
        switch (type)
        {
            case TileType.Wan:
                blank.spriteName = "InGame_wan";
                break;
            case TileType.Tong:
                blank.spriteName = "InGame_tong";
                break;
            case TileType.Tiao:
                blank.spriteName = "InGame_tiao";
                break;
        }
        foreach (var item in blank.GetComponents<UITweener>())
        {
            item.PlayForward();
        }
    }

    /// <summary>
    /// 设置玩家的分数
    /// </summary>
    /// <param name="point"></param>
    public void SetWinPoint(long point)
    {
        this.winPoint = point;
        winPointLabel.text = point.ToString();

    }

    internal void Flash(bool on)
    {
        if (flashIcon == null)
        {
            flashIcon = transform.Find("Icons/Info").GetComponent<TweenAlpha>();
        }
        if (on)
        {
            flashIcon.enabled = true;
        }
        else
        {
            // Turning the tween off can leave the panel half faded, so its alpha is forced back to
            // fully opaque.
            flashIcon.enabled = false;
            transform.Find("Icons/Info").GetComponent<UIWidget>().alpha = 1;
        }

    }
    public void SetIcon(int index)
    {
        // An index at or past the end of the icon list falls back to the first icon.
        if (index >= GameDefine.PlAYER_ICON.Length)
        {
            index = 0;
        }
        mIcon.spriteName = GameDefine.PlAYER_ICON[index];
    }
    /// <summary>
    /// 玩家加减分
    /// </summary>
    /// <param name="point"></param>
    public void ChangeWinPoint(long point)
    {
        // Only positive values use the add label with a + sign. Zero and negatives go to the cost
        // label as printed, so -300 shows as "-300" and 0 as "0".
        if (point > 0)
        {
            mLabelAdd.text = "+" + point.ToString();
            mLabelAdd.gameObject.SetActive(true);
            mLabelCost.gameObject.SetActive(false);
        }
        else
        {
            mLabelCost.text = point.ToString();
            mLabelAdd.gameObject.SetActive(false);
            mLabelCost.gameObject.SetActive(true);
        }
        // Rewinding before playing makes the popup animate on every change, even two changes in
        // quick succession.
        foreach (var item in transform.Find("PointChange").gameObject.GetComponents<UITweener>())
        {
            item.ResetToBeginning();
            item.PlayForward();
        }

    }
    /// <summary>
    /// 玩家输了
    /// </summary>
    public void Lose()
    {
        lose.SetActive(true);
    }
    /// <summary>
    /// 特效
    /// </summary>
    public void EffectHu()
    {
        effect_Hu.SetActive(true);
        // The device vibrates only when the shake setting is on.
        if(GameSetting.Instance.Shake)
        {
            Handheld.Vibrate();
        }
    }
    public void EffectGang()
    {
        effect_Gang.SetActive(true);
    }
    public void EffectChi()
    {
        effect_Chi.SetActive(true);
    }
    public void EffectPeng()
    {
        effect_Peng.SetActive(true);
    }
}
