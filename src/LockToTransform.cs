/*
 * Each physics step, moves this object's x toward lockTo's x by at most lerpSpeed times the step
 * time, keeping y and z; it does nothing while lockTo is null.
 */
using UnityEngine;

public class LockToTransform : MonoBehaviour
{
    public Transform lockTo;
    public float lerpSpeed;

    private void FixedUpdate()
    {
        if (lockTo != null)
        {
            Vector3 newPos = transform.position;
            newPos.x = Mathf.MoveTowards(transform.position.x, lockTo.position.x, lerpSpeed * Time.deltaTime);
            transform.position = newPos;   
        }
    }
}
