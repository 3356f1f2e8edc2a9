/*
 * Builds the two level scenes, Stage for acts 1 and 2 and Shmup for act 3, out of small factories.
 * The factories create GameObjects with colliders, bodies, sprites and generated clips, and then
 * wire their components to one another. StageCommon sets up what both scenes share: layer rules,
 * the player, the act start, the object pool, music and the camera with its HUD. Things spawned
 * later, such as shots, explosions, stars, small walkers and bosses, are made with Build.Prefab.
 * Dialogue lines take their text from LocalizedText.strings when the scene is built, so every key
 * used must exist there.
 */
using UnityEngine;
using static Build;

/// <summary>
/// One small stage of two acts: ground, the player, camera and HUD, a checkpoint, pickups, a space
/// hopper to ride, a walker, a shooter, a spawner, and a boss screen at the end of each act.
/// </summary>
public static partial class Scenes
{
	/// <summary>The project's physics settings: which layers meet.</summary>
	static void Layers()
	{
		// Each name must be a layer defined in the project, because NameToLayer gives -1 for an
		// unknown name.
		int player = LayerMask.NameToLayer("Player"), hitbox = LayerMask.NameToLayer("PlayerHitbox"),
			enemies = LayerMask.NameToLayer("Enemies"), bullets = LayerMask.NameToLayer("Bullets"),
			ground = LayerMask.NameToLayer("Ground"), noPlayer = LayerMask.NameToLayer("NoPlayerCollide");
		// These calls only switch pairs off. Player and PlayerHitbox both skip Bullets and
		// NoPlayerCollide, the player body skips Enemies, and the hitbox skips Ground. Enemies
		// skip each other and so do Bullets. Pairs not named here, such as hitbox against enemies,
		// are left as the project sets them.
		Physics2D.IgnoreLayerCollision(player, enemies);
		Physics2D.IgnoreLayerCollision(player, noPlayer);
		Physics2D.IgnoreLayerCollision(hitbox, noPlayer);
		Physics2D.IgnoreLayerCollision(player, bullets);
		Physics2D.IgnoreLayerCollision(hitbox, bullets);
		Physics2D.IgnoreLayerCollision(hitbox, ground);
		Physics2D.IgnoreLayerCollision(bullets, bullets);
		Physics2D.IgnoreLayerCollision(enemies, enemies);
	}

	static int Mask(params string[] layers) { return LayerMask.GetMask(layers); }

	/// <summary>
	/// With trigger false the box is solid. The size is given in local units.
	/// </summary>
	static BoxCollider2D Box(GameObject go, float width, float height, bool trigger = false)
	{
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(width, height);
		box.isTrigger = trigger;
		return box;
	}

	/// <summary>
	/// The gravity scale defaults to 3. Shots and the shmup player pass 0.
	/// </summary>
	static Rigidbody2D Body(GameObject go, float gravity = 3)
	{
		Rigidbody2D body = go.AddComponent<Rigidbody2D>();
		body.gravityScale = gravity;
		return body;
	}

	/// <summary>
	/// The box is centred on (x, y). Stage's ground at (50, -8), 170 wide and 2 high, spans x -35
	/// to 135 with its top at y -7.
	/// </summary>
	static GameObject Ground(float x, float y, float width, float height)
	{
		GameObject go = Object("Ground", null, x, y);
		go.layer = LayerMask.NameToLayer("Ground");
		Box(go, width, height);
		return go;
	}

	/// <summary>
	/// Emission is switched off at creation, so these systems stay quiet until their owner turns
	/// them on or emits directly.
	/// </summary>
	static ParticleSystem Particles(string name, Transform parent)
	{
		ParticleSystem particles = Object(name, parent).AddComponent<ParticleSystem>();
		ParticleSystem.EmissionModule emission = particles.emission;
		emission.enabled = false;
		return particles;
	}

	/// <summary>
	/// Each call makes a separate prefab with its own sprite and clip. The name is what tells the
	/// Spark and Boom variants apart.
	/// </summary>
	static GameObject Explosion(string name = "Explosion")
	{
		GameObject boom = Prefab(name);
		Picture(boom, "explosion", 32, 32);
		boom.AddComponent<AudioSource>().clip = Clip("boom", 0.5f);
		return boom;
	}

