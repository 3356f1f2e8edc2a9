/*
 * Scripts a clone boss encounter as two coroutine sequences started from outside. StartBattle
 * closes the barriers, plays the intro dialogue, starts boss music and breaks each jar open 1.5
 * seconds apart. KilledClones reopens the barriers, restores level music, plays the ending
 * dialogue, runs votsit off to the right, plays its pain line and finally invokes endLevel.
 * cloneJars and clones are paired by index.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;


	public class ClonesFight : MonoBehaviour
	{
		public GameObject[] cloneJars;
		public GameObject[] clones;
		public GameObject[] barriers;
		public GameObject explosion;
		
		public Transform votsit;
		
		public DialogueController.Dialogue[] introScene;
		public AudioClip bossMusic;
		public DialogueController.Dialogue[] endScene;
		public float votsitRunSpeed;
		public AudioClip clangSound;
		public DialogueController.Dialogue votsitPain;
		public AudioClip levelMusic;
		
		public UnityEvent endLevel;
		
		
		public void StartBattle ()
		{			
			StartCoroutine(SendInTheClones());
		}
		
		
		public void KilledClones ()
		{
			StartCoroutine(EndScene());
		}
		
		
		private IEnumerator SendInTheClones ()
		{
			yield return new WaitForSeconds(1);
			
			EnableBarriers(true);
			
			Player.instance.state = Player.State.Cutscene;
			yield return StartCoroutine(DialogueController.instance.PlayDialogueScene(introScene, 0.5f));
			Player.instance.state = Player.State.Normal;
			
			MusicPlayer.instance.Play(bossMusic, true);
			
			yield return new WaitForSeconds(1);
			
			// Each ReleaseClone runs on its own, so the releases overlap. Jar i is paired with
			// clones[i], so clones needs at least as many entries as cloneJars.
			for (int i = 0; i < cloneJars.Length; i++)
			{
				StartCoroutine(ReleaseClone(i));
				yield return new WaitForSeconds(1.5f);
			}
			
			yield return null;
		}
		
		
		private IEnumerator ReleaseClone (int whichClone)
		{
			cloneJars[whichClone].GetComponent<PerlinShake>().enabled = true;
			yield return new WaitForSeconds(0.5f);
			Instantiate(explosion, cloneJars[whichClone].transform.position, Quaternion.identity);
			clones[whichClone].SetActive(true);
			clones[whichClone].transform.position = cloneJars[whichClone].transform.position + Vector3.up;
			// The clone is placed one unit above the jar before the jar is destroyed.
			Destroy(cloneJars[whichClone]);
		}
		
		
		private IEnumerator EndScene ()
		{
			yield return new WaitForSeconds(1);
			
			EnableBarriers(false);
			
			MusicPlayer.instance.Play(levelMusic, true);
			
			Player.instance.state = Player.State.Cutscene;
			yield return StartCoroutine(DialogueController.instance.PlayDialogueScene(endScene, 0f));
			
			float votsitPos = votsit.transform.position.x;
			// Moves votsit right until it has covered 3 units from its starting x, adding a random
			// vertical jitter each frame.
			while (votsit.transform.position.x < votsitPos + 3)
			{
				votsit.transform.position += Vector3.right * votsitRunSpeed * Time.deltaTime;
				votsit.transform.position += Vector3.up * Random.Range(-3f, 3f) * Time.deltaTime;
				yield return null;			
			}
			votsit.GetComponent<SpriteRenderer>().enabled = false;
			GeneralAudio.Play(clangSound);
			ScreenShake.preset = ScreenShake.Presets.Stomp;
			yield return StartCoroutine(DialogueController.instance.PlayDialogue(votsitPain));
			Player.instance.state = Player.State.Normal;
			
			// Fired only after the pain dialogue finishes and the player is back in Normal state.
			endLevel.Invoke();
		}
		
		
		private void EnableBarriers (bool enable)
		{
			foreach (var barrier in barriers)
			{
				barrier.SetActive(enable);
			}
		}
	}
