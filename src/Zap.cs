/*
 * Drives the player's gun. Each unpaused frame it aims from the control input, moves and rotates
 * the gun relative to its parent, and fires the current weapon while the fire input is held and
 * the cooldown allows. Every shot adds heat to the shared UIBar.heat and sets recharge, and heat
 * drains only after recharge runs out. Reaching the bar's size sets overheating, blows up the gun,
 * forces the normal weapon and blocks firing until heat is back at zero. Start reads Flap,
 * PlayerMovement and Rigidbody2D from the parent, so this object must be a child of the player.
 */
using UnityEngine;

[RequireComponent (typeof (AudioSource))]
public class Zap : MonoBehaviour {
    public Muzzleflash muzzleflash;
    public AudioClip zapSound;
    public AudioClip spreadShotSound;
    public AudioClip flameSound;
    public AudioClip missileSound;
    public AudioClip laserSound;
    public AudioClip jamSound;
    public GameObject bulletPrefab;
    public GameObject spreadBulletPrefab;
    public GameObject flamePrefab;
    public GameObject missilePrefab;
    public GameObject laserPrefab;
    public Transform bulletSpawnPoint;
    AudioSource sounds;
    public float fireSpeed;
    public float spreadSpeed;
    public float flameSpeed;
    public float missileSpeed;
    public float laserSpeed;
    public float laserPause;
    float laserCount;
    /// <summary>
    /// Seconds left before the next shot can fire; cooling is also held off while it is above zero.
    /// </summary>
    float recharge;
    public float rotateSpeed;
    public SpriteRenderer playerSprite;
    public SpriteRenderer gunSprite;
    /// <summary>
    /// Heat each weapon adds per shot, in the units of UIBar.heat.
    /// </summary>
    public float normalHeat;
    public float spreadShotHeat;
    public float flameHeat;
    public float missileHeat;
    public float laserHeat;
    /// <summary>
    /// heatReduceSpeed is the cooling per second normally, and recoverySpeed replaces it while
    /// overheating.
    /// </summary>
    public float heatReduceSpeed;
    public float recoverySpeed;
    public bool overheating;
    Flap flapScript;
    public PlayerMovement movementScript;

    [Header("Much Sprite Animating")]
    public Vector2 normalGunPosition;
    public Vector2 crouchGunPosition;
    public Vector3 crouchGunAngle;
    public Animator spriteAnimator;
    public Animator gunAnimator;
    Rigidbody2D body;
    public Vector2 gunAngle;
    public ParticleSystem smokeParticles;
    public bool lockAim;

    /// <summary>
    /// none marks an empty slot; FireBullet has no case for it, so it fires nothing.
    /// </summary>
    public enum Weapon { normal, spreadShot, flameThrower, missile, laser, none }
    public Weapon currentWeapon;
    public bool rotate = true;
    public Weapon secondaryWeapon = Weapon.none;
    // Use this for initialization
    void Start () {
        sounds = GetComponent<AudioSource>();
        // Heat lives in the static UIBar.heat and is emptied here when the gun starts.
        UIBar.heat.CurrentValue = 0;
        flapScript = transform.parent.GetComponent<Flap>();
        movementScript = transform.parent.GetComponent<PlayerMovement>();
        body = transform.parent.GetComponent<Rigidbody2D>();
    }

