/*
 * Scrolls the credits sprite from its start position to endPos over songLength seconds and loads
 * the menu at loadSceneAtTime. On the first run that reaches the end, it marks the game complete
 * and shows the frenzy unlock two seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Credits : MonoBehaviour {
    public float songLength;
    Vector3 startPos;
    Vector3 endPos;

    public float loadSceneAtTime;
    bool loadingScene;

    public GameObject frenzyUnlock;
    bool creditsFinished;

    void Awake() {
        startPos = transform.position;

        float creditsHeight = GetComponent<SpriteRenderer>().bounds.size.y;
        endPos = transform.position;
        endPos.y = creditsHeight;
    }

    void Update() {
        // Lerp clamps its factor at 1, so the sprite stops exactly on endPos, which the equality
        // check below relies on.
        transform.position = Vector3.Lerp(startPos, endPos, Time.timeSinceLevelLoad / songLength);

        if(!loadingScene && Time.timeSinceLevelLoad >= loadSceneAtTime) {
            loadingScene = true;
            SceneLoader.LoadScene("menu", true);
        }

        if(!creditsFinished && transform.position == endPos) {
            if(PlayerPrefs.GetInt("Complete", 0) == 0) {
                PlayerPrefs.SetInt("Complete", 1);
                StartCoroutine(UnlockFrenzy());
            }

            creditsFinished = true;
        }
    }

    IEnumerator UnlockFrenzy() {
        yield return new WaitForSeconds(2);
        frenzyUnlock.SetActive(true);
    }
}
