/*
 * Spawns coins from both hands with random counts and velocities, flips the left hand's horizontal
 * velocity, and plays a throw sound at a random pitch.
 */
using UnityEngine;

public class EndingThrowCoins : MonoBehaviour {
    public GameObject coinPrefab;
    public int minCoins;
    public int maxCoins;
    public Vector2 minVelocity;
    public Vector2 maxVelocity;
    public Transform leftHand;
    public Transform rightHand;
    public AudioSource sounds;
    public AudioClip throwSound;

    public void ThrowCoins() {
        // The integer Random.Range excludes its maximum, so each hand throws between minCoins and
        // maxCoins - 1 coins.
        Throw(leftHand, Random.Range(minCoins, maxCoins), -1);
        Throw(rightHand, Random.Range(minCoins, maxCoins), 1);
    }

    void Throw(Transform hand, int numberOfCoins, float velocityModifier) {
        for(int i = 0; i < numberOfCoins; i++) {
            Rigidbody2D clone = Instantiate(coinPrefab, hand.position, Quaternion.identity).GetComponent<Rigidbody2D>();
            Vector2 velocity = new Vector2(Random.Range(minVelocity.x, maxVelocity.x), Random.Range(minVelocity.y, maxVelocity.y));
            // A modifier of -1 flips the x velocity so that coins from the left hand fly left.
            velocity.x *= velocityModifier;
            clone.velocity = velocity;
            // Each coin gets its own animation speed between -2.5 and 2.5, which may be negative.
            clone.GetComponent<Animator>().SetFloat("Speed", Random.Range(-2.5f, 2.5f));
        }
    }

    void ThrowSound() {
        sounds.pitch = Random.Range(0.8f, 1.2f);
        sounds.PlayOneShot(throwSound);
    }
}