	/// <summary>What every stage holds: layers, player, act start, saving, hit-stop, sounds, explosions, camera.</summary>
	static void StageCommon(bool shmup, int act, string music, float rightLimit)
	{
		Layers();
		Player(shmup);
		// Act 1's start marker is placed at x -10, the same x as the player.
		Act(act, -10);
		Object("Save Stage Number").AddComponent<SaveStageNumber>().stageNumber = 0;
		Object("Time Stop").AddComponent<TimeStop>();
		GameObject audio = Object("General Audio");
		audio.AddComponent<AudioSource>();
		audio.AddComponent<GeneralAudio>();
		ObjectPool pool = Object("Object Pool").AddComponent<ObjectPool>();
		// Twelve pooled explosions are kept under the "Explosion" tag.
		pool.pools = new[] { new ObjectPool.Pool { tag = "Explosion", prefab = Explosion(), size = 12 } };
		Music(Clip(music, 90));
		StageCamera(rightLimit);
		// Two CameraPath markers at x -200 and 300 lie beyond both camera limits.
		foreach (float x in new float[] { -200, 300 })
			Object("Camera Path", null, x, 0).tag = "CameraPath";
	}

	/// <summary>Acts 1 and 2 on foot; the end of act 2 leads to the shoot-'em-up act.</summary>
	static void Stage()
	{
		// Layout along x: pickups at 4 and 11, walker 16, hopper 24, shooter 32, dismount 38, hive
		// 46, first boss screen 64, act 2 start 82, music trigger 86, last boss screen 112, camera
		// limit 128.
		Ground(50, -8, 170, 2);
		StageCommon(false, 1, "stage music", 128);
		Act(2, 82);
		Talker(2);
		// The checkpoint is a 1x6 trigger standing over the ground at x 8.
		GameObject checkpoint = Object("Checkpoint", null, 8, -5);
		checkpoint.AddComponent<CheckPoint>();
		Box(checkpoint, 1, 6, true);
		Pickups();
		Walker(16, -6);
		Hopper(24, -5);
		Shooter(32, -5);
		Dismount(38);
		Hive(46, -5);
		GameObject trigger = Object("Music Trigger", null, 86, -5);
		Box(trigger, 1, 8, true);
		MusicTrigger musicTrigger = trigger.AddComponent<MusicTrigger>();
		musicTrigger.music = Clip("hive music", 90);
		// Both boss screens end their act. Only the last one is set to load "shmup" as act 3.
		BossScreen(64, false);
		MiniBossScreen last = BossScreen(112, false);
		last.nextActIsSeparateScene = true;
		last.nextActScene = "shmup";
		last.nextActNumber = 3;
	}

	/// <summary>Act 3 in the ship: the camera scrolls on its own to a boss whose lines play first; its fall ends the world.</summary>
	static void Shmup()
	{
		// The player gets no gravity here, and the camera limit is 70. No Ground is built for this
		// scene.
		StageCommon(true, 3, "sky music", 70);
		Object("Shmup Dialogue").AddComponent<ShmupDialogue>();
		Shooter(20, 2);
		GameObject boss = EnemyObject(Object("Tuff Boss", null, 52, 0), 4, "tuff boss");
		Box(boss, 3, 3);
		Enemy enemy = boss.GetComponent<Enemy>();
		enemy.dramaticBossDeath = true;
		// One clip is shared by both sounds, and the boss drops no stars.
		enemy.bossImplosionSound = enemy.miniExplosionSound = Clip("boom", 0.3f);
		enemy.maxDropStars = enemy.minDropStars = 0;
		SineCosine wave = boss.AddComponent<SineCosine>();
		wave.distance = new Vector2(1, 3);
		wave.speed = new Vector2(1, 2);
		BossHealthBar bar = boss.AddComponent<BossHealthBar>();
		bar.enemyScripts = new[] { enemy };
		// The health bar starts disabled.
		bar.enabled = false;
		// A child spawner fires enemy shots at -8 on x every 2 seconds.
		Spawner gun = Object("Boss Gun", boss.transform).AddComponent<Spawner>();
		gun.active = true;
		gun.prefabsToSpawn = new[] { EnemyShot() };
		gun.timeBetweenSpawns = 2;
		gun.initialVelocity = new Vector2(-8, 0);
		gun.ignoreRotation = true;
		TuffCookie tuff = boss.AddComponent<TuffCookie>();
		tuff.spawners = gun.gameObject;
		// The gun object starts inactive and is handed to TuffCookie as its spawners.
		tuff.spawners.SetActive(false);
		tuff.bossMusic = Clip("boss music", 60);
		tuff.introScene = new ShmupDialogue.Scene { lines = new[] { Line("boss-hello", boss.transform), Line("player-ready", null) } };
		GameObject go = Object("Boss Screen", null, 52, 0);
		MiniBossScreen screen = go.AddComponent<MiniBossScreen>();
		// This screen ends both the level and the world, goes to world 6 and does not scroll.
		screen.endOfLevel = screen.endOfWorld = true;
		screen.worldToGoTo = 6;
		screen.scrollStyle = MiniBossScreen.ScrollStyle.none;
		screen.enemiesToDefeat.Add(boss);
		screen.waitBeforeResuming = 0.5f;
		screen.oneLiners = new[] { Line("player-cleared", null) };
		// The story's last boss: its fall marks the game complete, then the screen ends the level.
		screen.eventHandlesLevelEnd = true;
		// The lambda captures screen. It saves the completed game first and then ends the level.
		screen.bossDefeated = Event(() => { SaveStageNumber.instance.SaveCompletedGame(); screen.EndLevel(); });
	}

