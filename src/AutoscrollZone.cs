/*
 * Each zone puts the camera into autoscroll while the main camera's position lies inside its box
 * collider's bounds. The static currentZone holds the active zone, and that zone's speed is copied
 * to Scrolling.autoscrollSpeed. Leaving the box clears currentZone and sets the state back to
 * scrolling.
 */
using UnityEngine;

public class AutoscrollZone : MonoBehaviour
{
    public float speed;
    public BoxCollider2D box;

    public static AutoscrollZone currentZone;

    private void Update()
    {
        if (currentZone != this)
        {
            // Bounds.Contains tests all three axes, so the camera's z must also fall inside the
            // box bounds.
            if (box.bounds.Contains(Camera.main.transform.position))
            {
                CameraController.state = CameraController.CameraState.autoScroll;
                currentZone = this;
                Scrolling.autoscrollSpeed = speed;
            }
        }

        if (currentZone == this)
        {
            // Autoscroll is set again every frame, so a state change made elsewhere while inside
            // the zone lasts only until this Update runs.
            if (CameraController.state != CameraController.CameraState.autoScroll)
            {
                CameraController.state = CameraController.CameraState.autoScroll;
            }
            
            if (!box.bounds.Contains(Camera.main.transform.position))
            {
                currentZone = null;
                CameraController.state = CameraController.CameraState.scrolling;
            }
        }

        //Failsafe
        else if (currentZone == null && CameraController.state == CameraController.CameraState.autoScroll)
        {
            CameraController.state = CameraController.CameraState.scrolling;
        }
        
        Debug.Log("State: " + CameraController.state.ToString() + " Speed: " + Scrolling.autoscrollSpeed.ToString() + " Current Zone: " + currentZone?.ToString() + " Center: " + box.bounds.center.ToString());
    }
}
