/*
 * Drives whole stages through simulated key presses and fixed engine steps, then checks game state
 * after each step. The checks cover movement, weapons, damage, death, mounts, curves, pausing and
 * the ship. Every test starts with LoadStage, and most then step frame by frame. The fields
 * player, movement, gun and damage and the static UIBar bars are read straight after the steps
 * that should change them. Engine.StepUntil and HoldUntil take a frame limit, and the result is
 * asserted, so a stall fails the test instead of hanging it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Playing a stage: moving, shooting, weapons, damage, death, riding, pausing, the ship.</summary>
public class StageTests : StageTest
{
	[Fact]
	public void RunsJumpsLandsAndTheCameraFollows()
	{
		LoadStage();
		Vector3 start = player.transform.position;
		float camera = Camera.main.transform.position.x;
		// The condition never holds, so right arrow stays down for all 30 steps and the run
		// distance does not depend on when a condition turns true.
		HoldUntil(() => false, 30, KeyCode.RightArrow);
		Assert.True(player.transform.position.x > start.x + 2);
		Assert.True(Camera.main.transform.position.x > camera);
		Press(1, KeyCode.X);
		Engine.Step(8);
		Assert.False(player.GetComponent<Flap>().grounded);
		Assert.True(player.transform.position.y > start.y + 1);
		// Landing needs both grounded and zero vertical speed, so a frame that touches the ground
		// while still moving does not pass as landed.
		Assert.True(Engine.StepUntil(() => player.GetComponent<Flap>().grounded && player.body.velocity.y == 0, 120));
		// The landing height must match the starting height to two decimal places.
		Assert.Equal(start.y, player.transform.position.y, 2);
	}

	[Fact]
	public void DashSpendsStaminaCrouchShrinksTheHitbox()
	{
		LoadStage();
		float stamina = UIBar.stamina.CurrentValue;
		Press(1, KeyCode.LeftShift);
		Assert.True(movement.dashing);
		// The bar must fall by at least the dash's stamina cost, give or take half a unit.
		Assert.True(UIBar.stamina.CurrentValue < stamina - movement.staminaUse + 0.5f);
		Assert.True(damage.invincible > 0);
		Engine.Step(20);
		// The player must end at least 4 units past x = -10.
		Assert.True(player.transform.position.x > -10 + 4);

		HoldUntil(() => false, 5, KeyCode.DownArrow);
		// Down arrow is set held again before the step, so crouch is read while the key is still
		// down.
		Input.SetKey(KeyCode.DownArrow, true);
		Engine.Step();
		Assert.True(movement.crouch);
		// While crouching, the box collider takes exactly the crouch hitbox size.
		Assert.Equal(movement.crouchHitbox, player.GetComponent<BoxCollider2D>().size);
		Input.ReleaseAll();
		Engine.Step(2);
		Assert.False(movement.crouch);
	}

	[Fact]
	public void FiringShootsHeatsTheGunAndOverheatingHurts()
	{
		LoadStage();
		Input.SetKey(KeyCode.Z, true);
		Engine.Step(2);
		Assert.True(Count<Bullet>() > 0);
		Assert.True(UIBar.heat.CurrentValue > 0);
		float health = UIBar.health.CurrentValue;
		// Fire stays held for up to 1200 steps until the gun overheats, and health is compared
		// with the value taken before.
		Assert.True(HoldUntil(() => gun.overheating, 1200, KeyCode.Z));
		Assert.True(UIBar.health.CurrentValue < health);
	}

	[Fact]
	public void ADashAgainstTheFrozenAimLeavesInTheDashDirection()
	{
		LoadStage();
		// LeftTrigger listens for a binding, then Q is pressed once and held before the left dash
		// starts.
		ReadControls.instance.characterActions.LeftTrigger.ListenForBinding();
		Press(1, KeyCode.Q);
		Input.SetKey(KeyCode.Q, true);
		Engine.Step();
		Input.SetKey(KeyCode.LeftArrow, true);
		Input.SetKey(KeyCode.LeftShift, true);
		Engine.Step();
		Assert.True(movement.dashing);
		Engine.Step(16);
		Input.ReleaseAll();
		// Facing stays at 1 even though the dash carries the body left, so the frozen aim does not
		// turn the player.
		Assert.Equal(1, movement.dir);
		Assert.True(player.body.velocity.x < 0, "left the dash at " + player.body.velocity.x);
	}

	[Fact]
	public void PickupsChangeTheGunFlashAndArmourTheSwapButtonSwaps()
	{
		LoadStage();
		FlickerSprite flicker = player.GetComponent<FlickerSprite>();
		SpriteRenderer sprite = player.GetComponentInChildren<SpriteRenderer>();
		// Walking right picks up the spread shot, and the weapon held before moves to the
		// secondary slot.
		HoldUntil(() => gun.currentWeapon == Zap.Weapon.spreadShot, 300, KeyCode.RightArrow);
		Assert.Equal(Zap.Weapon.normal, gun.secondaryWeapon);
		Engine.Step();
		// One step after the pickup, the sprite shows the flicker flash colour.
		Assert.Equal(flicker.flashColor, sprite.color);
		Press(1, KeyCode.C);
		Assert.Equal(Zap.Weapon.normal, gun.currentWeapon);
		Assert.Equal(Zap.Weapon.spreadShot, gun.secondaryWeapon);
		HoldUntil(() => damage.armor > 0, 300, KeyCode.RightArrow);
		// The armour pickup sets armour to exactly 50.
		Assert.Equal(50, damage.armor);
	}

	[Fact]
	public void AnEnemyHurtsThroughArmourWithFlickerAHitStopAndAShakingBar()
	{
		LoadStage();
		float health = UIBar.health.CurrentValue;
		HoldUntil(() => UIBar.health.CurrentValue < health, 600, KeyCode.RightArrow);
		// After one hit, armour stands at 30 and health has dropped by exactly 5.
		Assert.Equal(30, damage.armor);
		Assert.Equal(health - 5, UIBar.health.CurrentValue);
		Assert.True(player.GetComponent<FlickerSprite>().flickering);
		Assert.True(damage.invincible > 1);
		PerlinShake shake = UIBar.health.GetComponent<PerlinShake>();
		// This is the bar's resting local position that the shake must return to.
		Vector3 rest = new Vector3(-15, 8, 0);
		Assert.True(shake.intensity > 0);
		Engine.Step();
		// One step after the hit, time is frozen for the hit stop, and it must be back to 1 within
		// 7 steps.
		Assert.Equal(0, Time.timeScale);
		Assert.True(Engine.StepUntil(() => Time.timeScale == 1, 7));
		Assert.True(Engine.StepUntil(() => shake.intensity == 0, 60));
		Engine.Step();
		// One step after the shake intensity reaches zero, the bar is back at its resting
		// position.
		Assert.Equal(rest, shake.transform.localPosition);
		Assert.True(Engine.StepUntil(() => !player.GetComponent<FlickerSprite>().flickering, 120));
	}

	[Fact]
	public void DeathRestartsTheStageAtTheLastCheckpointWithItsTime()
	{
		LoadStage();
		// The checkpoint at x = 8 counts as reached once the saved start point holds it.
		Assert.True(HoldUntil(() => CheckPoint.savedData.startPoint.Value.x == 8, 300, KeyCode.RightArrow));
		float saved = CheckPoint.savedData.timer;
		// Thirty more steps move the timer past the saved value, so restoring that value can be
		// seen.
		Engine.Step(30);
		UIBar.health.CurrentValue = 0;
		Engine.Step(2);
		Assert.Equal(Player.State.Dead, player.state);
		// A reference to the dying player is kept because the player field points at the new
		// instance after the reload.
		Player dead = player;
		Assert.True(Engine.StepUntil(() => dead == null, 400));
		WaitForScene("stage");
		Assert.Equal(8, player.transform.position.x);
		// After the restart, the timer matches the checkpoint's saved time to one decimal place.
		Assert.Equal(saved, Timer.timer, 1);
	}

	[Fact]
	public void TheHopperIsRiddenAndLeftAtTheDismountTriggerThenTheNextIsRiddenWhereItStands()
	{
		LoadStage();
		GameObject first = GameObject.Find("Space Hopper");
		// A second hopper is cloned at x = 42, further along the stage than the first.
		GameObject next = Object.Instantiate(first, new Vector3(42, -5, 0), Quaternion.identity);
		RunTo(22.5f);
		JumpOnto(first);
		Assert.True(HoldUntil(() => movement.ridingObject == null, 600, KeyCode.RightArrow));
		Assert.True(player.transform.position.x > 36);
		Assert.True(first.GetComponent<Mount>().used);
		RunTo(40.5f);
		JumpOnto(next);
		// The player stays between x = 40 and 44, where the clone was placed, so the second ride
		// starts where that hopper stands.
		Assert.InRange(player.transform.position.x, 40, 44);
	}

	void JumpOnto(GameObject hopper)
	{
		// The jump is tried up to five times: wait until grounded, jump, then wait up to 90 steps
		// to latch on.
		for (int i = 0; i < 5 && !movement.latchedOntoObject; i++) {
			Engine.StepUntil(() => player.GetComponent<Flap>().grounded, 120);
			Press(1, KeyCode.X);
			Engine.StepUntil(() => movement.latchedOntoObject, 90);
		}
		Assert.True(movement.latchedOntoObject);
		Assert.Equal(hopper, movement.ridingObject);
	}

	[Fact]
	public void CurvedObjectsBendAwayFromTheirLineWhereverItLies()
	{
		LoadStage();
		// The line runs flat from (0, 5) to (10, 5), and the curve peaks at 1 at its middle with
		// an amount of 2.
		CurveObjects curve = Build.Object("Curve").AddComponent<CurveObjects>();
		curve.startPoint = Build.Object("Start", null, 0, 5).transform;
		curve.endPoint = Build.Object("End", null, 10, 5).transform;
		curve.objects = new[] { Build.Object("A").transform, Build.Object("B").transform, Build.Object("C").transform };
		curve.curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0));
		curve.curveAmount = 2;
		Engine.Step();
		// B sits halfway along, at x = 5, and is lifted by 1 × 2, so it ends at y = 7.
		Assert.Equal(new Vector3(5, 7, 0), curve.objects[1].position);
		// C sits at the end of the line, where the curve is 0, so it stays at (10, 5).
		Assert.Equal(new Vector3(10, 5, 0), curve.objects[2].position);
	}

	[Fact]
	public void StartPausesAndResumesThePauseMenuQuitsToTheTitle()
	{
		LoadStage();
		Engine.Step(60);
		Press(1, KeyCode.Return);
		Assert.True(GameControl.paused);
		Assert.Equal(0, Time.timeScale);
		Assert.True(Find<PauseMenu>() != null);
		Vector3 at = player.transform.position;
		// Right arrow is held for 10 frames while paused, and the player must not move.
		Press(10, KeyCode.RightArrow);
		Assert.Equal(at, player.transform.position);
		// V resumes the game and restores normal time.
		Press(1, KeyCode.V);
		Engine.Step();
		Assert.False(GameControl.paused);
		Assert.Equal(1, Time.timeScale);

		Press(1, KeyCode.Return);
		// Two steps down and then X select the pause menu's third entry, which must lead to the
		// menu scene and clear the saved checkpoint.
		Press(1, KeyCode.DownArrow);
		Press(1, KeyCode.DownArrow);
		Press(1, KeyCode.X);
		WaitForScene("menu");
		Assert.False(CheckPoint.savedData.startPoint.HasValue);
	}

	[Fact]
	public void TheShipFliesWithTheScrollingCameraAndFiresWithoutHeat()
	{
		LoadStage("shmup", 3);
		float camera = Camera.main.transform.position.x, y = player.transform.position.y;
		HoldUntil(() => false, 60, KeyCode.UpArrow, KeyCode.Z);
		Assert.True(Camera.main.transform.position.x > camera + 1);
		Assert.True(player.transform.position.y > y + 1);
		Assert.True(Count<Bullet>() > 0);
		// In the ship stage, firing leaves heat at 0 and the heat bar stays hidden.
		Assert.Equal(0, UIBar.heat.CurrentValue);
		Assert.False(UIBar.heat.gameObject.activeSelf);
	}
}
