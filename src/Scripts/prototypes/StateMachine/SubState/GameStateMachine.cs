/*
 * Main game state machine: it owns the round's GameInfo and the UI root object, and it starts at
 * GameStart. UI fetches the UIGame component from the root on first use and caches it. Scene
 * reaches SceneGame through UI.scene, so both depend on the root passed to the constructor.
 */
using UnityEngine;

/// <summary>
/// 主游戏状态机（开局->游戏中->结束）
/// </summary>
public class GameStateMachine : StateMachine
{
    private GameObject MyuiRoot;

    public GameInfo gameInfo;//游戏数据

    private SceneGame scene;
    public SceneGame Scene
    { 
        get 
        {
            if (scene == null)
            {
                scene = UI.scene.GetComponent<SceneGame>();
            }
            return scene;
        } 
    }

    private UIGame ui;
    public UIGame UI
    {
        get
        {
            if (ui == null)
            {
                ui = MyuiRoot.GetComponent<UIGame>();
            }
            return ui;
        }
    }

    /// <summary>
    /// 初始化游戏状态机（血战麻将/血流麻将）
    /// </summary>
    /// <param name="uiRoot"></param>
    /// <param name="info">游戏数据</param>
    public GameStateMachine(GameObject uiRoot , GameInfo info)
    {
        gameInfo = info;
        // Both fields are set before StartStateMachine, so the first state already sees them.
        MyuiRoot = uiRoot;
        
        StartStateMachine(new GameStart());
    }
    public GameObject GetUI()
    {
        Debug.Log(MyuiRoot);
        return MyuiRoot;
    }
}
