/*
 * Implements claim and win checks for one rule set through a single shared instance: concealed,
 * added and exposed kongs, pungs, self-drawn and discard wins, waiting tiles, missing suits and a
 * three-tile suggestion. Is_HU sorts the tiles and lists candidate pairs with GetDuiList. For each
 * pair removed, DangQianDuiIsHU asks whether the rest splits into runs and triplets, which
 * RemoveABC_EX and RemovDDD_EX take out in place. Methods here that start from an array copy it
 * into a new list first. Tiles are integer IDs compared by TileTool type and number.
 */
using System;
using System.Collections.Generic;

class XueLiuRule : ITileRuleLogic
{
    private static XueLiuRule _Instance;

    private XueLiuRule()
    {
    }

    //单例
    public static XueLiuRule Instance()
    {
        if (_Instance == null)
        {
            _Instance = new XueLiuRule();
        }
        return _Instance;
    }

    /// <summary>
    /// 暗杠 (一次循环,全部杠的长度不足4)
    /// </summary>
    /// <returns>List里存的是数组长度是4的数组</returns>
    public List<int[]> AnGang(int[] holdTiles)
    {
        // Works on a copy. The first remaining tile seeds a group, later tiles with the same type
        // and number move into it, and a group reaching four is recorded. Smaller groups are
        // dropped. Example: four 3-Tong and three 5-Wan yield one array of the four 3-Tong IDs.
        List<int> holdTileAdd = new List<int>(holdTiles);
        List<int[]> gangs = new List<int[]>();

        while (holdTileAdd.Count > 0)
        {
            List<int> gang = new List<int>();  //杠列表
            gang.Add(holdTileAdd[0]);
            holdTileAdd.RemoveAt(0);
            int i = 0;
            while (i < holdTileAdd.Count)
            {
                if (TileTool.GetTileType(gang[0]) == TileTool.GetTileType(holdTileAdd[i]) && TileTool.GetTileNumber(gang[0]) == TileTool.GetTileNumber(holdTileAdd[i]))
                {
                    gang.Add(holdTileAdd[i]);
                    holdTileAdd.RemoveAt(i);
                    if (gang.Count >= 4)
                    {
                        gangs.Add(gang.ToArray());
                        break;
                    }
                }
                else {
                    i++;
                }
            }
        }
        // Null, not an empty list, when no four was found.
        if (gangs.Count > 0)
            return gangs;
        return null;
    }

    /// <summary>
    /// A shown 3-tile meld whose first two tiles have equal numbers counts as a pung. For each such
    /// pung, the first held tile with its type and number is added. Returns null when nothing
    /// qualifies.
    /// </summary>
    public int[] BuGang(int[] holdTiles, List<int[]> tilesShow)
    {
        List<int> canBuGang = new List<int>();  //补杠列表
        foreach (int[] arr in tilesShow)
        {
            if (arr.Length == 3 && TileTool.GetTileNumber(arr[0]) == TileTool.GetTileNumber(arr[1]))
            {
                foreach (int holdTile in holdTiles)
                {
                    if (TileTool.GetTileNumber(arr[0]) == TileTool.GetTileNumber(holdTile)
                        && TileTool.GetTileType(arr[0]) == TileTool.GetTileType(holdTile))
                    {
                        canBuGang.Add(holdTile);
                        break;
                    }
                }
            }
        }
        if (canBuGang.Count == 0)
            return null;
        int[] result = new int[canBuGang.Count];
        for (int i = 0; i < canBuGang.Count; i++)
            result[i] = canBuGang[i];

        return result;

    }

    /// <summary>
    /// Always returns null, so no chow options are produced.
    /// </summary>
    public List<int[]> Chi(int[] holdTiles, int tileID)
    {
        return null;
    }

    /// <summary>
    /// The hand is copied before the discard is added, since Is_HU sorts the list it receives.
    /// </summary>
    public bool HuDianPao(int[] holdTiles, int tileID)
    {
        List<int> iList = new List<int>(holdTiles);
        iList.Add(tileID);
        if (Is_HU(iList)) return true;
        return false;
    }

    public bool HuZiMo(int[] holdTiles)
    {
        
        List<int> iList = new List<int>(holdTiles);
        if (Is_HU(iList)) return true;
        return false;
    }