    private void Update()
    {
        // The Ship flag is only ever set true here.
        if (movementScript.shmupMode)
        {
            gunAnimator.SetBool("Ship", true);
        }


        if (!GameControl.paused)
        {
            Vector2 walkingOffset = new Vector2();
            // Perlin noise sampled along separate axes gives a smooth bob of about ±0.075 in x and
            // ±0.1 in y. Crouching removes the x bob and halves the y bob.
            walkingOffset.x = (.5f - Mathf.PerlinNoise(Time.time * 5, 0)) * (movementScript.crouch ? 0 : .15f);
            walkingOffset.y = (.5f - Mathf.PerlinNoise(0, Time.time * 5)) * (movementScript.crouch ? .1f : .2f);

            Vector2 pos = movementScript.crouch ? crouchGunPosition : normalGunPosition;
            if (!movementScript.shmupMode)
            {
                // The bob applies only while on a ledge or walking on the ground, and not while
                // riding an object.
                if ((spriteAnimator.GetBool("Ledge") || (spriteAnimator.GetBool("Walking") && spriteAnimator.GetBool("Grounded"))) && movementScript.ridingObject == null)
                {
                    pos += walkingOffset;
                }
            }

            if (!movementScript.shmupMode)
            {
                // Pressing the left trigger freezes the aim in its current direction and clears
                // anchor; releasing the trigger unfreezes it.
                if (ReadControls.leftTriggerPress)
                {
                    lockAim = true;
                    movementScript.anchor = false;
                }
                if (!ReadControls.leftTrigger)
                {
                    lockAim = false;
                }

                if (!lockAim)
                {
                    gunAngle = new Vector2();
                    gunAngle.x = (ReadControls.control.x);
                    gunAngle.y = ReadControls.control.y;
                }
            } else
            {
                // Ship mode always aims right with the aim locked.
                gunAngle = Vector2.right;
                lockAim = true;
            }

            // On the ground with free aim, any downward aim is flattened to horizontal.
            if (flapScript.grounded && !lockAim && !movementScript.anchor && movementScript.ridingObject == null && !movementScript.hangGliding)
            {
                gunAngle.y = Mathf.Max(gunAngle.y, 0);
            }

            // A zero vector stays zero here, and RotateGun turns it into a facing direction.
            gunAngle.Normalize();

            RotateGun(gunAngle);

            if (!movementScript.shmupMode)
            {
                if (movementScript.anchor || movementScript.ridingObject != null)
                {
                    // Aiming down while anchored or riding moves the gun half a unit forward, and
                    // up 1.2 when aiming straight down or 0.5 otherwise.
                    if (gunAngle.y < 0)
                        pos += new Vector2(.5f * movementScript.dir, gunAngle.x == 0 ? 1.2f : 0.5f);
                }
                // The exact comparison means only a straight-up aim, with x zero after
                // normalizing, shifts the gun forward.
                if (gunAngle.y == 1)
                    pos += (Vector2.right * movementScript.dir) * .4f;

                // The gun eases toward its target at 5 units per second instead of snapping.
                transform.localPosition = Vector2.MoveTowards(transform.localPosition, pos, 5 * Time.deltaTime);
            }

            spriteAnimator.SetBool("LookUp", gunAngle.y > 0);

            if (recharge > 0)
            {
                recharge -= Time.deltaTime;
            }

            // Firing needs the cooldown spent, no overheat, and a Normal or Cutscene player state;
            // in Cutscene FireBullet jams instead of shooting.
            if (ReadControls.x)
            {
                if (recharge <= 0 && !overheating)
                {
                    if (Player.instance.state == Player.State.Normal || Player.instance.state == Player.State.Cutscene)
                    {
                        FireBullet();

                        spriteAnimator.SetTrigger("Fire");
                    }
                }
            }

            //Cooling down:
            if (recharge <= 0)
            {
                // Firing runs before this check in the frame, so with fire held the frame where
                // recharge reaches zero resets it, and heat never drops during sustained fire.
                float heatReduce = overheating ? recoverySpeed : heatReduceSpeed;

                UIBar.heat.CurrentValue -= heatReduce * Time.deltaTime;
            }

            // The !overheating check makes this run once per overheat.
            if (UIBar.heat.CurrentValue >= UIBar.heat.barSize && !overheating)
            {
                overheating = true;

                // Overheat is fetched from this same object.
                GetComponent<Overheat>().BlowUpGun();

                // With a special weapon, heat is reset to half the bar, which shortens recovery;
                // overheating on the normal weapon keeps the full heat.
                if (currentWeapon != Weapon.normal)
                {
                    UIBar.heat.CurrentValue = UIBar.heat.barSize / 2;
                }
                // A normal secondary is cleared, while any other secondary is kept.
                if (secondaryWeapon == Weapon.normal)
                {
                    secondaryWeapon = Weapon.none;
                }

                currentWeapon = Weapon.normal;

            }

            // Firing stays blocked until heat fully drains at recoverySpeed.
            if (overheating && UIBar.heat.CurrentValue <= 0)
            {
                overheating = false;
            }

            // Smoke is emitted only while overheating.
            var emission = smokeParticles.emission;
            emission.enabled = overheating;
        }
    }

