/*
 * Loads the scene at build index 1 in the background and keeps it from activating until a
 * door-opening animation ends. Update moves a percentage counter one step per frame toward the
 * load progress. When the counter hits 99 the three tweens play, and the end of the background
 * tween activates the scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Loading : MonoBehaviour {

    public TweenScale door_left;
    public TweenScale door_right;
    public TweenScale backGround;

    private int nowProcess;
    private int toProcess;

    private AsyncOperation asyncOperation;

    // Use this for initialization
    void Start () {
        StartCoroutine(StartLoad());

        // StartCoroutine runs StartLoad up to its first yield at once, so asyncOperation is
        // already set before this callback can run.
        backGround.SetOnFinished(() => { asyncOperation.allowSceneActivation = true; });
    }

    IEnumerator StartLoad()
    {
        asyncOperation = SceneManager.LoadSceneAsync(1);
        asyncOperation.allowSceneActivation = false;

        yield return asyncOperation;
    }

    void Update()
    {
        if (asyncOperation == null) return;

        // Progress stops at 0.9 while activation is held back, so that point counts as 100.
        if (asyncOperation.progress < 0.9f)
        {
            toProcess = (int)(asyncOperation.progress * 100);
        }
        else
        {
            toProcess = 100;
        }

        if (nowProcess < toProcess)
        {
            nowProcess++;
        }

        if(nowProcess == 99)
        {
            PlayerTween();
        }

        
    }


    void PlayerTween()
    {
        door_left.ResetToBeginning();
        door_left.PlayForward();
        door_right.ResetToBeginning();
        door_right.PlayForward();
        backGround.ResetToBeginning();
        backGround.PlayForward();
    }

    
}