	static void Act(int act, float x)
	{
		// The marker sits at y -5.6.
		GameObject start = Object("Act " + act, null, x, -5.6f);
		start.AddComponent<ActStartPos>().act = act;
		// The CheckPoint is not added here, so it must already be on the object once ActStartPos
		// is added. Otherwise GetComponent returns null and the assignment throws.
		start.GetComponent<CheckPoint>().cutOffLeft = false;
	}

	/// <summary>The player: body, hitbox, movement, jump, gun, damage, voice and flicker.</summary>
	static GameObject Player(bool shmup)
	{
		GameObject go = Object("Player", null, -10, -6);
		go.tag = "Player";
		go.layer = LayerMask.NameToLayer("Player");
		// There is no gravity in shmup mode, and 3 on foot.
		Rigidbody2D body = Body(go, shmup ? 0 : 3);
		// The 1x2 box shifted down 0.4 spans y -1.4 to 0.6 around the player's origin.
		Box(go, 1, 2).offset = new Vector2(0, -0.4f);
		go.AddComponent<AudioSource>();
		go.AddComponent<FlickerSprite>();
		Player player = go.AddComponent<Player>();
		player.introTime = 0.5f;
		player.shmupMode = shmup;

		GameObject sprite = Object("Sprite", go.transform);
		SpriteRenderer render = Picture(sprite, "player", 16, 32);
		Animator anim = sprite.AddComponent<Animator>();
		sprite.AddComponent<AudioSource>();
		Footsteps steps = sprite.AddComponent<Footsteps>();
		steps.footstepSound = Clip("step", 0.1f);
		steps.basePitch = 1;
		player.animator = anim;

		GameObject voice = Object("Voice", go.transform);
		voice.AddComponent<AudioSource>();
		voice.AddComponent<Voice>();
		Grunts grunts = voice.AddComponent<Grunts>();
		Grunts.yellSet yell = new Grunts.yellSet { clips = new[] { Clip("grunt", 0.3f) }, probability = 1, minPitch = 0.9f, maxPitch = 1.1f };
		// A single yellSet instance is shared by all five grunt fields.
		grunts.ouch = grunts.uhOh = grunts.whoa = grunts.tired = grunts.lava = yell;

		PlayerMovement movement = go.AddComponent<PlayerMovement>();
		movement.shmupMode = shmup;
		movement.topSpeed = 8;
		movement.acceleration = 60;
		movement.deceleration = 60;
		movement.crawlSpeed = 3;
		movement.speedBrake = 20;
		movement.crouchHitbox = new Vector2(1, 1);
		// The 1x1 crouch box at -0.9 spans y -1.4 to -0.4, so its bottom matches the standing box
		// and the feet stay put.
		movement.crouchOffset = new Vector2(0, -0.9f);
		movement.dashLength = 0.25f;
		movement.dashSpeed = 20;
		movement.dashWaitTime = 0.3f;
		movement.staminaUse = 3;
		movement.walls = Mask("Ground");
		movement.playerSprite = render;
		movement.feetParticles = Particles("Feet", go.transform);
		movement.dashParticles = Particles("Dash", go.transform);
		movement.skidSound = Object("Skid", go.transform).AddComponent<AudioSource>();
		movement.skidSound.clip = Clip("skid", 0.3f);
		movement.spaceHopperCollider = Object("Hopper Collider", go.transform);
		// The hopper collider child starts inactive.
		movement.spaceHopperCollider.SetActive(false);

		Flap flap = go.AddComponent<Flap>();
		flap.jumpHeight = 14;
		flap.flapHeight = 10;
		flap.jumpHoldStrength = 10;
		flap.anim = anim;
		flap.grunts = grunts;
		flap.staminaUse = 2;
		flap.staminaRefill = 4;
		// Grounding also counts SoftCollision, but only Ground stops upward movement at a ceiling.
		flap.groundingLayers = Mask("Ground", "SoftCollision");
		flap.ceilingLayers = Mask("Ground");
		flap.headParticles = Particles("Head", go.transform);
		flap.sweatParticles = Particles("Sweat", go.transform);

		GameObject damage = Object("Damage", go.transform);
		damage.layer = LayerMask.NameToLayer("PlayerHitbox");
		// The damage hitbox is a 1x2 trigger on PlayerHitbox with no offset. It therefore sits 0.4
		// higher than the body box.
		Box(damage, 1, 2, true);
		PlayerDamage hurt = damage.AddComponent<PlayerDamage>();
		hurt.knockbackStrength = new Vector2(6, 6);
		hurt.recoveryTime = 1.5f;
		hurt.body = body;
		hurt.grunts = grunts;
		hurt.hitSound = Clip("hit", 0.3f);
		hurt.deathEffect = Explosion();
		hurt.ghost = Prefab("Ghost");
		hurt.buttSmoke = Particles("Smoke", damage.transform);

		// Gun is built inline here, so its Zap joins the movement, flap and damage scripts in
		// disableScripts.
		player.disableScripts = new MonoBehaviour[] { movement, flap, hurt, Gun(go, movement, render, anim) };
		if (shmup) {
			// ShipMovement is added only in shmup mode and drives the same body.
			ShipMovement ship = go.AddComponent<ShipMovement>();
			ship.shipMovementSpeed = new Vector2(8, 6);
			ship.body = body;
		}
		return go;
	}

