/*
 * Swap-three phase. InitState draws a seat offset, sorts every hand and asks each player's
 * decision, cast to IGetPlayerChooseTiles, for its pick. SetPlayerChooseTiles collects the picks
 * by seat. Once all four seats have answered, StartChoose moves the tiles in both the hand data
 * and the scene. It then shows a direction message whose callback, ChangEnd, advances to
 * GameRelinquishSuit.
 */
using UnityEngine;
using System.Collections.Generic;
public class GameChangeTree : GameStateBase , ISetPlayerChooseTiles
{
    private int changeType;
    private Dictionary<int, List<int>> chooseTiles = new Dictionary<int, List<int>>();

    public GameChangeTree()
    {

    }
    public override IState NextState
    {
        get
        {
            return new GameRelinquishSuit();
        }
    }
    public override void InitState()
    {
        Debug.Log("进入换三张---------------------------");
        UI_Message.ShowFlowMessage("换三张");
        // Random.Range with int arguments excludes the maximum, so it yields -1, 0 or 1. Remapping
        // 0 to 2 makes -1, 1 and 2 equally likely.
        changeType = Random.Range(-1, 2);
        if (changeType == 0) changeType = 2;
        for (int i = 0; i < 4; i++)
        {
            SceneControl.TileSort(i, TileTool.AllTileType());
            PlayerInfo p = myMachine.gameInfo.playerInfos[i];
            ((IGetPlayerChooseTiles)p.playerDecision).GetPlayerChooseTiles(this);
        }
    }
    public void SetPlayerChooseTiles(int id, List<int> list)
    {
        // Picks are keyed by seat, so a repeated answer replaces the earlier one. The swap starts
        // only when the fourth distinct seat answers.
        chooseTiles[id] = list;
        if (chooseTiles.Count == 4)
        {
            StartChoose();
        }
    }
    /// <summary>
    /// 找出获得牌的角色
    /// </summary>
    /// <param name="playerID"></param>
    /// <returns></returns>
    int GetTileTargetPlayerID(int playerID)
    {
        int ret = playerID;

        ret += changeType;
        if (ret >= 4) { ret -= 4; }
        else if (ret < 0) { ret += 4; }

        return ret;
    }
    /// <summary>
    /// 开始换牌
    /// </summary>
    void StartChoose()
    {
        //开始按照规则相互换牌

        //实例化表现，表现结束后再换状态。
        for (int i = 0; i < 4; i++)
        {
            int[] remove = chooseTiles[i].ToArray();
            // Seat i gives away its own pick and receives the pick of seat (i + changeType) mod 4.
            // Example: changeType 2 gives seat 3 the tiles picked by seat 1.
            int[] add = chooseTiles[GetTileTargetPlayerID(i)].ToArray();
            ChangeTile(myMachine.gameInfo.playerInfos[i], remove, add);
            SceneControl.RemoveHandTile(i, remove);
            SceneControl.AddHandTile(i, add);
        }
        switch (changeType)
        {
            case 2:
                UI_Message.ShowFlowMessage("对家换三张", UI_Message.Direction.Down, ChangEnd);
                break;
            case 1:
                UI_Message.ShowFlowMessage("逆时针换三张", UI_Message.Direction.Right, ChangEnd);
                break;
            case -1:
                UI_Message.ShowFlowMessage("顺时针换三张", UI_Message.Direction.Left, ChangEnd);
                break;
        }
        Debug.Log("!!!!!!!" + changeType + "换牌结束");
    }
    private void ChangeTile(PlayerInfo player, int[] removeTiles, int[] addTiles)
    {
        foreach (int tile in removeTiles)
        {
            player.tilesHand.Remove(tile);
        }
        foreach (int tile in addTiles)
        {
            player.tilesHand.Add(tile);
        }
    }

    void ChangEnd()
    {
        Debug.Log("切换换三张");
        myMachine.ChangeState(this);
    }

    public override void UpdateState()
    {

    }
    public override void ExitState()
    {

    }

}
