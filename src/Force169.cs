using UnityEngine;

/// <summary>
/// Applies the same 16:9 viewport fit as CameraController, for any camera this is attached to.
/// </summary>
public class Force169 : MonoBehaviour
{
    void Awake() {
        float aspectRatio = 16f/9f;    //What we're aiming for
        float multiple = ((float) Screen.width / (float) Screen.height) / aspectRatio;
        Camera cam = GetComponent<Camera>();  
        if (multiple < 1.0f )
        {
            //black bars on the top and bottom
            Rect tempRect = cam.rect;
            tempRect.width = 1.0f;
            tempRect.height = multiple;
            tempRect.x = 0.0f;
            tempRect.y = (1.0f - multiple) / 2.0f;
            cam.rect = tempRect; 
        }
        else
        {
            //black bars on the left and right
            float scalewidth = 1.0f / multiple;
            Rect tempRect = cam.rect;
            tempRect.width = scalewidth;
            tempRect.height = 1.0f;
            tempRect.x = (1.0f - scalewidth) / 2.0f;
            tempRect.y = 0.0f;
            cam.rect = tempRect;
        }
    }
}
