/*
 * Turns the cannon left or right through the animator's Direction value, following the player
 * unless forceDir is set. It also plays a pitch-varied servo sound on request.
 */
using UnityEngine;

public class SargeCannonRotate : MonoBehaviour
{
    public float deadzone;
    public int forceDir;

    private Animator animator;

    private int dir = -1;
	public AudioClip servoSound;
	public AudioSource sounds;
	public float pitchRandomizer;

    private void Awake()
    {
        animator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // With forceDir 0, the player must be more than deadzone past the cannon's x to change its
        // direction, so small movements near it do not flip it. The animator is written only when
        // dir changes.
        if (forceDir == 0)
        {
            if (Player.instance.transform.position.x > transform.position.x + deadzone && dir != 1)
            {
                dir = 1;
                animator.SetInteger("Direction", dir);
            }
            else if (Player.instance.transform.position.x < transform.position.x - deadzone && dir != -1)
            {
                dir = -1;
                animator.SetInteger("Direction", dir);
            }
        }
        else
        {
            if (dir != forceDir)
            {
                dir = forceDir;
                animator.SetInteger("Direction", dir);
            }
        }


    }
    public void Servo()
	{
		sounds.Stop();
		sounds.clip = servoSound;
		sounds.pitch = 1 + Random.Range(-pitchRandomizer, pitchRandomizer);
		sounds.Play();
	}
}
