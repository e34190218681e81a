/*
 * Runs the main menu: it shows the saved high score, or a placeholder if none is saved, switches
 * between the main and settings groups, and loads scene 1 to start play.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameStarter : MonoBehaviour {

    public GameObject[] main;
    public GameObject[] settings;
    public TextMesh highScoreText;

	// Use this for initialization
	void Start () {
	    highScoreText.text = PlayerPrefs.GetString(Score.highscoreKey, "Nobody!");
	}

    /// <summary>
    /// True shows the settings group and hides the main group; false does the reverse.
    /// </summary>
    public void SetSettings(bool aSettings) { 
        for(int i = 0; i < main.Length; i++) {
            main[i].SetActive(!aSettings);
        }

        for(int i = 0; i < settings.Length; i++) {
            settings[i].SetActive(aSettings);
        }
    
    }

	// Update is called once per frame
	void Update () {

	}
    public void Load() {
        SceneManager.LoadScene(1);
    }
}
