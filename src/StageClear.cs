/*
 * Runs the stage-clear sequence. It pauses the timer, shows the banner and plays music, waits
 * seven seconds, and then picks the next step. In time attack it goes back to stage select. When a
 * next scene is requested, a nonzero shiggScene sends play to a story scene or the ending, and
 * zero loads nextActScene. Otherwise the banner is hidden and the camera's children are told to
 * start the next act.
 */
using System.Collections;
using UnityEngine;

public class StageClear : MonoBehaviour
{
    public GameObject stageClear;
    public AudioClip stageClearMusic;
    public AudioClip worldClearMusic;
    public static string nextActScene;
    public Animator anim;
    public GameObject newRecord;
    /// <summary>
    /// Zero means an ordinary act end, and set through SetShiggScene.
    /// </summary>
    int shiggScene;
    bool isNewRecord;

    public void ShowStageClear(bool loadNextScene)
    {
        StartCoroutine(StageClearCo(loadNextScene));
    }

    IEnumerator StageClearCo(bool loadNextScene)
    {
        Timer.pauseTimer = true;
        stageClear.SetActive(true);
        CameraController.state = CameraController.CameraState.none;
        anim.SetTrigger("Stage Clear");
        MusicPlayer.instance.Play(loadNextScene && shiggScene != 0 ? worldClearMusic : stageClearMusic, false, false);
        yield return new WaitForSeconds(0.25f);
        if (isNewRecord)
        {
            newRecord.SetActive(true);
        }
        // Together with the wait above, the banner stays up for 7 seconds.
        yield return new WaitForSeconds(6.75f);
        if (GameControl.timeAttack)
        {
            // Clearing checkpoints means the next stage starts from its beginning and not from a
            // stale save.
            CheckPoint.ResetAll();
            SceneLoader.LoadScene("stage select", true);
        }
        else if (loadNextScene)
        {
            if (shiggScene != 0)
            {
                CheckPoint.ResetAll();
                ActStartPos.StartAtAct = 1;
                // Values 1 to 5 choose a story scene, and larger values go to the ending.
                if (shiggScene < 6)
                {
                    ShiggDialogue.sceneToPlay = shiggScene;
                    SceneLoader.LoadScene("shigg intro", true);
                }
                else
                {
                    ShiggDialogue.sceneToPlay = 1; //1 is the end credits
                    SceneLoader.LoadScene("ending", true);
                }
            }
            else
                SceneLoader.LoadScene(nextActScene, true);
        }
        else
        {
            StartCoroutine(HideStageClear());
        }
        Enemy.aBossIsDying = false;
    }

    IEnumerator HideStageClear()
    {
        anim.SetTrigger("Next Stage");
        newRecord.SetActive(false);
        yield return new WaitForSeconds(0.4f);
        // Broadcasts to the main camera and every child of it that has a NextAct method.
        Camera.main.BroadcastMessage("NextAct");
    }

    public void SetShiggScene(int shigg)
    {
        shiggScene = shigg;
    }

    public void NewRecord(bool record)
    {
        isNewRecord = record;
    }
}
