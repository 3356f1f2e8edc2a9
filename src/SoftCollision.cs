using UnityEngine;

public class SoftCollision : MonoBehaviour
{
	Collider2D[] colliders;
	
	/// <summary>
	/// Every child collider becomes a one-way platform. An effector is added only where none
	/// exists.
	/// </summary>
	void Awake()
    {
		colliders = GetComponentsInChildren<Collider2D>();
		foreach (var item in colliders)
		{
			if (item.GetComponent<PlatformEffector2D>() == null)
			{
                var platformEffector = item.gameObject.AddComponent(typeof(PlatformEffector2D)) as PlatformEffector2D;
                platformEffector.surfaceArc = 160; //The higher this number, the more the platformer lets characters through it vertically
                platformEffector.useColliderMask = false; //PlatformEffector was having difficulty with actually stopping things once I switched to Layers & LayerCollisionMatrices, so I'm leaving this false and allowing all objects to pass through SoftCollisions anyway. :P

			}
			// The collider must be marked as used by its effector, or the effector has no effect.
			item.usedByEffector = true;
		}
	}
}