	/// <summary>
	/// Every shot is a Bullet-tagged prefab on the Bullets layer with no gravity. It has a 0.5x0.25
	/// solid box and its own Spark explosion.
	/// </summary>
	static GameObject Shot(string name, float speed, float life)
	{
		GameObject shot = Prefab(name);
		shot.tag = "Bullet";
		shot.layer = LayerMask.NameToLayer("Bullets");
		Picture(shot, name, 8, 4);
		Body(shot, 0);
		Box(shot, 0.5f, 0.25f);
		Bullet bullet = shot.AddComponent<Bullet>();
		bullet.movementSpeed = speed;
		bullet.lifeTime = life;
		bullet.explosionObjet = Explosion("Spark");
		bullet.explosionPosition = shot.transform;
		return shot;
	}

	static Zap Gun(GameObject player, PlayerMovement movement, SpriteRenderer playerSprite, Animator spriteAnimator)
	{
		// The gun starts at (0.5, 0.2), the same point as normalGunPosition. crouchGunPosition
		// lowers it by 0.5.
		GameObject gun = Object("Gun", player.transform, 0.5f, 0.2f);
		SpriteRenderer gunSprite = Picture(gun, "gun", 16, 8);
		Animator gunAnim = gun.AddComponent<Animator>();
		gun.AddComponent<AudioSource>();
		Zap zap = gun.AddComponent<Zap>();
		zap.bulletPrefab = Shot("zap", 25, 0.6f);
		zap.spreadBulletPrefab = Shot("spread", 20, 0.4f);
		zap.flamePrefab = Shot("flame", 12, 0.3f);
		zap.missilePrefab = Shot("missile", 15, 1);
		zap.laserPrefab = Shot("laser", 40, 0.5f);
		zap.fireSpeed = 0.15f;
		zap.spreadSpeed = 0.3f;
		zap.flameSpeed = 0.05f;
		zap.missileSpeed = 0.5f;
		zap.laserSpeed = 0.4f;
		zap.normalHeat = 4;
		zap.spreadShotHeat = 8;
		zap.flameHeat = 2;
		zap.missileHeat = 12;
		zap.laserHeat = 10;
		zap.heatReduceSpeed = 15;
		zap.recoverySpeed = 30;
		zap.rotateSpeed = 2000;
		zap.playerSprite = playerSprite;
		zap.gunSprite = gunSprite;
		zap.movementScript = movement;
		zap.normalGunPosition = new Vector2(0.5f, 0.2f);
		zap.crouchGunPosition = new Vector2(0.5f, -0.3f);
		zap.spriteAnimator = spriteAnimator;
		zap.gunAnimator = gunAnim;
		zap.smokeParticles = Particles("Gun Smoke", gun.transform);
		// One clip is shared by all five weapon sounds.
		zap.zapSound = zap.spreadShotSound = zap.flameSound = zap.missileSound = zap.laserSound = Clip("zap", 0.1f);
		zap.jamSound = Clip("jam", 0.2f);
		// The muzzle, the flash and the overheat explosion point all sit 0.75 along the gun.
		zap.bulletSpawnPoint = Object("Muzzle", gun.transform, 0.75f, 0).transform;
		GameObject flash = Object("Muzzle Flash", gun.transform, 0.75f, 0);
		Picture(flash, "flash", 8, 8);
		flash.AddComponent<Animator>();
		zap.muzzleflash = flash.AddComponent<Muzzleflash>();
		Overheat overheat = gun.AddComponent<Overheat>();
		overheat.explosion = Explosion();
		overheat.explosionPoint = zap.bulletSpawnPoint;
		overheat.redWarningPeriod = 20;
		// The link back to the gun completes the two-way wiring between movement and Zap.
		movement.gun = gun;
		return zap;
	}

