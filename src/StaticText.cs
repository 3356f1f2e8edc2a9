/*
 * Text block whose Text property redraws only when the value changes.
 */
using UnityEngine;

public class StaticText : TextBlitter
{
	[SerializeField]
	[TextArea]
	private string text;
	public string localizationKey;
	public string Text {get{return text;} set{
		if(text != value)
		{
			text = value;
			DisplayText(text);
		}
	}}

	void Start()
	{
		Text = localizationKey == "" ? text : LocalizedText.strings[localizationKey];
		// Drawn explicitly because the setter skips unchanged text, which is the case when no
		// localization key is set.
		DisplayText(text);
	}
}
