/*
 * Manages the respawn state shared across scene reloads: each checkpoint that the player touches
 * copies the live run data (position, facing, act, timer) into a saved snapshot. All fields are
 * static, so on the next load Awake decides between a resumed run and a new game by looking at the
 * saved start point. Battles passed since the last save live in passedBattles, and savedBattles
 * holds a copy made at save time. A touched checkpoint is recorded in passedCheckpoints, so it
 * never saves twice until ResetAll.
 */
using System.Collections.Generic;
using UnityEngine;

public class CheckPoint : MonoBehaviour
{
    public static CheckpointData currentData;
    public static CheckpointData savedData;
    public struct CheckpointData
    {
        public Vector3? startPoint;
        public int dir;
        public int act;
        public float timer;
    }
    public static List<Vector3> passedBattles;
    public static List<Vector3> savedBattles;
    [SerializeField] int dir = 1;
    [SerializeField] public bool cutOffLeft = true;
    public static List<Vector3> passedCheckpoints;

    void Awake()
    {
        // A null saved start point marks a new game, because only SaveCheckpoint assigns one.
        // passedCheckpoints is kept as it is when loading, so checkpoints the player already used
        // stay inert after a respawn.
        if (savedData.startPoint != null)
        {
            //Load data
            currentData = savedData;
            // Copied into a new list, so battles cleared after this respawn don't change the saved
            // snapshot until the next save.
            passedBattles = new List<Vector3>(savedBattles);
        }
        else
        {
            //New Game START!
            currentData = new CheckpointData();
            savedData = new CheckpointData();
            passedBattles = new List<Vector3>();
            savedBattles = new List<Vector3>();
            passedCheckpoints = new List<Vector3>();
        }
    }


    public void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            SaveCheckpoint();
        }
    }
    public void SaveCheckpoint(Vector3? position = null)
    {
        // The check uses this checkpoint's own position even when a different spawn position is
        // passed in.
        if (passedCheckpoints.Contains(transform.position))
            return;

        if (position == null)
        {
            position = transform.position;
        }
        currentData.startPoint = position;
        currentData.dir = dir;
        currentData.act = TitleCard.instance.CurrentRound;
        currentData.timer = Timer.timer;
        if (cutOffLeft)
        {
            // Blocks backtracking past this checkpoint: a checkpoint at x = 100 with a camera
            // width of 20 gives a soft left limit of 90.
            CameraController.instance.softLeftLimit = transform.position.x - (CameraController.instance.cameraBounds.width / 2f);
        }

        // CheckpointData is a struct, so this assignment copies the values and later edits to
        // currentData leave the save alone.
        savedData = currentData;
        savedBattles = new List<Vector3>(passedBattles);
        passedCheckpoints.Add(transform.position);
    }

    public static void ResetAll()
    {
        currentData = new CheckpointData();
        savedData = new CheckpointData();
        // The null-conditional calls allow a reset before any Awake has created the lists.
        passedBattles?.Clear();
        savedBattles?.Clear();
        passedCheckpoints = new List<Vector3>();
    }
}
