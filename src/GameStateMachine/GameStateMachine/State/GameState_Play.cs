/*
 * Runs a turn of tile play as a chain of states on a PlayTileStateMachine. The draw state takes a
 * wall tile and asks about a self-drawn win, a kong or a discard. The discard state asks every
 * other seat about winning, kong or pung on that tile. The kong state moves tiles into shown
 * melds, scores them and draws again. Each state sets its next field and calls ChangeState(this).
 * Animations finish through GameEvent callbacks and players answer through IGameSetDecision, so
 * transitions happen there, not in the empty UpdateState.
 */
using System.Linq;
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// StateMachine is null until EnterState runs, so UIControl and SceneControl can only be used from
/// InitState onward.
/// </summary>
public abstract class ATilePlayState_Base : IState
{

    private PlayTileStateMachine mStateMachine;

    private float time;

    protected ATilePlayState_Base()
    {

    }

    protected PlayTileStateMachine StateMachine
    {
        get
        {
            return mStateMachine;
        }
    }

    protected UIGame UIControl
    {
        get
        {
            return this.StateMachine.UI;
        }
    }

    protected SceneGame SceneControl
    {
        get
        {
            return this.StateMachine.Scene;
        }
    }

    public void EnterState(IState lastState, StateMachine stateMachine)
    {
        // The cast throws InvalidCastException for any machine that is not a PlayTileStateMachine.
        // The machine is stored before InitState so InitState can already reach it.
        mStateMachine = (PlayTileStateMachine)stateMachine;
        InitState(lastState);
    }

    public void EnterState(StateMachine stateMachine)
    {
        mStateMachine = (PlayTileStateMachine)stateMachine;
        // Entering without a predecessor passes null, so InitState overrides must accept a null
        // lastState; TilePlayState_Dual then does not treat the draw as following a kong.
        InitState(null);
    }

    public abstract IState NextState
    {
        get;
    }

    public abstract void InitState(IState lastState);
    public abstract void UpdateState();
    public abstract void ExitState();

}
/*=======================
 * 玩家吃牌的状态
=========================*/

public class TilePlayState_Chi : ATilePlayState_Base
{
    public TilePlayState_Chi()
    {

    }

    /// <summary>
    /// Has no behaviour: NextState is null and entry, update and exit do nothing.
    /// </summary>
    public override IState NextState
    {
        get { return null; }
    }

    public override void ExitState()
    {
    }

    public override void InitState(IState lastState)
    {
    }

    public override void UpdateState()
    {

    }
}

/*=======================================
 * 玩家打牌状态
=========================================*/
public class TilePlayState_Discard : ATilePlayState_Base, IGameSetDecision
{
    /// <summary>
    /// The discarded tile. A negative value skips the bookkeeping and the animation in InitState,
    /// and DiscardDone is then never called.
    /// </summary>
    int tileID = -1;
    /// <summary>
    /// Successor chosen by CheckDecision or GoDual just before ChangeState(this).
    /// </summary>
    IState next;
    /// <summary>
    /// Kong tiles a claimant accepted. Only SetPlayerGang with decision true sets this, and
    /// CheckDecision passes it to the MingGang state.
    /// </summary>
    int[] gangTiles;


    /// <summary>
    /// One entry per seat for each kind of claim, holding that seat's answer. CheckDecision acts
    /// only once all three maps hold four seats.
    /// </summary>
    Dictionary<int, bool> playerPeng = new Dictionary<int, bool>();
    Dictionary<int, bool> playerGang = new Dictionary<int, bool>();
    Dictionary<int, bool> playerHu = new Dictionary<int, bool>();

    public TilePlayState_Discard(int discardTileID)
    {
        tileID = discardTileID;
    }

    public override IState NextState
    {
        get { return next; }
    }

    public override void ExitState()
    {
    }

