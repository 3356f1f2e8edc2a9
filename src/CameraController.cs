/*
 * Singleton camera that holds the shared camera state and keeps the camera's x clamped between
 * leftLimit and rightLimit each physics step. It also keeps cameraBounds, a 16:9 world rect around
 * the camera, for other scripts. A separate soft left limit becomes a hard one once the view has
 * moved past it. On a checkpoint respawn, Start jumps to the player and removes nearby enemies.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    /// <summary>
    /// Written by AutoscrollZone, AutoscrollStop and MiniBossScreen; Start resets it to scrolling.
    /// </summary>
    public static CameraState state;
    public static Vector3 actualCameraPos;

    public enum CameraState
    {
        scrolling,
        lockToTransform,
        autoScroll,
        none
    }

    private Vector2 cameraSize;
    public Rect cameraBounds;
    public Transform leftLimit;
    public Transform rightLimit;

    private Scrolling scrollScript;
    private LockToTransform lockTransScript;

    public static CameraController instance;

    /// <summary>
    /// Has no effect on the clamp while it lies right of leftLimit; FixedUpdate moves leftLimit up
    /// to it once the view's left edge reaches it.
    /// </summary>
    public float softLeftLimit;

    public GameObject warningSymbol;

    public float actualRightLimit;
    
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            // A second controller destroys its own object, so instance keeps the first.
            Destroy(gameObject);
        }
        
        actualCameraPos = transform.position;

        scrollScript = GetComponent<Scrolling>();
        lockTransScript = GetComponent<LockToTransform>();
        ForceAspectRatio();
        GetCameraBounds();
    }

    private void Start()
    {
        // Height comes from the orthographic size and width from the aspect, then height is
        // re-derived as width*9/16, e.g. size 5 and aspect 4:3 give 10, then 13.33 wide and 7.5
        // high.
        cameraSize.y = GetComponent<Camera>().orthographicSize * 2f;
        cameraSize.x = cameraSize.y * GetComponent<Camera>().aspect;
        cameraSize.y = cameraSize.x / 16f * 9f;
        // Respawning at a checkpoint: the camera snaps to the player and the soft limit goes to
        // the left screen edge.
        if (CheckPoint.savedData.startPoint.HasValue)
        {
            var newCamPos = Player.instance.transform.position;
            newCamPos.z = transform.position.z;
            transform.position = newCamPos;
            softLeftLimit = transform.position.x - cameraSize.x / 2f;
            
            var enemies = FindObjectsOfType<Enemy>();
            GetCameraBounds();
            var safe = cameraBounds;
            // The safe area is 7 units wider on each side; setting a Rect's size keeps its min
            // corner, so the centre is set again afterwards.
            safe.size += Vector2.one * 14f;
            safe.center = cameraBounds.center;

            foreach (var enemy in enemies)
            {
                if (safe.Contains(enemy.transform.position))
                {
                    Destroy(enemy.gameObject);
                }
            }
        }
        else
        {
            softLeftLimit = leftLimit.position.x;
        }

        state = CameraState.scrolling;
    }

    private void FixedUpdate()
    {
        // With leftLimit at 0 and a view 17.78 wide, the camera x can go no lower than 8.89.
        float truleftlimit = Mathf.Min(softLeftLimit, leftLimit.position.x);
        actualRightLimit = rightLimit.position.x - cameraSize.x / 2f;
        Vector3 newCameraPos = transform.position;
        newCameraPos.x = Mathf.Clamp(newCameraPos.x, truleftlimit + cameraSize.x/2f, rightLimit.position.x - cameraSize.x/2f);
        transform.position = newCameraPos;
        
        //Safety net
        if (cameraBounds.xMin >= softLeftLimit && leftLimit.position.x <= softLeftLimit)
        {
            // Uses the previous step's bounds: once the view's left edge is at or past the soft
            // limit, the hard limit jumps to it and the camera cannot return.
            leftLimit.position = new Vector3(softLeftLimit, leftLimit.position.y, leftLimit.position.z);
        }
        else if (softLeftLimit < leftLimit.position.x)
        {
            // A soft limit left of the hard limit is pulled up to it.
            softLeftLimit = leftLimit.position.x;
        }
        
        GetCameraBounds();
    }
    
    private void GetCameraBounds()
    {
        actualCameraPos = transform.position;
        cameraBounds.center = transform.position;
        cameraBounds.xMax = cameraBounds.center.x + cameraSize.x / 2f;
        cameraBounds.xMin = cameraBounds.center.x - cameraSize.x / 2f;
        cameraBounds.yMax = cameraBounds.center.y + cameraSize.y / 2f;
        cameraBounds.yMin = cameraBounds.center.y - cameraSize.y / 2f;
    }

    private void ForceAspectRatio()
    {
        float aspectRatio = 16f/9f;    //What we're aiming for
        // Screen aspect over 16:9, e.g. 1920x1200 gives 0.9: a viewport 0.9 high with y 0.05.
        // 2560x1080 gives 1.33: a viewport 0.75 wide with x 0.125.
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
