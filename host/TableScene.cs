/*
 * Builds the table's share of scene 1 and its pop-ups. BuildUIGame makes the UIGame screen under
 * UIMgr and keeps it in the static screen field; BuildTable needs that call first, since it writes
 * the new Game object into that screen's scene field. BuildTable places four seats, four walls and
 * four effect roots at quarter turns round the table, builds one tile prefab per face from
 * Data/TilesAssetManager.json, and saves Game inactive. RegisterPrefabs registers the result
 * screen and the opening effect under UI/ resource names and does not depend on the scene
 * builders.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;
using Melberex.BoardUI;
using Melberex.Majiang;

namespace Host
{
    // The table's part of scene 1: the in-game screen `UIGame`, the 3-D
    // table `Game` with its four seats, four walls and the 108-tile set, and the popups the table opens.
    public static class TableScene
    {
        // The screen built last, which the table is joined to (UIGame.scene).
        static UIGame screen;

        // `UIGame` (UIGame + LocalPlayerDecision) under uiMgr: the four player panels, the mode labels and menu, the
        // start, blank-suit and pong/kong/win buttons, the waiting hints and the win effects.
        public static void BuildUIGame(Transform uiMgr)
        {
            GameObject go = Build.Child(uiMgr, "UIGame");
            UIGame ui = go.AddComponent<UIGame>();
            LocalPlayerDecision decision = go.AddComponent<LocalPlayerDecision>();
            Transform t = go.transform;
            // If BuildUIGame runs again, the newer screen replaces this one and is the one
            // BuildTable joins.
            screen = ui;

            ui.PlayerList = Build.Path(t, "Player");
            // Panels Player0 to Player3 each get three mark sprites named after the mark minus its
            // first two letters, e.g. uIDaJiao shows sprite DaJiao.
            for (int i = 0; i < 4; i++)
            {
                Transform player = Build.Path(t, "Player/Player" + i).transform;
                player.gameObject.AddComponent<UI_Player>();
                foreach (string mark in new[] { "uIDaJiao", "uITuiShui", "uIHuaZhu" })
                {
                    UISprite sprite = Build.Child<UISprite>(player, mark);
                    sprite.spriteName = mark.Substring(2);
                    Build.Tween<TweenAlpha>(sprite.gameObject);
                    sprite.gameObject.AddComponent<UI_tweenDeleg>();
                }
                GameObject info = Build.Path(player, "Icons/Info");
                info.AddComponent<UIWidget>();
                // Info's TweenAlpha is created disabled, so it does not start on its own.
                info.AddComponent<TweenAlpha>().enabled = false;
            }

            Build.Path<UILabel>(t, "Common/Left/Label");
            Build.Path<UILabel>(t, "Common/Left/LabelBei");
            ui.labelTime = Build.Path<UILabel>(t, "Common/Time");
            ui.labelTileCount = Build.Path<UILabel>(t, "Common/TileCount");
            Build.Tween<TweenAlpha>(Build.Path(t, "Common/ContainerOther/Btn_Other"));
            // Button<T> adds T beside the tappable object, so these fields hold the UIButton or
            // UISprite on the button itself.
            ui.btn_Menu = Button<UIButton>(t, "Common/ContainerOther/Btn_Other/Button");
            Build.Tween<TweenAlpha>(Build.Path(t, "Common/ContainerOther/Pad"));
            Build.Button(t, "Common/ContainerOther/Pad/Btn_Back");
            ui.btn_Exit = Button<UIButton>(t, "Common/ContainerOther/Pad/Btn_Exit");
            ui.btn_Setting = Button<UISprite>(t, "Common/ContainerOther/Pad/Btn_Setting");

            ui.btn_StartGame = Button<UIButton>(t, "Btn_StartGame");
            ui.btn_FreeGold = Build.Button(t, "Btn_FreeGold");
            ui.freeGoldSign = Build.Path(t, "Btn_FreeGold/Sign");
            ui.freeGoldGameObject = Build.Path(t, "Btn_FreeGold/Gold");
            ui.freeGoldTime = Build.Path<UILabel>(t, "Btn_FreeGold/Time");
            ui.btn_TuiJianGame = Build.Button(t, "Btn_TuiJianGame");
            ui.ButtonPanel = Build.Path(t, "ButtonPanel");

            Transform chooseBlank = Build.Path(t, "ChooseBlank").transform;
            ui.chooseBlank = chooseBlank.gameObject;
            // The blank-suit panel is shared: UIGame keeps its GameObject and LocalPlayerDecision
            // its transform.
            decision.ChooseBlank = chooseBlank;
            ui.btn_wan = Button<UIButton>(chooseBlank, "Btn_wan");
            ui.btn_bing = Button<UIButton>(chooseBlank, "Btn_tong");
            ui.btn_tiao = Button<UIButton>(chooseBlank, "Btn_tiao");

            Transform playTile = Build.Path(t, "PlayTile").transform;
            playTile.gameObject.AddComponent<UIGrid>();
            decision.PlayTile = playTile;
            ui.btn_chi = Button<UIButton>(playTile, "Btn_chi");
            ui.btn_peng = Button<UIButton>(playTile, "Btn_peng");
            ui.btn_hu = Button<UIButton>(playTile, "Btn_hu");
            ui.btn_gang = Button<UIButton>(playTile, "Btn_gang");
            // Btn_ting has no UIGame field; only LocalPlayerDecision keeps it, as ButtonTing.
            Transform ting = Button<UIButton>(playTile, "Btn_ting").transform;
            ui.btn_cancl = Button<UIButton>(playTile, "Btn_cancl");
            // Each decision button is the same object as the matching UIGame button, reached
            // through its transform.
            decision.ButtonChi = ui.btn_chi.transform;
            decision.ButtonPeng = ui.btn_peng.transform;
            decision.ButtonHu = ui.btn_hu.transform;
            decision.ButtonGang = ui.btn_gang.transform;
            decision.ButtonTing = ting;
            decision.ButtonCancel = ui.btn_cancl.transform;
            ui.btn_ChooseTiles = Button<UIButton>(t, "Btn_ChooseTiles");
            // ListenToTingPai is a plain tappable object given to the decision script, with no
            // UIButton on it.
            decision.listenToTingPai = Build.Button(t, "ListenToTingPai");

            // The bulb's list of winning tiles (UI_ShowTingTile), one cell per tile: face, fan and count left.
            GameObject tingTile = Build.Path(t, "TingTile");
            tingTile.AddComponent<UI_ShowTingTile>();
            ui.tingTile = tingTile;
            Transform container = Build.Path(tingTile.transform, "Container").transform;
            // The grid and widget sit on Container; only a single Item cell is built under it.
            container.gameObject.AddComponent<UIGrid>();
            container.gameObject.AddComponent<UIWidget>();
            Transform cell = Build.Child(container, "Item").transform;
            Build.Child<UISprite>(cell, "Tile");
            Build.Child<UILabel>(cell, "LabelReward");
            Build.Child<UILabel>(cell, "LabelTile");

            // The marks over the hand's tiles whose discard keeps the hand waiting (UI_ShowTing).
            GameObject tingHint = Build.Path(t, "TingHint");
            tingHint.AddComponent<UI_ShowTing>();
            // One Item sprite named ting; the whole hint starts hidden.
            Build.Child<UISprite>(tingHint.transform, "Item").spriteName = "ting";
            tingHint.SetActive(false);

            // The choice between several kongs (UI_ShowChoose): one item per kong, one sprite per tile.
            GameObject showChoose = Build.Path(t, "ShowChoose");
            showChoose.AddComponent<UIGrid>();
            UI_ShowChoose choose = showChoose.AddComponent<UI_ShowChoose>();
            GameObject item = Build.Button(showChoose.transform, "Item");
            item.AddComponent<UIGrid>();
            item.AddComponent<UIWidget>();
            // Children Tile0 to Tile3 under the one Item.
            for (int i = 0; i < 4; i++)
            {
                Build.Child<UISprite>(item.transform, "Tile" + i);
            }
            // UI_ShowChoose gets the tappable Item, which carries its own grid and widget.
            choose.item = item;

            Build.Path(t, "Effect").AddComponent<UI_EffectRoot>();
        }

        // `Game`, saved inactive: UIGame's OnEnable/OnDisable turn it on and off (UIGame.scene is set to it).
        public static GameObject BuildTable()
        {
            GameObject game = Build.Child(null, "Game");
            game.AddComponent<SceneGame>();
            Transform g = game.transform;
            // screen is null until BuildUIGame has run, so that call has to come first.
            screen.scene = game;

            Transform dices = Build.Child<Dices>(g, "Dices").transform;
            Transform direction = Build.Child<PlayerDirection>(g, "PlayerDirection").transform;
            // Four direction children, East, South, West and North, in that order.
            foreach (string light in new[] { "East", "South", "West", "North" })
            {
                Build.Child(direction, light);
            }
            SceneEffect effect = Build.Child<SceneEffect>(g, "SceneEffect");
            // One child per SceneEffect.Type value, named after the value, so each enum value gets
            // its object.
            foreach (SceneEffect.Type type in System.Enum.GetValues(typeof(SceneEffect.Type)))
            {
                Build.Child(effect.transform, type.ToString());
            }

            TilesManager tiles = Build.Child<TilesManager>(g, "Tiles");
            tiles.table = Build.Child<MajiangTable>(tiles.transform, "MajiangTable");
            tiles.mTileWalls = new Transform[4];
            tiles.players = new PlayerTile[4];
            Transform[] effectRoots = new Transform[4];
            for (int i = 0; i < 4; i++)
            {
                // Seat 0 sits south facing north; the next seats follow counter-clockwise (east, north, west).
                Quaternion facing = Quaternion.Euler(0f, -90f * i, 0f);
                Transform wall = Build.Child(tiles.table.transform, "Wall" + i).transform;
                wall.localPosition = facing * new Vector3(0f, 0f, -0.32f);
                // Walls and seats also take the same angle, so each faces the table's centre as
                // seat 0 does.
                wall.localEulerAngles = new Vector3(0f, -90f * i, 0f);
                tiles.mTileWalls[i] = wall;

                Transform seat = Build.Child(tiles.transform, "Player" + i).transform;
                seat.localPosition = facing * new Vector3(0f, 0f, -0.45f);
                seat.localEulerAngles = new Vector3(0f, -90f * i, 0f);
                PlayerTile player = seat.gameObject.AddComponent<PlayerTile>();
                HandAnimaiton hand = Build.Child<HandAnimaiton>(seat, "Hand");
                // In seat space the hand sits 0.15 up and 0.1 back from the seat.
                hand.transform.localPosition = new Vector3(0f, 0.15f, -0.1f);
                // All four hands share the one Dices transform.
                hand.diceRoot = dices;
                hand.MajiangRoot = Build.Child(hand.transform, "MajiangRoot").transform;
                Build.Child(hand.transform, "Male");
                Build.Child(hand.transform, "Female");
                player.hand = hand;
                // The tile roots are offsets in seat space and turn with the seat: held tiles 0.33
                // to one side, shown sets 0.45 to the other, discards at 0.2 across and 0.22
                // forward, goals at 0.4 across and 0.12 forward.
                player.tileRootHold = Root<TileRootHold>(seat, "TileRootHold", new Vector3(0.33f, 0f, 0f));
                player.tileRootShow = Root<TileRootShow>(seat, "TileRootShow", new Vector3(-0.45f, 0f, 0.02f));
                player.tileRootDiscard = Root<TileRootDiscard>(seat, "TileRootDiscard", new Vector3(0.2f, 0f, 0.22f));
                player.tileRootGoal = Root<TileRootGoal>(seat, "TileRootGoal", new Vector3(0.4f, 0f, 0.12f));
                seat.gameObject.AddComponent<AudioSource>();
                tiles.players[i] = player;

                // Effect roots hang under SceneEffect, not the seat, so they take the rotated
                // offset (0,0.05,-0.3) but not the seat's own rotation.
                effectRoots[i] = Build.Child(effect.transform, "EffectRoot" + i).transform;
                effectRoots[i].localPosition = facing * new Vector3(0f, 0.05f, -0.3f);
            }
            // Index i of effectRoots, mTileWalls and players is always the same seat.
            effect.playerEffectRoot = effectRoots;

            TilesAssetManager asset = Build.Child<TilesAssetManager>(g, "TilesAsset");
            // The asset manager's root is its own transform.
            asset.root = asset.transform;
            TileSet(asset);
            tiles.TilesTypeAsset = asset;

            LocalPlayerView view = Build.Child<LocalPlayerView>(g, "LocalPlayerView");
            // The local view is given seat 0's held tiles, tying seat 0 to LocalPlayerView.
            view.tileRootHold = tiles.players[0].tileRootHold;
            Data.Apply(view);
            Camera camera = Build.Child<Camera>(view.transform, "Camera");
            // The camera is tilted 50 degrees about X under the view's transform.
            camera.transform.localEulerAngles = new Vector3(50f, 0f, 0f);

            // While inactive, Session's GameObject.Find("Game") finds nothing, so tile commands
            // report no table.
            game.SetActive(false);
            return game;
        }

        // The popups the table opens through UIMgr.OpenUi (Resources/UI/<name>): the result screen and the opening effect.
        public static void RegisterPrefabs()
        {
            EngineHost.RegisterResource("UI/UI_GameResult", EngineHost.Prefab(GameResult));
            EngineHost.RegisterResource("UI/UI_Effect_kaiju", EngineHost.Prefab(() =>
            {
                // The opening effect is an otherwise empty object carrying only EffectTimeTrigger.
                GameObject go = new GameObject("UI_Effect_kaiju");
                go.AddComponent<EffectTimeTrigger>();
                return go;
            }));
        }

        // UI_GameResult: win or loss with the points, the fan, the round's lines (Info/Scroll View/Container/Item
        // template), the three opponents' results, and the replay, free-loss and more-gold buttons.
        static GameObject GameResult()
        {
            GameObject go = new GameObject("UI_GameResult");
            UI_GameResult result = go.AddComponent<UI_GameResult>();
            go.AddComponent<AudioSource>();
            Transform t = go.transform;
            result.win_audio = Build.Clip("win");
            result.lose_audio = Build.Clip("lose");

            result.fanXingBig = Build.Child<UILabel>(t, "TitleBig");
            // TitleBig's label and its TweenScale share one object.
            Build.Tween<TweenScale>(result.fanXingBig.gameObject);
            Transform info = Build.Tween<TweenPosition>(Build.Child(t, "Info")).transform;
            GameObject titleSmall = Build.Tween<TweenScale>(Build.Child(info, "TitleSmall")).gameObject;
            result.fanXingSmall = Build.Child<UILabel>(titleSmall.transform, "FanXing");
            Build.Child<UILabel>(info, "LabelWinTime");
            Transform scroll = Build.Child<UIScrollView>(info, "Scroll View").transform;
            Transform container = Build.Child<UIGrid>(scroll, "Container").transform;
            // A line's background sprite is on the line itself: the screen takes it from each line it fills, still inactive.
            UISprite line = Build.Child<UISprite>(container, "Item");
            line.spriteName = "hengx2";
            Build.Child<UILabel>(line.transform, "LabelPlayer");
            Build.Child<UILabel>(line.transform, "LabelPoint");
            Build.Child<UILabel>(line.transform, "LabelAction");

            result.winBackGround = Build.Child(t, "Win");
            result.winPoint = Build.Child<UILabel>(result.winBackGround.transform, "Point");
            result.loseBackGround = Build.Child(t, "Lose");
            result.losePoint = Build.Child<UILabel>(result.loseBackGround.transform, "Point");
            // Both backgrounds start hidden.
            result.winBackGround.SetActive(false);
            result.loseBackGround.SetActive(false);
            result.uiEffect = Build.Child(t, "Effect");
            result.levelBackGround = Build.Child<UISprite>(t, "LevelBackGround");
            result.verticalBackGround = Build.Child<UISprite>(t, "VerticalBackGround");
            result.fenxiangInfo = Build.Child(t, "FenXiang");
            result.headInfo = Build.Child<UISprite>(result.fenxiangInfo.transform, "Head").gameObject;

            result.computer = Build.Child(t, "Computer");
            // The opponent panels sit under one Computer object that starts hidden; the loop from
            // 1 names them Computer1 to Computer3, so computerHeadInfo[0] is Computer1.
            result.computer.SetActive(false);
            result.computerHeadInfo = new List<GameObject>();
            for (int i = 1; i < 4; i++)
            {
                GameObject head = Build.Child(result.computer.transform, "Computer" + i);
                Build.Tween<TweenPosition>(head);
                UI_ComputerResultInfo computer = head.AddComponent<UI_ComputerResultInfo>();
                computer.info = Build.Child<UISprite>(head.transform, "Icon");
                computer.winLabel = Build.Child<UILabel>(head.transform, "Win");
                computer.closeLabel = Build.Child<UILabel>(head.transform, "Lose");
                computer.hupaifanxing = Build.Child<UILabel>(head.transform, "FanXing");
                result.computerHeadInfo.Add(head);
            }

            Transform grid = Build.Child<UIGrid>(t, "Grid").transform;
            Transform buttons = Build.Tween<TweenScale>(Build.Child(grid, "Buttons")).transform;
            // The ButtonReplay under Buttons is kept by no field.
            Build.Button(buttons, "ButtonReplay");
            result.btn_BuKouGold = Build.Button(buttons, "ButtonBuKouGold");
            result.btn_JinbBi = Build.Button(buttons, "ButtonMoreGold");
            // A second ButtonReplay, under Grid/ButtonShare rather than Buttons, also kept by no
            // field.
            Build.Button(grid, "ButtonShare/ButtonReplay");
            result.btn_back = Build.Button(t, "ButtonBack");
            return go;
        }

        // The tile set: one prefab per face (Tile + BoxCollider, named Tile_<face>) from Data/TilesAssetManager.json,
        // each group's tileAssets; Data.Apply then sets each group's suit, use and copy count.
        static void TileSet(TilesAssetManager asset)
        {
            // The file is read from the Data folder beside the executable; a missing file, or a
            // missing tilesGroup, tileAssets, sprite, type or typeID property, throws.
            string file = Path.Combine(System.AppContext.BaseDirectory, "Data", "TilesAssetManager.json");
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
            {
                List<TilesAssetManager.TilesGroup> groups = new List<TilesAssetManager.TilesGroup>();
                foreach (JsonElement json in doc.RootElement.GetProperty("tilesGroup").EnumerateArray())
                {
                    TilesAssetManager.TilesGroup group = new TilesAssetManager.TilesGroup();
                    group.tileAssets = new List<Tile>();
                    foreach (JsonElement face in json.GetProperty("tileAssets").EnumerateArray())
                    {
                        // face is a JsonElement of doc, readable only until the using block
                        // disposes doc, and the builder passed to Prefab reads its type and
                        // typeID.
                        string sprite = face.GetProperty("sprite").GetString();
                        group.tileAssets.Add(EngineHost.Prefab(() =>
                        {
                            GameObject go = new GameObject("Tile_" + sprite);
                            go.AddComponent<BoxCollider>();
                            Tile tile = go.AddComponent<Tile>();
                            // Enum.Parse<TileType> is case-sensitive and throws on a name TileType
                            // lacks; type, typeID and sprite are set by name through Build.Set.
                            Build.Set(tile, "type", System.Enum.Parse<TileType>(face.GetProperty("type").GetString()));
                            Build.Set(tile, "typeID", face.GetProperty("typeID").GetInt32());
                            Build.Set(tile, "sprite", sprite);
                            return go;
                        }).GetComponent<Tile>());
                    }
                    groups.Add(group);
                }
                // Groups keep the file's order and replace tilesGroup as a whole.
                Build.Set(asset, "tilesGroup", groups.ToArray());
            }
            Data.Apply(asset);
        }

        // An empty tile root (ATileRoot.Awake clears its children) at a place in front of the seat.
        static T Root<T>(Transform seat, string name, Vector3 localPosition) where T : ATileRoot
        {
            T root = Build.Child<T>(seat, name);
            root.transform.localPosition = localPosition;
            return root;
        }

        // Component T on a tappable object (enabled BoxCollider) at path.
        static T Button<T>(Transform parent, string path) where T : Component
        {
            return Build.Button(parent, path).AddComponent<T>();
        }
    }
}