    public override void InitState(IState lastState)
    {
        if (tileID >= 0)
        {
            // Hand and discard pile change before the animation starts; DiscardDone runs only from
            // the animation's completion callback.
            this.StateMachine.gameInfo.tilesDiscard.Add(tileID);
            this.StateMachine.CurrentPlayer.tilesHand.Remove(tileID);
            SceneControl.DiscardTile(this.StateMachine.PlayerID, tileID, new GameEvent(DiscardDone));
        }
        // ShowTingPai is called on every entry, even when tileID is negative.
        LocalPlayerDecision.main.ShowTingPai();

    }

    void DiscardDone()
    {
        UnityEngine.Debug.Log("出牌完成");

        // The cheat helper is updated only after a discard by seat 0.
        if (this.StateMachine.PlayerID == 0)
        {
            this.StateMachine.gameInfo.cheat.UpdatePlayerNeed();
        }

        // Every seat, the discarder included, must end with a Hu, Gang and Peng entry because
        // CheckDecision waits for four of each. Seats that cannot claim get false for all three at
        // once.
        for (int i = 0; i < 4; i++)
        {
            PlayerInfo otherPlayer = this.StateMachine.gameInfo.playerInfos[i];
            // A seat may claim only if it is not the discarder, the tile is not of its
            // blankTileType, and CanPlay allows it.
            if (i != this.StateMachine.PlayerID && TileTool.GetTileType(tileID) != otherPlayer.blankTileType && this.StateMachine.CanPlay(i))
            {
                int[] gangs = this.StateMachine.gameInfo.rule.MingGang(otherPlayer.tilesHand.ToArray(), tileID);
                int[] pungs = this.StateMachine.gameInfo.rule.Peng(otherPlayer.tilesHand.ToArray(), tileID);
                bool hu = this.StateMachine.gameInfo.rule.HuDianPao(otherPlayer.tilesHand.ToArray(), tileID);
                if ((gangs != null && gangs.Length > 0) || (pungs != null && pungs.Length > 0) || hu)
                {
                    // A win on a discard is refused while the claimant still holds any tile of its
                    // blankTileType, even when HuDianPao accepted the hand.
                    if (hu)
                    {
                        foreach (var item in otherPlayer.tilesHand)
                        {
                            if (TileTool.GetTileType(item) == otherPlayer.blankTileType) { hu = false; break; }
                        }
                    }
                    if (hu)/*胡牌*/
                    {
                        // A seat that can still change tiles is asked. A seat for which
                        // CanChangeTile returns false wins automatically.
                        if (this.StateMachine.CanChangeTile(i))/*未进入听牌状态*/
                        {
                            otherPlayer.playerDecision.GetPlayerHu(tileID, this);
                        }
                        else /*进入听牌状态*/
                        {
                            Hu(i, true);
                        }

                    }
                    else
                    {
                        Hu(i, false);
                    }
                    if (gangs != null && gangs.Length > 0)/*杆牌*/
                    {
                        List<int[]> list = new List<int[]>();
                        list.Add(gangs);
                        // A locked seat is still asked when HaveChangeTile returns false for its
                        // hand and these kong tiles. When HaveChangeTile returns true, false is
                        // recorded without asking.
                        if (this.StateMachine.CanChangeTile(i) || (!this.StateMachine.HaveChangeTile(otherPlayer.tilesHand.ToArray(), gangs)))
                        {
                            otherPlayer.playerDecision.GetPlayerGang(list, this);
                        }
                        else /*已听牌且杠牌会改变听牌*/
                        {
                            Gang(i, false);
                        }
                    }
                    else
                    {
                        Gang(i, false);
                    }

                    // Pung is offered only to seats that can still change tiles; a locked seat
                    // always gets false.
                    if (pungs != null && pungs.Length > 0 && this.StateMachine.CanChangeTile(i))
                    {
                        otherPlayer.playerDecision.GetPlayerPeng(tileID, this);
                    }
                    else
                    {
                        Peng(i, false);
                    }

                }
                else
                {
                    Gang(i, false);
                    Hu(i, false);
                    Peng(i, false);
                }
            }
            else
            {
                Gang(i, false);
                Hu(i, false);
                Peng(i, false);
            }
        }
    }