    void RotateGun(Vector2 direction)
    {
        // With no aim input the gun points where the player sprite faces: left when flipped, and
        // right otherwise because Atan2(0,0) is 0.
        if (playerSprite.flipX && direction == Vector2.zero)
        {
            direction = -Vector2.right;
        }

        // Adds the parent's z rotation so aim stays relative to a tilted player. Example: a parent
        // at 10° with an up aim of (0,1) gives 100°.
        float desiredRot = transform.parent.localEulerAngles.z + Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
        // Turns at most rotateSpeed degrees per second, taking the shorter arc.
        float currentRot = Mathf.MoveTowardsAngle(transform.eulerAngles.z, desiredRot, rotateSpeed * Time.deltaTime);

        transform.rotation = Quaternion.Euler(new Vector3(0,0, currentRot));

        // When the facing changes, the gun sprite flips and the rotation snaps straight to the
        // target instead of sweeping around.
        if (gunSprite.flipY != playerSprite.flipX)
        {
            gunSprite.flipY = playerSprite.flipX;
            transform.rotation = Quaternion.Euler(new Vector3(0,0, desiredRot));
        }
    }

    public void FireBullet()
    {
        // In the Cutscene state the gun jams instead of firing.
        if (Player.instance.state != Player.State.Cutscene)
        {
            switch (currentWeapon)
            {
                case Weapon.normal:
                    NormalShot();
                    break;
                case Weapon.spreadShot:
                    SpreadShot();
                    break;
                case Weapon.flameThrower:
                    FlameThrower();
                    break;
                case Weapon.missile:
                    Missile();
                    break;
                case Weapon.laser:
                    LaserShot();
                    break;

            }
        } else
        {
            JammedGun();
        }
    }

    public void JammedGun()
    {
        sounds.pitch = 1;
        sounds.clip = jamSound;
        sounds.Stop();
        sounds.Play();
        // A jam blocks firing for 0.15 seconds.
        recharge = .15f;
        gunAnimator.SetTrigger("Jammed");
    }

    public void NormalShot()
    {
        muzzleflash.Show();

        // Pitch rises with heat as 2 - 0.25·barSize/heat. Example: with a bar of 100 and heat of
        // 50 it is 1.5, heat of 25 or less clamps to 1, and full heat gives 1.75. Zero heat
        // divides to infinity and also clamps to 1.
        float pitch = 2 - (UIBar.heat.barSize / UIBar.heat.CurrentValue) * .25f;

        pitch = Mathf.Clamp(pitch, 1f, 2f);
        sounds.pitch = pitch;

        sounds.clip = zapSound;
        // Stop followed by Play restarts the clip on every shot instead of layering it.
        sounds.Stop();
        sounds.Play();

        GameObject instantiatedBullet = Instantiate(bulletPrefab, bulletSpawnPoint.position, transform.rotation);
        // The bullet takes the player's horizontal speed along the parent's right axis.
        instantiatedBullet.GetComponent<Rigidbody2D>().velocity = transform.parent.right * body.velocity.x;
        // Frenzy mode and ship mode fire without adding heat.
        if (!GameControl.frenzyMode && !movementScript.shmupMode)
        {
            UIBar.heat.CurrentValue += normalHeat;
        }
        recharge = fireSpeed;
    }

