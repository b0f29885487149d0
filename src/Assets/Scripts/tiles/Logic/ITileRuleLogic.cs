/*
 * The rule contract for claiming and winning: peng and kong queries return tile arrays (AnGang can
 * return several), two win checks return bools, and two methods build and group an int list by
 * TileType.
 */
using System.Collections.Generic;

/// <summary>
/// 碰杠胡规则
/// </summary>
public interface ITileRuleLogic
{
    int[] Peng(int[] holdTiles, int tileID);

    int[] MingGang(int[] holdTiles, int tileID);

    List<int[]> AnGang(int[] holdTiles);

    int[] BuGang(int[] holdTiles, List<int[]> tilesShow);

    bool HuDianPao(int[] holdTiles, int tileID);

    bool HuZiMo(int[] holdTiles);

    List<int> GetHuList(int[] cardList);

    Dictionary<TileType, Dictionary<int, int>> HuListToMap(List<int> h_list, List<int> outCardList);
}