    /// <summary>
    /// 杆牌判定
    /// </summary>
    /// <param name="playerID"></param>
    /// <param name="decision"></param>
    void Gang(int playerID, bool decision)
    {
        // Only the first answer per seat is stored; later answers for that seat are ignored but
        // still trigger CheckDecision. Accepting records false for the seat's pung and win:
        // Gang(2, true) adds playerPeng[2]=false and playerHu[2]=false unless answers were already
        // there.
        if (!playerGang.ContainsKey(playerID))
        {
            playerGang.Add(playerID, decision);
            if (decision)
            {
                Peng(playerID, false);
                Hu(playerID, false);
            }
        }
        CheckDecision();
    }

    void Peng(int playerID, bool decision)
    {
        // Same first-answer rule as Gang; accepting a pung records false for that seat's kong and
        // win.
        if (!playerPeng.ContainsKey(playerID))
        {
            playerPeng.Add(playerID, decision);
            if (decision)
            {
                Gang(playerID, false);
                Hu(playerID, false);
            }
        }
        CheckDecision();
    }

    void Hu(int playerID, bool decision)
    {
        // Same first-answer rule; accepting a win records false for that seat's kong and pung.
        if (!playerHu.ContainsKey(playerID))
        {
            playerHu.Add(playerID, decision);
            if (decision)
            {
                Gang(playerID, false);
                Peng(playerID, false);
            }
        }
        CheckDecision();
    }

    /// <summary>
    /// 检测所有玩家的决策
    /// </summary>
    void CheckDecision()
    {
        // With fewer than four entries in any map, the turn waits for further IGameSetDecision
        // answers.
        if (playerPeng.Count >= 4 && playerGang.Count >= 4 && playerHu.Count >= 4)
        {
            //胡优先于杠，杠优先于碰，都没有时则换到下一个玩家摸牌
            List<int> listHu = new List<int>();
            List<int> listGang = new List<int>();
            List<int> listPeng = new List<int>();

            // Collects the seats that answered yes for each kind of claim.
            foreach (int playerID in playerHu.Keys)
            {
                if (playerHu[playerID]) listHu.Add(playerID);
            }
            foreach (int playerID in playerGang.Keys)
            {
                if (playerGang[playerID]) listGang.Add(playerID);
            }
            foreach (int playerID in playerPeng.Keys) if (playerPeng[playerID]) listPeng.Add(playerID);

            if (listHu.Count > 0)
            {
                // All winning seats go to the win state together, so several players can win on
                // one discard.
                next = TilePlayState_Hu.Hu_DianPao(listHu.ToArray(), tileID);
                this.StateMachine.ChangeState(this);
            }

            else if (listGang.Count > 0)
            {
                // Only the first seat found in listGang gets the kong, using the tiles stored by
                // SetPlayerGang.
                this.next = TilePlayState_Gang.TilePlayState_MingGang(gangTiles, listGang[0]);
                this.StateMachine.ChangeState(this);
            }
            else if (listPeng.Count > 0)
            {
                UnityEngine.Debug.Log("Player" + listPeng[0] + " : 碰");
                this.next = new TilePlayState_Peng(tileID, listPeng[0]);
                this.StateMachine.ChangeState(this);
            }
            else if (listHu.Count == 0 && listGang.Count == 0 && listPeng.Count == 0)
            {
                // Nobody claimed, so the turn passes on and the next seat draws.
                GoDual();
            }

        }
    }

    void GoDual()
    {
        // A negative result, or the discarder's own seat, means no other seat can continue, so
        // onFinish is invoked instead of a draw.
        int nextAvailablePlayer = this.StateMachine.NextAvailablePlayer(this.StateMachine.PlayerID);
        UnityEngine.Debug.Log(nextAvailablePlayer);
        if (nextAvailablePlayer >= 0 && nextAvailablePlayer != this.StateMachine.PlayerID)
        {
            UnityEngine.Debug.Log(nextAvailablePlayer + " , " + this.StateMachine.PlayerID);
            // The turn is handed over before the draw state is created, so TilePlayState_Dual
            // gives the tile to the new current player.
            this.StateMachine.ChangePlayerRight(nextAvailablePlayer);
            this.next = new TilePlayState_Dual();
            this.StateMachine.ChangeState(this);
        }
        else
        {
            if (this.StateMachine.onFinish != null) this.StateMachine.onFinish();
        }
    }


