using System.Collections.Generic;
using UnityEngine;

public class TilesManager : MonoBehaviour
{

    public Transform[] mTileWalls;

    public MajiangTable table;
    public TilesAssetManager TilesTypeAsset;
    public PlayerTile[] players;


    SceneEffect sceneEffect;
    public SceneEffect SceneEffect
    {
        get
        {
            return sceneEffect;
        }
        set
        {
            sceneEffect = value;
            for (int i = 0; i < players.Length; i++)
            {
                players[i].SceneEffect = sceneEffect;
            }
        }
    }

    public void Init()
    {
        TilesTypeAsset.ResetAll();
        for (int i = 0; i < players.Length; i++)
        {
            players[i].Init();
        }
    }

    public void NewTiles(int[] array, int DeclarerPlayer, GameEvent callBack)
    {
        TilesTypeAsset.ResetAll();
        table.NewTile(callBack);

        int[] perNum = new int[GameDefine.MAX_PLAYER];
        int inNum = TilesTypeAsset.TilesCount / GameDefine.MAX_PLAYER;

        if (inNum % 2 != 0)
        {
            for (int i = 0; i < GameDefine.MAX_PLAYER; i++)
            {
                if (i % 2 != 0)
                    perNum[i] = inNum - 1;
                else
                    perNum[i] = inNum + 1;
            }
        }
        else
        {
            for (int i = 0; i < GameDefine.MAX_PLAYER; i++)
            {
                perNum[i] = inNum;
            }
        }


        int I = 0;
        int walId = DeclarerPlayer;
        int indexFill = perNum[walId] / 2;
        for (; I < array.Length; I++)
        {
            if (perNum[walId] <= mTileWalls[walId].childCount)
            {
                walId--;
                if (walId < 0)
                    walId = 3;

                indexFill = perNum[walId] / 2;
            }
            int walChildCount = mTileWalls[walId].childCount;
            int b = walChildCount % 2;
            float x = 0.5f - (indexFill % 2) * 0.5f - indexFill / 2 + (walChildCount - b) / 2;
            var trans = TilesTypeAsset.AllTiles[array[I]].transform;
            trans.parent = mTileWalls[walId];
            trans.localPosition = new Vector3(GameDefine.TILE_SIZE_X * x, GameDefine.TILE_SIZE_Y * (1 - b + 0.5f), 0);
            trans.localEulerAngles = Vector3.right * 180;
        }
    }

    public void DealTiles(int playerID, int[] tilesID, GameEvent callBack)
    {
        var temp = new List<Tile>();
        for (int i = 0; i < tilesID.Length; i++)
        {
            temp.Add(TilesTypeAsset.AllTiles[(tilesID[i])]);
        }
        players[playerID].DealTiles(temp, callBack);
    }

    internal void DualTile(int playerID, int tileID, GameEvent callBack)
    {
        players[playerID].DualTile(TilesTypeAsset.AllTiles[tileID], callBack);
    }

    internal void DiscardTile(int playerID, int tileID, GameEvent callBack, GameEvent effect)
    {
        players[playerID].DiscardTile(TilesTypeAsset.AllTiles[tileID], callBack, effect);
    }

    internal void AnGangTile(int playerID, int[] tileID, GameEvent callBack)
    {
        var tileList = TileTool.GetTiles(tileID);
        players[playerID].AnGang(tileList.ToArray(), callBack);
    }

    internal void MingGangTile(int playerID, int[] tileID, GameEvent callBack)
    {
        var tileList = TileTool.GetTiles(tileID);
        players[playerID].MingGang(tileList.ToArray(), callBack);
    }

    internal void PengTile(int playerID, int[] tileID, GameEvent callBack)
    {
        var tileList = TileTool.GetTiles(tileID);

        players[playerID].Peng(tileList.ToArray(), callBack);
    }

    internal void HuZhiMoTile(int playerID, int tileID, GameEvent callBack)
    {
        var tile = TilesTypeAsset.AllTiles[tileID];
        GameEvent ge = new GameEvent(() =>
             {
                 sceneEffect.Show(global::SceneEffect.Type.HuPai01, tile.transform.position);
                 callBack();
             });
        players[playerID].HuZhiMoTile(tile, ge);
    }

    internal void HuDianPaoTile(int playerID, int tileID, GameEvent callBack, bool cloneTile)
    {
        var tile = TilesTypeAsset.AllTiles[tileID];
        sceneEffect.Show(global::SceneEffect.Type.HuPai01, tile.transform.position);
        if (cloneTile)
        {
            tile = Instantiate(tile.gameObject).GetComponent<Tile>();
            tile.IsClone();
        }
        GameEvent ge = new GameEvent(() =>
            {
                sceneEffect.Show(global::SceneEffect.Type.HuPai02, tile.transform.position);
                callBack();
            });
        players[playerID].HuDianPaoTile(tile, ge);
    }

    internal void AddHandTile(int playerID, int[] tilesID, GameEvent callBack)
    {
        players[playerID].AddHandTile(TileTool.GetTiles(tilesID), callBack);
    }

    internal void RemoveHandTile(int playerID, int[] tilesID, GameEvent callBack)
    {
        players[playerID].RemoveHandTile(TileTool.GetTiles(tilesID), callBack);
    }
}
