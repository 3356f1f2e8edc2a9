using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Tests that play a stage: boot, then load it through the game's own loader at an act, as stage
/// select does, and wait for the player to take control.
/// </summary>
public abstract class StageTest : GameTest
{
	protected Player player { get { return Player.instance; } }
	protected PlayerMovement movement { get { return Player.instance.GetComponent<PlayerMovement>(); } }
	protected Zap gun { get { return Player.instance.GetComponentInChildren<Zap>(); } }
	protected PlayerDamage damage { get { return Player.instance.GetComponentInChildren<PlayerDamage>(); } }

	protected void LoadStage(string scene = "stage", int act = 1)
	{
		if (SceneLoader.instance == null)
			Boot();
		ActStartPos.StartAtAct = act;
		SceneLoader.LoadScene(scene);
		WaitForScene(scene);
		Assert.True(Engine.StepUntil(() => Player.instance.state == Player.State.Normal));
		Engine.Step(2);
	}

	/// <summary>Holds the keys until the condition holds (at most maxFrames), then lets go.</summary>
	protected static bool HoldUntil(System.Func<bool> condition, int maxFrames, params KeyCode[] keys)
	{
		Input.ReleaseAll();
		foreach (KeyCode k in keys)
			Input.SetKey(k, true);
		bool held = Engine.StepUntil(condition, maxFrames);
		Input.ReleaseAll();
		return held;
	}

	/// <summary>Runs right, hopping now and then, until the player passes x.</summary>
	protected void RunTo(float x)
	{
		for (int i = 0; i < 200 && player.transform.position.x < x; i++) {
			HoldUntil(() => player.transform.position.x >= x, 20, KeyCode.RightArrow);
			Press(1, KeyCode.RightArrow, KeyCode.X);
		}
		Assert.True(player.transform.position.x >= x, "stuck at " + player.transform.position.x);
	}

	/// <summary>Faces the enemy and fires in bursts, letting the gun cool, until it is gone.</summary>
	protected void ShootDown(Enemy enemy, int maxBursts = 60)
	{
		for (int i = 0; i < maxBursts && enemy != null; i++) {
			KeyCode toward = enemy.transform.position.x < player.transform.position.x ? KeyCode.LeftArrow : KeyCode.RightArrow;
			if (Mathf.Abs(enemy.transform.position.y - player.transform.position.y) > 1 && movement.shmupMode)
				toward = enemy.transform.position.y > player.transform.position.y ? KeyCode.UpArrow : KeyCode.DownArrow;
			Press(2, toward);
			Press(18, KeyCode.Z);
			Engine.Step(10);
		}
		Assert.True(enemy == null, "enemy still there");
	}

	protected static T Find<T>() where T : Object { return Object.FindObjectOfType<T>(); }
	protected static int Count<T>() where T : Object { return Object.FindObjectsOfType<T>().Length; }
}
