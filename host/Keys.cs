// Part of the start program: the menu's and the score screen's key wiring, which Unity's buttons,
// dropdown and input field would do. The frame hands in the keys; the tests hand in the same ones.
using UnityEngine;
using UnityEngine.UI;

public class MenuKeys : MonoBehaviour {
    public GameStarter starter;
    public SettingsSetter setter;
    public Dropdown dropdown;
    public ChangeFont sample;

    void Update() {
        if (!dropdown.gameObject.activeSelf) {
            if (Input.GetKeyDown(KeyCode.Return)) {
                starter.Load();
            }
            if (Input.GetKeyDown(KeyCode.S)) {
                starter.SetSettings(true);
            }
            return;
        }
        for (int n = 0; n < setter.fonts.Length; n++) {
            if (Input.GetKeyDown(KeyCode.Alpha0 + n)) {
                setter.SetFont(n);
                dropdown.value = n;
                sample.SetFont();
            }
        }
        if (Input.GetKeyDown(KeyCode.Escape)) {
            starter.SetSettings(false);
        }
        // The dropdown's caption shows the chosen option.
        dropdown.GetComponent<TextMesh>().text = "Font " + dropdown.value + ": " + setter.fonts[dropdown.value].name;
    }
}

public class NameKeys : MonoBehaviour {
    public SayScore sayScore;
    string typed = "";

    void Update() {
        if (!sayScore.textInput.activeSelf) {
            if (Input.GetKeyDown(KeyCode.Return)) {
                sayScore.Restart();
            }
            return;
        }
        for (var key = KeyCode.A; key <= KeyCode.Z; key++) {
            if (Input.GetKeyDown(key)) {
                typed += key.ToString().ToLower();
            }
        }
        if (Input.GetKeyDown(KeyCode.Backspace) && typed.Length > 0) {
            typed = typed.Substring(0, typed.Length - 1);
        }
        if (Input.GetKeyDown(KeyCode.Return)) {
            sayScore.EnterScore(typed);
        }
        sayScore.textInput.GetComponent<TextMesh>().text = "Your name: " + typed;
    }
}
