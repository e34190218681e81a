using UnityEngine;

public class SettingsSetter : MonoBehaviour {

	public static readonly string key = "font";

	public Font[] fonts;

	public static Font font;
	// Use this for initialization
	void Start () {

		int id = PlayerPrefs.GetInt (key, 0);
		// The stored index must be within fonts; both readers default to 0.
		font = fonts [id];
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Text created afterwards picks up the new font; existing text changes only when ChangeFont
	/// runs.
	/// </summary>
	public void SetFont(int aIndex){
		font = fonts [aIndex];
		PlayerPrefs.SetInt(key,aIndex);
	}
}