    /// <summary>
    /// Needs three held tiles matching the claimed tile. Returns them in hand order with tileID as
    /// the fourth entry, or null when fewer than three match. Peng, by contrast, returns only the
    /// two held tiles.
    /// </summary>
    public int[] MingGang(int[] holdTiles, int tileID)
    {
        int[] gang = new int[4]; //杠
        int index = 0;
        for (int i = 0; i < holdTiles.Length; i++)
        {
            if (TileTool.GetTileType(tileID) == TileTool.GetTileType(holdTiles[i]) && TileTool.GetTileNumber(tileID) == TileTool.GetTileNumber(holdTiles[i]))
            {
                gang[index] = holdTiles[i];
                index++;
                if (index == 3)
                {
                    gang[index] = tileID;
                    return gang;
                }

            }
        }
        return null;
    }

    public int[] Peng(int[] holdTiles, int tileID)
    {

        int[] peng = new int[2]; //碰
        int index = 0;
        for (int i = 0; i < holdTiles.Length; i++)
        {
            if (TileTool.GetTileType(tileID) == TileTool.GetTileType(holdTiles[i]) && TileTool.GetTileNumber(tileID) == TileTool.GetTileNumber(holdTiles[i]))
            {
                peng[index] = holdTiles[i];
                index++;
                if (index == 2)
                {
                    return peng;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Tile count is not checked here. Seven or more pairs win at once; otherwise each pair in turn
    /// is taken out of a fresh copy and the rest tested. Example: Wan 1,1,2,3,4 loses the 1-1 pair,
    /// leaving the run 2,3,4, so the hand wins.
    /// </summary>
    public bool Is_HU(List<int> cardList)
    {
        cardList.Sort();
        List<int[]> DuiList = GetDuiList(cardList);
        // 没有对子 无法胡牌
        if (DuiList == null) return false;
        // 七对直接胡牌
        if (DuiList.Count >= 7) return true;
        // 遍历所有能组成对的牌判断是否成立
        while (DuiList.Count > 0)
        {
            //去掉一对牌后复制一份新的
            List<int> iList = new List<int>(cardList);
            // Remove drops one occurrence of each of the pair's two IDs.
            iList.Remove(DuiList[0][0]);
            iList.Remove(DuiList[0][1]);
            if (DangQianDuiIsHU(iList)) { return true; }
            DuiList.RemoveAt(0);
        }
        return false;
    }

    //返回所有对子的列表
    public List<int[]> GetDuiList(List<int> cardlist)
    {
        // Sorts the caller's list in place and reads cardlist[0], so the list must be non-empty.
        // Pairs form only between neighbours, so identical faces must be adjacent after sorting by
        // ID.
        cardlist.Sort();
        List<int[]> DuiList = new List<int[]>();
        int[] DuiArr = new int[2]; //记录每次比较的值

        DuiArr[0] = cardlist[0];
        for (int i = 0; i < cardlist.Count; i++)
        {
            int tileID = cardlist[i];
            // DuiArr[0] holds the last unpaired tile, and a different ID with the same type and
            // number completes the pair. On the first pass, cardlist[0] meets itself and falls to
            // the else branch because the IDs match.
            if (DuiArr[0] >= 0 && TileTool.GetTileType(tileID) == TileTool.GetTileType(DuiArr[0]) && TileTool.GetTileNumber(tileID) == TileTool.GetTileNumber(DuiArr[0]) && DuiArr[0] != tileID)
            {
                DuiArr[1] = tileID;
                DuiList.Add(DuiArr);
                DuiArr = new int[2];
                // The -1 marker fails the >= 0 test, so the next tile starts a fresh candidate.
                // Example: identical tiles a,b,c give pair (a,b) and leave c; four identical tiles
                // give two pairs.
                DuiArr[0] = -1;
            }
            else {
                DuiArr[0] = tileID;
            }
        }
        // Callers test for this null rather than for an empty list.
        if (DuiList.Count == 0)
        {
            return null;
        }
        return DuiList;
    }


    /// <summary>
    ///  此函数只用于麻将胡牌的递归逻辑判断 外不可调用 返回true说明成立 
    /// </summary>
    /// <param name="cardList"> 当前判断ArrayList 存入卡牌 删除胡牌所需卡牌后 剩余卡牌 </param>
    /// <returns> 剩余牌是否符合胡牌要求</returns>
    public bool DangQianDuiIsHU(List<int> cardList)
    {
        if (cardList.Count == 0) { return true; }
        // 防止重复引用 复制副本
        List<int> iList = new List<int>(cardList);
        // Two greedy orders are tried on copies: all runs then all triplets, and then the reverse.
        // After that, one run or one triplet is removed and the rest recursed on. The copies
        // matter because every remover edits its list in place.
        RemoveAllABC(iList);
        RemoveAllDDD(iList);
        if (iList.Count == 0) { return true; }
        iList = new List<int>(cardList);
        RemoveAllDDD(iList);
        RemoveAllABC(iList);
        if (iList.Count == 0) { return true; }
        // 最小的牌组成顺子或刻子后递归
        iList = new List<int>(cardList);
        // Recursion happens only after a successful removal of three tiles, so the depth is at
        // most a third of the list length.
        if (RemoveABC_EX(iList) && DangQianDuiIsHU(iList)) { return true; }
        iList = new List<int>(cardList);
        if (RemovDDD_EX(iList) && DangQianDuiIsHU(iList)) { return true; }
        return false;
    }

    // 每次递归调用的遍历一遍ABC
    public void RemoveAllABC(List<int> cList)
    {
        while (RemoveABC_EX(cList)) ;
    }

    // 每次递归调用的遍历一遍DDD
    public void RemoveAllDDD(List<int> cList)
    {
        while (RemovDDD_EX(cList)) ;
    }

    /// <summary>
    /// Removes one run anchored at the first tile, taking the next tile of the same type numbered
    /// one above the last taken. If the first tile starts no run, it returns false without trying
    /// others, so it depends on a sorted list. Example: 1W,2W,2W,3W removes 1W, the first 2W and
    /// 3W, leaving 2W.
    /// </summary>
    public bool RemoveABC_EX(List<int> cList)
    {
        if (cList.Count < 3)
        {
            return false;
        }

        int[] target = new int[3]; //筛子 只含顺序牌的数组
        int lastIndex = 0;               // 0表示判断起始值，1,2判断顺序，3判断分值
        int cursor = -1;             //集合游标


        //遍历
        lastIndex = 0;
        cursor++;     //每次递归游标都进一 为了遍历每个元素以判断1 9
        target[lastIndex] = cList[cursor];
        for (int i = cursor; i < cList.Count; i++)
        {
            if (TileTool.GetTileType(target[lastIndex]) == TileTool.GetTileType(cList[i]) &&
                TileTool.GetTileNumber(target[lastIndex]) + 1 == TileTool.GetTileNumber(cList[i]))
            {
                lastIndex++;
                target[lastIndex] = cList[i];
                if (lastIndex == 2)
                {
                    for (int j = 0; j < target.Length; j++)
                    {
                        cList.Remove(target[j]);
                    }
                    return true;
                }
            }
        }
        return false;
    }

    //帅子 只含对子的数组
    public bool RemovDDD_EX(List<int> clist)
    {
        // Finds the first three adjacent entries with the same type and number and distinct IDs,
        // and removes them. A mismatch restarts the run at the current tile, so the triplet need
        // not be at the front. Example: 2T,5W,5W,5W removes the three 5W.
        if (clist.Count < 3)
        {
            return false;
        }

        int[] xuanzi_dui = new int[3];  //筛子 只含对子的牌
        int lastIndex = 0;               //计个数 lastIndex=2 成功  lastIndex < 2 未成功  筛子下标
        xuanzi_dui[lastIndex] = clist[0]; // 第一张牌

        //判断
        for (int i = 0; i < clist.Count; i++)
        {
            if (TileTool.GetTileType(clist[i]) == TileTool.GetTileType(xuanzi_dui[lastIndex]) &&
                TileTool.GetTileNumber(clist[i]) == TileTool.GetTileNumber(xuanzi_dui[lastIndex])
                && xuanzi_dui[lastIndex] != clist[i])
            {
                lastIndex++;
                xuanzi_dui[lastIndex] = clist[i];
                if (lastIndex == 2)
                {
                    break;
                }
            }
            else
            {
                lastIndex = 0;
                xuanzi_dui[lastIndex] = clist[i];
            }
        }

        if (lastIndex < 2)
        {
            return false;
        }
        else
        { //三张成功 删除集合中相应元素
            foreach (int ca in xuanzi_dui)
            {
                clist.Remove(ca);
            }
            return true;
        }
    }

    #region  废弃的校验函数 每次只删除一组牌再递归

    /// <summary>
    /// Removes one run from the front and recurses. If the front tile starts no run, it removes one
    /// triplet through RemovDDD and recurses again. It succeeds when the list empties and fails
    /// with one or two tiles left.
    /// </summary>
    public bool RemovABC(List<int> cList)
    {
        if (cList.Count <= 0)
        {
            return true;
        }

        if (cList.Count < 3)
        {
            return false;
        }

        int[] target = new int[3]; //筛子 只含顺序牌的数组

        int lastIndex = 0;               // 0表示判断起始值，1,2判断顺序，3判断分值
        int cursor = -1;             //集合游标
                                     //遍历
        lastIndex = 0;
        cursor++;     //每次递归游标都进一 为了遍历每个元素以判断1 9
        target[lastIndex] = cList[cursor];
        for (int i = cursor; i < cList.Count; i++)
        {
            if (TileTool.GetTileType(target[lastIndex]) == TileTool.GetTileType(cList[i]) &&
                TileTool.GetTileNumber(target[lastIndex]) + 1 == TileTool.GetTileNumber(cList[i]))
            {
                lastIndex++;
                target[lastIndex] = cList[i];
                if (lastIndex == 2)
                {
                    for (int j = 0; j < target.Length; j++)
                    {
                        cList.Remove(target[j]);
                    }
                    return RemovABC(cList);
                }
            }
        }

        if (RemovDDD(cList))
        {
            return RemovABC(cList);
        }

        return false;
    }

    /// <summary>
    /// Same triplet search as RemovDDD_EX, except that an empty list counts as success.
    /// </summary>
    public bool RemovDDD(List<int> clist)
    {
        if (clist.Count <= 0)
        {
            return true;
        }

        if (clist.Count < 3)
        {
            return false;
        }

        int[] xuanzi_dui = new int[3];  //筛子 只含对子的牌
        int lastIndex = 0;               //计个数 lastIndex=2 成功  lastIndex < 2 未成功  筛子下标
        xuanzi_dui[lastIndex] = clist[0]; // 第一张牌

        //判断
        for (int i = 0; i < clist.Count; i++)
        {
            if (TileTool.GetTileType(clist[i]) == TileTool.GetTileType(xuanzi_dui[lastIndex]) &&
               TileTool.GetTileNumber(clist[i]) == TileTool.GetTileNumber(xuanzi_dui[lastIndex])
               && xuanzi_dui[lastIndex] != clist[i])
            {
                lastIndex++;
                xuanzi_dui[lastIndex] = clist[i];
                if (lastIndex == 2)
                {
                    break;
                }
            }
            else
            {
                lastIndex = 0;
                xuanzi_dui[lastIndex] = clist[i];
            }
        }

        if (lastIndex < 2)
        {
            return false;
        }
        else
        {
            //三张成功 删除集合中相应元素
            foreach (int ca in xuanzi_dui)
            {
                clist.Remove(ca);
            }
            return true;

        }
    }

    #endregion

    /// <summary>
    /// 判断缺那种牌  不带风牌
    /// </summary>
    /// <param name="cardList">手牌</param>
    public TileType[] MissingType(int[] cardList)
    {
        // Starts from the three suits and strikes out each suit seen in the hand; other types
        // leave the result unchanged. Example: a hand of only Wan and Tong returns [Tiao].
        List<TileType> list = new List<TileType>() { TileType.Wan, TileType.Tiao, TileType.Tong };
        foreach (int curCard in cardList)
        {
            list.Remove(TileTool.GetTileType(curCard));
        }
        return list.ToArray();
    }

    /// <summary>
    /// 是否统一花色
    /// </summary> 
    public bool AllOneType(int[] cardList)
    {
        // Reads cardList[0], so the array must be non-empty.
        TileType type = TileTool.GetTileType(cardList[0]);
        foreach (int a in cardList)
        {
            if (TileTool.GetTileType(a) != type)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 皇七对 新疆流行
    /// </summary>
    public bool SevenPairs(int[] cardList) {
        // The array is copied into a new list, so GetDuiList's sort leaves cardList unchanged.
        // Exactly seven pairs are required here, whereas Is_HU accepts seven or more.
        List<int[]> list = GetDuiList(new List<int>(cardList));
        if (list != null && list.Count == 7)
            return true;
        return false;
    }

    /// <summary>
    /// 听牌返回牌id列表
    /// </summary>
    public List<int> GetHuList(int[] cardList)
    {
        List<int> huList = new List<int>();
        // Candidates are IDs 0 to 107 minus those in the hand. Each is added to a fresh copy and
        // tested with Is_HU. Results are IDs, so one winning face can appear once per remaining
        // ID.
        for (int i = 0; i < 108; i++)
            huList.Add(i);
        foreach (int ca in cardList)
            huList.Remove(ca);
        List<int> returnList = new List<int>();

        foreach (int ca in huList)
        {
            List<int> addList = new List<int>(cardList);
            addList.Add(ca);
            addList.Sort();
            if (Is_HU(addList)) returnList.Add(ca);
        }
        return returnList;
    }

    /// <summary>
    /// HU牌ID转dir  【手牌中胡牌 col数量】
    /// </summary>
    public Dictionary<TileType, Dictionary<int, int>> HuListToMap(List<int> h_list, List<int> outCardList)
    {
        // Counts the winning IDs per type and number, then subtracts one for each ID in
        // outCardList whose face is already counted; a null outCardList skips that step. Example:
        // two 3-Tiao IDs and one 3-Tiao out give Tiao -> {3: 1}.
        Dictionary<TileType, Dictionary<int, int>> dir = new Dictionary<TileType, Dictionary<int, int>>();
        foreach (int card in h_list)
        {
            TileType curType = TileTool.GetTileType(card);
            if (!dir.ContainsKey(curType))
            {
                dir.Add(curType, new Dictionary<int, int>());
            }
            if (!dir[curType].ContainsKey(TileTool.GetTileNumber(card)))
            {
                dir[curType].Add(TileTool.GetTileNumber(card), 1);
            }
            else
            {
                dir[curType][TileTool.GetTileNumber(card)]++;
            }
        }
        ///已经有的牌去除
        if (outCardList != null)
        {
            foreach (int id in outCardList)
            {
                if (dir.ContainsKey(TileTool.GetTileType(id)) && dir[TileTool.GetTileType(id)].ContainsKey(TileTool.GetTileNumber(id)))
                {
                    dir[TileTool.GetTileType(id)][TileTool.GetTileNumber(id)]--;
                }
            }
        }

        return dir;
    }

    /// <summary>
    /// 选把牌: 查询手牌，取至少有3张的花色中牌量最少的一色，其中3张用于建议本方玩家打出
    /// </summary>
    public List<int> GetChooseTilesRecommend(PlayerInfo pi)
    {
        // Buckets the hand into Wan, Tong and Tiao, orders the buckets by size and takes the
        // smallest with at least three tiles. Its first three tiles, in hand order, are returned.
        // Example: 2 Wan, 4 Tong and 5 Tiao pick Tong. Equal-sized buckets may come out in either
        // order, since List.Sort is not stable.
        List<int> recommend = new List<int>();
        //wan,tong,tiao
        List<List<int>> list = new List<List<int>>() { new List<int>(), new List<int>(), new List<int>() };

        foreach (int key in pi.tilesHand)
        {
            switch (TileTool.GetTileType(key))
            {
                case TileType.Wan:
                    list[0].Add(key);
                    break;
                case TileType.Tong:
                    list[1].Add(key);
                    break;
                case TileType.Tiao:
                    list[2].Add(key);
                    break;
            }
        }
        list.Sort((x, y) => { return x.Count.CompareTo(y.Count); });

        List<int> suitTiles = null;

        // At least one suit must hold three or more tiles; otherwise suitTiles is still null when
        // indexed below.
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].Count > 2)
            {

                suitTiles = list[i];
                break;
            }
        }
        for (int i = 0; i < 3; i++)
        {
            recommend.Add(suitTiles[i]);
        }

        return recommend;
    }
}