	static void Pickups()
	{
		// Both pickups rest at y -6.5 on the ground top, at x 4 and 11.
		GameObject weapon = Object("Spread Pickup", null, 4, -6.5f);
		Picture(weapon, "spread pickup");
		Box(weapon, 1, 1);
		PickupWeapon pickup = weapon.AddComponent<PickupWeapon>();
		pickup.weaponType = Zap.Weapon.spreadShot;
		pickup.pickupSound = Clip("pickup", 0.2f);
		GameObject armour = Object("Armour Pickup", null, 11, -6.5f);
		Picture(armour, "armour pickup");
		Box(armour, 1, 1);
		PowerUp power = armour.AddComponent<PowerUp>();
		power.powerUp = PowerUp.PowerUpType.halfArmor;
		power.pickupSound = Clip("pickup", 0.2f);
	}

	/// <summary>A space hopper: landing on it mounts it; the dismount trigger ahead takes the player off.</summary>
	static void Hopper(float x, float y)
	{
		GameObject go = Object("Space Hopper", null, x, y);
		// On NoPlayerCollide, neither the player body nor the hitbox collides with the hopper.
		go.layer = LayerMask.NameToLayer("NoPlayerCollide");
		Picture(go, "hopper", 24, 24);
		Rigidbody2D body = Body(go);
		Mount mount = go.AddComponent<Mount>();
		mount.dismountVelocity = new Vector2(0, 10);
		mount.invincibleAfterDismount = true;
		SpaceHopper hopper = go.AddComponent<SpaceHopper>();
		hopper.mountScript = mount;
		hopper.bottomCollider = Box(go, 1.5f, 1.5f);
		// Enemies also count as ground for bouncing.
		hopper.groundingLayers = Mask("Ground", "Enemies");
		hopper.body = body;
		hopper.anim = go.AddComponent<Animator>();
		hopper.sounds = go.AddComponent<AudioSource>();
		hopper.bounceSound = Clip("boing", 0.2f);
		hopper.jumpStrength = 12;
		hopper.pauseBetweenBounces = 0.1f;
		hopper.mountDistance = 2.5f;
	}

	static void Dismount(float x)
	{
		// The dismount trigger is a tall 1x12 trigger at x 38, past the hopper at 24.
		GameObject go = Object("Dismount Trigger", null, x, -4);
		Box(go, 1, 12, true);
		DismountTrigger trigger = go.AddComponent<DismountTrigger>();
		trigger.sounds = go.AddComponent<AudioSource>();
	}

	static GameObject EnemyObject(GameObject go, int health, string sprite)
	{
		// Every enemy gets the Enemy tag and layer and a 16x16 sprite. Each call also makes its
		// own Boom explosion and Star prefab and drops 1 to 2 stars, one unit up.
		go.tag = "Enemy";
		go.layer = LayerMask.NameToLayer("Enemies");
		Picture(go, sprite, 16, 16);
		go.AddComponent<AudioSource>();
		Enemy enemy = go.AddComponent<Enemy>();
		enemy.health = health;
		enemy.hitSound = Clip("enemy hit", 0.1f);
		enemy.explosionPrefab = Explosion("Boom");
		enemy.star = Star();
		enemy.maxDropStars = 2;
		enemy.minDropStars = 1;
		enemy.dropOffset = Vector3.up;
		return go;
	}

	static GameObject Star()
	{
		// The star prefab falls with a gravity scale of 2 and heals one health unit.
		GameObject star = Prefab("Star");
		Picture(star, "star", 8, 8);
		Body(star, 2);
		Box(star, 0.5f, 0.5f);
		star.AddComponent<AudioSource>();
		Particles("Sparkle", star.transform);
		Star script = star.AddComponent<Star>();
		script.healthUnits = 1;
		script.pitchIncrease = 0.05f;
		script.maxPitch = 2;
		script.resetTime = 1;
		script.lifetime = 8;
		script.pickupSound = script.healthUpSound = Clip("star", 0.1f);
		return star;
	}

	/// <summary>A walker that turns at ledges.</summary>
	static void Walker(float x, float y)
	{
		// The walker has 3 health and casts a 1-long ray from 0.6 ahead to find ledges.
		GameObject go = EnemyObject(Object("Walker", null, x, y), 3, "walker");
		Body(go);
		Box(go, 1, 2);
		PatrolLeftright patrol = go.AddComponent<PatrolLeftright>();
		patrol.xSpeed = 2;
		patrol.raycastLength = 1;
		patrol.rayOriginX = 0.6f;
		patrol.groundLayer = Mask("Ground");
	}

	static GameObject EnemyShot()
	{
		GameObject shot = Prefab("Enemy Shot");
		// Enemy shots use the Enemy tag and layer. The layer rules make the player body ignore
		// them and make them pass through other enemies.
		shot.tag = "Enemy";
		shot.layer = LayerMask.NameToLayer("Enemies");
		Picture(shot, "enemy shot", 8, 8);
		// A kinematic trigger moves without being pushed by collisions. Each hit deals 3 damage.
		Body(shot, 0).bodyType = RigidbodyType2D.Kinematic;
		Box(shot, 0.4f, 0.4f, true);
		shot.AddComponent<EnemyBullet>();
		shot.AddComponent<DamageToPlayer>().damageAmount = 3;
		return shot;
	}

