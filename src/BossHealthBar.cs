/*
 * Tracks the combined health of a set of enemies and mirrors it on the shared boss UI bar. Awake
 * fixes the maximum as the starting sum of all non-null enemies. Update rescales the current sum
 * to the bar's size each frame and shakes the bar whenever the value drops. OnDestroy hides the
 * bar again.
 */
using UnityEngine;


	public class BossHealthBar : MonoBehaviour
	{
		public Enemy[] enemyScripts;
		public bool activateBar = true;
		
		private int maxHealth;
		private int currentHealth;
		private float healthBarValue;
		
		private PerlinShake shakeBar;
		
		private void Awake ()
		{
			maxHealth = 0;
			foreach (Enemy enemy in enemyScripts)
			{
				if (enemy != null)
				{
					maxHealth += enemy.health;
				}
			}
			currentHealth = maxHealth;
		}
		
		
		private void Update ()
		{
			if (activateBar && !UIBar.boss.gameObject.activeSelf && Time.timeSinceLevelLoad > 0.2f)
			{
				UIBar.boss.gameObject.SetActive(true);
				
				if (shakeBar == null)
				{
					shakeBar = UIBar.boss.GetComponent<PerlinShake>();
				}
			}
				
			currentHealth = GetCurrentHealth();
			
			if (UIBar.boss != null)
			{
				// Current sum as a fraction of the starting sum, times barSize; for example 40 of
				// 100 with barSize 2 gives 0.8.
				healthBarValue = (float) currentHealth / (float) maxHealth * UIBar.boss.barSize;
				
				if (UIBar.boss.CurrentValue != healthBarValue)
				{
					if (healthBarValue < UIBar.boss.CurrentValue && shakeBar != null)
					{
						shakeBar.intensity = 0.15f;
					}
					
					UIBar.boss.CurrentValue = healthBarValue;
				}
			}
		}
		
		
		private int GetCurrentHealth ()
		{
			int total = 0;
			foreach (Enemy enemy in enemyScripts)
			{
				if (enemy != null)
				{
					total += enemy.health;
				}
			}
			return total;
		}
	
		
		private void OnDestroy ()
		{
			if (activateBar && UIBar.boss != null)
			{
				UIBar.boss.gameObject.SetActive(false);
			}
		}
	}
