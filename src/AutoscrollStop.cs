/*
 * Ends an autoscroll section once the main camera's x passes this object's x. It returns an
 * autoscrolling camera to scrolling, can move the soft left limit, and asks Scrolling for a smooth
 * return, all only once per object.
 */
using UnityEngine;

public class AutoscrollStop : MonoBehaviour
{
    public bool cutOffLeft = true;
    
    private Transform theCamera;
    private bool used;

    private void Awake()
    {
        theCamera = Camera.main.transform;
    }

    private void Update()
    {
        if (used)
        {
            return;
        }
       
        // Reached stopping point, boss battle time!
        if (theCamera.position.x > transform.position.x)
        {
            if (CameraController.state == CameraController.CameraState.autoScroll)
            {
                CameraController.state = CameraController.CameraState.scrolling;
            }
            used = true;
            if (cutOffLeft)
            {
                // The soft left limit goes half a screen left of this object, so the camera cannot
                // scroll back past being centred on it.
                CameraController.instance.softLeftLimit = transform.position.x - CameraController.instance.cameraBounds.width/2f;
            }
            Scrolling.instance.SmoothReturn();
            
        }
    }
}
