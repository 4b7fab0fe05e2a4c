using UnityEngine;

/// <summary>
/// The player's plane. Counts kills and keeps the best count in PlayerPrefs "highscore", which
/// leaderboardsButtonScript reports.
/// </summary>
public class planeScript : MonoBehaviour {

    public int kills = 0;

    public void addKill() {
        kills++;
        if (kills > PlayerPrefs.GetInt("highscore"))
        {
            PlayerPrefs.SetInt("highscore", kills);
        }
    }
}