    public override void UpdateState()
    {
    }

    /// <summary>
    /// Player answers feed the same recording methods as the automatic answers, so both follow the
    /// first-answer rule.
    /// </summary>
    void IGameSetDecision.SetPlayerHu(int player, bool decision)
    {
        Hu(player, decision);
    }

    void IGameSetDecision.SetPlayerPeng(int player, bool decision)
    {
        Peng(player, decision);
    }

    /// <summary>
    /// Tiles are stored only on acceptance; a refusal leaves earlier stored kong tiles as they
    /// were.
    /// </summary>
    void IGameSetDecision.SetPlayerGang(int player, int[] tiles, bool decision)
    {
        if (decision)
        {
            this.gangTiles = tiles;
        }
        Gang(player, decision);
    }


    /// <summary>
    /// Concealed kong, chow, discard and MingGang answers do not apply to claiming a discard and
    /// are ignored.
    /// </summary>
    void IGameSetDecision.SetPlayerAnGang(int playerID, int[] tiles, bool decision)
    {
    }

    void IGameSetDecision.SetPlayerChi(int player, int[] tilesChi, bool decision)
    {
    }

    void IGameSetDecision.SetPlayerDiscard(int playerID, int tileID)
    {
    }

    void IGameSetDecision.SetPlayerMingGang(int player, int[] tiles, bool decision)
    {
    }
}

/*==========================================
 * 玩家摸牌状态，此状态先播放摸牌的动画，然后指向打牌状态或者自摸状态
===========================================*/
public class TilePlayState_Dual : ATilePlayState_Base, IGameSetDecision
{
    public TilePlayState_Dual() { }

    /// <summary>
    /// Successor chosen by one of the decision callbacks.
    /// </summary>
    private IState next;
    /// <summary>
    /// Predecessor state. If it is a TilePlayState_Gang, a self-drawn win becomes GangShangKaiHua.
    /// </summary>
    private IState last;
    /// <summary>
    /// Concealed kongs found after the draw. SetPlayerGang matches the returned array by reference
    /// against this list.
    /// </summary>
    private List<int[]> anGang;
    /// <summary>
    /// Maps each added-kong tile array to {index into tilesShow, added tile}. Keys are array
    /// instances, so lookups need the exact array that was offered in gangs.
    /// </summary>
    private Dictionary<int[], int[]> buGang;
    /// <summary>
    /// Tile drawn this turn, or negative when the wall gave nothing.
    /// </summary>
    private int dualTileID = -1;
    public override IState NextState
    {
        get
        {
            return next;
        }
    }

    public override void ExitState()
    {
    }

    public override void InitState(IState lastState)
    {

        last = lastState;

        // GetNextTile gives a negative value when no tile is left; the remaining count is shown
        // either way.
        dualTileID = this.StateMachine.gameInfo.GetNextTile();

        UIControl.SetTileCount(this.StateMachine.gameInfo.RemainTileCount());
        UnityEngine.Debug.Log("抓出一张牌 ID: " + dualTileID);
        if (dualTileID >= 0)/*发到牌了*/
        {
            //玩家抓牌
            this.StateMachine.CurrentPlayer.tilesHand.Add(dualTileID);

            //记录玩家抓牌数
            this.StateMachine.CurrentPlayer.DualCount++;

            //播放玩家的发牌动画
            SceneControl.DualTile(this.StateMachine.PlayerID, dualTileID, new GameEvent(DualFinish));
        }
        else /*没有收到牌，进入流局*/
        {
            // Without a tile the round goes straight to LiuJu, with no animation.
            next = new TilePlayState_LiuJu();
            this.StateMachine.ChangeState(this);
        }
    }

