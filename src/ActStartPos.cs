/*
 * Registers each act's start transform in a static table. When StartAtAct names this act, it
 * resets checkpoints and saves this position as the start point.
 */
using UnityEngine;

[RequireComponent(typeof(CheckPoint))]
public class ActStartPos : MonoBehaviour {
    public int act = 2;
    public static Transform[] actStart = new Transform[5];
    public static int StartAtAct;

    private void Awake() {
        actStart[act] = transform;
        if (StartAtAct == act) {
            CheckPoint.ResetAll();
            CheckPoint.savedData.act = act;
            CheckPoint.savedData.startPoint = transform.position;
            // Cleared so the reset happens only once.
            StartAtAct = 0;
        }
    }

    public void SetCheckpoint() {
        Timer.timer = 0;
        GetComponent<CheckPoint>().SaveCheckpoint(transform.position);
    }
}
