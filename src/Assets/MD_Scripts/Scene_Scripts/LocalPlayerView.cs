/*
 * Keeps the camera rig over the local player's held tiles. Start fits the orthographic size and
 * camera offset to the screen aspect, snaps the rig to the tile row and subscribes to its child
 * changes. Each change picks a slot position, and Update glides the rig there over 0.3 seconds.
 * IsPlaying moves the held tiles onto the local hold layer, which tile picking raycasts for, or
 * back to Default.
 */
using UnityEngine;

/// <summary>
/// 摄像机的控制，根据手牌的数量，确定摄像机的角度和位置
/// </summary>
public class LocalPlayerView : MonoBehaviour
{
    public static LocalPlayerView main;

    public TileRootHold tileRootHold;

    [SerializeField]
    Config[] configs;          //控制摄像机类型

    [System.Serializable]
    public class Config
    {
        public int aspectWidth = 1;
        public int aspectHeight = 1;
        public Vector3 rootOffset = Vector3.zero;
        /// <summary>
        /// Width over height; for example, 16 and 9 give about 1.78.
        /// </summary>
        public float AspectRatio
        {
            get
            {
                return (float)aspectWidth / (float)aspectHeight;
            }
        }
    }

    private bool isPlaying;
    /// <summary>
    /// Acts only when the value changes; turning it off also resets each tile's local y to 0.
    /// </summary>
    public bool IsPlaying
    {
        get { return isPlaying; }
        set
        {
            if (isPlaying != value)
            {
                if (value)
                {
                    tileRootHold.gameObject.layer = GameDefine.TILE_LAYER_LOCAL_PLAYER_HOLD;
                    foreach (var item in tileRootHold.GetComponentsInChildren<Tile>())
                    {
                        item.gameObject.layer = GameDefine.TILE_LAYER_LOCAL_PLAYER_HOLD;
                    }
                }
                else
                {
                    tileRootHold.gameObject.layer = LayerMask.NameToLayer("Default");
                    foreach (var item in tileRootHold.GetComponentsInChildren<Tile>())
                    {
                        item.gameObject.layer = LayerMask.NameToLayer("Default");
                        item.transform.localPosition = new Vector3(item.transform.localPosition.x, 0, item.transform.localPosition.z);
                    }
                }
                isPlaying = value;
            }
        }
    }

    private Camera mCamera;
    public Camera Camera
    {
        get
        {
            if (mCamera == null)
            {
                mCamera = GetComponentInChildren<Camera>();
            }
            return mCamera;
        }
    }

    Vector3 lastPosition, nextPosition;
    float time;

    void Start()
    {
        if (main == null)
        {
            main = this;
        }

        SetCamera();
        transform.position = tileRootHold.transform.position;

        tileRootHold.onChildChange += ChangeView;
    }
    [ContextMenu("Test")]
    public void SetCamera()
    {
        // The size is scaled from a 16:9 baseline: a 16:9 screen gets 0.24, and a 4:3 screen
        // (1.33) gets 0.24 × 1.78 / 1.33 = 0.32, so narrower screens show more height.
        float aspect = 16f / 9f;//初始摄像机界面比例
        float screenAspect = (float)Screen.width / Screen.height;

        Debug.Log("SetCamera:" + aspect + "," + screenAspect);

        //摄像机大小
        Camera.orthographicSize = 0.24f / screenAspect * aspect;
        SetCameraY(screenAspect);
    }

    private void SetCameraY(float aspectRatio)
    {
        // 计算摄像机高度因子
        Config target = null;
        // Picks the config whose aspect is nearest the screen's, and ties keep the earlier one.
        // Example: configs at 1.78 and 1.33 with a 1.5 screen pick 1.33. With no configs the
        // camera offset is left as it is.
        for (int i = 0; i < configs.Length; i++)
        {
            if (target == null || Mathf.Abs(aspectRatio - target.AspectRatio) > Mathf.Abs(aspectRatio - configs[i].AspectRatio))
            {
                target = configs[i];
            }
        }

        if (target != null)
        {
            Camera.transform.localPosition = target.rootOffset;
        }
    }

    private void ChangeView()
    {
        changeView = true;
        time = 0;

        // More than five tiles aim at slot 7. Otherwise the slot is the count plus 3, capped at 5,
        // so 0 tiles give 3, 1 gives 4, and 2 to 5 give 5.
        if (tileRootHold.TileCount > 5)
        {

            if (Vector3.Distance(nextPosition, tileRootHold.GetThePosition(7)) > 0)
            {
                nextPosition = tileRootHold.GetThePosition(7);
            }
        }
        else
        {
            int index = tileRootHold.TileCount + 3;
            if (index > 5)
            {
                index = 5;
            }

            if (Vector3.Distance(nextPosition, tileRootHold.GetThePosition(index)) > 0)
            {
                nextPosition = tileRootHold.GetThePosition(index);
            }
        }

        // The glide restarts from wherever the rig is now, even in the middle of a move.
        lastPosition = transform.position;
    }

    bool changeView;
    void Update()
    {
        // The T key re-fits the camera to the current screen size.
        if (Input.GetKeyUp(KeyCode.T))
        {
            SetCamera();
        }

        if (changeView)
        {
            time += Time.deltaTime;
            // Lerps over 0.3 seconds, then snaps to the target and stops, so the rig always ends
            // exactly on nextPosition.
            if (time < 0.3)
            {
                transform.position = Vector3.Lerp(lastPosition, nextPosition, time / 0.3f);
            }
            else
            {
                transform.position = nextPosition;
                changeView = false;
            }
        }
    }
}
