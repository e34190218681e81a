/*
 * Counts the round down from time seconds, showing whole seconds, a slider and a gradient colour.
 * It loads scene 2 when time runs out or more than seven words exist.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelTimer : MonoBehaviour {

    public Slider slider;
    public Image timeImage;
    public Gradient timerGradient;

    TextMesh tm;
    float timer;

    public float time = 300;
	// Use this for initialization
	void Start () {
        tm = GetComponent<TextMesh>();
        timer = time;
	}
	
	// Update is called once per frame
	void Update () {
        tm.text = Mathf.Floor(timer) + "s";
        timer -= Time.deltaTime;
        if (timer < 0) {
            SceneManager.LoadScene(2);
        }
        if(FindObjectsOfType<DingStringTest>().Length > 7) {
            SceneManager.LoadScene(2);
        }

        slider.value = timer / time;

        // Gradient position goes from 0 at the start of the round to 1 at its end.
        float v = 1f - timer / time;

        timeImage.color = timerGradient.Evaluate(v);
	}
}