	/// <summary>A turret that shoots left while it is on screen.</summary>
	static void Shooter(float x, float y)
	{
		// The turret has 4 health and fires every 1.5 seconds at -6 on x, with its sound played as
		// a one-shot.
		GameObject go = EnemyObject(Object("Shooter", null, x, y), 4, "turret");
		Box(go, 1, 1);
		Spawner gun = go.AddComponent<Spawner>();
		gun.active = true;
		gun.prefabsToSpawn = new[] { EnemyShot() };
		gun.timeBetweenSpawns = 1.5f;
		gun.initialVelocity = new Vector2(-6, 0);
		gun.onlyOnScreen = true;
		gun.ignoreRotation = true;
		gun.sounds = go.GetComponent<AudioSource>();
		gun.spawnSound = Clip("pew", 0.1f);
		gun.playOneShot = true;
	}

	/// <summary>A hive that sends out walkers while it is on screen.</summary>
	static void Hive(float x, float y)
	{
		GameObject go = EnemyObject(Object("Hive", null, x, y), 6, "hive");
		Box(go, 2, 2);
		// The spawned small walker is a prefab with 1 health. It walks off ledges instead of
		// turning.
		GameObject walker = EnemyObject(Prefab("Small Walker"), 1, "small walker");
		Body(walker);
		Box(walker, 0.8f, 1.8f);
		PatrolLeftright patrol = walker.AddComponent<PatrolLeftright>();
		patrol.xSpeed = 3;
		patrol.fallOffLedges = true;
		patrol.groundLayer = Mask("Ground");
		Spawner spawner = go.AddComponent<Spawner>();
		spawner.active = true;
		spawner.prefabsToSpawn = new[] { walker };
		spawner.timeBetweenSpawns = 3;
		spawner.onlyOnScreen = true;
		spawner.ignoreRotation = true;
	}

	/// <summary>The boss: walks in, says its line, then paces and fires; dies in pooled explosions.</summary>
	static GameObject Boss()
	{
		// The boss has 8 health and drops no stars.
		GameObject boss = EnemyObject(Prefab("Big Walker"), 8, "big walker");
		Body(boss);
		Box(boss, 3, 3);
		Enemy enemy = boss.GetComponent<Enemy>();
		enemy.dramaticBossDeath = true;
		enemy.bossImplosionSound = enemy.miniExplosionSound = Clip("boom", 0.3f);
		enemy.maxDropStars = 0;
		enemy.minDropStars = 0;
		PatrolLeftright patrol = boss.AddComponent<PatrolLeftright>();
		patrol.xSpeed = 1.5f;
		patrol.raycastLength = 2.5f;
		patrol.rayOriginX = 2;
		patrol.groundLayer = Mask("Ground");
		Spawner gun = boss.AddComponent<Spawner>();
		gun.active = true;
		gun.prefabsToSpawn = new[] { EnemyShot() };
		gun.timeBetweenSpawns = 2;
		gun.initialVelocity = new Vector2(-7, 0);
		gun.ignoreRotation = true;
		// Patrol and gun start disabled and are listed in scriptsToEnable for GeneralMiniBoss.
		patrol.enabled = gun.enabled = false;
		GeneralMiniBoss intro = boss.AddComponent<GeneralMiniBoss>();
		intro.scriptsToEnable = new MonoBehaviour[] { patrol, gun };
		intro.xArriveSpeed = 4;
		intro.openingScene = new[] { Line("boss-hello", boss.transform) };
		boss.AddComponent<BossHealthBar>().enemyScripts = new[] { enemy };
		return boss;
	}

	/// <summary>A boss screen: the camera stops, the boss comes, and its death ends the act.</summary>
	static MiniBossScreen BossScreen(float x, bool endOfWorld)
	{
		// For x = 64, the spawn point is at 76, the boss stops at 72 and the barrier stands at
		// 47.5. Both calls in Stage pass false, so worldToGoTo is 0.
		GameObject go = Object("Boss Screen", null, x, 0);
		MiniBossScreen screen = go.AddComponent<MiniBossScreen>();
		screen.endOfLevel = true;
		screen.endOfWorld = endOfWorld;
		screen.worldToGoTo = endOfWorld ? 6 : 0;
		screen.scrollStyle = MiniBossScreen.ScrollStyle.autoCenter;
		screen.returnToState = CameraController.CameraState.scrolling;
		screen.waitBeforeResuming = 0.5f;
		GameObject spawn = Object("Boss Spawn", go.transform, 12, -5.5f);
		GameObject boss = Boss();
		boss.GetComponent<GeneralMiniBoss>().stopXPos = x + 8;
		// A single wave brings the boss 0.5 seconds in.
		screen.waves = new[] { new MiniBossScreen.wave { enemies = new[] { new MiniBossScreen.EnemyToSpawn { delay = 0.5f, enemy = boss, spawnPoint = spawn.transform } } } };
		GameObject wall = Object("Barrier", go.transform, -16.5f, 0);
		wall.layer = LayerMask.NameToLayer("Ground");
		// The barrier is a 1x30 Ground-layer wall that starts inactive.
		Box(wall, 1, 30);
		wall.SetActive(false);
		screen.barriers = new[] { wall };
		screen.oneLiners = new[] { Line("player-cleared", null) };
		return screen;
	}

