/*
 * Holds the player in a cutscene for 2 seconds and a dialogue, then starts the music and the
 * flying animation. The boss rises 1.5 units at 1 unit per second, about 1.5 seconds, and then
 * enables its attack scripts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Votsit : MonoBehaviour
{
    public Animator anim;

    public Enemy enemyScript;

    public DialogueController.Dialogue[] chamberScene;
    public DialogueController.Dialogue[] buffScene;

    public AudioClip bossMusic;

    public MonoBehaviour[] scriptsToActivate;

    private void Start()
    {
        StartCoroutine(VotsitSequence());
    }

    public void Attack()
    {
        // Triggers the attack animation only while the boss has health and is not dying.
        if(enemyScript.health > 0 && !enemyScript.bossDying)
            anim.SetTrigger("Attack");
    }

    private IEnumerator VotsitSequence()
    {
        Player.instance.state = Player.State.Cutscene;

        yield return new WaitForSeconds(2f);

        yield return StartCoroutine(DialogueController.instance.PlayDialogueScene(buffScene, 0.5f));
        Player.instance.state = Player.State.Normal;

        MusicPlayer.instance.Play(bossMusic, true);

        anim.SetBool("Flying", true);

        Vector3 startPos = transform.position;
        while(transform.position.y < startPos.y + 1.5f)
        {
            transform.position += Vector3.up * Time.deltaTime;
            yield return null;
        }

        foreach (MonoBehaviour m in scriptsToActivate)
        {
            m.enabled = true;
        }
    }
}
