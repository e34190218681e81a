/*
 * Plays the game through the same scene builders the start program uses, stepping Player.Frame by
 * hand with chosen frame times and keys and reading results back from the scene's texts and
 * scripts. Each test gets a fresh temporary data folder, so the saves, the prefs file and the log
 * start empty, and then opens the menu as the program does. Scene loads and script starts land a
 * frame late, so helpers such as LoadMenu and StartRound step the extra frames before a test
 * looks.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The scripts keep static state (Score.score, SettingsSetter.font, the stand-in's scene).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each job of the game through the start program's scenes, from the menu as the program starts.</summary>
public class GameTests {

    public GameTests() {
        Application.dataPath = Directory.CreateTempSubdirectory().FullName;
        Scenes.Register();
        LoadMenu();
    }

    /// <summary>The load ends one frame; the menu's scripts start in the next.</summary>
    static void LoadMenu() {
        SceneManager.LoadScene(0);
        Frame(0);
        Frame(0);
    }

    static void Frame(float deltaTime, params KeyCode[] keys) {
        Player.Frame(deltaTime, keys);
    }

    /// <summary>
    /// Only lowercase a to z map onto letter keys: 'c' gives KeyCode.A + 2, which is C.
    /// </summary>
    static KeyCode Key(char letter) {
        return KeyCode.A + (letter - 'a');
    }

    static T Find<T>() where T : class {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    static DingStringTest[] Words() {
        return UnityEngine.Object.FindObjectsOfType<DingStringTest>();
    }

    /// <summary>
    /// Single throws unless exactly one active text has that name, so a name must be unique in the
    /// loaded scene.
    /// </summary>
    static string Text(string objectName) {
        return UnityEngine.Object.FindObjectsOfType<TextMesh>().Single(t => t.gameObject.name == objectName).text;
    }

    /// <summary>Enter in the menu; the round's first word has started two frames later.</summary>
    static DingStringTest StartRound() {
        Frame(0.1f, KeyCode.Return);
        Frame(0.1f);
        Frame(0.1f);
        return Words().Single();
    }

    /// <summary>
    /// One key a frame, as the start program hands them in, then Enter to save.
    /// </summary>
    static void EnterName(string name) {
        foreach (char letter in name) {
            Frame(0, Key(letter));
        }
        Frame(0, KeyCode.Return);
    }

    [Fact]
    public void MenuShowsNobodyBeforeAnyScoreIsSaved() {
        Assert.Equal("Nobody!", Text("Best score"));
    }

    [Fact]
    public void SettingsKeySwapsTheMenuGroups() {
        var starter = Find<GameStarter>();
        Frame(0, KeyCode.S);
        Assert.True(starter.settings.All(o => o.activeSelf) && !starter.main.Any(o => o.activeSelf));
        Frame(0, KeyCode.Escape);
        Assert.True(starter.main.All(o => o.activeSelf) && !starter.settings.Any(o => o.activeSelf));
    }

    [Fact]
    public void ChosenFontIsKeptAndUsedByTheWords() {
        Frame(0, KeyCode.S);
        // Digits are read only after the frame that opened the settings, so the font key needs its
        // own frame.
        Frame(0, KeyCode.Alpha2);
        var font = Find<SettingsSetter>().fonts[2];
        var sample = Find<ChangeFont>();
        Assert.Equal(2, PlayerPrefs.GetInt(SettingsSetter.key, 0));
        Assert.Same(font, sample.GetComponent<TextMesh>().font);
        Assert.Same(font.material, sample.GetComponent<Renderer>().sharedMaterial);

        // After the reload, the choice comes back from PlayerPrefs in this test's data folder.
        LoadMenu();
        Frame(0, KeyCode.S);
        // This frame lets the scripts on the newly shown settings objects start.
        Frame(0);
        Assert.Equal(2, Find<Dropdown>().value);
        Assert.Same(Find<SettingsSetter>().fonts[2], SettingsSetter.font);
        Frame(0, KeyCode.Escape);
        Assert.Same(SettingsSetter.font, StartRound().GetComponent<TextMesh>().font);
    }

    [Fact]
    public void WordsFromTheListSpawnInTheirSlotsWithDistinctFirstLetters() {
        // A null separator splits on any whitespace.
        var list = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "words.txt")).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        StartRound();
        var spawner = Find<Spawner>();
        for (int second = 0; second < 50; second++) {
            Frame(1);
            var words = Words();
            foreach (var word in words) {
                Assert.Contains(word.word, list);
                Assert.True(spawner.occupied[word.occupiedSlot]);
                // A word's height follows its slot: slot 2 gives -3 + 1.6 = -1.4.
                Assert.Equal(-3 + word.occupiedSlot * 0.8f, word.transform.position.y, 3);
            }
            Assert.Equal(words.Length, words.Select(w => w.word[0]).Distinct().Count());
            // In spawn order: none longer than seven letters at multiplier 1, every third at most six.
            Assert.All(words.Where((w, i) => (i + 1) % 3 == 0), w => Assert.True(w.word.Length <= 6));
            Assert.All(words, w => Assert.True(w.word.Length <= spawner.longestWord));
        }
        Assert.Equal(7, Words().Length);
    }

    [Fact]
    public void TypingAWordScoresItWithAPopup() {
        var word = StartRound();
        var root = word.transform.parent;
        string letters = word.word;
        int slot = word.occupiedSlot;
        // Root scale trace: the first letter gives 1.1 + 0.1 = 1.2, the second 1.3.
        for (int i = 0; i < letters.Length - 1; i++) {
            Frame(0.25f, Key(letters[i]));
            Assert.Equal(letters.Substring(i + 1), word.GetComponent<TextMesh>().text);
            // The first letter also takes focus: 0.1 for focus and 0.1 a letter.
            Assert.Equal(1.1f + 0.1f * (i + 1), root.localScale.x, 3);
        }
        Frame(0.25f, Key(letters[letters.Length - 1]));

        Assert.DoesNotContain(word, Words());
        Assert.False(Find<Spawner>().occupied[slot]);
        float seconds = 0.25f * (letters.Length - 1);
        // For "cat", two gaps of 0.25 s give 0.5 s, so the score is floor(9 * sqrt(4)) = 18.
        int points = (int)Math.Floor(letters.Length * letters.Length * Math.Sqrt(2 / seconds));
        var popup = Find<SineMovement>().GetComponent<TextMesh>();
        Assert.Equal(points.ToString(), popup.text);
        // At 18 points over 0.5 s, green is 36/255 and red is 50/255.
        Assert.Equal(Math.Min(2 * points, 255) / 255f, popup.color.g, 3);
        Assert.Equal(Math.Min(100 * seconds, 255) / 255f, popup.color.r, 3);
        // The multiplier is 1 at 0 points; the next frame raises it from the new score.
        Assert.Equal("Score:" + points, Text("Score"));
        Frame(0.25f);
        // At 18 points, 18^0.5556 is about 4.98, and 1 + 4.98/70 = 1.071 truncates to 1.07.
        Assert.Equal("Multiplier: " + (int)((1 + MathF.Pow(points, 0.5555556f) / 70) * 100) / 100f, Text("Multiplier"));
    }

    [Fact]
    public void OnlyWordsWithALetterSpawnAndAWordEndsAtItsLastLetter() {
        Frame(0.1f, KeyCode.Return);
        var spawner = Find<Spawner>();
        // The round was built at the end of the last frame, and the spawner starts in the next
        // one, so swapping its list now still takes effect.
        Scenes.Set(spawner, "ta", new TextAsset("42 cat dog"));
        Frame(0.1f);
        Assert.Equal(new[] { "cat", "dog" }, typeof(Spawner).GetField("words", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(spawner));
        var word = Words().Single();
        word.word = "o1";
        Frame(0.1f);
        Frame(0.1f, Key('o'));
        Assert.DoesNotContain(word, Words());
        // One letter typed, within its frame of 0.1 s: floor(2*2*sqrt(2/0.1)).
        Assert.Equal("Score:17", Text("Score"));
    }

    [Fact]
    public void MissShrinksTheWordAndBackspaceGivesItUp() {
        var first = StartRound();
        // Spawns come about once a second, so this waits for a second word to choose by its first
        // letter.
        while (Words().Length < 2) {
            Frame(1);
        }
        var second = Words().Single(w => w != first);
        Frame(0.1f, Key(first.word[0]));
        float scale = first.transform.parent.localScale.x;
        // A digit is a miss for the focused word: it shrinks by 0.15 and leaves one miss mark.
        Frame(0.1f, KeyCode.Alpha1);
        Assert.Equal(scale - 0.15f, first.transform.parent.localScale.x, 3);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<existenceScript>());

        // Backspace drops focus and restores the full word, so another word can take focus by its
        // first letter.
        Frame(0.1f, KeyCode.Backspace);
        Assert.False(first.focus);
        Assert.Equal(first.word, first.GetComponent<TextMesh>().text);
        Frame(0.1f, Key(second.word[0]));
        Assert.True(second.focus);
        Assert.Equal(second.word.Substring(1), second.GetComponent<TextMesh>().text);
    }

    [Fact]
    public void RoundsEndOnAnEighthWordOrTheCountdownAndTheBestEntryIsKept() {
        StartRound();
        float countdown = Find<LevelTimer>().time;
        int seconds = 0, most = 0;
        while (Find<SayScore>() == null && seconds < countdown) {
            most = Math.Max(most, Words().Length);
            Frame(1);
            seconds++;
        }
        // The eighth word on screen ends the round before the countdown runs out.
        Assert.Equal(8, most);
        Assert.True(seconds < countdown);
        Frame(0);
        Assert.Equal("0pts", Text("Your score"));
        EnterName("bob");
        // After saving, Enter goes back to the menu, and the next frame starts its scripts.
        Frame(0, KeyCode.Return);
        Frame(0);
        Assert.Equal("bob\n0pts", Text("Best score"));

        foreach (char letter in StartRound().word) {
            Frame(0.25f, Key(letter));
        }
        int points = Score.score;
        // A single frame as long as the whole countdown is enough to end the round.
        Frame(countdown);
        Frame(0);
        Assert.Equal(points + "pts", Text("Your score"));
        EnterName("ann");
        // The higher score comes first, both on screen and in saves.json.
        Assert.Equal("ann           : " + points + "\nbob           : 0\n", Text("Table"));
        var saved = JObject.Parse(File.ReadAllText(Path.Combine(Application.dataPath, "saves.json")))["users"];
        Assert.Equal(new[] { "ann " + points, "bob 0" }, saved.Select(u => u["name"] + " " + u["score"]));
        Frame(0, KeyCode.Return);
        Frame(0);
        Assert.Equal("ann\n" + points + "pts", Text("Best score"));
    }
}
