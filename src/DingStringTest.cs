/*
 * Drives one typeable word. Each frame it strips leading non-letters from the untyped rest. A
 * matching key gives this word focus only if no word already holds it. A focused word then drops
 * its first letter on each matching key, plays a sound and grows its effect, while any other key
 * counts as a fail that flashes the child text, shrinks the effect and adds a time penalty. When
 * no letters remain, it scores by length and time, shows a floating score popup, frees its spawner
 * slot and destroys the effect object. Backspace resets the focused word.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

public class DingStringTest : MonoBehaviour {

    TextMesh tm;
    EffectController ec;
    public Gradient failGradient;
    TextMesh child;
    [SerializeField] GameObject scoreDisplay;
    [SerializeField] GameObject fail;
    AudioSource source;

    int fails = 0;

    public string word;
    /// <summary>
    /// Untyped rest of word; letters are taken off its front as they are typed.
    /// </summary>
    string t_word; 

    public Color32 inactive;
    public Color32 active;        
    float childFailTimer = 0;
        public bool focus;
    bool onlyFocus;

    /// <summary>
    /// Seconds since this word took focus, plus fail penalties; lower values give a higher score.
    /// </summary>
    float time = 0;
    /// <summary>
    /// Index into the Spawner's occupied array, released when the word is completed.
    /// </summary>
    public int occupiedSlot;
    // Use this for initialization
    void Start() {
        t_word = word;
        focus = false;
        tm = GetComponent<TextMesh>();
        tm.text = t_word;
        child = transform.GetChild(0).GetComponent<TextMesh>();
        child.text = t_word;
        Debug.Log(SettingsSetter.font.name);
        child.font = SettingsSetter.font;
        child.GetComponent<Renderer>().sharedMaterial = SettingsSetter.font.material;
        tm.font = SettingsSetter.font;
        GetComponent<Renderer>().sharedMaterial = SettingsSetter.font.material;
        ec = GetComponentInParent<EffectController>();
        // Green in the inactive colour falls by 30 for each existing word, so with 3 words it is
        // 255-90=165.
        float v = 255 - FindObjectsOfType<DingStringTest>().Length * 30;
        inactive = new Color32(255, (byte)v, 0, 255);
        source = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Rebuilds t_word without its first character and shows the result; t_word must not be empty.
    /// </summary>
    void RemoveFirstLetter() {
        List<char> chars = new List<char>();
        for (int i = 0; i < t_word.Length; i++) {
            chars.Add(t_word[i]);

        }
        chars.RemoveAt(0);
        t_word = string.Empty;
        for (int i = 0; i < chars.Count; i++) {
            t_word += chars[i];
        }
        tm.text = t_word;
    }

    // Update is called once per frame
    void Update() {

        if (childFailTimer > 0) {
            childFailTimer -= Time.deltaTime;
            // Sampled at the remaining fail time, so one fail samples at 0.3 and fades toward 0 as
            // the timer runs down.
            float v = childFailTimer / 1;
            if (childFailTimer < 0) {
                childFailTimer = 0;
            }
            child.color = failGradient.Evaluate(v);
        }

        if (focus) {
            tm.color = active;
        } else {
            tm.color = inactive;
        }

        if (focus) {
            time += Time.deltaTime;
            // Backspace abandons the word: the full text comes back and focus is released, so
            // another word can be started.
            if (Input.GetKeyDown(KeyCode.Backspace)) {
                tm.text = word;
                t_word = word;
                focus = false;
            }
        }

        // Leading spaces or punctuation are dropped, so the next expected key is a letter.
        while (!char.IsLetter(t_word[0])) {
            RemoveFirstLetter();
        }
        bool takenKey = false;





        // Only the key for the next letter counts; ToLower lets a capital letter be typed with the
        // plain key.
        if (Input.GetKeyDown(t_word[0].ToString().ToLower())) {
            takenKey = true;
            onlyFocus = true;
            // Focus can be claimed only when no word, this one included, holds it; a word that is
            // already focused keeps it through its own flag.
            DingStringTest[] allTests = FindObjectsOfType<DingStringTest>();

            for (int i = 0; i < allTests.Length; i++) {
                if (allTests[i].focus) {
                    onlyFocus = false;
                }
            }


            // The first key of a newly focused word resets the timer, and the effect is scaled up
            // twice, here and below.
            if (!focus && onlyFocus) {
                time = 0;
                ec.ScaleUp(0.1f);
            }


            if (onlyFocus) {
                focus = true;

            }

            if (focus) {
                RemoveFirstLetter();

                ec.ScaleUp(0.1f);

                // Stopping first restarts the sound on every correct key.
                source.Stop();
                source.Play();

                // Non-letters left after the last letter are never typed, so the word ends here.
                if (!t_word.Any(char.IsLetter)) {

                    // Score grows with the square of length and falls with elapsed time, at least the
                    // frame of the last key: 5 letters in 2 s give floor(25*1)=25, in 0.5 s give 50.
                    int val = Mathf.FloorToInt(Mathf.Pow(word.Length, 2) * Mathf.Sqrt(2 / Mathf.Max(time, Time.deltaTime)));


                    // allTests was gathered before this word is destroyed, so under three means at
                    // most one other word is left, and another is spawned.
                    if (allTests.Length < 3) {
                        FindObjectOfType<Spawner>().SpawnObject();
                    }


                    GameObject disp = Instantiate(scoreDisplay);
                    disp.transform.position = transform.position + Vector3.up * 0.2f + Vector3.left * 1.5f;
                    disp.GetComponent<TextMesh>().text = val.ToString();
                    // Sway amplitude and scale grow with the square of the score: 100 points give
                    // mod 0.44 and a scale of 2 on each axis.
                    disp.GetComponent<SineMovement>().mod = Mathf.Pow((float)val / 150, 2);
                    disp.transform.localScale = new Vector3(Mathf.Pow(val / 100f, 2), Mathf.Pow(val / 100f, 2), Mathf.Pow(val / 100f, 2)) + Vector3.one;

                    // Green rises with score and is full at 128. Red rises with time and is full
                    // at 2.55 s. Blue falls by 10 per fail and reaches 0 at 26 fails.
                    float green = val * 2;
                    if (green > 255) {
                        green = 255;
                    }
                    float red = time * 100;
                    if (red > 255) {
                        red = 255;
                    }

                    float blue = 255 - fails * 10;
                    if (blue < 0) {
                        blue = 0;
                    }
                    

                    disp.GetComponent<TextMesh>().color = new Color32((byte)(red), (byte)green, (byte)blue, 255);
                    FindObjectOfType<Spawner>().occupied[occupiedSlot] = false;
                    // The score added is multiplied by the current Spawner speed, while the popup
                    // shows the unscaled value.
                    val = (int)(val * Spawner.speed);
                    Score.AddScore(val);

                    // Destroys the object holding the effect controller, which is this object or
                    // one of its parents.
                    Destroy(ec.gameObject);
                }

            }
        }

        // Any other key pressed while focused is a fail. The fail timer gains 0.3 s, the effect
        // shrinks, a fail mark appears and time gains ten frames' worth.
        if (Input.anyKeyDown && !takenKey&&focus) {
            childFailTimer += 0.3f;
            ec.ScaleUp(-0.15f);
            GameObject failMark = Instantiate(fail);
            failMark.transform.position = transform.position;
            time += Time.deltaTime * 10;
            fails++;
        }

    }
}
