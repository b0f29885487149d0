/*
 * Lays out tiles for a seat's discard, goal, hold and show areas, each an ATileRoot that computes
 * slot positions in world space from its own transform. NextOnePosition is the slot at the current
 * child count. AddTile and Add therefore set the world pose first and then call SetParent, which
 * keeps that pose, so the item becomes the child that slot was counted for. GetLayer decides a
 * tile's layer under each root; Tile calls it on reparenting, and the hold's Sort calls it for
 * every tile.
 */
using System.Collections.Generic;
using UnityEngine;

public class TileRootDiscard : ATileRoot
{
    private int MaxPerLine = 9;
    public override Vector3 NextOnePosition
    {
        get { return GetThePosition(transform.childCount); }
    }

    public void AddTile(Tile tile)
    {
        tile.transform.position = NextOnePosition;
        tile.transform.rotation = transform.rotation;
        tile.transform.SetParent(transform);
    }

    public override Vector3 GetThePosition(int index)
    {
        var columnIndex = index % MaxPerLine;
        var lineIndex = (index - columnIndex) / MaxPerLine;

        return transform.position + transform.forward * lineIndex * GameDefine.TILE_SIZE_Z - (transform.right * columnIndex * GameDefine.TILE_SIZE_X);
    }

    internal override int GetLayer(Tile tile)
    {
        return gameObject.layer;
    }
}

public class TileRootGoal : ATileRoot
{
    public int MaxPerX = 3;
    public int MaxPerZ = 3;

    public override Vector3 NextOnePosition
    {
        get { return GetThePosition(transform.childCount); }
    }

    public void AddTile(Tile tile)
    {
        tile.transform.position = NextOnePosition;
        tile.transform.rotation = transform.rotation;
        tile.transform.SetParent(transform);
    }

    public override Vector3 GetThePosition(int index)
    {
        var cellIndex = index % (MaxPerX * MaxPerZ);

        var rowIndex = cellIndex % MaxPerX;
        var lineIndex = (cellIndex - rowIndex) / MaxPerX;
        var heightIndex = (index - cellIndex) / (MaxPerX * MaxPerZ);

        return transform.position + transform.forward * lineIndex * GameDefine.TILE_SIZE_Z + (transform.right * rowIndex * GameDefine.TILE_SIZE_X) + (transform.up * heightIndex * GameDefine.TILE_SIZE_Y);
    }

    internal override int GetLayer(Tile tile)
    {
        return gameObject.layer;
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so GetChild(i) stays valid through the loop and
    /// childCount still counts these children until then.
    /// </summary>
    internal void Init()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            Destroy(transform.GetChild(i).gameObject);
        }
    }
}

public class TileRootHold : ATileRoot
{
    List<TileType> mTypeSort;
    bool resetting = false;
    float repositionTime = 0;

    /// <summary>
    /// Types put on the blank layer; null means none.
    /// </summary>
    public TileType[] mBlankType;
    public GameEvent onChildChange;
    Tile[] tiles;

    public override Vector3 NextOnePosition
    {
        get { return GetThePosition(transform.childCount); }
    }

    public int TileCount
    {
        get
        {
            if (tiles == null)
                return 0;
            else
                return tiles.Length;
        }
    }

    public override Vector3 GetThePosition(int index)
    {
        return transform.position - (transform.right * index * GameDefine.TILE_SIZE_X);
    }

    public void Reposition(float useTime)
    {
        resetting = true;
        repositionTime = useTime;
    }

    /// <summary>
    /// Each sorted tile goes to slot i but keeps its local z as an offset along forward, so a tile
    /// pulled out of line stays out; its layer is recomputed as well.
    /// </summary>
    public void Sort()
    {
        var sorted = TileTool.Sort(new Dictionary<TileType, List<int>>(), new List<Tile>(GetComponentsInChildren<Tile>()), mTypeSort);
        for (int i = 0; i < sorted.Count; i++)
        {
            sorted[i].transform.position = GetThePosition(i) + transform.forward * sorted[i].transform.localPosition.z;
            sorted[i].gameObject.layer = GetLayer(sorted[i]);
        }
    }

    public void Sort(List<TileType> typeSort)
    {
        mTypeSort = typeSort;
        Sort();
    }

    public void Sort(List<TileType> typeSort, TileType[] blank)
    {
        mBlankType = blank;
        Sort(typeSort);
    }

    private void Update()
    {
        if (resetting && repositionTime > 0)
        {
            repositionTime -= Time.deltaTime;
        }
        else
        {
        }
    }

    /// <summary>
    /// Refreshes the cache behind TileCount, which reads 0 until the first child change.
    /// </summary>
    void OnTransformChildrenChanged()
    {
        tiles = GetComponentsInChildren<Tile>();
        if (onChildChange != null)
        {
            onChildChange();
        }
    }

