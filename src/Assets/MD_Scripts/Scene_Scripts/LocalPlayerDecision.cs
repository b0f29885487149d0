/*
 * Turns the local player's input into game decisions. Prompt methods show the Hu, Peng, Gang or
 * Cancel buttons, the suit chooser or the three-tile chooser. Each button callback reports the
 * choice through the decision interface it was given, then resets the buttons with InitPlayTile. A
 * discard request sets chooseDiscard and tempSetDecision and fills ting; Update then reads clicks
 * each frame through TileHandle, or TileMultiHandle in three-tile mode, and redraws markers over
 * the tiles in ting. Init(PlayerInfo, GameInfo) must run before any ready-hand or winning-tile
 * hint, because those read gameinfo.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public partial class LocalPlayerDecision : MonoBehaviour, IGamePlayerDecision, IGetPlayerChooseTiles
{
    public GameObject listenToTingPai;
    /// <summary>
    /// Toggled by the lightbulb button; ShowTingPai draws nothing while it is false, and both
    /// opening and closing the button reset it to false.
    /// </summary>
    private bool isShowPrompt = false;//听牌提示是否显示

    /// <summary>
    /// The first instance to wake becomes the shared instance; later instances leave it unchanged.
    /// </summary>
    public static LocalPlayerDecision main;
    /// <summary>
    /// Scene camera used both to raycast tile clicks and to place the ready-hand markers; it needs
    /// LocalPlayerView.main to be set.
    /// </summary>
    private Camera SceneCamera
    {
        get
        {
            return LocalPlayerView.main.Camera;
        }
    }
    private PlayerInfo playerInfo;
    private GameInfo gameinfo;

    public Transform ChooseBlank;
    public Transform PlayTile;
    public Transform ButtonChi;
    public Transform ButtonPeng;
    public Transform ButtonHu;
    public Transform ButtonGang;
    public Transform ButtonCancel;
    public Transform ButtonTing;
    /// <summary>
    /// Confirm button for the three-tile choice, found by name in Awake and shown only while
    /// multi-select mode runs.
    /// </summary>
    private GameObject btn_ChooseTiles;              //3换三 多选状态

    /// <summary>
    /// Switches Update from single-tile picking to the three-tile multi-select.
    /// </summary>
    private bool Is_MultiselectTiles = false;

    private UI_ShowTing showTing;
    /// <summary>
    /// Found lazily and including inactive children, so the panel can start hidden; the two
    /// properties below work the same way.
    /// </summary>
    private UI_ShowTing ShowTing
    {
        get
        {
            if (showTing == null)
            {
                showTing = GetComponentInChildren<UI_ShowTing>(true);
            }
            return showTing;
        }
    }

    private UI_ShowTingTile showTingTile;
    public UI_ShowTingTile ShowTingTile
    {
        get
        {
            if (showTingTile == null)
            {
                showTingTile = GetComponentInChildren<UI_ShowTingTile>(true);
            }
            return showTingTile;
        }
    }

    private UI_ShowChoose showChoose;
    public UI_ShowChoose ShowChoose
    {
        get
        {
            if (showChoose == null)
            {
                showChoose = GetComponentInChildren<UI_ShowChoose>(true);
            }
            return showChoose;
        }
    }

    /// <summary>
    /// True while a discard has been requested and not yet made; it enables discarding in
    /// TileHandle, the markers in ShowTingHint and the winning-tile panel in HighlightTile.
    /// </summary>
    [SerializeField]
    private bool chooseDiscard;
    /// <summary>
    /// Tiles raised in three-tile mode, oldest first; TileMultiHandle keeps at most three, all of
    /// one type.
    /// </summary>
    private List<Tile> selectTiles = new List<Tile>();
    /// <summary>
    /// Decision target for the pending discard; it is cleared after the discard so a later click
    /// cannot submit a second one.
    /// </summary>
    private IGameSetDecision tempSetDecision;
    /// <summary>
    /// Tile currently highlighted by a click; a second click on it discards it during a discard
    /// turn.
    /// </summary>
    private Tile chooseTile;

    private void Awake()
    {
        if (main == null)
        {
            main = this;
        }

        // These children must exist under PlayTile with exactly these names, because InitPlayTile
        // dereferences each one.
        ButtonChi = PlayTile.Find("Btn_chi");
        ButtonPeng = PlayTile.Find("Btn_peng");
        ButtonHu = PlayTile.Find("Btn_hu");
        ButtonGang = PlayTile.Find("Btn_gang");
        ButtonTing = PlayTile.Find("Btn_ting");
        ButtonCancel = PlayTile.Find("Btn_cancl");

        btn_ChooseTiles = this.gameObject.transform.Find("Btn_ChooseTiles").gameObject;

        // Binds the lightbulb toggle and starts it hidden; InitPlayTile then hides and unbinds
        // every action button.
        UIEventListener.Get(listenToTingPai).onClick = OnListenToTingPai;
        listenToTingPai.SetActive(false);
        InitPlayTile();
    }

    /// <summary>
    /// Hides the action panel, each button and the gang chooser, and nulls every button handler.
    /// The cancel handlers are added with +=, so this reset is what stops an old prompt's handler
    /// from firing on the next cancel.
    /// </summary>
    private void InitPlayTile()
    {
        PlayTile.gameObject.SetActive(false);
        ButtonChi.gameObject.SetActive(false);
        ButtonPeng.gameObject.SetActive(false);
        ButtonHu.gameObject.SetActive(false);
        ButtonGang.gameObject.SetActive(false);
        ButtonTing.gameObject.SetActive(false);
        ButtonCancel.gameObject.SetActive(false);
        ShowChoose.gameObject.SetActive(false);

        btn_ChooseTiles.SetActive(false);

        UIEventListener.Get(ButtonChi.gameObject).onClick = null;
        UIEventListener.Get(ButtonTing.gameObject).onClick = null;
        UIEventListener.Get(ButtonPeng.gameObject).onClick = null;
        UIEventListener.Get(ButtonGang.gameObject).onClick = null;
        UIEventListener.Get(ButtonHu.gameObject).onClick = null;
        UIEventListener.Get(ButtonCancel.gameObject).onClick = null;
    }

    void OnEnable()
    {
        CloseListionToTingPai();

    }
    /// <summary>
    /// 点击监听听牌提示
    /// </summary>
    /// <param name="go"></param>
    private void OnListenToTingPai(GameObject go)
    {
        // Each click flips the state: odd clicks show the winning tiles for the current hand, even
        // clicks clear them.
        isShowPrompt = !isShowPrompt;
        if (isShowPrompt)
        {
            ShowTingPai();
            Debug.Log("现在可以显示听牌提示");
        }
        else
        {
            ShowTingTile.Clear();
            Debug.Log("现在关闭听牌提示");
        }
    }
    /// <summary>
    /// Runs every frame: one of the two click handlers, then the ready-hand markers, which are
    /// rebuilt each frame while a discard is pending.
    /// </summary>
    private void Update()
    {
        if (Is_MultiselectTiles)
        {
            TileMultiHandle();
        }
        else
        {
            TileHandle();
        }

        ShowTingHint();
    }

    /// <summary>
    /// Sets only the player; the ready-hand and winning-tile hints also need gameinfo from the
    /// two-argument overload.
    /// </summary>
    public void Init(PlayerInfo info)
    {
        playerInfo = info;
    }

    /// <summary>
    /// Shows the suit chooser. One shared handler maps the clicked button's name to a TileType,
    /// falling back to Tong for any other name, hides the panel and reports the choice.
    /// </summary>
    public void GetPlayerBlankType(IGameSetDecisionBlankType setDecision)
    {
        ChooseBlank.gameObject.SetActive(true);

        UIEventListener.VoidDelegate voidDelegate = (obj) =>
        {
            ChooseBlank.gameObject.SetActive(false);
            TileType tileType = TileType.Tong;
            switch (obj.name)
            {
                case "Btn_wan":
                    tileType = TileType.Wan;
                    break;
                case "Btn_tong":
                    tileType = TileType.Tong;
                    break;
                case "Btn_tiao":
                    tileType = TileType.Tiao;
                    break;
            }
            setDecision.SetPlayerBlankType(playerInfo.id, tileType);
        };

        UIEventListener.Get(ChooseBlank.Find("Btn_wan").gameObject).onClick = voidDelegate;
        UIEventListener.Get(ChooseBlank.Find("Btn_tong").gameObject).onClick = voidDelegate;
        UIEventListener.Get(ChooseBlank.Find("Btn_tiao").gameObject).onClick = voidDelegate;
    }

    /// <summary>
    /// Offers a win on another player's tile by showing Hu and Cancel plus the lightbulb button.
    /// </summary>
    public void GetPlayerHu(int tileID, IGameSetDecision setDecision)
    {
        //显示听牌提示开启按钮
        OpenListionToTingPai();
        Debug.Log("显示胡牌界面 点炮");
        PlayTile.gameObject.SetActive(true);
        ButtonHu.gameObject.SetActive(true);
        ButtonCancel.gameObject.SetActive(true);
        PlayTile.GetComponent<UIGrid>().Reposition();
        

        UIEventListener.Get(ButtonHu.gameObject).onClick = (obj) =>
        {
            setDecision.SetPlayerHu(playerInfo.id, true);
            chooseDiscard = false;
            InitPlayTile();
        };

        // Added with += so that, when several prompts are shown before one click, Cancel declines
        // each of them; InitPlayTile then drops all handlers.
        UIEventListener.Get(ButtonCancel.gameObject).onClick += (obj) =>
        {
            setDecision.SetPlayerHu(playerInfo.id, false);
            InitPlayTile();
        };
    }

    public void GetPlayerPeng(int tileID, IGameSetDecision setDecision)
    {
        Debug.Log("显示碰牌界面");
        PlayTile.gameObject.SetActive(true);
        ButtonPeng.gameObject.SetActive(true);
        ButtonCancel.gameObject.SetActive(true);
        PlayTile.GetComponent<UIGrid>().Reposition();

        UIEventListener.Get(ButtonPeng.gameObject).onClick = (obj) =>
        {
            setDecision.SetPlayerPeng(playerInfo.id, true);
            chooseDiscard = false;
            InitPlayTile();

            // Builds a suit order with the blank type last. Example: if AllTileType returns Wan,
            // Tong, Tiao and the blank type is Wan, the order is Tong, Tiao, Wan, so any held Wan
            // tile sorts to the end and is the one preselected.
            List<TileType> list = new List<TileType>(TileTool.AllTileType());
            list.Remove(playerInfo.blankTileType);
            list.Add(playerInfo.blankTileType);

            List<Tile> tiles = TileTool.Sort(new Dictionary<TileType, List<int>>(), TileTool.GetTiles(playerInfo.tilesHand.ToArray()), list);
            int count = tiles.Count;
            if (count > 0)
            {
                // Preselecting the last sorted tile sets chooseTile, so once a discard is
                // requested a single click on this tile in TileHandle discards it.
                chooseTile = tiles[count - 1];
                // chooseDiscard was just set to false, so no winning-tile panel opens for this
                // highlight.
                HighlightTile(chooseTile, true);
            }
        };

        UIEventListener.Get(ButtonCancel.gameObject).onClick += (obj) =>
        {
            setDecision.SetPlayerPeng(playerInfo.id, false);
            InitPlayTile();
        };
    }

    /// <summary>
    /// Self-drawn win prompt; it uses the same buttons and callbacks as the other Hu overload.
    /// </summary>
    public void GetPlayerHu(IGameSetDecision setDecision)
    {
        OpenListionToTingPai();
        Debug.Log("显示胡牌界面 自摸");
        PlayTile.gameObject.SetActive(true);
        ButtonHu.gameObject.SetActive(true);
        ButtonCancel.gameObject.SetActive(true);
        PlayTile.GetComponent<UIGrid>().Reposition();

        UIEventListener.Get(ButtonHu.gameObject).onClick = (obj) =>
        {
            setDecision.SetPlayerHu(playerInfo.id, true);
            chooseDiscard = false;
            InitPlayTile();
        };

        UIEventListener.Get(ButtonCancel.gameObject).onClick += (obj) =>
        {
            setDecision.SetPlayerHu(playerInfo.id, false);
            InitPlayTile();
        };
    }
    /// <summary>
    /// Maps each hand tile ID whose discard leaves a ready hand to the tile IDs that would then
    /// win; GetPlayerDiscard fills it and a discard clears it.
    /// </summary>
    public Dictionary<int, List<int>> ting = new Dictionary<int, List<int>>();

    /// <summary>
    /// Starts a discard turn. It stores the decision target, computes ting from the current hand
    /// and sets chooseDiscard, after which Update handles the pick and shows markers. The lightbulb
    /// is hidden and UIGame's isCanOpenbulbRoot is cleared for the turn.
    /// </summary>
    public void GetPlayerDiscard(IGameSetDecision setDecision)
    {
        tempSetDecision = setDecision;

        ting = GetTingList(playerInfo.tilesHand.ToArray());

        Debug.Log("GetPlayerDiscard关闭灯泡");
        CloseListionToTingPai();
        
        chooseDiscard = true;
        transform.Find("TingTile").gameObject.SetActive(false);
        transform.GetComponent<UIGame>().isCanOpenbulbRoot = false;
    }

    /// <summary>
    /// Tries discarding each tile in turn: it removes one copy from a copy of the hand and asks the
    /// rule for winning tiles, recording the tile when the answer is non-empty. A second blank-type
    /// tile empties the result and stops the loop, so a hand holding two or more blank-type tiles
    /// gets no entries.
    /// </summary>
    public Dictionary<int, List<int>> GetTingList(int[] tiles)
    {
        Dictionary<int, List<int>> tilesting = new Dictionary<int, List<int>>();

        List<int> tilesArr = new List<int>(tiles);
        int blankCount = 0;
        for (int i = 0; i < tilesArr.Count; i++)
        {
            //判断需要剔除的牌是否清掉
            bool isBlank = TileTool.GetTileType(tilesArr[i]) == playerInfo.blankTileType;

            List<int> tempTiles = new List<int>();
            tempTiles.AddRange(tilesArr);
            // Remove takes out only the first matching ID, so exactly one tile is discarded per
            // trial.
            tempTiles.Remove(tilesArr[i]);


            List<int> ting = gameinfo.rule.GetHuList(tempTiles.ToArray());
            if (ting != null && ting.Count > 0)
            {
                // The first blank-type tile whose discard leaves a ready hand replaces all earlier
                // entries. Example: with that tile at index 5, entries from indices 0 to 4 are
                // dropped, while later tiles can still be added.
                if (isBlank && blankCount < 1)
                {
                    tilesting.Clear();
                    tilesting.Add(tilesArr[i], ting);
                }

                // Guards against adding the same ID twice, including right after the blank case
                // above.
                if (!tilesting.ContainsKey(tilesArr[i]))
                {
                    tilesting.Add(tilesArr[i], ting);
                }
            }

            // Counted after the check above, so only the first blank-type tile can reset the map.
            if (isBlank)
            {
                blankCount++;
                if (blankCount > 1)
                {
                    tilesting.Clear();
                    break;
                }
            }
        }
        return tilesting;
    }

    /// <summary>
    /// Each frame during a discard, clears and redraws one marker per tile in ting. A marker sits
    /// at the tile's x and z and at the height of the tile's parent, lifted along the camera's up
    /// axis so it appears above the tile on screen.
    /// </summary>
    void ShowTingHint()
    {
        if (chooseDiscard)
        {
            ShowTing.Clear();
            if (ting.Count > 0)
            {
                foreach (var item in ting.Keys)
                {
                    Tile tile = TileTool.GetTile(item);
                    Vector3 position = new Vector3(tile.transform.position.x, tile.transform.parent.position.y, tile.transform.position.z) +
                        SceneCamera.transform.up * 0.07f;
                    //显示听牌提示   根据摄像机的旋转确定弹出位置
                    ShowTing.Show(SceneCamera, position);
                }
            }
        }
        else if (!chooseDiscard)
        {
            ShowTing.Clear();
        }
    }

    /// <summary>
    /// Must run before GetTingList, ShowTingPai, TingTileAndRewardHint or LayTile, which all read
    /// gameinfo.
    /// </summary>
    public void Init(PlayerInfo info, GameInfo gameinfo)
    {
        playerInfo = info;
        this.gameinfo = gameinfo;
    }

    /// <summary>
    /// 开始进行听牌提示
    /// </summary>
    public void OpenListionToTingPai()
    {
        // Reset so that the first lightbulb click shows the hints rather than hiding them.
        isShowPrompt = false;
        listenToTingPai.SetActive(true);
    }
    /// <summary>
    /// Hides the lightbulb and clears its panel; it runs on enable and at the start of each discard
    /// turn.
    /// </summary>
    public void CloseListionToTingPai()
    {
        isShowPrompt = false;
        listenToTingPai.SetActive(false);
        ShowTingTile.Clear();//关闭灯泡后清除显示出来的听牌提示
    }

    /// <summary>
    /// Single-tile picking. During a discard, a click on the highlighted tile discards it, as does
    /// any click when GameSetting.ClickOnplay is on. Other clicks move the highlight, and a click
    /// on no tile clears it.
    /// </summary>
    private void TileHandle()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Tile tile = GetTileSelect();
            if (tile != null)
            {
                if (chooseDiscard && tempSetDecision != null)
                {
                    if (GameSetting.Instance.ClickOnplay || chooseTile == tile)
                    {
                        chooseDiscard = false;
                        HighlightTile(tile, false);
                        if (chooseTile != null)
                        {
                            HighlightTile(chooseTile, false);
                            chooseTile = null;
                        }
                        // Checked before ting is cleared: if the discarded tile was in ting the
                        // hand is now ready, so the lightbulb button is offered.
                        if (ting != null && ting.Count > 0 && ting.ContainsKey(tile.ID))
                        {
                            OpenListionToTingPai();
                        }
                        ting.Clear();
                        ShowTing.Clear();
                        ShowTingTile.Clear();
                        InitPlayTile();
                        tempSetDecision.SetPlayerDiscard(playerInfo.id, tile.ID);
                        tempSetDecision = null;
                    }
                    else
                    {
                        if (chooseTile != null)
                        {
                            HighlightTile(chooseTile, false);
                        }
                        HighlightTile(tile, true);
                        chooseTile = tile;
                    }
                }
                else
                {
                    if (chooseTile != null)
                    {
                        HighlightTile(chooseTile, false);
                    }
                    HighlightTile(tile, true);
                    chooseTile = tile;
                }
            }
            else
            {
                if (chooseTile != null)
                {
                    HighlightTile(chooseTile, false);
                    chooseTile = null;
                }
            }
        }
    }

    /// <summary>
    /// Three-tile multi-select. Clicking a selected tile lowers and removes it. Clicking a tile of
    /// a different type from the first selected one drops the whole selection first, and a fourth
    /// tile drops the oldest. Example: with Wan tiles A, B and C selected, clicking Wan D leaves B,
    /// C, D; clicking Tong E then leaves only E.
    /// </summary>
    private void TileMultiHandle()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Tile tile = GetTileSelect();
            if (tile != null)
            {

                // Raised up front; the loop below lowers it again if it was already selected.
                TileMoveUp(tile, true);

                bool isRemove = false;
                foreach (var item in selectTiles)
                {
                    if (item == tile)
                    {
                        TileMoveUp(tile, false);
                        selectTiles.Remove(tile);
                        isRemove = true;
                        // Breaking right after Remove keeps the foreach from continuing over the
                        // changed list.
                        break;
                    }
                }

                if (!isRemove)
                {
                    if (selectTiles.Count > 0 && tile.Type != selectTiles[0].Type)
                    {
                        foreach (var item in selectTiles)
                        {
                            TileMoveUp(item, false);
                        }
                        selectTiles.Clear();

                    }
                    selectTiles.Add(tile);
                }

                if (selectTiles.Count > 3)
                {
                    TileMoveUp(selectTiles[0], false);
                    selectTiles.RemoveAt(0);
                }
            }
        }
    }

    /// <summary>
    /// Returns the held tile under the pointer on the frame the left button goes down, or null. It
    /// casts into the scene only when NGUI reports no hovered widget or only the UI root, so
    /// presses on buttons do not also pick tiles. Only hits on the two local-hold layers count.
    /// </summary>
    private Tile GetTileSelect()
    {
        Tile tile = null;
        if (Input.GetMouseButtonDown(0))
        {
            if (UICamera.hoveredObject == GetComponentInParent<UIRoot>().gameObject || UICamera.hoveredObject == null)
            {
                Ray ray = SceneCamera.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit))
                {
                    if (hit.transform.gameObject.layer == GameDefine.TILE_LAYER_LOCAL_PLAYER_HOLD || hit.transform.gameObject.layer == GameDefine.TILE_LAYER_LOCAL_PLAYER_HOLD_BLANK)
                    {
                        tile = hit.transform.GetComponent<Tile>();
                    }
                }
            }

        }
        return tile;
    }

    /// <summary>
    /// Clears any winning-tile panel and raises or lowers the tile. During a discard, a highlighted
    /// tile that is in ting reopens the panel.
    /// </summary>
    private void HighlightTile(Tile tile, bool highlight)
    {
        ShowTingTile.Clear();
        TileMoveUp(tile, highlight);
        //判断是否听牌
        if (highlight && chooseDiscard && ting.ContainsKey(tile.ID))
        {
            TingTileAndRewardHint(tile, ting);

        }
        TilesAssetManager.Instance.TileHighlight(tile, highlight);
    }
    /// <summary>
    /// Uses the two local z positions for raised and resting tiles; y and x are kept.
    /// </summary>
    private void TileMoveUp(Tile tile, bool up)
    {
        if (up)
        {
            tile.transform.localPosition = new Vector3(tile.transform.localPosition.x, tile.transform.localPosition.y, -0.056f);
        }
        else
        {
            tile.transform.localPosition = new Vector3(tile.transform.localPosition.x, tile.transform.localPosition.y, -0.035f);
        }
    }
    /// <summary>
    /// 点击牌显示该牌效果
    /// </summary>
    /// <param name="tile"></param>
    /// <param name="tingDictionary"></param>
    public void TingTileAndRewardHint(Tile tile, Dictionary<int, List<int>> tingDictionary)
    {
     

        // Fills the winning-tile panel for discarding tile. Each winning tile in
        // tingDictionary[tile.ID] is scored with tile swapped for that winner, then every
        // non-blank type and number in the remaining-count map is shown with its score and count.
        // tile.ID must be a key of tingDictionary.
        ShowTingTile.Clear();
        Debug.Log("传入我的牌是什么AAAAAAAAAAAAA");
        Debug.Log(tile.TypeID);
        Debug.Log(tile.ID);
        List<int> ignores = new List<int>();

        // Tiles already visible are ignored: the melds shown by four players, the discards and the
        // won tiles. playerInfos needs at least four entries.
        for (int i = 0; i < 4; i++)
        {
            foreach (var item in gameinfo.playerInfos[i].tilesShow)
            {
                ignores.AddRange(item);
            }
        }
        ignores.AddRange(gameinfo.tilesDiscard);
        ignores.AddRange(gameinfo.tilesWin);

        Debug.Log(tingDictionary.Count);
        Debug.Log(ignores.Count);

        Dictionary<TileType, Dictionary<int, int>> remainCounts = gameinfo.rule.HuListToMap(tingDictionary[tile.ID], ignores);
        Dictionary<TileType, Dictionary<int, int>> powerDictionary = new Dictionary<TileType, Dictionary<int, int>>();
        // Each distinct type and number is scored once; repeated faces reuse the first score.
        for (int i = 0; i < tingDictionary[tile.ID].Count; i++)
        {

            int tileId = tingDictionary[tile.ID][i];

            TileType type = TileTool.GetTileType(tileId);
            int number = TileTool.GetTileNumber(tileId);

            if (!powerDictionary.ContainsKey(type))
            {
                powerDictionary.Add(type, new Dictionary<int, int>());
            }
            if (!powerDictionary[type].ContainsKey(number))
            {
                List<int> tiles = new List<int>();
                tiles.AddRange(playerInfo.tilesHand);
                tiles.Remove(tile.ID);
                tiles.Add(tileId);
                // Open and added gangs are passed as one count and concealed gangs as another; no
                // behaviours and no special timing are given.
                TilesPowerCalculation calculation = gameinfo.winType.GetPower_All(tiles, playerInfo.tilesShow,
                    new List<PlayTile_Player_behavior>(), PlayTile_Special_Timing.None,
                    gameinfo.GetMingGang(playerInfo.id).Count + gameinfo.GetBuGang(playerInfo.id).Count,
                    gameinfo.GetAnGang(playerInfo.id).Count);
                powerDictionary[type].Add(number, calculation.Power);
            }
        }

        foreach (var tileType in remainCounts.Keys)
        {
            if (playerInfo.blankTileType != tileType)
            {
                foreach (var tileNumber in remainCounts[tileType].Keys)
                {
                    int count = remainCounts[tileType][tileNumber];
                    // The tile being discarded counts as one fewer copy of its face. Example: a
                    // count of 3 shows as 2, and 0 stays 0 through Mathf.Max.
                    if (tile.Type == tileType && tile.TypeID == tileNumber)
                    {
                        count = count - 1;
                        count = Mathf.Max(count, 0);
                    }
                    // Each type and number in remainCounts must also be in powerDictionary, or
                    // this lookup throws KeyNotFoundException.
                    ShowTingTile.Show(tileType, tileNumber, powerDictionary[tileType][tileNumber], count);
                }
            }
        }
    }
    /// <summary>
    /// 显示听牌提示
    /// </summary>
    public void ShowTingPai()
    {
        // Builds the same panel as TingTileAndRewardHint but for the hand as it stands: each
        // winning tile is scored by adding it to the full hand, with no tile removed and no count
        // adjusted. It does nothing unless the lightbulb toggle is on.
        if (!isShowPrompt)
            return;

        ShowTingTile.Clear();

        List<int> huList = new List<int>();

        Dictionary<TileType, Dictionary<int, int>> powerDictionary = new Dictionary<TileType, Dictionary<int, int>>();

        huList = gameinfo.rule.GetHuList(playerInfo.tilesHand.ToArray());


        List<int> ignores = new List<int>();

        for (int i = 0; i < 4; i++)
        {
            foreach (var item in gameinfo.playerInfos[i].tilesShow)
            {
                ignores.AddRange(item);
            }
        }
        ignores.AddRange(gameinfo.tilesDiscard);
        ignores.AddRange(gameinfo.tilesWin);

        Dictionary<TileType, Dictionary<int, int>> remainCounts = gameinfo.rule.HuListToMap(huList, ignores);

        for (int i = 0; i < huList.Count; i++)
        {
            int tileId = huList[i];
            TileType type = TileTool.GetTileType(tileId);
            int number = TileTool.GetTileNumber(tileId);
            

            if (!powerDictionary.ContainsKey(type))
            {
                powerDictionary.Add(type, new Dictionary<int, int>());
            }

            if (!powerDictionary[type].ContainsKey(number))
            {
                List<int> tiles = new List<int>();
                tiles.AddRange(playerInfo.tilesHand);
                tiles.Add(tileId);
                TilesPowerCalculation calculation = gameinfo.winType.GetPower_All(tiles, playerInfo.tilesShow,
                    new List<PlayTile_Player_behavior>(), PlayTile_Special_Timing.None,
                    gameinfo.GetMingGang(playerInfo.id).Count + gameinfo.GetBuGang(playerInfo.id).Count,
                    gameinfo.GetAnGang(playerInfo.id).Count);

                powerDictionary[type].Add(number, calculation.Power);
            }

        }
        foreach (var tileType in remainCounts.Keys)
        {
            if (playerInfo.blankTileType != tileType)
            {
                foreach (var tileNumber in remainCounts[tileType].Keys)
                {
                    int count = remainCounts[tileType][tileNumber];//可能胡牌的数量
                    ShowTingTile.Show(tileType, tileNumber, powerDictionary[tileType][tileNumber], count);
                }
            }
        }

    }
    /// <summary>
    /// With more than one gang option, the Gang button opens the chooser and the choice is reported
    /// from its onChoose callback. With one option it is reported directly, so gangTiles must hold
    /// at least one entry. Cancel reports null with false.
    /// </summary>
    public void GetPlayerGang(List<int[]> gangTiles, IGameSetDecision setDecision)
    {
        Debug.Log("显示杠牌界面");
        PlayTile.gameObject.SetActive(true);
        ButtonGang.gameObject.SetActive(true);
        ButtonCancel.gameObject.SetActive(true);
        PlayTile.GetComponent<UIGrid>().Reposition();

        UIEventListener.Get(ButtonGang.gameObject).onClick = (obj) =>
        {
            if (gangTiles.Count > 1)
            {
                ShowChoose.gameObject.SetActive(true);
                ShowChoose.ShowChoose(gangTiles);
                ShowChoose.onChoose = (choseTiles) =>
                {
                    setDecision.SetPlayerGang(playerInfo.id, choseTiles, true);
                    chooseDiscard = false;
                    InitPlayTile();
                };
            }
            else
            {
                setDecision.SetPlayerGang(playerInfo.id, gangTiles[0], true);
                chooseDiscard = false;
                InitPlayTile();
            }
        };

        UIEventListener.Get(ButtonCancel.gameObject).onClick += (obj) =>
        {
            setDecision.SetPlayerGang(playerInfo.id, null, false);
            InitPlayTile();
        };
    }

    /// <summary>
    /// 摆牌
    /// </summary>
    public List<int> LayTile()
    {
        //不能显示的tiles
        List<int> ignores = new List<int>();
        // Returns the IDs already visible on the table, the same ignore list the hint methods
        // build: every player's shown melds, the discards and the won tiles.
        for (int i = 0; i < 4; i++)
        {
            foreach (var item in gameinfo.playerInfos[i].tilesShow)
            {
                ignores.AddRange(item);
            }
        }

        ignores.AddRange(gameinfo.tilesDiscard);
        ignores.AddRange(gameinfo.tilesWin);
        return ignores;
    }

    public void GetPlayerAnGang(IGameSetDecision setDecision, List<int[]> gangTiles)
    {
        Debug.LogError("此方法已经被弃用");
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    public void Init()
    {
        // Resets decision state. The highlighted tile is lowered before its reference is dropped
        // so it does not stay raised; multi-select mode ends and all buttons are hidden and
        // unbound.
        chooseDiscard = false;
        tempSetDecision = null;

        if (chooseTile != null)
        {
            HighlightTile(chooseTile, false);
        }
        chooseTile = null;

        selectTiles.Clear();

        Is_MultiselectTiles = false;

        InitPlayTile();
    }

    /// <summary>
    /// Enters three-tile mode with the recommended tiles preselected and raised. The confirm button
    /// reports the IDs and leaves the mode only when exactly three are selected; otherwise it shows
    /// a message and the mode stays open. TileMultiHandle keeps the selection to one type.
    /// </summary>
    public void GetPlayerChooseTiles(ISetPlayerChooseTiles setPlayerChooseTiles)
    {
        Is_MultiselectTiles = true;

        btn_ChooseTiles.SetActive(true);

        List<int> list = XueLiuRule.Instance().GetChooseTilesRecommend(playerInfo);
        List<Tile> tiles = TileTool.GetTiles(list.ToArray());
        foreach (var item in tiles)
        {
            selectTiles.Add(item);
            TileMoveUp(item, true);
        }

        UIEventListener.Get(btn_ChooseTiles).onClick = (GameObject obj) =>
        {
            List<int> chosenTileIDs = new List<int>();
            if (selectTiles.Count != 3)
            {
                UI_Message.ShowFlowMessage("请选择三张相同花色的牌");
                return;
            }
            foreach (var item in selectTiles)
            {
                chosenTileIDs.Add(item.ID);
            }
            setPlayerChooseTiles.SetPlayerChooseTiles(playerInfo.id, chosenTileIDs);
            selectTiles.Clear();
            Is_MultiselectTiles = false;
            btn_ChooseTiles.SetActive(false);
        };
    }
}
