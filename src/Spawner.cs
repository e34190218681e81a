/*
 * Reads words from a whitespace-separated text asset and spawns word objects into nine vertical
 * slots, tracking which slots are taken. Update raises speed with the score and lets longer words
 * in as speed rises. It spawns a word when the timer passes newWordTime, or loseTime while seven
 * slots are full, and shows that countdown on the slider. Each change in the taken count pulls the
 * timer back. SpawnObject fills the slot chosen last time, picks the next free one, and rerolls
 * the word until its first letter and length fit.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Spawner : MonoBehaviour {

    public Slider slider;
    float timer = 3;
    int pos;
    [SerializeField] GameObject g;

    [SerializeField] TextAsset ta;

    string[] words;

    public static float speed;

    int shortWordDelay = 3;
    int wordCount = 0;

    int longestWordBase = 6;
    public int longestWord = 6;

    float loseTime = 25;
    float newWordTime = 3;

    [SerializeField] TextMesh tm;

    /// <summary>
    /// One flag per vertical slot; a word frees its slot when completed.
    /// </summary>
    public bool[] occupied = new bool[9];
    int lastOcc;
    // Use this for initialization
    void Start() {
        Score.score = 0;
        speed = 1;
        // Split() with no arguments splits on any whitespace and can leave empty entries; the loop
        // below drops entries without a letter, as only letters are typed.
        words = ta.text.Split();


        List<string> currentWords = new List<string>();
        currentWords.AddRange(words);

        List<string> keptWords = new List<string>(currentWords);

        for (int i = 0; i < currentWords.Count; i++ ) {
            bool found = false;
            for (int j = 0; j < currentWords[i].Length; j++) {
                if (char.IsLetter(currentWords[i][j])) {
                    found = true;               
                }
            }
            if (!found) {
                keptWords.Remove(currentWords[i]);
            }
        }

        words = keptWords.ToArray();

        for(int i = 0; i < occupied.Length; i++) {
            occupied[i] = false;
        }
    }

    int OccCount {
        get {
            int v = 0;
            for(int i = 0; i < occupied.Length; i++) {
                if (occupied[i]) {
                    v++;
                }
            }
            return v;
        }
    }

    public void SpawnObject() {

        wordCount++;
        GameObject letter = Instantiate(g);
        
        // pos was chosen at the previous spawn; slot k sits at height -3+0.8k, so slot 8 is at
        // 3.4.
        letter.transform.position = new Vector3(Random.Range(3, 8), -3 + pos * 0.8f);
        letter.GetComponentInChildren<DingStringTest>().occupiedSlot = pos;

        occupied[pos] = true;
        // Walks forward from a random start, wrapping to 0, until a free slot is found for the
        // next spawn.
        pos = Random.Range(0, occupied.Length);
        while (occupied[pos]) {
            pos++;
            if (pos >= occupied.Length) {
                pos = 0;
            }
        }
               
        string word = words[Random.Range(0,words.Length)];

        DingStringTest[] allStrings = FindObjectsOfType<DingStringTest>();

        bool isntGood = false;

        bool solved = false;
        while (!solved) {

            isntGood = false;
            for (int i = 0; i < allStrings.Length; i++) {
                // A word is rejected if its first letter matches that of any existing word, so the
                // first key press selects one word.
                if (word[0] == allStrings[i].word[0]) {
                    isntGood = true;
                }
            }

            // Every third spawn, words longer than six letters are rejected.
            if (wordCount % shortWordDelay == 0 && word.Length > 6) {
                isntGood = true;
            }

            if (word.Length > longestWord) {
                isntGood = true;
            }

            if (isntGood) {
                word = words[Random.Range(0, words.Length)];
            } else {
                solved = true;
            }
        }

        letter.GetComponentInChildren<DingStringTest>().word = word;
        timer = 0;
        
    }
    // Update is called once per frame
    void Update () {

        // With a score of 1000, speed is 1+46.4/70, about 1.66, and longestWord becomes
        // (int)(6+2.33)=8.
        speed = 1 + Mathf.Pow(Score.score,0.5555556f)/70;


        longestWord = (int)(longestWordBase + speed*1.4f);

        timer += Time.deltaTime*Mathf.Max(1,speed);

        // The integer cast truncates the multiplier to two decimals, so 1.663 shows as 1.66.
        tm.text = "Multiplier: " + (int)(speed * 100) / 100f;

        if (OccCount == 7) {

            float v = 1 - timer / loseTime;

            slider.value = v;          
        } else {
            slider.value = 0;
        }

        // When the taken count changes, the timer drops by half of newWordTime plus that half
        // divided by speed, 3 s at speed 1; leaving the full count of seven first resets it to 0.
        if(lastOcc!= OccCount) {
            if(lastOcc == 7) {
                timer = 0;
            }
            timer -= (newWordTime * 0.5f + newWordTime * 0.5f/ speed);
        }


        lastOcc = OccCount;

        if (OccCount != 7) {
            if (timer > newWordTime) {

                SpawnObject();

            }
        } else {
            if (timer > loseTime) {

                SpawnObject();

            }
        }


        
        
    }
}
