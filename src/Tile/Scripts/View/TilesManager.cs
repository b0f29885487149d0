/*
 * Turns integer tile IDs into Tile objects, through TilesAssetManager.AllTiles or
 * TileTool.GetTiles, and forwards them to the PlayerTile at playerID, which animates them and runs
 * the callback. NewTiles stacks a fresh set of tiles onto the walls in pairs. The SceneEffect
 * setter shares one effect object with every seat, and it must be set before the Hu calls, which
 * use it directly.
 */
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

    public void NewTiles(int[] tileIDs, int DeclarerPlayer, GameEvent callBack)
    {
        TilesTypeAsset.ResetAll();
        table.NewTile(callBack);

        int[] wallSizes = new int[GameDefine.MAX_PLAYER];
        // An odd per-wall count can't form two-tile stacks, so even-indexed walls get one extra
        // and odd-indexed walls one fewer; 108 tiles over 4 walls gives 27, so sizes 28, 26, 28,
        // 26.
        int tilesPerWall = TilesTypeAsset.TilesCount / GameDefine.MAX_PLAYER;

        if (tilesPerWall % 2 != 0)
        {
            for (int i = 0; i < GameDefine.MAX_PLAYER; i++)
            {
                if (i % 2 != 0)
                    wallSizes[i] = tilesPerWall - 1;
                else
                    wallSizes[i] = tilesPerWall + 1;
            }
        }
        else
        {
            for (int i = 0; i < GameDefine.MAX_PLAYER; i++)
            {
                wallSizes[i] = tilesPerWall;
            }
        }


        int tileIndex = 0;
        // Filling starts at the declarer's wall; once a wall holds its size, filling moves to the
        // previous index, wrapping from 0 to 3.
        int wallID = DeclarerPlayer;
        int stackCount = wallSizes[wallID] / 2;
        for (; tileIndex < tileIDs.Length; tileIndex++)
        {
            if (wallSizes[wallID] <= mTileWalls[wallID].childCount)
            {
                wallID--;
                if (wallID < 0)
                    wallID = 3;

                stackCount = wallSizes[wallID] / 2;
            }
            int wallChildCount = mTileWalls[wallID].childCount;
            // Even child counts go on the upper layer (1.5 tile heights) and odd ones beneath
            // (0.5), sharing an x. x centres the stacks: with 14 stacks, stack k sits at k - 6.5;
            // with 13 stacks, at k - 6.
            int lowerLayer = wallChildCount % 2;
            float x = 0.5f - (stackCount % 2) * 0.5f - stackCount / 2 + (wallChildCount - lowerLayer) / 2;
            var tileTransform = TilesTypeAsset.AllTiles[tileIDs[tileIndex]].transform;
            tileTransform.parent = mTileWalls[wallID];
            tileTransform.localPosition = new Vector3(GameDefine.TILE_SIZE_X * x, GameDefine.TILE_SIZE_Y * (1 - lowerLayer + 0.5f), 0);
            tileTransform.localEulerAngles = Vector3.right * 180;
        }
    }

    public void DealTiles(int playerID, int[] tilesID, GameEvent callBack)
    {
        var tiles = new List<Tile>();
        for (int i = 0; i < tilesID.Length; i++)
        {
            tiles.Add(TilesTypeAsset.AllTiles[(tilesID[i])]);
        }
        players[playerID].DealTiles(tiles, callBack);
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

    /// <summary>
    /// The tile itself is moved, and the effect plays only after the seat's animation and
    /// one-second wait, at the tile's final position.
    /// </summary>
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

    /// <summary>
    /// The first effect plays at the original tile. With cloneTile a marked copy is moved instead,
    /// so the original stays put and the copy gets NoLight in the goal. The second effect plays
    /// where the tile ends, after the wait.
    /// </summary>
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
