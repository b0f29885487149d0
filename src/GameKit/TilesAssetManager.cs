/*
 * Creates and tracks every physical tile object for the table. On Awake the first instance
 * registers as the singleton and clones each usable group's tile prefabs copyCount times under
 * root. Each clone gets an ID equal to its index in AllTiles, and all copies of one prefab are
 * linked through a shared list. That shared list drives highlighting: highlighting one tile covers
 * all its copies, but only copies lying outside a hand or the table change layer.
 */
using System.Collections.Generic;
using UnityEngine;
using Melberex;

public class TilesAssetManager : MonoBehaviour
{
  [System.Serializable]
  public class TilesGroup
  {
    [SerializeField]
    TileType mtype;
    public TileType Type
    {
      get
      {
        return mtype;
      }
    }
    public List<Tile> tileAssets;
    public bool canUse;
    public int copyCount;
  }

  public static int AllCount;

  private static TilesAssetManager instance = null;

  [SerializeField]
  TilesGroup[] tilesGroup;

  List<Tile> allTiles = new List<Tile>();
  Dictionary<Tile, List<Tile>> sameTile = new Dictionary<Tile, List<Tile>>();

  Dictionary<TileType, TilesGroup> mTiles;
  int tilesCount = -1;

  List<Tile> highLighting;

  public Transform root;

  public TilesAssetManager() { }

  public static TilesAssetManager Instance
  {
    get
    {
      return instance;
    }
  }

  public TilesGroup[] GetTilesGroup()
  {
    return tilesGroup;
  }

  public TileType[] AllUsedTypes()
  {
    List<TileType>types=new List<TileType>();
    for (int i = 0; i < tilesGroup.Length; i++)
    {
      types.Add(tilesGroup[i].Type);
    }
    return types.ToArray();
  }

  public Dictionary<TileType, TilesGroup> Tiles
  {
    get
    {
      // Built on first access; when two groups share a type, the first group wins.
      if (mTiles == null)
      {
        mTiles = new Dictionary<TileType, TilesGroup>();
        for (int i = 0; i < tilesGroup.Length; i++)
        {
          if (!Tiles.ContainsKey(tilesGroup[i].Type))
          {
            Tiles.Add(tilesGroup[i].Type,tilesGroup[i]);
          }
        }
      }
      return mTiles;
    }
  }

  public Dictionary<Tile, List<Tile>> SameTile
  {
    get
    {
      return sameTile;
    }
  }

  public List<Tile> AllTiles
  {
    get
    {
      return allTiles;
    }
  }

  public int TilesCount
  {
    get
    {
      // Computed once and cached as the sum, over usable groups, of copyCount times prefab count;
      // for example, 9 prefabs with 4 copies give 36.
      if (tilesCount < 0)
      {
        int count = 0;
        for (int i = 0; i < tilesGroup.Length; i++)
        {
          if (tilesGroup[i].canUse)
          {
            count += tilesGroup[i].copyCount * tilesGroup[i].tileAssets.Count;
          }
        }
        tilesCount = count;
      }

      return tilesCount;
    }
  }

  private void Awake()
  {
    if (null == instance)
    {
      instance = this;

      SetupAllTiles();
    }
    else
    {
      // A second instance destroys only this component, not its GameObject, and skips setup.
      DestroyImmediate(this);
    }
  }

  [ContextMenu("初始化牌组资源")]
  void EditInitAsset()
  {
    for (int i = 0; i < tilesGroup.Length; i++)
    {
      if (!Tiles.ContainsKey(tilesGroup[i].Type))
      {
        Tiles.Add(tilesGroup[i].Type, tilesGroup[i]);
      }
      tilesGroup[i].tileAssets.Clear();
    }
    Tile[] allTiles = GetComponentsInChildren<Tile>(true);
    for (int i = 0; i < allTiles.Length; i++)
    {
      if (!Tiles[allTiles[i].Type].tileAssets.Contains(allTiles[i]))
      {
        Tiles[allTiles[i].Type].tileAssets.Add(allTiles[i]);
      }
    }
  }

  void SetupAllTiles()
  {
    for (int i = 0; i < tilesGroup.Length; i++)
    {
      if (tilesGroup[i].canUse)
      {
        for (int a = 0; a < tilesGroup[i].tileAssets.Count; a++)
        {
          // One list per prefab is shared by all its copies, so SameTile maps every clone of that
          // prefab to the same sibling list.
          List<Tile> _sameTiles = new List<Tile>();

          for (int b = 0; b < tilesGroup[i].copyCount; b++)
          {
            GameObject _gameObj = GameObject.Instantiate(tilesGroup[i].tileAssets[a].gameObject, root);
            _gameObj.transform.localScale = GameDefine.TILE_SCALE * Vector3.one;
            Tile _tile = _gameObj.GetComponent<Tile>();
            allTiles.Add(_tile);
            _sameTiles.Add(_tile);
            sameTile.Add(_tile, _sameTiles);

            // The ID equals the clone's index in allTiles, so AllTiles[id] finds it again; with
            // copyCount 4, the first prefab's clones get IDs 0 to 3.
            int id = allTiles.Count - 1;
            allTiles[id].SetID(id);
          }
        }
      }
    }

    AllCount = allTiles.Count;
  }

  internal void ResetAll()
  {
    for (int i = 0; i < AllTiles.Count; i++)
    {
      AllTiles[i].transform.parent = root;
      AllTiles[i].transform.localPosition = Vector3.zero;
    }
  }

  public void TileHighlight(Tile tile, bool highlight)
  {
    if (highlight)
    {
      // Storing the shared list means later IsHighlighting calls on any copy also treat it as
      // highlighted until highlighting is turned off.
      highLighting = SameTile[tile];
    }
    else
    {
      highLighting = null;
    }

    for (int i = 0; i < SameTile[tile].Count; i++)
    {
      IsHighlighting(SameTile[tile][i]);
    }
  }

  public bool IsHighlighting(Tile tile)
  {
    // Tiles under a TileRootHold or a MajiangTable keep their layer and report false; all other
    // tiles switch to the highlight layer or back to layer 0.
    bool notInHandOrWall = tile.GetComponentInParent<TileRootHold>() == null&& tile.GetComponentInParent< MajiangTable>()==null;
    if (notInHandOrWall)//牌不是在牌堆里才生效
    {
      if (highLighting != null && highLighting.Contains(tile))
      {
        tile.gameObject.layer = GameDefine.TILE_LAYER_HIGHLIGHT;
        return true;
      }

      tile.gameObject.layer = 0;
      return false;
    }

    return false;
  }

}
