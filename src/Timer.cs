/*
 * Counts play time in a static timer and shows it as minutes and seconds. Start loads the count
 * from the checkpoint's saved data. The count advances by scaled frame time while pauseTimer is
 * false, in the Normal player state only, or in any state when includeCutscenes is set.
 */
using UnityEngine;

public class Timer : MonoBehaviour
{
    StaticText timerText;
	public static float timer;
	public bool hideInCutscenes = true;
	public bool includeCutscenes;
	public GameObject label;
	public static bool pauseTimer;

	void Start()
	{
		timerText = GetComponent<StaticText>();
		timer = CheckPoint.savedData.timer;

		pauseTimer = false;
	}

    void Update()
    {
		if(Player.instance.state != Player.State.Cutscene || !hideInCutscenes)
		{
			float minutes = Mathf.Floor(timer / 60);
			float seconds = Mathf.Floor(timer % 60);

			// For example, 125.7 seconds shows as 02:05.
			timerText.Text = string.Format("{0}:{1}", minutes.ToString("00"), seconds.ToString("00"));

			label.SetActive(true);
		}
		else
		{
			timerText.Text = "";
			label.SetActive(false);
		}

		if(!pauseTimer && (Player.instance.state == Player.State.Normal || includeCutscenes))
			timer += Time.deltaTime;
    }
}