	/// <summary>Someone by the road who talks when the player walks up, and stops when the player walks away.</summary>
	static void Talker(float x)
	{
		GameObject go = Object("Talker", null, x, -6);
		Picture(go, "talker", 16, 32);
		Box(go, 3, 4, true);
		DialogueTrigger talk = go.AddComponent<DialogueTrigger>();
		// Both lines name the talker as speaker. stopDistance is 10.
		talk.dialogue = new[] { Line("talker-1", go.transform), Line("talker-2", go.transform) };
		talk.stopAtDistance = true;
		talk.stopDistance = 10;
	}

	public static DialogueController.Dialogue Line(string key, Transform speaker)
	{
		// Each line gets its own one-second voice clip.
		return new DialogueController.Dialogue { localizationKey = key, sourceCharacter = speaker, voiceClip = Clip("voice", 1), text = LocalizedText.strings[key] };
	}

	static Transform Bar(Transform hud, UIBar.Bar type, int size, float x, float y)
	{
		GameObject go = Object(type + " Bar", hud, x, y);
		UIBar bar = go.AddComponent<UIBar>();
		bar.barType = type;
		bar.barSize = size;
		bar.fullBar = Sprite("full", 4, 8);
		bar.emptyBar = Sprite("empty", 4, 8);
		// Only the health and boss bars get a reduction sprite.
		if (type == UIBar.Bar.Health || type == UIBar.Bar.Boss)
			bar.reductionBar = Sprite("reduction", 4, 8);
		bar.extendedBar = Sprite("extended", 4, 8);
		bar.reductionShowTime = 0.5f;
		bar.segmentObject = Object("Segment", go.transform);
		Picture(bar.segmentObject, "full", 4, 8);
		bar.rightEnd = Object("Right End", go.transform).transform;
		go.AddComponent<PerlinShake>().decay = 2;
		return go.transform;
	}

