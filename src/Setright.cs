using UnityEngine;
using UnityEngine.UI;

public class Setright : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Shows the saved font index, defaulting to 0 as SettingsSetter does.
		GetComponent<Dropdown> ().value = PlayerPrefs.GetInt (SettingsSetter.key, 0);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
