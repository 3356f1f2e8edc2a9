using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Sprite-font text. Reads [COLOR:r,g,b]...[/COLOR] markup, wraps at lineWidth characters and lays
/// each visible character out as a child sprite on a grid at 16 pixels a unit, either at once or
/// typed out a character at a time.
/// </summary>
public class TextBlitter : MonoBehaviour
{
	/// <summary>
	/// The font sheet in ASCII order from the space, with § after '~'. A missing sprite stays null.
	/// </summary>
	public Sprite[] font;
	/// <summary>
	/// Characters per line; 0 keeps the text on one line.
	/// </summary>
	public int lineWidth;
	public int maxLines = 3;
	public Vector2 sliceSize = new Vector2(8, 8);
	public Vector2 padding;
	public float leading;
	/// <summary>
	/// Characters per second when a line is typed out.
	/// </summary>
	public float typeSpeed = 30;
	public int sortingOrder;

	[HideInInspector]
	public int numberOfLines;
	[HideInInspector]
	public bool isFinished = true;
	/// <summary>
	/// The text shown so far, without markup, with a line break at each wrap.
	/// </summary>
	[HideInInspector]
	public string shownText = "";

	struct Letter
	{
		public char character;
		public Color color;
		public int column, line;
	}

	// Made with the component, so the text can be set before Awake and Start have run.
	private List<Letter> letters = new List<Letter>();
	private List<SpriteRenderer> glyphs = new List<SpriteRenderer>();
	private float typed;
	private bool skippable;

	public void DisplayText(string text)
	{
		SetText(text);
		Show(letters.Count);
	}

	/// <summary>
	/// Shows the text of a LocalizedText key; with typeOut it appears a character at a time, and a
	/// skippable line finishes at once on a B press.
	/// </summary>
	public void DisplayTextLocalized(string key, bool skippable, bool typeOut = true)
	{
		this.skippable = skippable;
		SetText(LocalizedText.strings[key]);
		typed = 0;
		Show(typeOut ? 0 : letters.Count);
	}

	/// <summary>
	/// Empties the text; the glyphs are destroyed, or only hidden for the next text to reuse.
	/// </summary>
	public void ClearText(bool destroyGlyphs)
	{
		letters.Clear();
		numberOfLines = 0;
		Show(0);
		foreach (SpriteRenderer glyph in glyphs)
		{
			if (destroyGlyphs)
				Destroy(glyph.gameObject);
			else
				glyph.enabled = false;
		}
		if (destroyGlyphs)
			glyphs.Clear();
	}

	void Update()
	{
		if (isFinished)
			return;
		if (skippable && ReadControls.bPress)
			typed = letters.Count;
		else
			typed += typeSpeed * Time.deltaTime;
		Show(Mathf.Min(letters.Count, Mathf.FloorToInt(typed)));
	}

	void SetText(string text)
	{
		Parse(text == null ? "" : text);
		Wrap();
		Layout();
	}

	void Parse(string text)
	{
		letters.Clear();
		Color color = Color.white;
		int i = 0;
		while (i < text.Length)
		{
			int end = text[i] == '[' ? text.IndexOf(']', i) : -1;
			string tag = end > i ? text.Substring(i + 1, end - i - 1) : "";
			if (tag == "/COLOR")
			{
				color = Color.white;
				i = end + 1;
			}
			else if (tag.StartsWith("COLOR:"))
			{
				string[] rgb = tag.Substring(6).Split(',');
				color = new Color(float.Parse(rgb[0], CultureInfo.InvariantCulture), float.Parse(rgb[1], CultureInfo.InvariantCulture), float.Parse(rgb[2], CultureInfo.InvariantCulture));
				i = end + 1;
			}
			else
			{
				if (text[i] != '\r')
					letters.Add(new Letter { character = text[i], color = color });
				i++;
			}
		}
	}

	/// <summary>
	/// Gives each letter its column and line, breaking before a word that would pass lineWidth.
	/// </summary>
	void Wrap()
	{
		int column = 0;
		int line = 0;
		for (int i = 0; i < letters.Count; i++)
		{
			Letter letter = letters[i];
			if (letter.character == '\n')
			{
				column = 0;
				line++;
			}
			else if (letter.character != ' ' && lineWidth > 0 && column > 0)
			{
				bool wordStart = letters[i - 1].character == ' ';
				int wordLength = 0;
				while (i + wordLength < letters.Count && letters[i + wordLength].character != ' ' && letters[i + wordLength].character != '\n')
					wordLength++;
				// A word longer than a line is broken where the line is full.
				if (column >= lineWidth || (wordStart && column + wordLength > lineWidth))
				{
					column = 0;
					line++;
				}
			}
			letter.column = column;
			letter.line = line;
			letters[i] = letter;
			if (letter.character != '\n')
				column++;
		}
		numberOfLines = letters.Count == 0 ? 0 : line + 1;
	}

	/// <summary>
	/// Places a hidden glyph for every visible letter, reusing the glyphs already made.
	/// </summary>
	void Layout()
	{
		float cellWidth = (sliceSize.x + padding.x) / 16f;
		float lineHeight = (sliceSize.y + padding.y + leading) / 16f;
		int g = 0;
		foreach (Letter letter in letters)
		{
			if (letter.character == ' ' || letter.character == '\n')
				continue;
			if (g == glyphs.Count)
			{
				GameObject glyph = new GameObject("Glyph");
				glyph.transform.parent = transform;
				glyph.transform.localRotation = Quaternion.identity;
				glyph.transform.localScale = Vector3.one;
				glyphs.Add(glyph.AddComponent<SpriteRenderer>());
			}
			SpriteRenderer render = glyphs[g++];
			render.gameObject.layer = gameObject.layer;
			render.sortingOrder = sortingOrder;
			render.sprite = GlyphSprite(letter.character);
			render.color = letter.color;
			render.enabled = false;
			render.transform.localPosition = new Vector3(letter.column * cellWidth, -letter.line * lineHeight, 0);
		}
		for (; g < glyphs.Count; g++)
			glyphs[g].enabled = false;
	}

	Sprite GlyphSprite(char character)
	{
		int index = character == '§' ? 95 : character - ' ';
		return font != null && index >= 0 && index < font.Length ? font[index] : null;
	}

	/// <summary>
	/// Shows the first count letters and hides the rest.
	/// </summary>
	void Show(int count)
	{
		string text = "";
		int g = 0;
		for (int i = 0; i < letters.Count; i++)
		{
			char character = letters[i].character;
			if (i < count)
			{
				if (i > 0 && letters[i].line != letters[i - 1].line)
					text += "\n";
				if (character != '\n')
					text += character;
			}
			if (character != ' ' && character != '\n')
				glyphs[g++].enabled = i < count;
		}
		shownText = text;
		isFinished = count >= letters.Count;
	}
}
