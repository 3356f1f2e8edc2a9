/*
 * Walks this object left to stopXPos with its listed scripts disabled and the player in cutscene
 * state. It then plays the opening dialogue, re-enables the scripts and returns control to the
 * player.
 */
using System.Collections;
using UnityEngine;


	public class Dusty : MonoBehaviour
	{
		public MonoBehaviour[] scriptsToEnable;
		public float stopXPos;
		public float xArriveSpeed;
		
		public DialogueController.Dialogue[] openingScene;
		
		
		private void Start ()
		{
			StartCoroutine(IntroScene());
		}
		
		
		private IEnumerator IntroScene ()
		{
			EnableScripts(false);
			Player.instance.state = Player.State.Cutscene;
			
			Vector3 targetPos = transform.position;
			targetPos.x = stopXPos;
			
			// The loop only runs while x is greater than stopXPos, so an object starting at or
			// left of it goes straight to the dialogue.
			while (transform.position.x > stopXPos)
			{
				transform.position = Vector3.MoveTowards(transform.position, targetPos, xArriveSpeed * Time.deltaTime);
				yield return null;
			}
			
			yield return StartCoroutine(DialogueController.instance.PlayDialogueScene(openingScene));
			EnableScripts(true);
			Player.instance.state = Player.State.Normal;
		}
		
		
		private void EnableScripts (bool enable)
		{
			foreach (var script in scriptsToEnable)
			{
				script.enabled = enable;
			}
		}
	}
