/*
 * Builds a static id-to-achievement lookup from the inspector list in Start, and UnlockAchievement
 * reads an entry's steamName from it.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.SceneManagement;

public class Achievements : MonoBehaviour {
    public static Dictionary<string, Achievement> achievements = new Dictionary<string, Achievement>();

    [System.Serializable]
    public struct Achievement {
        public string id;
        public string steamName;
    }

    public Achievement[] achievementsList;

    private void Start() {
        foreach (Achievement achievement in achievementsList) {
            // Dictionary.Add throws if two entries share an id.
            achievements.Add(achievement.id, achievement);
        }
    }

    public static void UnlockAchievement(string id) {
        // An id not added in Start throws KeyNotFoundException here.
        string steamName = achievements[id].steamName;
    }
}
