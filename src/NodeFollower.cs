/*
 * Moves along nodes in order, advancing once within deadZone and firing onReachedNode on each
 * arrival. After the last node, pathBehaviour stops, loops to the first, jumps back to the start
 * position, or reverses the array. Clearing moving pauses travel.
 */
using UnityEngine;
using UnityEngine.Events;

public class NodeFollower : MonoBehaviour {

	public Transform[] nodes;
	public float speed;
	public bool moving = true;
	public float deadZone = 0.025f;
	int currentNode;
	public PathStyle pathBehaviour;
	bool reachedEnd;
	bool movingBackwards;
	Vector3 initialPosition;
	public UnityEvent onReachedNode;

	public enum PathStyle {
		Normal,
		ClosedLoop,
		Reset,
		PingPong
	}

	void Awake() {
		initialPosition = transform.position;
	}

	void Update () {
		if (moving && !reachedEnd) {
			// Passing through Vector2 drops z, so the object is placed at z 0.
			transform.position = Vector2.MoveTowards(transform.position,nodes[currentNode].position,speed*Time.deltaTime);
			if (Vector2.Distance(transform.position,nodes[currentNode].position) <= deadZone) {
				currentNode ++;
				if (currentNode >= nodes.Length) {
					switch (pathBehaviour) {
						case PathStyle.Normal:
							reachedEnd = true;
						break;
						case PathStyle.ClosedLoop:
							currentNode = 0;
						break;
						case PathStyle.Reset:
							transform.position = initialPosition;
							currentNode = 0;
						break;
						case PathStyle.PingPong:
							// After reversing, the node just reached is index 0. The next frame
							// finds it within deadZone and advances to index 1, so onReachedNode
							// fires twice for the end node.
							System.Array.Reverse(nodes);
							currentNode = 0;
						break;
						default:
						break;
					}
				}

				onReachedNode.Invoke();
			}
		}
	}
}
