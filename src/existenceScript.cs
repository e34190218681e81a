using UnityEngine;

/// <summary>
/// Destroys its object once timer passes time seconds; SineMovement reads both fields.
/// </summary>
public class existenceScript : MonoBehaviour {

	public float time;
	public float timer;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		timer += Time.deltaTime;

		if(timer>time){
			Destroy (gameObject);
		}

	}
}
