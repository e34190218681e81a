/*
 * Gives this text mesh the selected font and its material.
 */
using UnityEngine;

public class ChangeFont : MonoBehaviour {

	public void SetFont () {
		GetComponent<Renderer> ().sharedMaterial = SettingsSetter.font.material;
		GetComponent<TextMesh> ().font = SettingsSetter.font;
	}
}
