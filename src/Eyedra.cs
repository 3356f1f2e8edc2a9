/*
 * Listens for enemy deaths while enabled. Each killed child is removed from children, and once
 * none remain, the follow script switches to the final speed, acceleration and dead zone and the
 * sine motion stops. Killing eyedraCore destroys this object.
 */
using System.Collections.Generic;
using UnityEngine;


	public class Eyedra : MonoBehaviour
	{
		public List<GameObject> children = new List<GameObject>();
		public GameObject eyedraCore;
		
		public FlyFollowPlayer followScript;
		public SineWave sineScript;
		public Vector2 finalSpeed;
		public Vector2 finalAccel;
		public Vector2 finalDeadZone;
		
		
		private void EnemyKilled (GameObject enemy)
		{
			if (children.Contains(enemy))
			{
				children.Remove(enemy);
			}
			
			if (children.Count == 0)
			{
				followScript.topSpeed = finalSpeed;
				followScript.acceleration = finalAccel;
				followScript.deadZone = finalDeadZone;
				sineScript.enabled = false;
			}
			
			if (enemy == eyedraCore)
			{
				Destroy(this.gameObject);
			}
		}
		
		
		private void OnEnable ()
		{
			Enemy.OnEnemyKilled += EnemyKilled;
		}
		

		private void OnDisable ()
		{
			Enemy.OnEnemyKilled -= EnemyKilled;
		}
	}
