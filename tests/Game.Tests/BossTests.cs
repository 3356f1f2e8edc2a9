/*
 * These tests place three bosses into a stage that LoadStage has loaded. The bosses are the blind
 * eye boss, the melon head and the splicer. Each test builds its boss from Build helpers and sets
 * the fields the boss script reads by hand. It then drives the boss by stepping frames with
 * Engine.StepUntil until a condition holds or a frame limit runs out. Health goes down through
 * ShootDown or the UIBar.boss value.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Bosses built into the stage: the blind boss, the melon head and the splicing machine.</summary>
public class BossTests : StageTest
{
	/// <summary>
	/// Builds a Banzeye at x, y = -5, on the Enemies layer. Its enemy has one health point, and
	/// owMyEyeHP and getMaskAtHP also equal 1, so a single shot can finish it.
	/// </summary>
	static Banzeye Banzeye(float x)
	{
		Banzeye boss = null;
		// boss is only assigned inside this callback, so the value returned at the end is non-null
		// only if Engine.Build has run the callback before returning.
		Engine.Build(() => {
			GameObject go = Build.Object("Banzeye", null, x, -5);
			go.layer = LayerMask.NameToLayer("Enemies");
			Build.Picture(go, "banzeye", 48, 48);
			go.AddComponent<BoxCollider2D>().size = new Vector2(3, 3);
			Enemy enemy = go.AddComponent<Enemy>();
			enemy.health = 1;
			enemy.dramaticBossDeath = true;
			enemy.maxDropStars = 0;
			boss = go.AddComponent<Banzeye>();
			boss.enemyScript = enemy;
			boss.sounds = go.AddComponent<AudioSource>();
			boss.owMyEyeHP = boss.getMaskAtHP = 1;
			boss.trackSpeed = 8;
			boss.deadZone = 3;
			boss.stepSpeed = 0.4f;
			boss.stepHeight = 0.5f;
			// The curve goes 0 to 1 to 0 over one unit of time, with its peak at 0.5.
			boss.stepCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0));
			boss.owThatHurt = boss.aPonchoMaybe = Scenes.Line("talker-1", null);
			boss.maskOffSounds = boss.maskOnSounds = new[] { Build.Clip("mask", 0.2f) };
			boss.head = Build.Object("Head", go.transform, 0, 1).transform;
			boss.mask = Build.Object("Mask", boss.head);
			Build.Picture(boss.mask, "mask");
			boss.eyeCollider = Build.Object("Eye", boss.head).AddComponent<BoxCollider2D>();
			// The edges sit 60 units on either side of the boss. With x = -4 they are at -64 and
			// 56.
			boss.leftEdge = Build.Object("Left Edge", null, x - 60, 0).transform;
			boss.rightEdge = Build.Object("Right Edge", null, x + 60, 0).transform;
			// The four arms get local x = i * 2 - 3, that is -3, -1, 1 and 3, each 3 units above
			// the boss's origin. All of them share the boss's Enemy script.
			boss.arms = new ArmsTrackPlayer[4];
			for (int i = 0; i < 4; i++) {
				GameObject arm = Build.Object("Arm " + i, go.transform, i * 2 - 3, 3);
				arm.AddComponent<AudioSource>();
				ArmsTrackPlayer track = boss.arms[i] = arm.AddComponent<ArmsTrackPlayer>();
				track.enemyScript = enemy;
				track.armSprite = Build.Picture(arm, "arm");
				track.clawSprite = Build.Picture(Build.Object("Claw", arm.transform), "claw");
				track.trackSpeed = track.vSpeed = 5;
				track.minXLocal = -5;
				track.maxXLocal = 5;
				track.groundHeight = -1;
			}
		});
		return boss;
	}

	[Fact]
	public void TheBlindBossHoldsItsMaskLeftOfThePlayerAndDiesMidSmashing()
	{
		LoadStage();
		Object.Destroy(GameObject.Find("Walker"));
		Banzeye boss = Banzeye(-4);
		// The first wait covers a full cycle: the eye collider turns off, then turns back on, with
		// up to 1200 frames for each step.
		Assert.True(Engine.StepUntil(() => !boss.eyeCollider.enabled, 1200));
		Assert.True(Engine.StepUntil(() => boss.eyeCollider.enabled, 1200));
		Engine.Step(150);
		// arms[2] is the arm at local x = 1. The boss must also stand about 4 units left of the
		// player, within 0.6.
		Assert.Same(boss.arms[2].transform, boss.mask.transform.parent);
		Assert.True(Mathf.Abs(boss.transform.position.x - (player.transform.position.x - 4)) < 0.6f,
			"boss at " + boss.transform.position.x + ", player at " + player.transform.position.x);
		// When the eye collider turns off again, the mask must be back on the head 60 frames
		// later.
		Assert.True(Engine.StepUntil(() => !boss.eyeCollider.enabled, 600));
		Engine.Step(60);
		Assert.Same(boss.head, boss.mask.transform.parent);
		ShootDown(boss.enemyScript);
		// This relies on the Unity-style == returning true once the destroyed boss's object is
		// gone, even though the C# reference is still set.
		Assert.True(boss == null);
		Assert.Equal(Player.State.Normal, player.state);
	}

	[Fact]
	public void TheMelonHeadsScenesPlayOneAfterTheOtherAndItLeavesOnlyOnceTheLastHasEnded()
	{
		LoadStage();
		// The melon head has gravity off, so it moves only through its follow and rotate scripts.
		GameObject go = Build.Object("Melon Head", null, 0, 2);
		Build.Picture(go, "melon head", 32, 32);
		go.AddComponent<Rigidbody2D>().gravityScale = 0;
		SineRotate rotate = go.AddComponent<SineRotate>();
		rotate.speed = 1;
		rotate.amount = 10;
		FlyFollowPlayer follow = go.AddComponent<FlyFollowPlayer>();
		follow.topSpeed = new Vector2(3, 2);
		follow.acceleration = new Vector2(4, 4);
		follow.useRigidbody = true;
		MelonHeadDialogue melon = go.AddComponent<MelonHeadDialogue>();
		melon.rotateScript = rotate;
		melon.followScript = follow;
		// Dropping the bar to 5 passes both thresholds, 15 and 10. Each threshold multiplies the
		// rotate speed by 1.5, so 1 becomes 2.25, as checked below.
		melon.speedUpAtHealth = 15;
		melon.secondSpeedUp = 10;
		melon.speedUpAmt = 1.5f;
		melon.firstScene = new[] { Scenes.Line("talker-1", null) };
		melon.secondScene = new[] { Scenes.Line("talker-2", null) };
		Engine.Step(10);

		UIBar.boss.CurrentValue = 5;
		Engine.Step();
		// The first scene's line must show one frame after the bar drops, with the player in a
		// cutscene.
		Assert.Equal(LocalizedText.strings["talker-1"], DialogueController.currentText);
		Assert.Equal(Player.State.Cutscene, player.state);
		Assert.True(Engine.StepUntil(() => DialogueController.currentText == LocalizedText.strings["talker-2"], 600));
		Assert.Equal(Player.State.Cutscene, player.state);
		Assert.Equal(1.5f * 1.5f, rotate.speed, 3);

		// At zero health the head must survive for at least 10 frames. The player must return to
		// Normal within 600 frames, and only then may the head be gone, within 5 frames.
		UIBar.boss.CurrentValue = 0;
		Engine.Step(10);
		Assert.True(go != null);
		Assert.True(Engine.StepUntil(() => player.state == Player.State.Normal, 600));
		Assert.True(Engine.StepUntil(() => go == null, 5));
	}

	[Fact]
	public void TheSplicerStartsWithAnyNumberOfPairs()
	{
		LoadStage();
		GameObject go = Build.Object("Splicer", null, 0, 2);
		SpliceEnemies splicer = go.AddComponent<SpliceEnemies>();
		// Both tubes are children of the splicer. Each pair's two halves are placed under these
		// tubes, inactive.
		splicer.leftEnemy = Build.Object("Left Tube", go.transform).transform;
		splicer.rightEnemy = Build.Object("Right Tube", go.transform).transform;
		splicer.speedInTubes = 8;
		splicer.numberToDefeat = 2;
		splicer.sounds = go.AddComponent<AudioSource>();
		splicer.spliceSound = splicer.dropSound = Build.Clip("splice", 0.5f);
		splicer.bossMusic = Build.Clip("splice music", 60);
		splicer.screenAnimator = go.AddComponent<Animator>();
		splicer.splicedEnemies = new SpliceEnemies.spliceEnemy[2];
		for (int i = 0; i < 2; i++) {
			GameObject left = Build.Object("Left " + i, splicer.leftEnemy), right = Build.Object("Right " + i, splicer.rightEnemy);
			left.SetActive(false);
			right.SetActive(false);
			splicer.splicedEnemies[i] = new SpliceEnemies.spliceEnemy { enemy1 = left, enemy2 = right, splicedEnemy = Build.Prefab("Spliced " + i), flyingEnemy = true };
		}

		splicer.StartBoss();
		// Starting the boss must activate at least one pair's first half within 180 frames,
		// without putting the player into a cutscene.
		Assert.True(Engine.StepUntil(() => splicer.splicedEnemies.Any(e => e.enemy1.activeSelf), 180));
		Assert.Equal(Player.State.Normal, player.state);
		// A spliced clone is found by its prefab name plus the "(Clone)" suffix. Either pair may
		// be the one spliced.
		Assert.True(Engine.StepUntil(() => GameObject.Find("Spliced 0(Clone)") != null || GameObject.Find("Spliced 1(Clone)") != null, 300));
	}
}
