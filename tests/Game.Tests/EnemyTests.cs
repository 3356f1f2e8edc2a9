/*
 * Plays the first stage, or the shmup stage at act 3, with simulated keys and frame steps, and
 * checks how enemies move, fire and spawn, how they take hits, drop stars and die, and how bosses
 * and arenas drive the camera. It also checks what a stage clear writes to PlayerPrefs. Each test
 * starts from the statics GameTest resets and an empty prefs folder, so values such as SaveLvl,
 * Time1 or Diff1 come only from the run or from the Boot callback. Several tests build an enemy by
 * hand with Build.Object and AddComponent and set its fields directly, so the check does not rest
 * on where the level places it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Enemies, bosses and the stage clear, with progress, best times and difficulty saved.</summary>
public class EnemyTests : StageTest
{
	[Fact]
	public void TheWalkerWalksTheShooterShootsTheHiveSpawns()
	{
		LoadStage();
		Enemy walker = GameObject.Find("Walker").GetComponent<Enemy>();
		float x = walker.transform.position.x;
		// Thirty frames must carry the walker more than half a unit left of where it started; a
		// walker standing still or walking right fails.
		Engine.Step(30);
		Assert.True(walker.transform.position.x < x - 0.5f);
		// Once the player is past x 30, a bullet has at most 120 frames to appear, and it must be
		// moving left.
		RunTo(30);
		Assert.True(Engine.StepUntil(() => Count<EnemyBullet>() > 0, 120));
		Assert.True(Find<EnemyBullet>().GetComponent<Rigidbody2D>().velocity.x < 0);
		RunTo(36);
		// Instantiate names copies with a "(Clone)" suffix, so finding this name proves a small
		// walker was spawned at runtime rather than placed in the scene.
		Assert.True(Engine.StepUntil(() => GameObject.Find("Small Walker(Clone)") != null, 400));
	}

	[Fact]
	public void BulletsTakeHealthFlashAndKillDroppingStarsThatHeal()
	{
		LoadStage();
		Enemy walker = GameObject.Find("Walker").GetComponent<Enemy>();
		SpriteRenderer look = walker.GetComponent<SpriteRenderer>();
		// The shared material is kept so the hit flash can be seen as a swap of material and its
		// end as the swap back.
		Material normal = look.sharedMaterial;
		int killed = 0;
		// The delegate is kept in a variable so the same instance can be removed from the static
		// event in finally, and later tests do not bump this counter.
		Enemy.EnemyKilled count = e => killed++;
		Enemy.OnEnemyKilled += count;
		try {
			RunTo(6);
			Assert.True(HoldUntil(() => walker.health < 3, 300, KeyCode.Z));
			// Right after the hit the material must differ, and two frames later it must be the
			// original again, so the flash lasts no more than two frames.
			Assert.NotEqual(normal, look.sharedMaterial);
			Engine.Step(2);
			Assert.Equal(normal, look.sharedMaterial);
			// Health is set to 10 so that the star's heal shows as a rise above 10.
			UIBar.health.CurrentValue = 10;
			ShootDown(walker);
			// Exactly one kill is expected; any other enemy dying during the shooting would also
			// be counted and fail this.
			Assert.Equal(1, killed);
		} finally {
			Enemy.OnEnemyKilled -= count;
		}
		Star star = Find<Star>();
		Engine.Step(30);
		// The direction is chosen once, from where the star and the player are now, and is held
		// for up to 600 frames until health rises.
		Assert.True(HoldUntil(() => UIBar.health.CurrentValue > 10, 600, star.transform.position.x < player.transform.position.x ? KeyCode.LeftArrow : KeyCode.RightArrow));
	}

	[Fact]
	public void AStarCaughtLateInItsLifeStillReachesTheBar()
	{
		LoadStage();
		UIBar.health.CurrentValue = 10;
		// The Walker's star prefab is used to spawn a star directly, without killing anything.
		GameObject prefab = GameObject.Find("Walker").GetComponent<Enemy>().star;
		Star star = Object.Instantiate(prefab, player.transform.position + Vector3.right * 2, Quaternion.identity).GetComponent<Star>();
		// A 0.6 second lifetime with no velocity and no gravity keeps the star still, two units
		// right of the player.
		star.lifetime = 0.6f;
		Rigidbody2D body = star.GetComponent<Rigidbody2D>();
		body.velocity = Vector2.zero;
		body.gravityScale = 0;
		// Twenty-one frames pass before the player moves, so the catch happens late in the star's
		// life; the heal must still reach the bar.
		Engine.Step(21);
		Assert.True(HoldUntil(() => UIBar.health.CurrentValue > 10, 60, KeyCode.RightArrow));
	}

	[Fact]
	public void ATermiteChasesSteadilyWhileThePlayerIsNear()
	{
		LoadStage();
		GameObject go = Build.Object("Termite", null, -6, -6);
		go.AddComponent<Rigidbody2D>();
		go.AddComponent<BoxCollider2D>();
		PatrolLeftright patrol = go.AddComponent<PatrolLeftright>();
		patrol.xSpeed = 1;
		patrol.fallOffLedges = true;
		ThermiteTermite termite = go.AddComponent<ThermiteTermite>();
		termite.patrolScript = patrol;
		termite.anim = go.AddComponent<Animator>();
		// The trigger area and chase speed are set by hand; the loop below expects the chase to be
		// running from the first frame.
		termite.triggerArea = new Vector2(12, 6);
		termite.chaseSpeed = 5;
		// On each of ten frames the patrol must carry the chase speed of 5 and direction -1, so
		// the chase holds steady rather than flipping or easing in.
		for (int i = 0; i < 10; i++) {
			Engine.Step();
			Assert.Equal(5, patrol.xSpeed);
			Assert.Equal(-1, patrol.dir);
		}
	}

	[Fact]
	public void ATurnedSpawnerSendsShotsAlongItsTurnAndKeepsItsPaceAfterBeingSwitchedOffAndOn()
	{
		LoadStage();
		GameObject go = Build.Object("Turned Gun", null, -4, -2);
		// A 90 degree turn about z, with localVelocity on, should turn the (6, 0) launch velocity
		// into (0, 6): the shot goes straight up.
		go.transform.eulerAngles = new Vector3(0, 0, 90);
		Spawner gun = go.AddComponent<Spawner>();
		// The Shooter's prefabs are borrowed, so the shot is named "Enemy Shot(Clone)".
		gun.prefabsToSpawn = GameObject.Find("Shooter").GetComponent<Spawner>().prefabsToSpawn;
		gun.initialVelocity = new Vector2(6, 0);
		gun.localVelocity = true;
		gun.timeBetweenSpawns = 0.25f;
		int spawned = 0;
		gun.onSpawn = Build.Event(() => spawned++);
		gun.active = true;
		Assert.True(Engine.StepUntil(() => spawned == 1, 60));
		// Only the shot at x -4 is taken, which leaves out bullets fired by the stage's own
		// Shooter.
		Rigidbody2D shot = Object.FindObjectsOfType<EnemyBullet>().First(b => b.name == "Enemy Shot(Clone)" && b.transform.position.x == -4).GetComponent<Rigidbody2D>();
		Assert.Equal(0, shot.velocity.x, 3);
		Assert.Equal(6, shot.velocity.y, 3);
		// The gun is off for one frame, then on for 60 more frames at 0.25 s between spawns; a
		// total of 3 to 5 shots means the pace carried on after the switch.
		gun.enabled = false;
		Engine.Step();
		gun.enabled = true;
		Engine.Step(60);
		Assert.InRange(spawned, 3, 5);
	}

	[Fact]
	public void ABossScreenLocksTheCameraAndItsBossDiesInPooledExplosionsThenTheStageClears()
	{
		LoadStage();
		RunTo(52);
		// Passing x 52 must bring up the mini boss within 300 frames, with the camera locked to a
		// transform.
		Assert.True(Engine.StepUntil(() => Find<GeneralMiniBoss>() != null, 300));
		Assert.Equal(CameraController.CameraState.lockToTransform, CameraController.state);
		Assert.True(Engine.StepUntil(() => DialogueController.currentText == LocalizedText.strings["boss-hello"], 300));
		Assert.True(UIBar.boss.gameObject.activeSelf);
		// The player is only shot at the boss after the intro dialogue hands control back.
		Assert.True(Engine.StepUntil(() => player.state == Player.State.Normal, 600));
		Enemy boss = Find<GeneralMiniBoss>().GetComponent<Enemy>();
		ShootDown(boss);
		// Exactly twelve explosion clones must exist right after the kill.
		Assert.Equal(12, GameObject.FindObjectsOfType<Transform>().Count(t => t.name == "Explosion(Clone)"));
		StageClear clear = Find<StageClear>();
		Assert.True(Engine.StepUntil(() => clear.stageClear.activeSelf, 600));
		// Clearing act 1 raises SaveLvl to 2, writes a best time below the 9999 fallback, and
		// records difficulty 2, the level GameTest sets.
		Assert.Equal(2, PlayerPrefs.GetInt("SaveLvl"));
		Assert.True(PlayerPrefs.GetFloat("Time1", 9999) < 9999);
		Assert.Equal(2, PlayerPrefs.GetInt("Diff1"));
		// The title card must reach round 2, and the checkpoint must hold the start of act 2.
		Assert.True(Engine.StepUntil(() => TitleCard.instance.CurrentRound == 2, 900));
		Assert.Equal(new Vector3(82, -5.6f, 0), CheckPoint.savedData.startPoint.Value);
		MiniBossScreen screen = Find<MiniBossScreen>();
		// Unity's overloaded == makes a destroyed object compare equal to null, so this waits for
		// the boss screen to be destroyed.
		Assert.True(Engine.StepUntil(() => screen == null, 300));
		// The battle's position is recorded in passedBattles, and the camera must be back to
		// scrolling.
		Assert.Contains(new Vector3(64, 0, 0), CheckPoint.passedBattles);
		Assert.Equal(CameraController.CameraState.scrolling, CameraController.state);
	}

	[Fact]
	public void AClearedScrollingArenaGivesTheCameraBackItsLimits()
	{
		LoadStage();
		GameObject go = Build.Object("Arena", null, 2, 0);
		MiniBossScreen arena = go.AddComponent<MiniBossScreen>();
		arena.scrollStyle = MiniBossScreen.ScrollStyle.scrollingArena;
		arena.arenaLeftEdge = Build.Object("Arena Left", go.transform, -6, 0).transform;
		// The edges sit at local -6 and 20 under an arena at x 2, that is world x -4 and 22.
		arena.arenaRightEdge = Build.Object("Arena Right", go.transform, 20, 0).transform;
		arena.ignoreOtherEnemies = true;
		arena.returnToState = CameraController.CameraState.scrolling;
		Transform right = CameraController.instance.rightLimit;
		// Walking right must move the camera's right limit onto the arena's right edge: 2 + 20 =
		// 22.
		Assert.True(HoldUntil(() => right.position.x == 22, 120, KeyCode.RightArrow));
		// With ignoreOtherEnemies set, the arena can clear and destroy itself while stage enemies
		// are still alive.
		Assert.True(Engine.StepUntil(() => arena == null, 300));
		// After the arena is gone the right limit must leave the arena edge and stand at 128.
		Assert.Equal(128, right.position.x);
	}

	[Fact]
	public void ClearingInTimeAttackMarksANewRecordAndReturnsToStageSelect()
	{
		Boot(prefs => PlayerPrefs.SetFloat("Time3", 9000));
		// timeAttack is set after Boot, and the stage is then loaded with time attack on.
		GameControl.timeAttack = true;
		LoadStage("shmup", 3);
		RunShmupBossDown();
		// The old best of 9000 seconds is easily beaten, so the new record banner must show and a
		// smaller Time3 must be saved.
		Assert.True(Engine.StepUntil(() => Find<StageClear>().newRecord.activeSelf, 900));
		Assert.True(PlayerPrefs.GetFloat("Time3") < 9000);
		WaitForScene("stage select");
	}

	[Fact]
	public void TheLastActOfTheStoryCompletesTheGameAndLeadsToTheEnding()
	{
		LoadStage("shmup", 3);
		RunShmupBossDown();
		Assert.True(Engine.StepUntil(() => PlayerPrefs.GetFloat("Time3", 9999) < 9999, 900));
		// Clearing act 3 of the shmup in story mode must set SaveLvl to 25 and lead to the ending
		// scene within 1800 frames.
		Assert.Equal(25, PlayerPrefs.GetInt("SaveLvl"));
		WaitForScene("ending", 1800);
	}

	void RunShmupBossDown()
	{
		Enemy boss = GameObject.Find("Tuff Boss").GetComponent<Enemy>();
		// The boss is only shot once its health bar component is enabled.
		Assert.True(Engine.StepUntil(() => boss.GetComponent<BossHealthBar>().enabled, 900));
		ShootDown(boss);
	}

	[Fact]
	public void DifficultyScalesDamageArmourCostAndDropsAndAdaptsToDeaths()
	{
		Boot(prefs => PlayerPrefs.SetInt("Difficulty", 4));
		LoadStage();
		Assert.Equal(4, Difficulty.difficultyLevel);
		// At difficulty 4 the stage must have no armour pickup.
		Assert.Null(GameObject.Find("Armour Pickup"));
		damage.armor = 100;
		Engine.Step();
		damage.TakeDamage(4);
		// At difficulty 4 a 4-point hit takes 10 health (20 to 10) and 20 armour (100 to 80).
		Assert.Equal(20 - 10, UIBar.health.CurrentValue);
		Assert.Equal(80, damage.armor);

		Difficulty.difficultyLevel = 2;
		// Invincibility is reset so the second hit is not ignored; at difficulty 2 the same 4
		// points take 5 health (10 to 5).
		damage.invincible = 0;
		damage.TakeDamage(4);
		Assert.Equal(10 - 5, UIBar.health.CurrentValue);
		damage.KillPlayer();
		// One death must lower DifficultyScale from the 1 GameTest sets to 0.9.
		Assert.Equal(0.9f, Difficulty.DifficultyScale, 3);
	}
}
