using UnityEngine;

public class Score : MonoBehaviour {



    public static Font currentFont;

    public static int score;
    public static readonly string highscoreKey = "Highscore";

    /// <summary>
    /// Static so AddScore needs no reference; it is only set in Start, so AddScore must not run
    /// before the Score object starts.
    /// </summary>
    static TextMesh tm;

    // Use this for initialization
    void Start () {
        score = 0;
        tm = GetComponent<TextMesh>();

    }

    public static void AddScore(int i) {

        score += i;
        tm.text = "Score:" + score;

    }

    // Update is called once per frame
    void Update () {

	}
}