    /// <summary>
    /// The blank layer applies only while blank types are set and this root is on the local
    /// player's hold layer, and only to tiles matching one of those types.
    /// </summary>
    internal override int GetLayer(Tile tile)
    {
        if (mBlankType != null && gameObject.layer == GameDefine.TILE_LAYER_LOCAL_PLAYER_HOLD)
        {
            for (int i = 0; i < mBlankType.Length; i++)
            {
                if (tile.Type == mBlankType[i])
                    return GameDefine.TILE_LAYER_LOCAL_PLAYER_HOLD_BLANK;
            }
        }
        return gameObject.layer;
    }
}

public class TileRootShow : ATileRoot
{
    private const string PENG = "PENG";
    private const string GANG = "GANG";
    private const string CHI = "CHI";

    public override Vector3 NextOnePosition
    {
        get { return GetThePosition(transform.childCount); }
    }

    /// <summary>
    /// Sums the widths of the children before index, picked by name (PENG 0.1778, GANG 0.2058, CHI
    /// 0.1568, other names 0), and adds 0.23275 per index past the last child; children PENG then
    /// GANG put the next slot 0.3836 along right.
    /// </summary>
    public override Vector3 GetThePosition(int index)
    {
        Vector3 position = transform.position;
        for (int i = 0; i < index; i++)
        {
            if (i < transform.childCount)
            {
                switch (transform.GetChild(i).gameObject.name)
                {
                    case PENG:
                        position += transform.right * 0.1778f;
                        break;
                    case GANG:
                        position += transform.right * 0.20579998f;
                        break;
                    case CHI:
                        position += transform.right * 0.1568f;
                        break;
                    default:
                        break;
                }
            }
            else
            {
                position += transform.right * 0.23275f;
            }
        }
        return position;
    }

    internal void Init()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            Destroy(transform.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Builds a GANG meld at scene root, with the tiles one tile width apart and half a tile depth
    /// back; Add places it later.
    /// </summary>
    public GameObject MingGang(Tile[] tiles)
    {
        GameObject meld = new GameObject();
        meld.name = GANG;
        for (int i = 0; i < tiles.Length; i++)
        {
            tiles[i].transform.parent = meld.transform;
            tiles[i].transform.localPosition = (Vector3.right * i * GameDefine.TILE_SIZE_X) - Vector3.forward * 0.5f * GameDefine.TILE_SIZE_Z;
            tiles[i].transform.localEulerAngles = Vector3.zero;
        }
        return meld;
    }
    /// <summary>
    /// As MingGang, but all tiles except the last are turned 180° about Z.
    /// </summary>
    public GameObject AnGang(Tile[] tiles)
    {
        GameObject meld = new GameObject();
        meld.name = GANG;
        for (int i = 0; i < tiles.Length; i++)
        {
            tiles[i].transform.parent = meld.transform;
            tiles[i].transform.localPosition = (Vector3.right * i * GameDefine.TILE_SIZE_X) - Vector3.forward * 0.5f * GameDefine.TILE_SIZE_Z;
            if (i < tiles.Length - 1)
                tiles[i].transform.localEulerAngles = Vector3.forward * 180;
            else
                tiles[i].transform.localEulerAngles = Vector3.zero;
        }
        return meld;
    }

    /// <summary>
    /// Joins the tile to the existing meld at showIndex, at the x of Peng's middle tile and turned
    /// 90° about Y, and returns its world position.
    /// </summary>
    public Vector3 BuGang(int showIndex, Tile tile)
    {
        tile.transform.parent = transform.GetChild(showIndex);
        tile.transform.localPosition = (Vector3.right * 0.0595f) - Vector3.forward * 3f / 2 * GameDefine.TILE_SIZE_X;
        tile.transform.localEulerAngles = Vector3.up * 90;
        return tile.transform.position;
    }

    /// <summary>
    /// Needs at least three tiles. Indices 0 to 2 sit at x 0, 0.0595 and 0.119, with the middle one
    /// turned 90° about Y; any extra tiles keep their world pose.
    /// </summary>
    public GameObject Peng(Tile[] tiles)
    {
        GameObject meld = new GameObject();
        meld.name = PENG;

        for (int i = 0; i < tiles.Length; i++)
        {
            tiles[i].transform.parent = meld.transform;
        }
        tiles[0].transform.localPosition = (Vector3.right * 0) * GameDefine.TILE_SIZE_X - Vector3.forward * 0.5f * GameDefine.TILE_SIZE_Z;
        tiles[0].transform.localEulerAngles = Vector3.zero * 90;

        tiles[1].transform.localPosition = (Vector3.right * 0.0595f) - Vector3.forward * 0.5f * GameDefine.TILE_SIZE_X;
        tiles[1].transform.localEulerAngles = Vector3.up * 90;

        tiles[2].transform.localPosition = (Vector3.right * 0.119f) - Vector3.forward * 0.5f * GameDefine.TILE_SIZE_Z;
        tiles[2].transform.localEulerAngles = Vector3.zero;
        return meld;
    }

    /// <summary>
    /// NextOnePosition is read before SetParent, so the count excludes gobj.
    /// </summary>
    public void Add(GameObject gobj)
    {
        gobj.transform.position = NextOnePosition;
        gobj.transform.rotation = transform.rotation;
        gobj.transform.SetParent(transform);
    }

    internal override int GetLayer(Tile tile)
    {
        return gameObject.layer;
    }
}