    public void SpreadShot()
    {
        muzzleflash.Show();

        float pitch = 2 - (UIBar.heat.barSize / UIBar.heat.CurrentValue) * .25f;

        pitch = Mathf.Clamp(pitch, 1f, 2f);
        sounds.pitch = pitch;

        sounds.clip = spreadShotSound;
        sounds.Stop();
        sounds.Play();

        // Fires three bullets at -22.5°, 0° and +22.5° from the gun's angle.
        for (int i = -1; i <= 1; i++)
        {
            Vector3 angle = transform.eulerAngles;
            angle.z += i * 22.5f;

            GameObject instantiatedBullet = Instantiate(spreadBulletPrefab, bulletSpawnPoint.position, Quaternion.Euler(angle));
            instantiatedBullet.GetComponent<Rigidbody2D>().velocity = transform.parent.right * body.velocity.x;
        }

        if (!GameControl.frenzyMode && !movementScript.shmupMode)
        {
            UIBar.heat.CurrentValue += spreadShotHeat;
        }
        recharge = spreadSpeed;
    }

    public void FlameThrower()
    {
        float pitch = 2 - (UIBar.heat.barSize / UIBar.heat.CurrentValue) * .25f;

        // Flame pitch tops out lower, at 1.75, then jitters by ±0.2 on each shot.
        pitch = Mathf.Clamp(pitch, 1f, 1.75f);
        pitch += Random.Range(-.2f, .2f);
        sounds.pitch = pitch;

        // PlayOneShot lets rapid flame sounds overlap instead of cutting each other off.
        sounds.PlayOneShot(flameSound);

        GameObject instantiatedBullet = Instantiate(flamePrefab, bulletSpawnPoint.position, transform.rotation);
        instantiatedBullet.GetComponent<Rigidbody2D>().velocity = transform.parent.right * body.velocity.x;
        if (!GameControl.frenzyMode && !movementScript.shmupMode)
        {
            UIBar.heat.CurrentValue += flameHeat;
        }
        recharge = flameSpeed;
    }

    public void Missile()
    {
        muzzleflash.Show();

        float pitch = 2 - (UIBar.heat.barSize / UIBar.heat.CurrentValue) * .25f;

        pitch = Mathf.Clamp(pitch, 1f, 2f);
        sounds.pitch = pitch;

        sounds.clip = missileSound;
        sounds.Stop();
        sounds.Play();

        GameObject instantiatedBullet = Instantiate(missilePrefab, bulletSpawnPoint.position, transform.rotation);
        instantiatedBullet.GetComponent<Rigidbody2D>().velocity = transform.parent.right * body.velocity.x;
        if (!GameControl.frenzyMode && !movementScript.shmupMode)
        {
            UIBar.heat.CurrentValue += missileHeat;
        }
        // As with the other weapons, the speed field is the delay in seconds before the next shot.
        recharge = missileSpeed;
    }

    public void LaserShot()
    {
        muzzleflash.Show();

        float pitch = 2 - (UIBar.heat.barSize / UIBar.heat.CurrentValue) * .25f;

        pitch = Mathf.Clamp(pitch, 1f, 2f);
        sounds.pitch = pitch;

        sounds.clip = laserSound;
        sounds.Stop();
        sounds.Play();

        GameObject instantiatedBullet = Instantiate(laserPrefab, bulletSpawnPoint.position, transform.rotation);
        instantiatedBullet.GetComponent<Rigidbody2D>().velocity = transform.parent.right * body.velocity.x;
        if (!GameControl.frenzyMode && !movementScript.shmupMode)
        {
            UIBar.heat.CurrentValue += laserHeat;
        }
        // A laser shot follows the same heat and cooldown pattern, using laserHeat and laserSpeed.
        recharge = laserSpeed;
    }
}
