/*
 * Plays the level intro, in which the player starts at an offset from the camera and slides right
 * with the ship until close to the camera's position. While the player is in the Intro state,
 * LateUpdate sets the height from the ship's wobble curve each frame. At the end it returns
 * control to the player, shows the gun, detaches the ship, makes one flap and disables itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelStart : MonoBehaviour
{
    public float shipSpeed;
    public float brakes; //Deprecated
    public GameObject gun;
    private Animator anim;
    private Flap flap;
    public Ship ship;
    public Vector2 startOffset;

    void Awake()
    {
        anim = GetComponentInChildren<Animator>();
        flap = GetComponent<Flap>();
    }

    void Start()
    {
        Player.instance.state = Player.State.Intro;
        gun.SetActive(false);
        // Start sets the Intro state before the coroutine begins moving the player.
        StartCoroutine(LevelIntro());
    }

    void LateUpdate()
    {
        if(Player.instance.state == Player.State.Intro)
        {
            Vector3 pos = transform.position;
            pos.y = ship.wobble.Evaluate(Time.time);
            transform.position = pos;
        }
    }

    IEnumerator LevelIntro()
    {
        transform.position = (Vector2)Camera.main.transform.position + startOffset;
        Vector3 newPosition = transform.position;
        // Movement stops once x reaches 2.25 units left of the camera position.
        while(transform.position.x < (CameraController.actualCameraPos.x - 2.25f))
        {
            // The wait comes first, so the player moves on the second frame of the intro.
            yield return null;

            // Only x changes here; LateUpdate then replaces y with the ship's wobble.
            newPosition += Vector3.right * shipSpeed * Time.deltaTime;
            transform.position = newPosition;
        }

        Player.instance.state = Player.State.Normal;
        gun.SetActive(true);
        anim.SetTrigger("Begin");
        // The ship stops following the player once it is unparented.
        ship.transform.parent = null;
        yield return null;
        // The intro ends with a flap, which jumps if the player is grounded and otherwise spends
        // stamina.
        StartCoroutine(flap.DoFlap());
        // Disabling also stops LateUpdate's wobble.
        enabled = false;
    }
    bool isInShip = true;
}
