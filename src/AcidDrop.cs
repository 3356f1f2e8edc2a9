/*
 * Hides the sprite and freezes the animator for waitSeconds at start and again after each drop.
 * CreateDrop spawns dropObject at spawnPosition only while this object lies inside the camera
 * bounds enlarged by two units.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AcidDrop : MonoBehaviour
{
    public GameObject dropObject;
    public Transform spawnPosition;
    public Animator anim;
    public SpriteRenderer sprite;
    public float waitSeconds;

    // Use this for initialization
    void Start()
    {
        StartCoroutine(Wait());
    }

    public void CreateDrop()
    {
        StartCoroutine(Drop());
    }

    IEnumerator Drop()
    {
        Rect cameraArea = CameraController.instance.cameraBounds;
        // Setting Rect.size keeps its x and y corner fixed, so the extra two units extend the area
        // only rightward and upward.
        cameraArea.size += Vector2.one * 2;

        if (cameraArea.Contains(transform.position))
            Instantiate(dropObject, spawnPosition.position, Quaternion.identity);
        
        yield return StartCoroutine(Wait());
    }

    IEnumerator Wait()
    {
        anim.enabled = sprite.enabled = false;
        yield return new WaitForSeconds(waitSeconds);
        anim.enabled = sprite.enabled = true;
    }
}
