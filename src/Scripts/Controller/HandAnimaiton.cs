/*
 * Plays queued hand moves one at a time. Each action moves MajiangRoot through its waypoints,
 * spending moveTime on each move and then the waypoint's wait after it arrives. When the action
 * ends, MajiangRoot snaps back to the local position it had when the action began. Callbacks fire
 * in a set order: onGrab on reaching the first waypoint, onArrive on reaching the last, and
 * onFinish after the last wait. Init drops queued actions and, if one is running, puts the hand
 * back home without calling its callbacks.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 手的动画
/// </summary>
public class HandAnimaiton : MonoBehaviour
{
    public enum ActionType
    {
        Dice,
        Discard,
        ChiPengGang,
        BuGang,
        Win,
    }

    public class Action
    {
        public class ActionWayPoint
        {
            Transform target;
            Vector3 localPosition;
            public float wait;

            /// <summary>
            /// 移到物体位置
            /// </summary>
            public ActionWayPoint(Transform target, float wait)
            {
                this.target = target;
                this.wait = wait;
            }

            /// <summary>
            /// 移到本地坐标
            /// </summary>
            public ActionWayPoint(Vector3 localPosition, float wait)
            {
                this.localPosition = localPosition;
                this.wait = wait;
            }

            public Vector3 Position(Transform hand)
            {
                // A target Transform takes priority, and its world position is read on each call,
                // so a moving target is followed. Otherwise the stored point is relative to the
                // hand, including its rotation and scale.
                return target != null ? target.position : hand.TransformPoint(localPosition);
            }
        }

        public List<ActionWayPoint> waypoints;
        public GameEvent onGrab;
        public GameEvent onArrive;
        public GameEvent onFinish;
    }

    public Transform diceRoot;
    public Transform MajiangRoot;

    /// <summary>
    /// 每段移动时间
    /// </summary>
    public float moveTime = 0.2f;

    Queue<Action> actions = new Queue<Action>();
    Action current;
    int index;
    bool arrived;
    float timer;
    Vector3 from;
    /// <summary>
    /// Local position of MajiangRoot when the current action started; restored after onFinish, and
    /// by Init.
    /// </summary>
    Vector3 home;

    /// <summary>
    /// 显示男手或女手
    /// </summary>
    public PlayerGender PlayerGender
    {
        set
        {
            // Needs children named Male and Female; Find gives null otherwise and this line
            // throws.
            transform.Find("Male").gameObject.SetActive(value == PlayerGender.Male);
            transform.Find("Female").gameObject.SetActive(value == PlayerGender.Female);
        }
    }

    public void Init()
    {
        actions.Clear();
        if (current != null)
        {
            MajiangRoot.localPosition = home;
            current = null;
        }
    }

    public void AddAction(ActionType type, List<Action.ActionWayPoint> waypoints, GameEvent onGrab, GameEvent onFinish)
    {
        AddAction(type, waypoints, onGrab, null, onFinish);
    }

    /// <summary>
    /// 依次调用onGrab,onArrive,onFinish
    /// </summary>
    public void AddAction(ActionType type, List<Action.ActionWayPoint> waypoints, GameEvent onGrab, GameEvent onArrive, GameEvent onFinish)
    {
        Action action = new Action();
        action.waypoints = waypoints;
        action.onGrab = onGrab;
        action.onArrive = onArrive;
        action.onFinish = onFinish;
        actions.Enqueue(action);
    }

    void Update()
    {
        if (current == null)
        {
            if (actions.Count == 0)
            {
                return;
            }
            current = actions.Dequeue();
            index = 0;
            arrived = false;
            timer = 0;
            from = MajiangRoot.position;
            home = MajiangRoot.localPosition;
        }
        timer += Time.deltaTime;
        Action action = current;
        // Each action needs at least one waypoint, because waypoints[index] is read before any
        // check.
        Action.ActionWayPoint point = action.waypoints[index];
        if (!arrived)
        {
            // Fraction of this move done. With moveTime 0.2 and 0.05 s elapsed, t = 0.25. A
            // moveTime of 0 or less jumps straight onto the waypoint.
            float t = moveTime > 0 ? Mathf.Min(timer / moveTime, 1f) : 1f;
            MajiangRoot.position = Vector3.Lerp(from, point.Position(transform), t);
            if (t < 1f)
            {
                return;
            }
            arrived = true;
            timer = 0;
            if (index == 0)
            {
                Call(action.onGrab);
            }
            // With a single waypoint, onGrab and onArrive both fire on the same frame, in that
            // order.
            if (index == action.waypoints.Count - 1)
            {
                Call(action.onArrive);
            }
        }
        // If a callback above ran Init, current is no longer this action, so the rest is skipped.
        // The wait is timed from arrival, so a wait of 0 moves on in the same frame.
        if (current != action || timer < point.wait)
        {
            return;
        }
        index++;
        arrived = false;
        timer = 0;
        from = MajiangRoot.position;
        if (index == action.waypoints.Count)
        {
            // current is cleared before onFinish, so an action queued there starts on the next
            // frame from home.
            current = null;
            Call(action.onFinish);
            MajiangRoot.localPosition = home;
        }
    }

    static void Call(GameEvent callBack)
    {
        if (callBack != null)
        {
            callBack();
        }
    }
}
