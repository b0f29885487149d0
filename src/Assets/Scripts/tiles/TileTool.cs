/*
 * Looks up tile data by integer ID in TilesAssetManager.Instance.AllTiles and orders tile lists by
 * a weighted key.
 */
using System.Collections.Generic;

public static class TileTool
{
    public static Tile GetTile(int id)
    {
        return TilesAssetManager.Instance.AllTiles[id];
    }

    public static TileType GetTileType(int id)
    {
        return TilesAssetManager.Instance.AllTiles[id].Type;
    }

    public static int GetTileNumber(int id)
    {
        return TilesAssetManager.Instance.AllTiles[id].TypeID;
    }

    public static TileType[] AllTileType()
    {
        return TilesAssetManager.Instance.AllUsedTypes();
    }

    //排序权值: 花色顺序在前，未列出的花色排在最后
    private static int CountValue(Tile tile, List<TileType> typeSort)
    {
        // The key is the ID plus 2000 times the type's index in typeSort, or plus 50000 if the
        // type is absent or typeSort is null. Example: with typeSort [Tong, Wan], Wan ID 5 gives
        // 2005.
        int value = tile.ID;
        if (typeSort != null && typeSort.Contains(tile.Type))
        {
            value += typeSort.IndexOf(tile.Type) * 2000;
        }
        else
        {
            value += 50000;
        }
        return value;
    }

    //优先排在最前的牌只按ID计算
    private static int CountValue(Dictionary<TileType, List<int>> frontTiles, Tile tile, List<TileType> typeSort)
    {
        // Faces listed in frontTiles keep their bare ID, so they sort among tiles of typeSort's
        // first type. frontTiles must be non-null.
        if (frontTiles.ContainsKey(tile.Type) && frontTiles[tile.Type].Contains(tile.TypeID))
        {
            return tile.ID;
        }
        return CountValue(tile, typeSort);
    }

    public static List<Tile> Sort(Dictionary<TileType, List<int>> frontTiles, List<Tile> tiles, List<TileType> typeSort)
    {
        // Bubble sort in place on the given list, which is also returned. Swapping only on a
        // strictly smaller key keeps tiles with equal keys in their original order.
        for (int i = 0; i < tiles.Count - 1; i++)
        {
            for (int j = 0; j < tiles.Count - i - 1; j++)
            {
                int current = CountValue(frontTiles, tiles[j], typeSort);
                int next = CountValue(frontTiles, tiles[j + 1], typeSort);
                if (next < current)
                {
                    Tile swap = tiles[j];
                    tiles[j] = tiles[j + 1];
                    tiles[j + 1] = swap;
                }
            }
        }
        return tiles;
    }

    internal static List<Tile> GetTiles(int[] tileID)
    {
        List<Tile> tiles = new List<Tile>();
        foreach (int id in tileID)
        {
            tiles.Add(GetTile(id));
        }
        return tiles;
    }
}
