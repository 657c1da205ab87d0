/*
 * Sets this Text to MenuTranslator's phrase for translate_name, either inside a {translate_name}
 * placeholder or in place of the whole text.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextTranslator : MonoBehaviour {
	public string translate_name;
	public string template = string.Empty;

	// Use this for initialization
	void Start () {
		UpdateUI ();
	}

	public void UpdateUI(){
		Text text = GetComponent<Text> ();
		string _name = "{"+translate_name+"}";
		string phrase = MenuTranslator.GetTranslation (translate_name);
		// Once the placeholder has been substituted into the live text, a later call with no
		// template replaces the whole text.
		string t = (template != string.Empty ? template : text.text);
		if (t.Contains (_name))
			text.text = t.Replace (_name, phrase);
		else
			text.text = phrase;
	}
}
