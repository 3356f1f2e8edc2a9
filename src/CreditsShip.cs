/*
 * Keeps the ship idle until flyOffTime, turns on its jet effect after a short pause, then
 * accelerates it to the right until it passes x = 19.5.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CreditsShip : MonoBehaviour {
    public float flyOffTime;
    public float leaveAccel;

    public GameObject jetFx;

    void Start() {
        StartCoroutine(SparkyShip());
    }

    IEnumerator SparkyShip() {
        while(Time.timeSinceLevelLoad < flyOffTime) {
            yield return null;
        }

        yield return new WaitForSeconds(0.25f);
        jetFx.SetActive(true);
        yield return new WaitForSeconds(0.20f);

        float currentSpeed = 0;
        while(transform.position.x < 19.5f) {
            // Speed grows by leaveAccel every second, so the distance covered rises quadratically
            // instead of at a constant rate.
            currentSpeed += leaveAccel * Time.deltaTime;
            transform.position += Vector3.right * currentSpeed * Time.deltaTime;
            yield return null;
        }
    }
}
