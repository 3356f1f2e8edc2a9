using UnityEngine;

/// <summary>
/// Hit-stop: setting pauseTime holds the time scale at 0 for that many real seconds, then gives
/// time back. Runs in LateUpdate, after Pause has written the time scale for the frame, and
/// leaves the time scale to the pause menu while the game is paused.
/// </summary>
public class TimeStop : MonoBehaviour
{
	public static float pauseTime;

	private float resumeTime;
	private bool stopped;

	void LateUpdate()
	{
		if (pauseTime > 0)
		{
			resumeTime = Time.realtimeSinceStartup + pauseTime;
			pauseTime = 0;
			stopped = true;
		}
		if (!stopped || GameControl.paused)
			return;
		if (Time.realtimeSinceStartup < resumeTime)
		{
			Time.timeScale = 0;
		}
		else
		{
			Time.timeScale = GameControl.timeScale;
			stopped = false;
		}
	}
}