    void DualFinish()
    {

        /************
        先判断是否可以胡,暗杠，补杠
         ******************/
        int[] retriveHandTiles = this.StateMachine.CurrentPlayer.tilesHand.ToArray();

        List<int> handList = new List<int>();

        // Any tile of the player's blankTileType rules out a self-drawn win. handList keeps the
        // other tiles for the kong checks.
        bool hu = true;
        for (int i = 0; i < retriveHandTiles.Length; i++)
        {
            if (TileTool.GetTileType(retriveHandTiles[i]) == this.StateMachine.CurrentPlayer.blankTileType)
            {
                hu = false;
            }
            else
            {
                handList.Add(retriveHandTiles[i]);
            }
        }
        /*判断是否可以自摸*/
        if (hu)
        {
            // HuZiMo is asked only when no blank-type tile was found.
            hu = this.StateMachine.gameInfo.rule.HuZiMo(retriveHandTiles);

        }

        List<int[]> gangs = new List<int[]>();

        //是否有暗杆
        anGang = this.StateMachine.gameInfo.rule.AnGang(handList.ToArray());

        // A null result from AnGang simply adds no concealed kong.
        if (anGang != null)
        {
            gangs.AddRange(anGang);
        }

        //是否有补杆
        int[] canBuGang = this.StateMachine.gameInfo.rule.BuGang(handList.ToArray(), this.StateMachine.CurrentPlayer.tilesShow);
        // Each candidate extends the first shown meld whose first tile has the same number and
        // type; a match in meld j=1 gives the entry {1, tile}. The same array object goes into
        // gangs and becomes the key, which lets SetPlayerGang recognise it.
        if (canBuGang != null && canBuGang.Length > 0)
        {
            buGang = new Dictionary<int[], int[]>();
            for (int i = 0; i < canBuGang.Length; i++)
            {
                for (int j = 0; j < this.StateMachine.CurrentPlayer.tilesShow.Count; j++)
                {
                    List<int> tidList = new List<int>(this.StateMachine.CurrentPlayer.tilesShow[j]);
                    if (TileTool.GetTileNumber(canBuGang[i]) == TileTool.GetTileNumber(tidList[0]) && TileTool.GetTileType(canBuGang[i]) == TileTool.GetTileType(tidList[0]))//注释：牌显示数字大小和种类一致
                    {
                        tidList.Add(canBuGang[i]);
                        int[] buGangTiles = tidList.ToArray();
                        int[] showIndexAndTile = new int[] { j, canBuGang[i] };
                        gangs.Add(buGangTiles); 
                        buGang.Add(buGangTiles, showIndexAndTile);
                        break;
                    }
                }
            }
        }


        //如果有无效牌则不可以自摸
        if (hu)
        {
            foreach (var item in retriveHandTiles)
            {
                if (TileTool.GetTileType(item) == this.StateMachine.CurrentPlayer.blankTileType)
                {
                    hu = false;
                    break;
                }
            }
        }

        // A player who can still change tiles is offered the win and the kongs when available, and
        // the discard always. The choice returns through the IGameSetDecision methods.
        if (this.StateMachine.CanChangeTile(this.StateMachine.PlayerID)) //没有进入听牌状态
        {
            if (hu)
            {
                this.StateMachine.CurrentPlayer.playerDecision.GetPlayerHu(this);
            }

            if (gangs.Count > 0)
            {
                this.StateMachine.CurrentPlayer.playerDecision.GetPlayerGang(gangs, this);
            }
            this.StateMachine.CurrentPlayer.playerDecision.GetPlayerDiscard(this);
        }
        else /*已经进入了听牌状态*/
        {
            // The interface reference is needed because the decision methods are explicit
            // interface implementations.
            IGameSetDecision decision = this;

            // Removing one copy of the drawn tile from a copy of the hand gives the pre-draw hand
            // for the HaveChangeTile check.
            List<int> tilesHands = new List<int>(this.StateMachine.CurrentPlayer.tilesHand);
            tilesHands.Remove(dualTileID); /*自摸取出来的牌*/

            int[] gang = null;
            //查看杆的牌是否符合听牌状态的要求
            for (int i = 0; i < gangs.Count; i++)
            {
                if (!this.StateMachine.HaveChangeTile(tilesHands.ToArray(), gangs[i]))
                {
                    for (int j = 0; j < gangs[i].Length; j++)
                    {
                        if (gangs[i][j] == dualTileID) { gang = gangs[i]; break; }
                    }
                    if (gang != null) break;
                }
            }
            // For a locked player the order is win first, then the chosen kong, otherwise the
            // drawn tile is discarded at once.
            if (hu) decision.SetPlayerHu(this.StateMachine.PlayerID, true);
            else if (gang != null) decision.SetPlayerGang(this.StateMachine.PlayerID, gang, true);
            else decision.SetPlayerDiscard(this.StateMachine.PlayerID, dualTileID);
        }

        /********************************
        *玩家可以胡，显示正常提示，反之关闭提示
        *********************************/
        if (this.StateMachine.PlayerID == 0)
        {
            if (this.StateMachine.gameInfo.playerInfos[0].win == false)
            {
                UnityEngine.Debug.Log("+++抓拍关闭灯泡");
                LocalPlayerDecision.main.CloseListionToTingPai();
            }
            else
                LocalPlayerDecision.main.OpenListionToTingPai();
        }
    }

