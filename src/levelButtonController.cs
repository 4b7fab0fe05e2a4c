/*
 * Menu scripts: buttonClickDetect hands its level number to levelButtonController, which unlocks
 * level buttons from PlayerPrefs and loads the chosen scene. leaderboardsButtonScript reports the
 * stored high score and opens a leaderboard.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class buttonClickDetect : MonoBehaviour {

	public GameObject levelButtonController;
	public int levelNumber;
	// Use this for initialization
	void Start () {
		
	}


	public void toOpenLevel(){
		// The number must be set before goToLevel, which builds the scene name from it.
		levelButtonController.GetComponent<levelButtonController>().levelNumber = levelNumber;
		levelButtonController.GetComponent<levelButtonController>().goToLevel();
	}
}


public class leaderboardsButtonScript : MonoBehaviour {
    public string LeaderboardID;
    int highscore;
    // Use this for initialization
    void Start () {
        // PlayerPrefs.GetInt returns 0 when no highscore key is stored.
        highscore = PlayerPrefs.GetInt("highscore");
    }


    public void showLeaderboards() {
        GooglePlayGames.PlayGamesPlatform.Activate();
        // This call needs to be made before we can proceed to other calls in the Social API
        Social.localUser.Authenticate((bool success) =>
        {
            // Both callbacks ignore their result flags, so the score report and the leaderboard UI
            // are attempted even if sign-in or reporting fails.
            Social.ReportScore(highscore, this.LeaderboardID, (bool logged) =>
            {
                Social.ShowLeaderboardUI();
            });
        });
    }

    public void ProcessAuthentication(bool success)
    {
        if (success)
        {

            

            Social.ReportScore(highscore, "airkinghighscores", (bool result) =>
            {
                UnityEngine.SocialPlatforms.GameCenter.GameCenterPlatform.ShowLeaderboardUI("airkinghighscores", UnityEngine.SocialPlatforms.TimeScope.AllTime);
            });

        }
        else
            Debug.Log("Failed to authenticate");
    }
}


public class levelButtonController : MonoBehaviour {

	public Button[] levelButtons;

	int[] levelsUnlocked;
	int[] levelNum;
	public GameObject loadingImage;
	public GameObject buttonsForLevels;

	public int levelNumber;

	// Use this for initialization
	void Start () {
		// One extra slot lets index i match the key LevelN: with 3 buttons, keys Level1 to Level3
		// fill slots 1 to 3 and slot 0 stays 0.
		levelsUnlocked = new int[(levelButtons.Length) + 1];
		for (int i = 1; i <= (levelButtons.Length); i++) {
			string prefLevel = "Level" + i;
			levelsUnlocked [i] = PlayerPrefs.GetInt (prefLevel);
			print (prefLevel + " unlocked: " + levelsUnlocked [i]);
			// Level1's button is never changed here, and a stored 1 for LevelN enables button N-1.
			if (levelsUnlocked [i] == 1 && i != 1)
                levelButtons[i - 1].interactable = true;
		}
	}

	public void goToLevel(){
		gameObject.SetActive(false);
		SceneManager.LoadSceneAsync("Level" + levelNumber);
		loadingImage.SetActive(true);
		print ("Go to level: " + levelNumber);
        try
        {
            // mobileAds.bannerView is hidden if present; any exception, such as no banner being
            // set up, is caught and logged.
            mobileAds.bannerView.Hide();
        }
        catch (Exception)
        {
            print("No ads initialized");
        }
    }

}
