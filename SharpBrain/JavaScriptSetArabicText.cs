using UnityEngine;

// Putting this script on any Guitext will cause the ArabicSupport library
// to arabic-ify the text automatically when it is changed
[System.Serializable]
public class JavaScriptSetArabicText : MonoBehaviour
{
	private string currentText;

	/// <summary>
	/// Text is reshaped only when it differs from the last reshaped value, so the fixed text is not
	/// fixed again each frame.
	/// </summary>
	public void Update () {
		if (GetComponent<GUIText>().text != currentText) {
			FixText();
			currentText = GetComponent<GUIText>().text;
		}
	}

	public void FixText() {
		GetComponent<GUIText>().text = ArabicSupport.ArabicFixer.Fix(GetComponent<GUIText>().text, false, false);
	}
}