    public override void UpdateState()
    {
    }

    void IGameSetDecision.SetPlayerChi(int player, int[] tilesChi, bool decision)
    {
    }



    /// <summary>
    /// A player cannot pung their own draw, so this answer is ignored; chow is likewise ignored.
    /// </summary>
    void IGameSetDecision.SetPlayerPeng(int player, bool decision)
    {
    }

    /// <summary>
    /// Acts only on an accepted kong by the current player; answers from other seats are ignored.
    /// </summary>
    void IGameSetDecision.SetPlayerMingGang(int playerID, int[] tiles, bool decision)
    {

        if (decision && playerID == this.StateMachine.PlayerID)
        {
            this.next = TilePlayState_Gang.TilePlayState_MingGang(tiles, playerID);
            this.StateMachine.ChangeState(this);
        }
    }

    void IGameSetDecision.SetPlayerHu(int player, bool decision)
    {
        if (decision)
        {
            // A draw whose predecessor is a kong state turns the self-drawn win into
            // GangShangKaiHua.
            if (last is TilePlayState_Gang)
            {
                next = TilePlayState_Hu.Hu_ZiMo_GangShangKaiHua(player, dualTileID);
            }
            else
            {
                next = TilePlayState_Hu.Hu_ZiMo(player, dualTileID);
            }
            this.StateMachine.ChangeState(this);
        }
    }

    void IGameSetDecision.SetPlayerAnGang(int playerID, int[] tiles, bool decision)
    {
        if (decision && playerID == this.StateMachine.PlayerID)
        {
            this.next = TilePlayState_Gang.TilePlayState_AnGang(tiles);
            this.StateMachine.ChangeState(this);
        }
    }

    /// <summary>
    /// The tile is taken as given; TilePlayState_Discard removes it from the current player's hand
    /// when it is entered.
    /// </summary>
    void IGameSetDecision.SetPlayerDiscard(int playerID, int tileID)
    {
        next = new TilePlayState_Discard(tileID);
        this.StateMachine.ChangeState(this);
        if (playerID != 0) return;

        foreach (var item in this.StateMachine.gameInfo.playerInfos[0].tilesHand)
        {
            if (TileTool.GetTileType(item) == this.StateMachine.CurrentPlayer.blankTileType)
            {
                Debug.Log("跳出置灰的牌!!!!!!!!!");
                return;
            }
        }

    }

    void IGameSetDecision.SetPlayerGang(int player, int[] tiles, bool decision)
    {
        if (decision && player == this.StateMachine.PlayerID)
        {
            UnityEngine.Debug.Log("Player" + player + " : Gang ");
            // List.Contains and Dictionary.ContainsKey compare arrays by reference. tiles must
            // therefore be an array object that DualFinish put into gangs; an equal but new array
            // matches neither, and nothing happens.
            if (anGang != null && anGang.Count > 0 && anGang.Contains(tiles))
            {
                UnityEngine.Debug.Log("Player" + player + " : AnGang ");
                this.next = TilePlayState_Gang.TilePlayState_AnGang(tiles);
                this.StateMachine.ChangeState(this);
            }
            else if (buGang != null && buGang.Count > 0 && buGang.ContainsKey(tiles))
            {
                UnityEngine.Debug.Log("Player" + player + " : BuGang " );
                // The stored pair {meld index, added tile} supplies the two arguments of the
                // added-kong state.
                this.next = TilePlayState_Gang.TilePlayState_BuGang(buGang[tiles][0], buGang[tiles][1]);
                this.StateMachine.ChangeState(this);
            }
        }
    }


}

