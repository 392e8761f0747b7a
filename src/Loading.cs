/*
 * Shows a loading screen: on start it puts a random tip on a label, clears the progress array,
 * then runs a coroutine that enters the room, posts the current scene id if one is set, and loads
 * the next level asynchronously. A second coroutine loads a scene with activation held back while
 * a percentage counts up one step per frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;

public class Loading : MonoBehaviour
{
    public UILabel tips;

    private AsyncOperation async = null; // 异步对象
    private float[] progress = new float[4];//记录进度

    public static float timeOut = 60f;

    // Use this for initialization
    void Start()
    {
        UILabel tips = GameObject.Find("/UI Root/Camera/Loading/Tips/label").transform.GetComponent<UILabel>();

        // The integer Range excludes its maximum, so id falls in [0, Length); on an empty tips
        // array it returns 0 and the check below skips the text.
        int id = UnityEngine.Random.Range(0, Word.LOADING_TIPS.Length);
        if (id < Word.LOADING_TIPS.Length)
        {
            tips.text = "tips:" + Word.LOADING_TIPS[id];
        }
        for (int i = 0; i < progress.Length; ++i)
        {
            progress[i] = 0;
        }
        StartCoroutine(DownLoadingThread());
    }

    public IEnumerator DownLoadingThread()
    {
        ControlMgr.GetControl<RoomCtrl>().EnterRoomAfterLoad();
        if (ModelMgr.GetModel<SceneModel>().sceneId != string.Empty)
        {
            EventManager.PostSingleEvent(Evt.SCENEINFO_ID, ModelMgr.GetModel<SceneModel>().sceneId);
        }

        int iSceneId;

        if (ModelMgr.GetModel<PlayerModel>().CurrentGameId == 2)
        {
            iSceneId = 4;
        }
        else
        {
            iSceneId = 2;
        }


        yield return StartCoroutine(LoadScene());
    }

    private IEnumerator LoadScene()
    {
        // Game id 2 loads build index 4, a watcher index 5; every other id loads index 2.
        if (ModelMgr.GetModel<PlayerModel>().CurrentGameId == 2)
        {
            async = Application.LoadLevelAsync(4);
        }
        else if (ModelMgr.GetModel<PlayerModel>().bOnLookingModel)
        {
            async = Application.LoadLevelAsync(5);
        }
        else
        {
            async = Application.LoadLevelAsync(2);
        }
        // Suspends this coroutine until the level finishes loading.
        yield return async;
    }

    private IEnumerator LoadNormalScene(int sceneID, float startPercent = 0.0f)
    {
        // Example: startPercent 0.2 gives startProgress 20; when op.progress reaches 0.5,
        // toProgress is 20 + (int)(0.5 * 0.8 * 100) = 60.
        int startProgress = (int)(startPercent * 100);
        int displayProgress = startProgress;
        int toProgress = startProgress;

        AsyncOperation op = SceneManager.LoadSceneAsync(sceneID);
        // With activation held, Unity stops progress at 0.9, which is why the loop below ends
        // there.
        op.allowSceneActivation = false;
        while (op.progress < 0.9f)
        {
            toProgress = startProgress + (int)(op.progress * (1.0f - startPercent) * 100);
            // The shown number climbs one per frame toward the target, so it never jumps.
            while (displayProgress < toProgress)
            {
                ++displayProgress;
                tips.text = displayProgress.ToString() + "%";
                yield return null;
            }
            yield return null;
        }
        toProgress = 100;
        while (displayProgress < toProgress)
        {
            ++displayProgress;
            tips.text = displayProgress.ToString() + "%";
            yield return null;
        }
        // Activates the scene only after the counter has shown 100%.
        op.allowSceneActivation = true;
    }

}
