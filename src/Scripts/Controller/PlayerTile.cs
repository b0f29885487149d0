/*
 * Drives one seat's tile animations. It moves Tile objects between the seat's hold, show, discard
 * and goal roots, and queues hand motions on HandAnimaiton with waypoints converted into the
 * hand's local space. Deal and DualTile moves are split between Update, which interpolates over
 * 0.15 s from animationStartTime, and a 0.22 s Wait coroutine that snaps the final pose and runs
 * the callback. Hand actions parent the tile or meld to the hand's MajiangRoot on grab and give it
 * to its destination root on finish.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerTile : MonoBehaviour
{
    public TileRootHold tileRootHold;
    public TileRootShow tileRootShow;
    public TileRootDiscard tileRootDiscard;
    public TileRootGoal tileRootGoal;
    public HandAnimaiton hand;

    /// <summary>
    /// Assigned by TilesManager's SceneEffect setter; the meld methods call Show on it, so it must
    /// be set before they run.
    /// </summary>
    SceneEffect sceneEffect;
    PlayerGender gender;

    public SceneEffect SceneEffect { get => sceneEffect; set => sceneEffect = value; }
    /// <summary>
    /// Setting the gender also pushes it to the hand, and the getter feeds every voice lookup
    /// below.
    /// </summary>
    public PlayerGender PlayerGender
    {
        get => gender;
        set
        {
            gender = value;
            hand.PlayerGender = value;
        }
    }
    /// <summary>
    /// Non-null only between DealTiles and its finishing callback; DealHandle moves these tiles
    /// every frame while it is set.
    /// </summary>
    List<Tile> dealTiles = null;
    float animationStartTime;
    Tile dualTile = null;
    /// <summary>
    /// Holds only the latest coroutine started through Wait, so Init can stop only the most recent
    /// one.
    /// </summary>
    System.Collections.IEnumerator wait;
    AudioSource audioSource;

    /// <summary>
    /// Drops any in-flight deal or draw so Update stops moving those tiles, clears the hold's blank
    /// types so GetLayer stops using the blank layer, and stops the pending wait.
    /// </summary>
    internal void Init()
    {
        hand.Init();
        tileRootShow.Init();
        tileRootGoal.Init();
        dealTiles = null;
        dualTile = null;
        tileRootHold.mBlankType = null;
        if (wait != null)
            StopCoroutine(wait);

    }

    void Awake()
    {
        hand = GetComponentInChildren<HandAnimaiton>();
        tileRootHold = GetComponentInChildren<TileRootHold>();
        tileRootShow = GetComponentInChildren<TileRootShow>();
        tileRootGoal = GetComponentInChildren<TileRootGoal>();
        tileRootDiscard = GetComponentInChildren<TileRootDiscard>();

        audioSource = GetComponentInChildren<AudioSource>();

    }
    // Update is called once per frame
    void Update()
    {
        // Both do nothing unless a deal or draw is running; 0.15 s is shorter than the 0.22 s
        // wait, so Lerp's clamp holds the end pose until the callback snaps it.
        DealHandle(0.15f);
        DualHandle(0.15f);
    }

    internal void ClickDice(GameEvent callBack)
    {
        var waypoints = new List<HandAnimaiton.Action.ActionWayPoint>();
        waypoints.Add(new HandAnimaiton.Action.ActionWayPoint(hand.diceRoot, 0));
        hand.AddAction(HandAnimaiton.ActionType.Dice, waypoints, null, callBack);
    }

    #region deal
    internal void DealTiles(List<Tile> tiles, GameEvent callBack)
    {
        for (int i = 0; i < tiles.Count; i++)
        {
            tiles[i].transform.parent = tileRootHold.transform;
            // childCount is read after reparenting, so minus one is this tile's own slot; with 4
            // children already, three new tiles take slots 4, 5 and 6 along -X, starting at z
            // -0.0175 and tipped 90° about X.
            tiles[i].transform.localPosition = ((tileRootHold.transform.childCount - 1) * Vector3.left * GameDefine.TILE_SIZE_X) + Vector3.back * 0.035f / 2;
            tiles[i].transform.localEulerAngles = Vector3.right * 90;
        }
        dealTiles = tiles;
        animationStartTime = Time.time;
        GameEvent onDealt = new GameEvent(() =>
            {
                // The snap sets the exact end pose, because the last Update frame may stop short
                // of offset 1; clearing dealTiles stops DealHandle.
                if (dealTiles != null)
                {
                    for (int i = 0; i < dealTiles.Count; i++)
                    {
                        dealTiles[i].transform.localPosition = new Vector3(dealTiles[i].transform.localPosition.x, 0, -0.035f);
                        dealTiles[i].transform.localEulerAngles = Vector3.zero;
                    }
                    dealTiles = null;
                }
                callBack();
            });

        wait = Wait(0.22f, onDealt);
        StartCoroutine(wait);
    }

    /// <summary>
    /// offset passes 1 after time seconds and Lerp clamps it, so z runs from -0.0175 to -0.035 and
    /// the tilt from 90° to 0°; at 0.075 s of 0.15 s that gives z -0.02625 and 45°.
    /// </summary>
    void DealHandle(float time)
    {
        if (dealTiles != null)
        {
            float offset = (Time.time - animationStartTime) / time;
            for (int i = 0; i < dealTiles.Count; i++)
            {
                dealTiles[i].transform.localPosition = new Vector3(dealTiles[i].transform.localPosition.x, 0, -Mathf.Lerp((0.07f * 0.5f) / 2, 0.035f, offset));
                dealTiles[i].transform.localEulerAngles = Vector3.right * Mathf.Lerp(90, 0, offset);
            }
        }
    }

    #endregion
    #region event

    /// <summary>
    /// The goal slot is read now and converted into hand space; the tile rides the hand on grab,
    /// joins the goal on finish, and callBack runs one second later through Wait.
    /// </summary>
    internal void HuDianPaoTile(Tile tile, GameEvent callBack)
    {
        SoundManager.Instance.PlayGeneral(SoundManager.Action.HuDianPao);
        audioSource.PlayOneShot(SoundManager.Instance.GetAciton(DialectVoiceType.SiChuan, PlayerGender, SoundManager.Action.HuDianPao));
        var waypoints = new List<HandAnimaiton.Action.ActionWayPoint>();
        waypoints.Add(new HandAnimaiton.Action.ActionWayPoint(hand.transform.InverseTransformPoint(tileRootGoal.NextOnePosition), 0));
        GameEvent onGrab = new GameEvent(() =>
            {
                tile.transform.parent = hand.MajiangRoot;
                tile.transform.localEulerAngles = Vector3.right * 90;
                tile.transform.localPosition = Vector3.zero;
            });
        GameEvent onFinish = new GameEvent(() =>
            {
                tileRootGoal.AddTile(tile);
                wait = Wait(1f, callBack);
                StartCoroutine(wait);
            });
        hand.AddAction(HandAnimaiton.ActionType.Win, waypoints, onGrab, onFinish);

    }

    internal void HuZhiMoTile(Tile tile, GameEvent call)
    {
        SoundManager.Instance.PlayGeneral(SoundManager.Action.HuZiMo);
        audioSource.PlayOneShot(SoundManager.Instance.GetAciton(DialectVoiceType.SiChuan, PlayerGender, SoundManager.Action.HuZiMo));
        var waypoints = new List<HandAnimaiton.Action.ActionWayPoint>();
        waypoints.Add(new HandAnimaiton.Action.ActionWayPoint(hand.transform.InverseTransformPoint(tileRootGoal.NextOnePosition), 0));
        GameEvent onGrab = new GameEvent(() =>
            {
                tile.transform.parent = hand.MajiangRoot;
                tile.transform.localEulerAngles = Vector3.right * 90;
                tile.transform.localPosition = Vector3.zero;
            });
        GameEvent onFinish = new GameEvent(() =>
            {
                tileRootGoal.AddTile(tile);
                wait = Wait(1f, call);
                StartCoroutine(wait);
            });
        hand.AddAction(HandAnimaiton.ActionType.Win, waypoints, onGrab, onFinish);
    }

    /// <summary>
    /// Only tiles still under the hold go back to the asset manager's root; the others are left
    /// where they are. callBack may be null.
    /// </summary>
    internal void RemoveHandTile(List<Tile> tiles, GameEvent callBack)
    {
        for (int i = 0; i < tiles.Count; i++)
            if (tiles[i].transform.parent == tileRootHold.transform)
                tiles[i].transform.parent = TilesAssetManager.Instance.root;
        RepositionTile();
        if (callBack != null)
            callBack();
    }

    internal void AddHandTile(List<Tile> tiles, GameEvent callBack)
    {
        for (int i = 0; i < tiles.Count; i++)
        {
            tiles[i].transform.parent = tileRootHold.transform;
            // Each tile starts 4/5 of a tile depth out along -Z; Sort keeps local z, so the tiles
            // stay out of line after sorting until onAdded sets z to -0.035 a second later.
            tiles[i].transform.localPosition = -Vector3.forward * GameDefine.TILE_SIZE_Z * 4 / 5;
            tiles[i].transform.localEulerAngles = Vector3.zero;
        }
        RepositionTile();


        GameEvent onAdded = new GameEvent(() =>
        {
            for (int i = 0; i < tiles.Count; i++)
                tiles[i].transform.localPosition = new Vector3(tiles[i].transform.localPosition.x, tiles[i].transform.localPosition.y, -0.035f);
            if (callBack != null)
                callBack();
        });
        wait = Wait(1f, onAdded);
        StartCoroutine(wait);
    }

    internal void DualTile(Tile tile, GameEvent callBack)
    {
        tile.transform.parent = tileRootHold.transform;
        // childCount already counts this tile, so with 13 sorted children (slots 0 to 12) it
        // becomes child 14 at slot 14, leaving slot 13 empty; no re-sort happens here.
        tile.transform.localPosition = (tileRootHold.transform.childCount * Vector3.left * GameDefine.TILE_SIZE_X) + Vector3.back * GameDefine.TILE_SIZE_Z * 1.5f;
        tile.transform.localEulerAngles = Vector3.zero;
        dualTile = tile;
        animationStartTime = Time.time;

        GameEvent onDrawn = new GameEvent(() =>
            {
                if (dualTile != null)
                {
                    dualTile.transform.localPosition = new Vector3(dualTile.transform.localPosition.x, 0, -0.035f);
                    dualTile = null;
                }
                callBack();
            });

        wait = Wait(0.22f, onDrawn);
        StartCoroutine(wait);
    }

    void DualHandle(float time)
    {
        if (dualTile != null)
        {
            float offset = (Time.time - animationStartTime) / time;
            dualTile.transform.localPosition = new Vector3(dualTile.transform.localPosition.x, 0, -Mathf.Lerp((GameDefine.TILE_SIZE_Z * 1.5f), 0.035f, offset));
        }
    }

    void RepositionTile()
    {
        tileRootHold.Sort();
    }

    /// <summary>
    /// The next show slot is read before the meld is built. The meld is a new scene-level object,
    /// so the show root's count, and with it that slot, stays the same until Add places it in
    /// onFinish. Sorting at once closes the gap in the hold.
    /// </summary>
    internal void Peng(Tile[] tiles, GameEvent callBack)
    {
        audioSource.PlayOneShot(SoundManager.Instance.GetAciton(DialectVoiceType.SiChuan, PlayerGender, SoundManager.Action.Peng));
        var waypoints = new List<HandAnimaiton.Action.ActionWayPoint>();
        var position = tileRootShow.NextOnePosition;
        waypoints.Add(new HandAnimaiton.Action.ActionWayPoint(hand.transform.InverseTransformPoint(position), 0));
        var meld = tileRootShow.Peng(tiles);
        RepositionTile();
        GameEvent onGrab = new GameEvent(() =>
        {
            meld.transform.parent = hand.MajiangRoot;
            meld.transform.localEulerAngles = Vector3.right * 90;
            meld.transform.localPosition = Vector3.zero;
        });
        GameEvent onArrive = new GameEvent(() =>
        {
            SceneEffect.Show(global::SceneEffect.Type.ChiPeng, meld.transform.position);
        });
        GameEvent onFinish = new GameEvent(() =>
        {
            tileRootShow.Add(meld);
            callBack();
        });
        hand.AddAction(HandAnimaiton.ActionType.ChiPengGang, waypoints, onGrab, onArrive, onFinish);
    }

    /// <summary>
    /// The tile joins the existing meld at showIndex right away and the effect plays there; the
    /// hand only travels to it, with no grab or arrive event.
    /// </summary>
    internal void BuGang(int showIndex, Tile tile, GameEvent callBack)
    {
        audioSource.PlayOneShot(SoundManager.Instance.GetAciton(DialectVoiceType.SiChuan, PlayerGender, SoundManager.Action.MingGang));
        var waypoints = new List<HandAnimaiton.Action.ActionWayPoint>();
        var position = tileRootShow.BuGang(showIndex, tile);
        SceneEffect.Show(global::SceneEffect.Type.ChiPeng, position);
        waypoints.Add(new HandAnimaiton.Action.ActionWayPoint(hand.transform.InverseTransformPoint(position), 0));
        RepositionTile();
        GameEvent onFinish = new GameEvent(() =>
        {
            callBack();
        });
        hand.AddAction(HandAnimaiton.ActionType.BuGang, waypoints, null, null, onFinish);
    }
    /// <summary>
    /// Same flow as Peng, but the effect plays at MajiangRoot in onFinish and no arrive event is
    /// passed.
    /// </summary>
    internal void MingGang(Tile[] tiles, GameEvent callBack)
    {
        audioSource.PlayOneShot(SoundManager.Instance.GetAciton(DialectVoiceType.SiChuan, PlayerGender, SoundManager.Action.MingGang));
        var waypoints = new List<HandAnimaiton.Action.ActionWayPoint>();
        var position = tileRootShow.NextOnePosition;
        waypoints.Add(new HandAnimaiton.Action.ActionWayPoint(hand.transform.InverseTransformPoint(position), 0));
        var meld = tileRootShow.MingGang(tiles);
        RepositionTile();
        GameEvent onGrab = new GameEvent(() =>
        {
            meld.transform.parent = hand.MajiangRoot;
            meld.transform.localEulerAngles = Vector3.right * 90;
            meld.transform.localPosition = Vector3.zero;
        });
        GameEvent onFinish = new GameEvent(() =>
        {
            SceneEffect.Show(global::SceneEffect.Type.ChiPeng, hand.MajiangRoot.position);
            tileRootShow.Add(meld);
            callBack();

        });
        hand.AddAction(HandAnimaiton.ActionType.ChiPengGang, waypoints, onGrab, null, onFinish);
    }
    /// <summary>
    /// Same as MingGang apart from the voice and the meld layout.
    /// </summary>
    internal void AnGang(Tile[] tiles, GameEvent callBack)
    {
        audioSource.PlayOneShot(SoundManager.Instance.GetAciton(DialectVoiceType.SiChuan, PlayerGender, SoundManager.Action.AnGang));
        var waypoints = new List<HandAnimaiton.Action.ActionWayPoint>();
        var position = tileRootShow.NextOnePosition;
        waypoints.Add(new HandAnimaiton.Action.ActionWayPoint(hand.transform.InverseTransformPoint(position), 0));
        var meld = tileRootShow.AnGang(tiles);
        RepositionTile();
        GameEvent onGrab = new GameEvent(() =>
        {
            meld.transform.parent = hand.MajiangRoot;
            meld.transform.localEulerAngles = Vector3.right * 90;
            meld.transform.localPosition = Vector3.zero;
        });
        GameEvent onFinish = new GameEvent(() =>
        {
            SceneEffect.Show(global::SceneEffect.Type.ChiPeng, hand.MajiangRoot.position);
            tileRootShow.Add(meld);
            callBack();

        });

        hand.AddAction(HandAnimaiton.ActionType.ChiPengGang, waypoints, onGrab, null, onFinish);
    }

    /// <summary>
    /// The voice is chosen per tile. On finish the tile goes to the discard slot read at call time,
    /// then effect runs, the hold is sorted and callBack runs; neither event may be null.
    /// </summary>
    internal void DiscardTile(Tile tile, GameEvent callBack, GameEvent effect)
    {
        audioSource.PlayOneShot(SoundManager.Instance.GetTile(DialectVoiceType.SiChuan, PlayerGender, tile));
        var waypoints = new List<HandAnimaiton.Action.ActionWayPoint>();
        waypoints.Add(new HandAnimaiton.Action.ActionWayPoint(hand.transform.InverseTransformPoint(tileRootDiscard.NextOnePosition), 0));
        GameEvent onGrab = new GameEvent(() =>
        {
            tile.transform.parent = hand.MajiangRoot;
            tile.transform.localEulerAngles = Vector3.right * 90;
            tile.transform.localPosition = Vector3.zero;
        });
        GameEvent onFinish = new GameEvent(() =>
        {
            tileRootDiscard.AddTile(tile);
            effect();
            RepositionTile();
            callBack();
        });
        hand.AddAction(HandAnimaiton.ActionType.Discard, waypoints, onGrab, onFinish);
    }
    #endregion
    /// <summary>
    /// Waits in scaled time, then invokes callBack without a null check.
    /// </summary>
    System.Collections.IEnumerator Wait(float waitTime, GameEvent callBack)
    {
        yield return new WaitForSeconds(waitTime);
        callBack();
    }
}
