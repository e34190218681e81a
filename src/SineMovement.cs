/*
 * Makes a popup sway sideways by a sine of time scaled by mod, and sizes it from its original
 * scale by a curve over the elapsed fraction of its existenceScript lifetime.
 */
using UnityEngine;

public class SineMovement : MonoBehaviour {

    Vector3 originalSize;
    existenceScript e;
    float timer;

    public AnimationCurve sizeCurve = new AnimationCurve();
    public float mod;
    // Use this for initialization
    void Start () {
        e = GetComponent<existenceScript>();
        originalSize = transform.localScale;
	}
	
	// Update is called once per frame
	void Update () {
        transform.Translate(new Vector3(mod*Mathf.Sin(timer) / 20, 0));
        timer += Time.deltaTime * 30;

        float s = e.timer / e.time;
        transform.localScale = originalSize * sizeCurve.Evaluate(s);

    }
}
