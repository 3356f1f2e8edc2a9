/*
 * Records progress and best results in PlayerPrefs, indexing each round as stage times five plus
 * round, so stage 2 round 3 is 13. Time attack saves no progress, and frenzy mode uses its own
 * keys.
 */
using UnityEngine;

public class SaveStageNumber : MonoBehaviour
{
    public int stageNumber;

	public static SaveStageNumber instance;
	private void Awake()
	{
		instance = this;
	}

	public void Save(bool increaseNumber = false)
	{
		if(GameControl.timeAttack)
			return;
		
		int saveValue = (stageNumber * 5) + TitleCard.instance.CurrentRound;

		if(increaseNumber)
			saveValue++;
		
		// The stored maximum is read from the key that is written.
		string key = GameControl.frenzyMode ? "FrenzyLvl" : "SaveLvl";
		// Keeps the higher of the stored and new values, so replaying an earlier round never
		// lowers progress; a missing key counts as 1.
		PlayerPrefs.SetInt(key, Mathf.Max(PlayerPrefs.GetInt(key, 1), saveValue));
		
		Debug.Log("Saved Level: " + PlayerPrefs.GetInt(key, 1));
	}

	public void SaveTime(float time)
	{
		//We need to save the current stage and round
		int stageVal = (stageNumber * 5) + TitleCard.instance.CurrentRound;
		string timeName = (GameControl.frenzyMode ? "FrenzyTime" : "Time") + stageVal.ToString();

		// A missing time reads as 9999, so a first clear under that is stored, and later clears
		// replace it only when they are faster.
		float savedTime = PlayerPrefs.GetFloat(timeName, 9999);
		PlayerPrefs.SetFloat(timeName, Mathf.Min(savedTime, time));
		
		if(!GameControl.frenzyMode)
		{
			string diffName = "Diff" + stageVal.ToString();

			// Keeps the highest difficulty this round has been cleared on.
			PlayerPrefs.SetInt(diffName, Mathf.Max(PlayerPrefs.GetInt(diffName, 0), Difficulty.difficultyLevel));
		}
	}

	public void SaveCompletedGame()
	{
		PlayerPrefs.SetInt("SaveLvl", 25);
	}
}
