/*
 * Runs a battle screen. When the camera comes within activationDistance of this object and it lies
 * inside the camera bounds, the camera is locked or limited according to scrollStyle and
 * activateBoss fires. Once centred, activateObjects and barriers are enabled. The battle ends when
 * enemiesToDefeat is empty and no Enemies-layer collider overlaps a camera-sized box here, with
 * each wave spawned in turn. Then ResumeScrolling frees the camera and destroys the object, or
 * EndOfLevel shows the stage clear. Battles whose position is in CheckPoint.savedBattles are
 * removed on Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class MiniBossScreen : MonoBehaviour
{
    public delegate void CamCenter();

    /// <summary>
    /// Static, so subscribers hear every screen; it is raised on every frame the camera is within 1
    /// unit of a screen's x.
    /// </summary>
    public static event CamCenter OnCameraCentered;
    
    [System.Serializable]
    public struct EnemyToSpawn
    {
        public float delay;
        public GameObject enemy;
        public Transform spawnPoint;
        /// <summary>
        /// An untracked enemy does not hold up the end of the battle, though it still counts in the
        /// Enemies-layer overlap check.
        /// </summary>
        public bool dontAddToList;
    }
    
    [System.Serializable]
    public struct wave
    {
        public EnemyToSpawn[] enemies;
    }
    
    public bool endOfLevel;
    public bool endOfWorld;
    public int worldToGoTo;
    public bool eventHandlesLevelEnd;
    public DialogueController.Dialogue[] oneLiners;
    public bool ignoreOtherEnemies;
    public List<GameObject> enemiesToDefeat = new List<GameObject>();
    public float waitBeforeResuming = 1f;
    public bool started;
    public enum ScrollStyle
    {        
        autoCenter, limitScrolling, scrollingArena, none
    }

    public float waitBeforeCutscene;
    public float activationDistance = 8.5f;
    /// <summary>
    /// Camera state applied when scrolling resumes.
    /// </summary>
    public CameraController.CameraState returnToState;
    bool centred;
    public ScrollStyle scrollStyle;
    public Transform arenaLeftEdge;
    public Transform arenaRightEdge;
    /// <summary>
    /// Limits saved by limitScrolling and scrollingArena, restored in ResumeScrolling.
    /// </summary>
    Vector3 oldLeftLimit;
    Vector3 oldRightLimit;
    bool savedLimits;

    private bool enemiesDefeated;

    public wave[] waves;
    private int currentWave;

    private void Awake()
    {
        // These stay hidden until the camera is centred here.
        foreach (var activateObject in activateObjects)
        {
            if (activateObject != null)
            {
                activateObject.SetActive(false);
            }
        }
    }

    //Do not, recommend, putting the Boss Screen right before the level ends
    private void Start()
    {
        if (CheckPoint.savedBattles != null && CheckPoint.savedBattles.Contains(transform.position))
        {
            Destroy(gameObject);
        }

        movementScript = Player.instance.GetComponent<PlayerMovement>();

    }

    private void Update()
    {
        // started is set only by autoCenter and none, so for limitScrolling and scrollingArena
        // this block runs again every frame the condition holds.
        if (Mathf.Abs(transform.position.x - Camera.main.transform.position.x) <= activationDistance &&
            CameraController.instance.cameraBounds.Contains(transform.position) && !started)
        {
            if (scrollStyle == ScrollStyle.autoCenter)
            {
                CameraController.state = CameraController.CameraState.lockToTransform;
                // Scrolling is pointed at this transform, so the camera centres on the screen.
                Camera.main.GetComponent<Scrolling>().lockTo = transform;   
                started = true;
                if (cutOffLeft)
                {
                    CameraController.instance.softLeftLimit = transform.position.x - CameraController.instance.cameraBounds.width/2f;
                }
            } else if (scrollStyle == ScrollStyle.limitScrolling)
            {
                // Only the first pass saves, so later frames do not overwrite the originals with
                // the limits already moved here.
                if (!savedLimits)
                {
                    oldLeftLimit = CameraController.instance.leftLimit.position;
                    oldRightLimit = CameraController.instance.rightLimit.position;
                    savedLimits = true;
                }
                
                float halfScreenWidth = CameraController.instance.cameraBounds.width/2f;
                
                // At x 100 with a half width of 8.89, the soft limit becomes 91.11 and the right
                // limit 108.89, so both clamp bounds become 100 and the camera is held there.
                CameraController.instance.softLeftLimit = transform.position.x - halfScreenWidth;
                CameraController.instance.rightLimit.position = transform.position + Vector3.right * halfScreenWidth;
            } else if (scrollStyle == ScrollStyle.scrollingArena)
            {
                if (!savedLimits)
                {
                    oldLeftLimit = CameraController.instance.leftLimit.position;
                    oldRightLimit = CameraController.instance.rightLimit.position;
                    savedLimits = true;
                }
                
                float halfScreenWidth = CameraController.instance.cameraBounds.width/2f;

                // The arena edges become the soft left limit and the hard right limit.
                CameraController.instance.softLeftLimit = arenaLeftEdge.position.x;
                CameraController.instance.rightLimit.position = arenaRightEdge.position;

                // Sets the hard limit to the camera's left edge plus 5 units per second, capped at
                // the arena edge, which pushes the camera right until the arena's left edge is
                // reached.
                if (CameraController.instance.leftLimit.position.x < arenaLeftEdge.position.x)
                {
                    var newLimitPos = Camera.main.transform.position - Vector3.right * halfScreenWidth;
                    newLimitPos.x = Mathf.Min(arenaLeftEdge.position.x,newLimitPos.x + 5f * Time.deltaTime);
                    CameraController.instance.leftLimit.position = newLimitPos;
                }
            } else if (scrollStyle == ScrollStyle.none)
            {
                // No camera change; the screen counts as centred at once.
                started = true;
                centred = true;
            }

            // activateBoss fires only once per screen.
            if (!bossActivated)
            {
                activateBoss.Invoke();
                bossActivated = true;
            }
        }

        // This check runs whether or not the screen has activated.
        if (Mathf.Abs(transform.position.x - Camera.main.transform.position.x) <= 1f)
        {
            if (OnCameraCentered != null)
            {
                OnCameraCentered();
            }

            centred = true;
        }

        // Objects and barriers are switched on only once, on the first centred frame.
        if (!objectsActivated && centred)
        {
            foreach (var activate in activateObjects)
            {
                if (activate != null)
                {
                    activate.SetActive(true);   
                }
            }

            if (barriers != null && barriers.Length > 0)
            {
                foreach (var barr in barriers)
                {
                    barr.SetActive(true);
                }
            }
            
            objectsActivated = true;
        }

        // A ride screen ends as soon as the player's PlayerMovement has a ridingObject, skipping
        // the enemy checks.
        if (!onPlayerRide)
        {
            // An event-controlled screen never ends here; it needs EndBossScreen.
            if (!controlledByEvent && (centred || savedLimits) && enemiesToDefeat.Count == 0)
            {
                //Hack
                Collider2D overlap = Physics2D.OverlapBox(transform.position, CameraController.instance.cameraBounds.size, 0f,
                    1 << LayerMask.NameToLayer("Enemies"));
                // Untracked enemies on screen also hold up the end unless ignoreOtherEnemies is
                // set, as does a wave that is still spawning.
                if ((ignoreOtherEnemies || overlap == null) && (waveCompleted || waves.Length == 0))
                {
                    started = true;
                    enemiesDefeated = true;
                }    
            }
        }
        else if (movementScript.ridingObject != null)
        {
            enemiesDefeated = true;
        }
 
        if (enemiesDefeated && !levelCleared)
        {
            // Each clear starts the next wave and resets the flag. With two waves, the first clear
            // spawns wave 0, the second wave 1, and the third ends the battle.
            if (waves.Length != 0 && currentWave < waves.Length)
            {
                enemiesDefeated = false;
                StartCoroutine(EnemyWave(currentWave));
                currentWave += 1;
                return;
            }

            if (endOfLevel)
            {
                if (!levelCleared)
                {
                    // With eventHandlesLevelEnd, bossDefeated is invoked and levelCleared keeps it
                    // from being invoked again.
                    if (!eventHandlesLevelEnd)
                    {
                        StartCoroutine(EndOfLevel());
                    }
                    else
                    {
                        bossDefeated.Invoke();
                        levelCleared = true;
                    }
                }
            }
            else
            {
                // The overlap check keeps running during ResumeScrolling's waits and can set
                // enemiesDefeated again, so this guard starts the coroutine only once.
                if (!startedCoroutine)
                {
                    startedCoroutine = true;
                    StartCoroutine(ResumeScrolling());  
                }   
            }
        }
    }

    /// <summary>
    /// Starts true so a screen without a running wave can end.
    /// </summary>
    bool waveCompleted = true;
    
    /// <summary>
    /// Each delay counts from the previous spawn, plus any warning wait. Delays 1 and 0.5 spawn at
    /// about 1 s and 1.5 s, or 1.875 s after a warning.
    /// </summary>
    IEnumerator EnemyWave(int waveNumber)
    {
        waveCompleted = false;
        foreach (var enemy in waves[waveNumber].enemies)
        {
            yield return new WaitForSeconds(enemy.delay);
            GameObject newEnemy = Instantiate(enemy.enemy, enemy.spawnPoint.position, Quaternion.identity);
            if (!enemy.dontAddToList)
            {
                enemiesToDefeat.Add(newEnemy);
            }
            yield return StartCoroutine(IsWarningSignRequired(newEnemy, enemy.spawnPoint));
        }

        waveCompleted = true;
    }

    // No spawning small ronnies from the sky
    IEnumerator IsWarningSignRequired(GameObject enemy, Transform spawnPoint)
    {
        // An enemy spawning more than 7.5 units above the camera centre that falls under gravity
        // gets a warning symbol. It is kept inactive for 0.375 s, so it cannot fall during the
        // wait, and the warning follows the spawn point, then the enemy.
        if (enemy.transform.position.y > CameraController.instance.transform.position.y + 7.5f)
        {
            var rb = enemy.GetComponent<Rigidbody2D>();
            if (rb != null)
            {
                if (rb.bodyType == RigidbodyType2D.Dynamic && rb.gravityScale > 0f)
                {
                    WarningSign danger = Instantiate(CameraController.instance.warningSymbol, enemy.transform.position,
                            Quaternion.identity)
                        .GetComponent<WarningSign>();
                    
                    var chasePlayer = enemy.GetComponent<ChasePlayer>();
                    if (chasePlayer != null)
                    {
                        chasePlayer.spawnedFromHighUp = true;
                    }

                    danger.assignedEnemy = spawnPoint;
                    enemy.SetActive(false);
                    
                    yield return new WaitForSeconds(0.375f);
                    enemy.SetActive(true);
                    danger.assignedEnemy = enemy.transform;
                }   
            }
        }
        
        // Every spawn therefore costs at least one extra frame.
        yield return null;
    }
    
    private void OnEnable()
    {
        // Subscribed only while enabled, so a disabled or destroyed screen stops editing its list.
        Enemy.OnEnemyKilled += EnemyKilled;
    }

    private void OnDisable()
    {
        Enemy.OnEnemyKilled -= EnemyKilled;
    }

    private void EnemyKilled(GameObject enemy)
    {
        // Removing an enemy not in the list changes nothing.
        enemiesToDefeat.Remove(enemy);
    }

    /// <summary>
    /// NextLevelCo passes false to skip the Go flash.
    /// </summary>
    private IEnumerator ResumeScrolling(bool gogogo = true)
    {
        enemiesDefeated = false;
        if (barriers != null && barriers.Length > 0)
        {
            foreach (var barr in barriers)
            {
                barr.SetActive(false);
            }    
        }

        // Battles are identified by position; Start looks its own position up in
        // CheckPoint.savedBattles.
        if (CheckPoint.passedBattles != null)
        {
            CheckPoint.passedBattles.Add(transform.position);
        }
      
        if (cutOffLeft)
        {
            CameraController.instance.softLeftLimit = transform.position.x - CameraController.instance.cameraBounds.width/2f;
        }

        yield return new WaitForSeconds(waitBeforeResuming);
        
        if (cutScene.Length > 0)
        {
            yield return new WaitForSeconds(waitBeforeCutscene);
            Player.instance.state = Player.State.Cutscene;
            
            yield return StartCoroutine(DialogueController.instance.PlayDialogueScene(cutScene, 0.5f));
            Player.instance.state = Player.State.Normal;
        }
        
        if (gogogo)
        {
            // BroadcastMessage reaches the camera and its children, which includes Go.GoGoGo.
            Camera.main.BroadcastMessage("GoGoGo");   
        }

        // limitScrolling and scrollingArena restore the saved limits; the left one only when
        // cutOffLeft is off.
        if (scrollStyle != ScrollStyle.limitScrolling)
        {
            // Only limitScrolling keeps the current camera state; both branches request
            // SmoothReturn.
            CameraController.state = returnToState;
            
            Scrolling.instance.SendMessage("SmoothReturn");   
        }
        else
        {
            Scrolling.instance.SendMessage("SmoothReturn");
        }
        if (savedLimits)
        {
            if (!cutOffLeft)
            {
                CameraController.instance.leftLimit.position = oldLeftLimit;
            }
            CameraController.instance.rightLimit.position = oldRightLimit;
            savedLimits = false;
        }
        
        // Destroying the object also ends this coroutine and unsubscribes through OnDisable.
        Destroy(gameObject);
    }

    private IEnumerator EndOfLevel()
    {
        SaveStageNumber.instance.Save(true);
        // Set before any waiting, so Update cannot start the end sequence again.
        levelCleared = true;
        enemiesDefeated = false;
        if (cutScene.Length > 0)
        {
            Player.instance.state = Player.State.Cutscene;
            yield return StartCoroutine(DialogueController.instance.PlayDialogueScene(cutScene, 0.5f));
            Player.instance.state = Player.State.Normal;
        }

        

        if (shmupScene.lines.Length > 0)
        {
            yield return new WaitForSeconds(1.5f);
            MusicPlayer.instance.ResumeLevelMusic();
            Player.instance.state = Player.State.Cutscene;
            yield return StartCoroutine(ShmupDialogue.instance.PlayDialogueScene(shmupScene));
            Player.instance.state = Player.State.Normal;
        }
        
        yield return new WaitForSeconds(waitBeforeResuming * 3f);

        bool newRecord = false;
        // Stage 2, round 3 gives index 13 and the key "Time13", or "FrenzyTime13" in frenzy mode.
        // The 9999 default means no saved time, so a first clear is never a new record.
        int prefIndex = SaveStageNumber.instance.stageNumber * 5 + TitleCard.instance.CurrentRound;
        float oldTime = PlayerPrefs.GetFloat((GameControl.frenzyMode ? "FrenzyTime" : "Time") + prefIndex, 9999f);
        if (oldTime < 9999f)
        {
            if (Timer.timer < oldTime)
            {
                newRecord = true;
            }
        }
        
        
        // The timer is paused before its value is saved.
        Timer.pauseTimer = true;
        SaveStageNumber.instance.SaveTime(Timer.timer);
        if (oneLiners.Length > 0)
        {
            yield return StartCoroutine(DialogueController.instance.PlayDialogueScene(oneLiners, 0.5f));
        }

        if (nextActIsSeparateScene)
        {
            ActStartPos.StartAtAct = nextActNumber;
            StageClear.nextActScene = nextActScene;
            // Checkpoints are reset when the next act is number 1 or lower.
            if (nextActNumber <= 1)
            {
                CheckPoint.ResetAll();
            }
        }
        
        Camera.main.BroadcastMessage("SetShiggScene", worldToGoTo);
        // The stage clear is told whether the world ends or the next act is a separate scene.
        Camera.main.BroadcastMessage("ShowStageClear", endOfWorld || nextActIsSeparateScene);
        Camera.main.BroadcastMessage("NewRecord", newRecord);
        
        if (!endOfWorld)
        {
            Camera.main.GetComponentInChildren<TitleCard>().battlePassed = this;   
        }
    }

    public void EndLevel()
    {
        StartCoroutine(EndOfLevel());
    }

    public void NextLevel()
    {
        StartCoroutine(NextLevelCo());
    }

    IEnumerator NextLevelCo()
    {
        // Continues only within this scene: it resets the timer, sets the current round's
        // act-start checkpoint, resumes the music and, after 1.3 s, resumes scrolling without the
        // Go flash.
        if (!endOfWorld && !nextActIsSeparateScene)
        {
            Timer.timer = 0f;
            ActStartPos.actStart[TitleCard.instance.CurrentRound].SendMessage("SetCheckpoint");
            MusicPlayer.instance.SendMessage("ResumeLevelMusic");
            yield return new WaitForSeconds(1.3f);
            CameraController.state = returnToState;
            StartCoroutine(ResumeScrolling(false));
            // ResumeScrolling is not awaited, so the timer restarts while that coroutine is still
            // waiting.
            Timer.pauseTimer = false;
        }
    }

    /// <summary>
    /// Forces the battle to end on the next Update, whatever enemies remain; this is the way out
    /// for controlledByEvent screens.
    /// </summary>
    public void EndBossScreen()
    {
        started = true;
        enemiesDefeated = true;
    }

    /*
     * Why did I hardcode the scenes here?
     * Because it makes this script super flexible for whatever the heck we have in the game
     * There are circumstances where the stage clear has to lead to a scene, rather than continue the level.
     * Yes, I know there is a better and more elegant way, which is using events, but I don't have the time for that at the moment.
     */
      
    public bool nextActIsSeparateScene;
    public string nextActScene;
    public int nextActNumber;
    public DialogueController.Dialogue[] cutScene;
    public ShmupDialogue.Scene shmupScene;
    public bool controlledByEvent;

    public GameObject[] activateObjects;
    private bool objectsActivated;

    public UnityEvent activateBoss;
    private bool bossActivated;
    
    private bool levelCleared;

    public UnityEvent bossDefeated;
    private bool defeated;

    public GameObject[] barriers;

    private bool startedCoroutine;

    public bool onPlayerRide;
    //You gotta stand in the middle of the level here!
    public bool cutOffLeft = true;

    private PlayerMovement movementScript;
}
