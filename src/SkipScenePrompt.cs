/*
 * Shows or hides a prompt object and hides it again two seconds after the last Show call.
 */
using UnityEngine;

public class SkipScenePrompt : MonoBehaviour
{
	public static SkipScenePrompt instance;
	public GameObject prompt;

	float timeEnabled;
	private void Awake()
	{
		instance = this;
	}

	public void Show(bool enabled)
	{
		prompt.SetActive(enabled);
		timeEnabled = Time.time;
	}

	private void Update()
	{
		if(Time.time - timeEnabled >= 2 && prompt.activeSelf)
		{
			Show(false);
		}
	}
}
