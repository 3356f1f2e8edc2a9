/*
 * Points an iris toward the player by moving its local position inside a circle of
 * irisMovementRadius.
 */
using UnityEngine;

public class IrisTrackPlayer : MonoBehaviour {
    public float irisMovementRadius = 1f;

    private Transform playerTransform;

    public float movementSpeed;

    void Start() {
        playerTransform = Player.instance.transform;
    }

    void Update() {
        Vector3 adjustedPlayerPos = playerTransform.position - transform.position;
        // Offsets longer than 1 become unit length, so the iris sits at the radius edge; a player
        // 0.5 units away puts it halfway.
        if (adjustedPlayerPos.magnitude > 1) {
            adjustedPlayerPos.Normalize();
        }
        adjustedPlayerPos *= irisMovementRadius;
        Vector3 target = Vector2.MoveTowards(transform.localPosition, adjustedPlayerPos, movementSpeed * Time.deltaTime);
        target.z = transform.localPosition.z;
        transform.localPosition = target;
    }
}
