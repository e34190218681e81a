// Part of the start program: builds the objects of each scene and sets the scripts' fields, as
// Unity's scene files and inspector would. The program and the tests both load scenes through it.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Must run before the first SceneManager.LoadScene. Player.Frame clears the old roots at the end
/// of a frame and then calls the builder stored under the requested index, so an index with no
/// builder throws there.
/// </summary>
public static class Scenes {

    public static void Register() {
        Player.scenes[0] = Menu;
        Player.scenes[1] = Round;
        Player.scenes[2] = ScoreScreen;
    }

    /// <summary>A text at a world position; Unity's TextMesh always comes with a renderer.</summary>
    static GameObject Text(string name, float x, float y, string text) {
        // The constructor makes the object a root, so its position is stored as a local offset.
        // Parenting it later, as WordPrefab does, keeps that offset, so the tint set at y -0.4
        // sits just below its text.
        var obj = new GameObject(name);
        obj.transform.position = new Vector3(x, y);
        obj.AddComponent<TextMesh>().text = text;
        obj.AddComponent<Renderer>();
        return obj;
    }

    /// <summary>Sets a private [SerializeField] field, as Unity's serializer does.</summary>
    public static void Set(object script, string field, object value) {
        // Only non-public instance fields are searched, so a public field or a misspelt name
        // leaves GetField with null and the call throws.
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);
    }

    static Gradient Fade(Color start, Color end) {
        // Keys at 0 and 1 make Evaluate blend linearly: the timer's green-to-red fade gives (0.5,
        // 0.5, 0, 1) at 0.5.
        return new Gradient { colorKeys = new[] { new GradientColorKey(start, 0), new GradientColorKey(end, 1) } };
    }

    /// <summary>Missing art: a blank font with its own material.</summary>
    static Font Placeholder(string name) {
        // The tests compare the sample's renderer material with font.material by reference, so
        // each font gets its own Material.
        return new Font { name = name, material = new Material { name = name } };
    }

    static void Menu() {
        // Best score and the font caption share (-9, 2), since GameStarter shows the main group
        // and the settings group one at a time.
        var title = Text("Title", -9, 4, "TYPE THE WORDS");
        var best = Text("Best score", -9, 2, "");
        var help = Text("Keys", -9, -1, "Enter: start    S: settings");
        var caption = Text("Font", -9, 2, "");
        caption.AddComponent<Setright>();
        var sample = Text("Sample", -9, 0, "The quick brown fox");
        sample.AddComponent<ChangeFont>();
        // The dropdown sits on the caption, so MenuKeys treats the caption's active flag as
        // settings being open. Scripts on these hidden objects start only once they are shown.
        var settings = new[] { caption, sample, Text("Settings keys", -9, -1, "0-2: font    Esc: back") };
        foreach (var obj in settings) {
            obj.SetActive(false);
        }

        var menu = new GameObject("Menu");
        var starter = menu.AddComponent<GameStarter>();
        starter.main = new[] { title, best, help };
        starter.settings = settings;
        starter.highScoreText = best.GetComponent<TextMesh>();
        var setter = menu.AddComponent<SettingsSetter>();
        // Each font's index is the digit that picks it in MenuKeys: 0 gives Plain and 2 gives
        // Mono.
        setter.fonts = new[] { Placeholder("Plain"), Placeholder("Serif"), Placeholder("Mono") };
        var keys = menu.AddComponent<MenuKeys>();
        keys.starter = starter;
        keys.setter = setter;
        keys.dropdown = caption.AddComponent<Dropdown>();
        keys.sample = sample.GetComponent<ChangeFont>();
    }

    static void Round() {
        Text("Score", -9, 4, "Score:0").AddComponent<Score>();
        var multiplier = Text("Multiplier", -9, 3, "");
        // The bar has no text, so the terminal draws it only as a slider, on row 9, two rows below
        // the timer's text.
        var timeBar = new GameObject("Time bar");
        timeBar.transform.position = new Vector3(-9, 1.2f);
        var timer = Text("Timer", -9, 2, "").AddComponent<LevelTimer>();
        timer.slider = timeBar.AddComponent<Slider>();
        timer.timeImage = timeBar.AddComponent<Image>();
        timer.timerGradient = Fade(new Color(0, 1, 0, 1), new Color(1, 0, 0, 1));
        var loseBar = new GameObject("Lose bar");
        loseBar.transform.position = new Vector3(-9, -3);

        var spawner = new GameObject("Spawner").AddComponent<Spawner>();
        spawner.slider = loseBar.AddComponent<Slider>();
        // These fields are filled while the scene is built, before the spawner's Start runs in the
        // next frame. words.txt must sit beside the program.
        Set(spawner, "g", WordPrefab());
        Set(spawner, "ta", new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "words.txt"))));
        Set(spawner, "tm", multiplier.GetComponent<TextMesh>());
    }

    /// <summary>The word: a root that grows, its text with the typing script, and the miss tint below it.</summary>
    static GameObject WordPrefab() {
        // The popup and miss mark are taken out of the scene with Player.Prefab and handed to the
        // typing script's fields. The size curve falls from 1 to 0.5 over one second.
        var popup = Text("Score popup", 0, 0, "");
        popup.AddComponent<existenceScript>().time = 1;
        var sine = popup.AddComponent<SineMovement>();
        sine.sizeCurve.AddKey(0, 1);
        sine.sizeCurve.AddKey(1, 0.5f);
        var fail = new GameObject("Miss mark");
        fail.AddComponent<existenceScript>().time = 0.3f;

        var root = new GameObject("Word");
        root.AddComponent<EffectController>();
        var text = Text("Text", 0, 0, "");
        text.transform.parent = root.transform;
        text.AddComponent<AudioSource>();
        var ding = text.AddComponent<DingStringTest>();
        // A saved prefab's placeholder: not empty, and no letter that would bar a spawn.
        ding.word = "-";
        ding.active = new Color32(0, 255, 0, 255);
        ding.failGradient = Fade(new Color(1, 0, 0, 0), new Color(1, 0, 0, 1));
        Set(ding, "scoreDisplay", Player.Prefab(popup));
        Set(ding, "fail", Player.Prefab(fail));
        var tint = Text("Miss tint", 0, -0.4f, "");
        tint.transform.parent = text.transform;
        // Alpha 0 keeps the tint out of the terminal drawing until the fail gradient, running from
        // clear red to solid red, raises it.
        tint.GetComponent<TextMesh>().color = new Color(1, 0, 0, 0);
        // Parenting already took the text and tint out of the roots, so this takes the whole word
        // tree out of the scene.
        return Player.Prefab(root);
    }

    static void ScoreScreen() {
        var yourScore = Text("Your score", -9, 4, "");
        var input = Text("Name", -9, 2, "");
        Text("Keys", -9, -4, "Type a name, Enter: save; then Enter: menu");
        var table = Text("Table", 0, 4, "");
        // NameKeys chooses between typing a name and Enter going back by the name input's active
        // flag.
        var say = table.AddComponent<SayScore>();
        say.yourScore = yourScore.GetComponent<TextMesh>();
        say.textInput = input;
        table.AddComponent<NameKeys>().sayScore = say;
    }
}
