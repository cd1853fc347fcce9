/*
 * Sets up the end-of-round screen from the gameMode value in PlayerPrefs and handles continue,
 * menu and restart buttons. While the screen is enabled, it hides an object named Apache(Clone),
 * and each button enables that object again.
 */
using UnityEngine;
using UnityEngine.UI;

public class adSceneManager : MonoBehaviour {

	public GameObject adsShow;
	public GameObject game;

	public Image image;
	public Sprite levelFail;
	public Sprite levelCLear;


	public GameObject gameOverPanel;
	public GameObject levelCLearPanel;

    private GameObject apache;

	// Use this for initialization
	void OnEnable () {
		// missionClear also sets the level-clear sprite; both missionClear and gameOver show
		// gameOverPanel, and any other value shows levelCLearPanel.
		if (PlayerPrefs.GetString ("gameMode").Equals ("missionClear")) {
			image.sprite = levelCLear;
			gameOverPanel.SetActive (true);
			levelCLearPanel.SetActive (false);

		} else if (PlayerPrefs.GetString ("gameMode").Equals ("gameOver")) {
			gameOverPanel.SetActive (true);
			levelCLearPanel.SetActive (false);

		} else {
			gameOverPanel.SetActive (false);
			levelCLearPanel.SetActive (true);
		}

        // The reference is kept so the buttons can enable the same object again later.
        apache  = GameObject.Find("Apache(Clone)");
        if(apache != null)
        {
            apache.SetActive(false);
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void NextFtn()
	{
		game.SetActive (true);
		adsShow.SetActive (false);

        if (apache != null)
        {
            apache.SetActive(true);
        }
    }

	public void MenuFtn()
	{
		// Build index 0 is the menu, and restart loads index 1.
		Application.LoadLevel(0);
        if (apache != null)
        {
            apache.SetActive(true);
        }
    }

	public void restartFtn()
	{
		Application.LoadLevel(1);
        if (apache != null)
        {
            apache.SetActive(true);
        }
    }
}
