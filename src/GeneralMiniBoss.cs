/*
 * Runs an entrance and health-triggered dialogue scenes for a mini boss. Start launches the intro
 * only when a player exists and is not in its Intro state. The boss walks left to stopXPos with
 * its scripts off, speaks, then hands control back. cutScenes are then played in array order, each
 * once its playAtHealth is reached, with chosen scripts and objects paused during the dialogue.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


	public class GeneralMiniBoss : MonoBehaviour
	{
		[System.Serializable]
		public struct CutScene
		{
			public int playAtHealth;
			public DialogueController.Dialogue[] scene;
			public MonoBehaviour[] disableScripts;
			public GameObject[] disableObjects;
			public bool stopVelocity;
		}
		
		public MonoBehaviour[] scriptsToEnable;
		public float stopXPos;
		public float xArriveSpeed;
		
		public DialogueController.Dialogue[] openingScene;
		public CutScene[] cutScenes;
		
		private Enemy enemyScript;
		
		
		private void Start ()
		{
			enemyScript = GetComponent<Enemy>();
			if (Player.instance != null && Player.instance.state != Player.State.Intro)
			{
				StartCoroutine(IntroScene());
			}
		}
		
		
		private IEnumerator IntroScene ()
		{
			EnableScripts(false);
			Player.instance.state = Player.State.Cutscene;
			
			Vector3 targetPos = transform.position;
			targetPos.x = stopXPos;
			
			while (transform.position.x > stopXPos)
			{
				transform.position = Vector3.MoveTowards(transform.position, targetPos, xArriveSpeed * Time.deltaTime);
				yield return null;
			}
			
			yield return StartCoroutine(DialogueController.instance.PlayDialogueScene(openingScene));
			EnableScripts(true);
			Player.instance.state = Player.State.Normal;
			
			// Entries are awaited one after another, so an entry with a higher threshold than the
			// one before it plays as soon as that earlier entry finishes.
			foreach (var cutScene in cutScenes)
			{
				while (enemyScript.health > cutScene.playAtHealth)
				{
					yield return null;
				}
				
				foreach (var script in cutScene.disableScripts) { script.enabled = false; }
				foreach (var obj in cutScene.disableObjects) { obj.SetActive(false); }
				if (cutScene.stopVelocity)
				{
					GetComponent<Rigidbody2D>().velocity = Vector2.zero;
				}
				
				Player.instance.state = Player.State.Cutscene;
				yield return StartCoroutine(DialogueController.instance.PlayDialogueScene(cutScene.scene));
				Player.instance.state = Player.State.Normal;
				
				// The listed scripts and objects are switched back on after the dialogue, whatever
				// state they were in before it.
				foreach (var script in cutScene.disableScripts) { script.enabled = true; }
				foreach (var obj in cutScene.disableObjects) { obj.SetActive(true); }
			}
		}
		
		
		private void EnableScripts (bool enable)
		{
			foreach (var script in scriptsToEnable)
			{
				script.enabled = enable;
			}
		}
	}
