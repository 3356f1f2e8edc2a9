using System.Collections;
using UnityEngine;

/// <summary>
/// The story scenes ("shigg intro" and "ending"): plays sequence number sceneToPlay, counted from
/// 1, then loads the scene that sequence names.
/// </summary>
public class ShiggDialogue : MonoBehaviour
{
	[System.Serializable]
	public class Sequence
	{
		public DialogueController.Dialogue[] lines;
		public string nextScene;
	}

	public static int sceneToPlay = 1;
	public Sequence[] sequences;

	void Start()
	{
		StartCoroutine(PlaySequence(sequences[sceneToPlay - 1]));
	}

	IEnumerator PlaySequence(Sequence sequence)
	{
		yield return StartCoroutine(DialogueController.instance.PlayDialogueScene(sequence.lines));
		SceneLoader.LoadScene(sequence.nextScene);
	}
}
