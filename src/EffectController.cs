using UnityEngine;

/// <summary>
/// Sits on the root of a word: grows the whole word as it is typed and shrinks it on a miss.
/// </summary>
public class EffectController : MonoBehaviour {

    public void ScaleUp(float amount) {
        transform.localScale = transform.localScale + new Vector3(amount, amount, amount);
    }
}
