/*
 * Slides this object along x toward the player at trackSpeed while tracking is set and the gap
 * exceeds deadzone, so player moves inside the deadzone leave it still.
 */
using UnityEngine;

public class FollowPlayer : MonoBehaviour {
    public float trackSpeed;
    public bool tracking;
    private Transform player;
    private float startX;
    public float deadzone;

    private void Start() {
        player = Player.instance.transform;
        startX = transform.position.x;
    }

    private void Update() {
        Vector3 pos = transform.position;
        if (tracking && Mathf.Abs(player.position.x - transform.position.x) > deadzone) {
            pos.x = Mathf.MoveTowards(pos.x, player.position.x, trackSpeed * Time.deltaTime);
        }
        transform.position = pos;
    }
}
