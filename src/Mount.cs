/*
 * Marks an object as mounted while the player's PlayerMovement is riding it, and fully mounted
 * once the player has latched on. It follows that state each frame to start its music once, show
 * the limb object, mirror itself to the player's facing and tag itself as the player. A checkpoint
 * replacement deactivates itself when the player rides some other object.
 */
using UnityEngine;

[SelectionBase]
public class Mount : MonoBehaviour
{
    public bool fadeMusic = true;
    private PlayerMovement playerMovement;
    public bool mounted;
    [HideInInspector]
    public bool fullyMounted;
    public GameObject sparkyLimbs;
    public Transform lockPlayerTo;
    public bool flipSpriteWithPlayer;
    bool tagSet;
    public bool invincibleAfterDismount;
    public bool used;
    public Vector2 dismountVelocity;
    public bool checkpointReplacement;
    public AudioClip music;
    bool musicPlaying;
    public bool dontDestroyOnDeath;
    public float xMinPos;
    void Start()
    {
        playerMovement = Player.instance.GetComponent<PlayerMovement>();
        if(lockPlayerTo == null)
        {
            // With no lock point set, the player is locked to this object's own transform.
            lockPlayerTo = transform;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Only a ride on a different object turns a replacement off; riding nothing leaves it
        // active.
        if(checkpointReplacement && playerMovement.ridingObject != null && playerMovement.ridingObject != gameObject)
        {
            gameObject.SetActive(false);
        }

        if(used)
        {
            mounted = false;
            fullyMounted = false;
        }
        // Both flags are read fresh from PlayerMovement each frame.
        mounted = playerMovement.ridingObject == gameObject;
        fullyMounted = mounted && playerMovement.latchedOntoObject;
        // Music starts on the first mounted frame and never again for this object.
        if(music != null && mounted && !musicPlaying)
        {
            MusicPlayer.instance.Play(music, true, fadeMusic);
            musicPlaying = true;
        }
        if(sparkyLimbs != null)
        {
            // Limbs show only while fully mounted and the player is not dead.
            sparkyLimbs.SetActive(fullyMounted && Player.instance.state != Player.State.Dead);
        }
        if(flipSpriteWithPlayer && fullyMounted)
        {
            Vector3 rot = transform.eulerAngles;
            // Mirrors by turning 180 degrees around y when the player faces left.
            rot.y = playerMovement.dir == -1 ? 180 : 0;
            transform.eulerAngles = rot;
        }

        // The tag is written only when the mounted state changes.
        if(mounted && !tagSet)
        {
            gameObject.tag = "Player";
            tagSet = true;
        }
        else if(!mounted && tagSet)
        {
            gameObject.tag = "Untagged";
            tagSet = false;
        }
    }
}
