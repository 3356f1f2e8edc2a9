/*
 * Runs a flying boss fight once active is set: a loop of alternating hand strikes. Each round ends
 * with a pause and a random doom cannon or wing attack, when those parts are enabled. A strike
 * aims a hand at the player's position, winds it back, then detaches it to fly in world space
 * until it reaches its reach or hits a handStops surface, and finally reattaches and retracts it.
 * Setting defeated stops every coroutine, pulls both hands home and shuts off the child spawners.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Nightshade : MonoBehaviour
{
    public Transform leftHand, rightHand;
    public float handAttackSpeed, handAttackDistance;
    public float windUpTime;

    public Animator animator;
    public FacePlayer facePlayerScript;
    public FlyFollowPlayer followScript;

    public LayerMask handStops;
    public AudioClip windUpSound, attackSound, hitFloorSound, retractSound;
    public AudioSource sounds;

    public float timeBetweenAttacks;
    public int consecutiveAttacks;

    private int attacked;
    public bool active;
    private bool started;

    public int roundsOfRockets = 2;
    public float rocketTime = 0.2f, rocketRoundTime = 0.3f;
    public Transform[] doomCannonSpawners;
    public GameObject doomCannonProjectile;
    public AudioClip doomCannonSound;
    
    public float minWingFireTime = 1.5f, maxWingFireTime = 3;
    public Spawner[] wingSpawners;

    public bool hasDoomCannons;
    public GameObject doomCannons;

    public bool hasWings;
    public GameObject wings;

    public bool defeated;
    private bool coroutinesStopped;
    
    public Enemy enemyScript;
    public GameObject armsParentObject;
    /// <summary>
    /// Original parents of the hands, cached because a strike detaches a hand and a defeat can
    /// interrupt it before it is reattached.
    /// </summary>
    private Transform handParentL, handParentR;
    private void Start()
    {
        doomCannons.SetActive(hasDoomCannons);
        wings.SetActive(hasWings);

        handParentL = leftHand.transform.parent;
        handParentR = rightHand.transform.parent;
    }
    private void Update()
    {
        if (active && !started)
        {
            followScript.enabled = true;
            StartCoroutine(NightshadeSequence());
            started = true;
        }

        if (defeated && !coroutinesStopped)
        {
            followScript.Stop();
            followScript.enabled = false;
            // This can cut a strike off while its hand is detached and turned, which is why
            // ReturnHands restores parent, rotation and scale as well as position.
            StopAllCoroutines();
            Instantiate(enemyScript.explosionPrefab, transform.position, Quaternion.identity);
            StartCoroutine(ReturnHands());
            StartCoroutine(StopAllSpawners());
            animator.SetBool("attacking", false);
            animator.SetBool("defeated", true);
            coroutinesStopped = true;
        }
    }

    private IEnumerator NightshadeSequence()
    {
        yield return new WaitForSeconds(3);

        bool handToggle = false;
        while (true)
        {
            // Hands alternate, starting with the right one. Strikes overlap: the next starts 0.75
            // s after the last began, except when attacked has reached consecutiveAttacks, when
            // the strike is awaited in full. With consecutiveAttacks 2 that gives three strikes,
            // the third finished, then timeBetweenAttacks and one secondary attack.
            Coroutine currentAttack = StartCoroutine(ArmAttack(handToggle ? leftHand : rightHand));
            if (attacked >= consecutiveAttacks)
            {
                yield return currentAttack;
                attacked = 0;
                yield return new WaitForSeconds(timeBetweenAttacks);
                yield return StartCoroutine(SecondaryAttacks());
            }
            else
            {
                attacked++;
                yield return new WaitForSeconds(.75f);
            }
            handToggle = !handToggle;
        }
    }

    //doomcannons, wings
    private IEnumerator SecondaryAttacks()
    {
        // Picks either secondary attack at even odds. If the chosen part is disabled, nothing
        // fires and the other is not tried; only one frame passes.
        int rand = Random.Range(0, 2);
        if (rand == 0 && hasDoomCannons) yield return StartCoroutine(FireDoomCannons());
        else if (rand == 1 && hasWings) yield return StartCoroutine(FireWings());
        else yield return null;
    }

    private IEnumerator ArmAttack(Transform hand)
    {
        Transform player = Player.instance.transform;
        Vector3 targetPos = player.position;
        Transform handParent = hand.transform.parent;

        followScript.Stop();
        yield return new WaitForSeconds(.25f);

        Vector3 currentAngle = hand.eulerAngles;
        Vector3 handToTarget = targetPos - hand.position;
        float angle = Mathf.Atan2(handToTarget.y, handToTarget.x) * Mathf.Rad2Deg;
        // Adding 90° turns the hand so its -up axis points at the target. For a target straight
        // below, Atan2 gives -90°, the angle becomes 0, and -up is down. The raycast below uses
        // that same axis.
        angle = Mathf.Repeat(angle + 90f, 360f);
        currentAngle.z = angle;
        hand.eulerAngles = currentAngle;
        Vector3 aimPos = targetPos - transform.position;
        aimPos.Normalize();
        aimPos *= handAttackDistance;
        // The wind-up point is 30% of the reach, opposite the target, in the hand's local space.
        // The hand creeps there at an eighth of attack speed, re-aiming every frame.
        Vector3 windUpPos = aimPos * -0.3f;

        sounds.Stop();
        sounds.pitch = 1;
        sounds.clip = windUpSound;
        sounds.Play();
        float startTime = Time.time;
        while (Time.time - startTime < windUpTime)
        {
            
            hand.localPosition = Vector3.MoveTowards(hand.localPosition, windUpPos, handAttackSpeed * .125f * Time.deltaTime);
            handToTarget = targetPos - hand.position;
            angle = Mathf.Atan2(handToTarget.y, handToTarget.x) * Mathf.Rad2Deg;
            angle = Mathf.Repeat(angle + 90f, 360f);
            currentAngle.z = angle;
            hand.eulerAngles = currentAngle;
            aimPos = targetPos - transform.position;
            aimPos.Normalize();
            aimPos *= handAttackDistance;
            windUpPos = aimPos * -0.3f;
            windUpPos.x = Mathf.Abs(windUpPos.x);
            yield return null;
        }

        // Detached so the strike moves in world space instead of with the body. aimPos becomes a
        // point handAttackDistance from the body along the body-to-target direction.
        hand.transform.parent = null;
        aimPos += transform.position;
        sounds.Stop();
        sounds.clip = attackSound;
        sounds.Play();
        while (Vector3.Distance(aimPos, hand.position) > .5f)
        {
            // A non-trigger handStops collider within 2.5 units along -up ends the strike early,
            // with a shake, the floor sound and a 0.3 s pause.
            RaycastHit2D rayHit = Physics2D.Raycast(hand.position, -hand.transform.up, 2.5f, handStops);
            if (rayHit.collider != null && rayHit.collider.isTrigger == false)
            {
                ScreenShake.preset = ScreenShake.Presets.Stomp;
                sounds.Stop();
                sounds.clip = hitFloorSound;
                sounds.Play();
                yield return new WaitForSeconds(.3f);
                break;
            }

            hand.position = Vector3.MoveTowards(hand.position, aimPos, handAttackSpeed * Time.deltaTime);
            yield return null;
        }
        yield return new WaitForSeconds(.1f);
        // Reattaching keeps the world position, so localPosition now holds the offset that the
        // retract loop brings back to zero.
        hand.transform.parent = handParent;

        sounds.Stop();
        sounds.clip = retractSound;
        sounds.Play();
        while (hand.localPosition != Vector3.zero)
        {
            hand.localPosition = Vector3.MoveTowards(hand.localPosition, Vector3.zero, handAttackSpeed * Time.deltaTime);
            currentAngle = hand.localEulerAngles;
            currentAngle.z = Mathf.MoveTowardsAngle(currentAngle.z, 0, handAttackSpeed * 3 * Time.deltaTime);
            hand.localEulerAngles = currentAngle;

            yield return null;
        }

        // Following resumes once the hand is home. The rotation then finishes straightening at
        // twice attack speed and is snapped to exactly zero.
        followScript.Resume();
        facePlayerScript.enabled = true;

        hand.transform.localScale = Vector3.one;
        while (hand.localEulerAngles != Vector3.zero)
        {
            currentAngle = hand.localEulerAngles;
            currentAngle.z = Mathf.MoveTowardsAngle(currentAngle.z, 0, handAttackSpeed * 2 * Time.deltaTime);
            hand.localEulerAngles = currentAngle;
            yield return null;
        }
        hand.localEulerAngles = Vector3.zero;
    }

    ///FIRE DOOMCANNONS
    private IEnumerator FireDoomCannons()
    {
        followScript.Stop();

        for (int i = 0; i < roundsOfRockets; i++)
        {
            foreach (Transform t in doomCannonSpawners)
            {
                Vector3 newRot = Vector3.zero;
                // Shots face 0° when the body is flipped (negative world x scale) and 180°
                // otherwise. Spawners fire in turn, rocketTime apart, so 2 rounds over 3 spawners
                // give 6 shots.
                newRot.z = transform.lossyScale.x < 0 ? 0 : 180;
                Instantiate(doomCannonProjectile, t.position, Quaternion.Euler(newRot));
                sounds.PlayOneShot(doomCannonSound);
                yield return new WaitForSeconds(rocketTime);
            }
            yield return new WaitForSeconds(rocketRoundTime);
        }

        followScript.Resume();
    }

    private IEnumerator FireWings()
    {
        followScript.Stop();

        foreach (Spawner s in wingSpawners)
        {
            s.active = true;
        }
        // Wing spawners stay active for a random time between minWingFireTime and maxWingFireTime,
        // 1.5 to 3 s by default.
        yield return new WaitForSeconds(Random.Range(minWingFireTime, maxWingFireTime));
        foreach (Spawner s in wingSpawners)
        {
            s.active = false;
        }

        followScript.Resume();
    }

    private IEnumerator ReturnHands()
    {
        leftHand.parent = handParentL;
        rightHand.parent = handParentR;
        leftHand.localEulerAngles = Vector3.zero;
        rightHand.localEulerAngles = Vector3.zero;
        leftHand.localScale = Vector3.one;
        rightHand.localScale = Vector3.one;
        // Both hands move toward their local origin at 40 units per second until both have
        // arrived.
        while (leftHand.localPosition != Vector3.zero || rightHand.localPosition != Vector3.zero)
        {
            leftHand.localPosition = Vector3.MoveTowards(leftHand.localPosition, Vector3.zero, 40 * Time.deltaTime);
            rightHand.localPosition = Vector3.MoveTowards(rightHand.localPosition, Vector3.zero, 40 * Time.deltaTime);

            yield return null;
        }


        yield return null;
    }

    private IEnumerator StopAllSpawners()
    {
        Spawner[] spawns = GetComponentsInChildren<Spawner>();
        foreach (Spawner spawn in spawns)
        {
            spawn.active = false;
            // Spawners shut down one per frame: each has active cleared a frame before its
            // component is disabled.
            yield return null;
            spawn.enabled = false;
        }
    }


}
