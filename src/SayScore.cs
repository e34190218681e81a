/*
 * Runs the results screen. It shows the last round's score and loads saved name and score entries
 * from a JSON file in the data folder. EnterScore adds the player's entry, sorts the list highest
 * first and prints up to 16 padded lines. It then stores the best entry as the menu high score and
 * writes the list back to the file.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using Newtonsoft.Json;

public class SayScore : MonoBehaviour {

    class SaveData { 
        public class User {
            public string name;
            public int score;
        }
        public List<User> users = new List<User>();
    }

    private SaveData mySaveData;
    public GameObject textInput;

    private string savePath {get {return Application.dataPath + "/saves.json";}}

    public TextMesh yourScore;
    public void Restart() {
        SceneManager.LoadScene(0);
    }
    void Start() {
        yourScore.text = Score.score + "pts";
        // A missing file is created empty first; the null checks below then cover an empty or
        // partial file.
        if (!System.IO.File.Exists(savePath)) {
            System.IO.File.Create(savePath).Dispose();
        }

        if(!System.IO.File.Exists(savePath)) {
            System.IO.File.Create(savePath);
            mySaveData = new SaveData();
            PlayerPrefs.DeleteAll();
        } else {
            mySaveData = JsonConvert.DeserializeObject<SaveData>(System.IO.File.ReadAllText(savePath));
            if (mySaveData == null) {
                mySaveData = new SaveData();
            }
           
            if(mySaveData.users == null) {
                mySaveData.users = new List<SaveData.User>();
            }
        }
        


    }

    public void EnterScore(string name) {
        textInput.SetActive(false);
        var user = new SaveData.User { name = name, score = Score.score };
        mySaveData.users.Add(user);
        // Subtracting b from a sorts higher scores first; users[0] is then the best and exists
        // because an entry was just added.
        mySaveData.users.Sort((a, b) => {
            return b.score - a.score;
        });
        string finalString = string.Empty;

        string temp = string.Empty;

        for (int i = 0; i < mySaveData.users.Count && i < 16; i++) {

            temp = mySaveData.users[i].name;

            // Names are padded with spaces to 14 characters so scores line up; longer names are
            // left as they are.
            while (temp.Length < 14) {
                temp += " ";
            }
            temp += ": " + mySaveData.users[i].score;

            finalString += temp + "\n";

        }

        var best = mySaveData.users[0];

        PlayerPrefs.SetString(Score.highscoreKey, best.name  + "\n" + best.score + "pts");
        GetComponent<TextMesh>().text = finalString;

        System.IO.File.WriteAllText(savePath, JsonConvert.SerializeObject(mySaveData));
    }
	// Update is called once per frame
	void Update () {
	
	}
}