/*========================================
 * 玩家杠类
=========================================*/
public class TilePlayState_Gang : ATilePlayState_Base
{

    /// <summary>
    /// Kong tiles for concealed and exposed kongs; not set for an added kong.
    /// </summary>
    private int[] tiles;
    private static int localtile;

    private IState next;
    /// <summary>
    /// Seat claiming another player's discard. A negative value marks a kong made on the player's
    /// own turn.
    /// </summary>
    private int changePlayerID = -1;

    /// <summary>
    /// Index into tilesShow and the tile added to that meld. Both must be non-negative for the
    /// added-kong path.
    /// </summary>
    private int buGangShow = -1;
    private int buGangtileID = -1;

    /// <summary>
    /// Instances come only from the three factories, and the fields each one sets decide which path
    /// InitState takes.
    /// </summary>
    private TilePlayState_Gang() { }

    public static TilePlayState_Gang TilePlayState_AnGang(int[] tiles)
    {
        return new TilePlayState_Gang() { tiles = tiles };
    }

    public static TilePlayState_Gang TilePlayState_BuGang(int tileIndex, int tile)
    {
        return new TilePlayState_Gang() { buGangShow = tileIndex, buGangtileID = tile };
    }

    public static TilePlayState_Gang TilePlayState_MingGang(int[] tiles, int playerID)
    {
        return new TilePlayState_Gang() { tiles = tiles, changePlayerID = playerID };
    }

    public override IState NextState
    {
        get { return next; }
    }

    public override void ExitState()
    {
    }

