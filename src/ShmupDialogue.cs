using System.Collections;
using UnityEngine;

/// <summary>
/// Plays the dialogue scenes of the shmup stages through the DialogueController.
/// </summary>
public class ShmupDialogue : MonoBehaviour
{
	[System.Serializable]
	public class Scene
	{
		public DialogueController.Dialogue[] lines;
	}

	public static ShmupDialogue instance;

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Ends when the scene's last line has ended.
	/// </summary>
	public IEnumerator PlayDialogueScene(Scene scene)
	{
		return DialogueController.instance.PlayDialogueScene(scene.lines, 0);
	}
}