	/// <summary>The camera and what rides on it: HUD, title card, stage clear, go sign, pause and dialogue.</summary>
	static void StageCamera(float rightLimit)
	{
		// The camera starts at x -6 and is limited on the left at -22.
		Camera cam = Build.Camera(-6, 0);
		GameObject go = cam.gameObject;
		CameraController controller = go.AddComponent<CameraController>();
		controller.leftLimit = Object("Left Limit", null, -22, 0).transform;
		controller.rightLimit = Object("Right Limit", null, rightLimit, 0).transform;
		GameObject warning = Prefab("Warning");
		warning.AddComponent<WarningSign>();
		controller.warningSymbol = warning;
		Scrolling scrolling = go.AddComponent<Scrolling>();
		scrolling.xOffset = 3;
		scrolling.forwardLerpSpeed = 5;
		scrolling.minimumLerp = 2;
		scrolling.maxSpeed = 20;
		scrolling.startAcceleration = 0.5f;
		scrolling.lockLerpSpeed = 10;
		go.AddComponent<ScreenShake>();

		Transform hud = Object("HUD", go.transform).transform;
		// The health, stamina and heat bars stack at y 8, 7 and 6 on the left. The boss bar sits
		// at (2, 8). Heat has 100 segments.
		Bar(hud, UIBar.Bar.Health, 20, -15, 8);
		Bar(hud, UIBar.Bar.Stamina, 10, -15, 7);
		Bar(hud, UIBar.Bar.Heat, 100, -15, 6);
		Bar(hud, UIBar.Bar.Boss, 20, 2, 8);
		// The armour text starts at "000%".
		StaticText armour = Text("Armour", hud, -4, 8, "", "000%");
		armour.gameObject.AddComponent<PerlinShake>().decay = 2;
		armour.gameObject.AddComponent<ArmorPercent>().gradient = new Gradient();
		GameObject label = Object("Timer Label", hud, 10, 8);
		Timer timer = Text("Timer", hud, 12, 8, "").gameObject.AddComponent<Timer>();
		timer.label = label;
		GameObject swap = Object("Weapons", hud, -15, 5);
		WeaponSwitcher switcher = swap.AddComponent<WeaponSwitcher>();
		switcher.weapon1 = Picture(Object("Weapon 1", swap.transform), "weapon");
		switcher.weapon2 = Picture(Object("Weapon 2", swap.transform, 1, -0.5f), "weapon");
		switcher.swapTime = 0.2f;
		switcher.arcAmount = 0.5f;
		switcher.gunSprites = new Sprite[6];
		// Casting 0 to 5 to Zap.Weapon names the six sprites by weapon. A value with no enum
		// member would give its number instead.
		for (int i = 0; i < 6; i++)
			switcher.gunSprites[i] = Sprite(((Zap.Weapon)i).ToString());

		GameObject card = Object("Title Card", go.transform, 0, 3);
		card.AddComponent<Animator>();
		TitleCard titleCard = card.AddComponent<TitleCard>();
		titleCard.roundNumberSprite = Picture(Object("Round", card.transform), "round");
		// There are four round sprites, numbered 0 to 3.
		titleCard.sprites = new[] { Sprite("round 0"), Sprite("round 1"), Sprite("round 2"), Sprite("round 3") };

		GameObject clear = Object("Stage Clear", go.transform);
		StageClear stageClear = clear.AddComponent<StageClear>();
		stageClear.anim = clear.AddComponent<Animator>();
		stageClear.stageClear = Text("Stage Clear Text", clear.transform, -4, 2, "stage-clear").gameObject;
		// Both stage clear texts start hidden.
		stageClear.stageClear.SetActive(false);
		stageClear.newRecord = Text("New Record", clear.transform, -4, 0, "stage-newrecord").gameObject;
		stageClear.newRecord.SetActive(false);
		stageClear.stageClearMusic = Clip("stage clear", 5);
		stageClear.worldClearMusic = Clip("world clear", 6);

		GameObject goSign = Object("Go", go.transform, 12, 0);
		Picture(goSign, "go");
		goSign.AddComponent<AudioSource>().clip = Clip("go", 0.2f);
		Go goScript = goSign.AddComponent<Go>();
		goScript.flashInterval = 0.25f;
		// The go sign flashes 3 times, 0.25 seconds apart.
		goScript.numerOfFlashes = 3;

		GameObject white = Object("Whiteout", go.transform);
		// The 512x288 white cover starts fully transparent.
		Picture(white, "white", 512, 288).color = new Color(1, 1, 1, 0);
		white.AddComponent<AudioSource>();
		Whiteout whiteout = white.AddComponent<Whiteout>();
		whiteout.fadeSpeed = 2;

		PauseScreen(go.transform);
		DialogueBox(go.transform);
	}

	static void PauseScreen(Transform cam)
	{
		GameObject go = Object("Pause", cam);
		Pause pause = go.AddComponent<Pause>();
		pause.pauseAudio = go.AddComponent<AudioSource>();
		pause.pauseSound = Clip("pause", 0.2f);
		pause.resumeSound = Clip("resume", 0.2f);
		GameObject screen = Object("Pause Screen", cam, -3, 2);
		// Like optionsScript in the title menu, this variable is captured by the item lambdas and
		// assigned after the menu is built.
		PauseMenu menu = null;
		TextMenu text = Build.Menu(screen, "pause",
			Item("Resume", () => menu.ResumeGame()),
			Item("Restart", () => menu.ReloadCheckpoint()),
			Item("Quit", () => menu.QuitToMenu()));
		text.ignoreStartButton = true;
		menu = screen.AddComponent<PauseMenu>();
		menu.menuScript = text;
		menu.pauseAudio = pause.pauseAudio;
		menu.resumeSound = pause.resumeSound;
		pause.pauseScreen = screen;
		// The pause screen starts hidden and is handed to Pause.
		screen.SetActive(false);
	}

	/// <summary>The speech bubble and its text, the skip prompt beside it.</summary>
	static void DialogueBox(Transform parent)
	{
		GameObject go = Object("Dialogue", parent);
		go.AddComponent<AudioSource>();
		DialogueController dialogue = go.AddComponent<DialogueController>();
		dialogue.textBox = Picture(Object("Text Box", go.transform), "bubble", 192, 48);
		// The dialogue text wraps at a line width of 24 inside the 192x48 bubble.
		dialogue.dialogueText = Text("Dialogue Text", go.transform, 0.5f, 1, "", "", 24);
		GameObject skip = Object("Skip Scene Prompt", parent, 8, -8);
		skip.AddComponent<SkipScenePrompt>().prompt = Text("Skip Prompt", skip.transform, 0, 0, "dialogue-skip").gameObject;
		// The skip prompt starts hidden.
		skip.GetComponent<SkipScenePrompt>().prompt.SetActive(false);
	}
}