    public override void InitState(IState lastState)
    {
        // Paths are tried in order: own-turn added kong, own-turn concealed kong, then exposed
        // kong from a discard. A state matching none still plays the effect and hint below.
        if (changePlayerID < 0)/*自己摸牌杆牌*/
        {
            UnityEngine.Debug.Log("进入自摸杠 ");
            if (buGangShow >= 0 && buGangtileID >= 0)/*补杠*/
            {
                UnityEngine.Debug.Log("处理补杠");
                // The shown meld is replaced by a new array one tile longer, so the old meld array
                // itself is not modified.
                List<int> list = new List<int>(this.StateMachine.CurrentPlayer.tilesShow[buGangShow]);
                list.Add(buGangtileID);
                this.StateMachine.CurrentPlayer.tilesShow[buGangShow] = list.ToArray();

                this.StateMachine.CurrentPlayer.tilesHand.Remove(buGangtileID);

                SceneControl.BuGangTile(this.StateMachine.PlayerID, buGangShow, buGangtileID, new GameEvent(BuGangFinish));

                // Every other seat that CanPlay is charged. A seat-0 entry in the result, when
                // present, goes to the win-rate record.
                List<int> otherPlayers = new List<int>();
                for (int i = 0; i < 4; i++)
                {
                    if (i != this.StateMachine.PlayerID && this.StateMachine.CanPlay(i))
                    {
                        otherPlayers.Add(i);
                    }
                }

                // The last argument is 1 here and 2 for concealed and exposed kongs.
                Dictionary<int, long> wins = this.StateMachine.WinWinPoint(this.StateMachine.PlayerID, otherPlayers.ToArray(), 1);
                if (wins.ContainsKey(0))
                {
                    GameWinRateRecord.Instance.RecordWinRate(wins[0]);
                }

                this.StateMachine.gameInfo.Action.Add(
                     PlayerGameAction_Gang.Gang(wins, PlayerGameAction_Gang.GangType.BuGang));
            }
            else if (tiles != null)/*暗杠*/
            {
                UnityEngine.Debug.Log("处理暗杠");
                for (int i = 0; i < tiles.Length; i++)
                {
                    // Removes each kong tile from the hand, then adds the same array as a new
                    // shown meld.
                    this.StateMachine.CurrentPlayer.tilesHand.Remove(tiles[i]);
                }

                this.StateMachine.CurrentPlayer.tilesShow.Add(tiles);

                SceneControl.AnGangTile(this.StateMachine.PlayerID, tiles, new GameEvent(AnGangFinish));

                List<int> otherPlayers = new List<int>();
                for (int i = 0; i < 4; i++)
                {
                    if (i != this.StateMachine.PlayerID && this.StateMachine.CanPlay(i))
                    {
                        otherPlayers.Add(i);
                    }
                }

                Dictionary<int, long> wins = this.StateMachine.WinWinPoint(this.StateMachine.PlayerID, otherPlayers.ToArray(), 2);
                if (wins.ContainsKey(0))
                {
                    GameWinRateRecord.Instance.RecordWinRate(wins[0]);
                }

                this.StateMachine.gameInfo.Action.Add(
                    PlayerGameAction_Gang.Gang(wins, PlayerGameAction_Gang.GangType.AnGang));
            }
        }
        else if (tiles != null)/*别人打的牌*/
        {
            UnityEngine.Debug.Log("处理明杠");
            // The turn moves to the claiming seat first, so CurrentPlayer and PlayerID refer to it
            // for the rest of this path.
            this.StateMachine.ChangePlayerRight(changePlayerID);
            for (int i = 0; i < tiles.Length; i++)
            {
                // The kong array mixes the claimed discard with tiles from the hand. Each tile is
                // removed from whichever collection holds it.
                if (this.StateMachine.gameInfo.tilesDiscard.Contains(tiles[i]))
                {
                    this.StateMachine.gameInfo.tilesDiscard.Remove(tiles[i]);
                }
                if (this.StateMachine.CurrentPlayer.tilesHand.Contains(tiles[i]))
                {
                    this.StateMachine.CurrentPlayer.tilesHand.Remove(tiles[i]);
                }
            }

            this.StateMachine.CurrentPlayer.tilesShow.Add(tiles);

            SceneControl.MingGangTile(
                    this.StateMachine.PlayerID,
                    this.StateMachine.LastPlayer,
                    tiles, new GameEvent(MingGangFinish));

            List<int> bePlayers = new List<int>();
            // Only LastPlayer is charged for an exposed kong, and it is also passed to the
            // animation.
            bePlayers.Add(this.StateMachine.LastPlayer);

            Dictionary<int, long> wins = this.StateMachine.WinWinPoint(this.StateMachine.PlayerID, bePlayers.ToArray(), 2);
            if (wins.ContainsKey(0))
            {
                GameWinRateRecord.Instance.RecordWinRate(wins[0]);
            }

            this.StateMachine.gameInfo.Action.Add(
                PlayerGameAction_Gang.Gang(wins, PlayerGameAction_Gang.GangType.MingGang));

        }

        // Runs on every path, for the seat that now holds the turn.
        UIControl.UI_Players[this.StateMachine.PlayerID].EffectGang();

        /********杠牌后更新听牌提示********/
        LocalPlayerDecision.main.ShowTingPai();
    }

    public override void UpdateState()
    {
    }


    void MingGangFinish()
    {
        GoDual();
    }

    void AnGangFinish()
    {
        GoDual();
    }

    void BuGangFinish()
    {
        GoDual();
    }

    /// <summary>
    /// All three animation callbacks end here. Unless GameOver, the same player draws a replacement
    /// tile, and TilePlayState_Dual treats a kong predecessor as a draw after a kong.
    /// </summary>
    void GoDual()
    {
        if (this.StateMachine.GameOver)
        {
            if (this.StateMachine.onFinish != null) this.StateMachine.onFinish();
        }
        else
        {
            this.next = new TilePlayState_Dual();
            this.StateMachine.ChangeState(this);
        }
    }
}
