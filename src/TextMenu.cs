/*
 * Builds and drives a text menu from an item list set in the inspector. Start drops disabled and
 * console-only items. BuildMenu then creates one StaticText per item, stacked by lineHeight or
 * spaced by itemWidth, and rewrites each label with colour tags, localized text and the current
 * option. Update moves the selection with a hold-to-repeat delay and rebuilds after each step. On
 * confirm it either invokes the item's action or cycles the item's options and invokes the chosen
 * option's action. Input is ignored while SceneLoader is changing scenes.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class TextMenu : MonoBehaviour
{
	/// <summary>
	/// When options is non-empty, confirm and sideways input cycle currentOption instead of calling
	/// action, and the label gains ': ' followed by the option name; BuildMenu fills in transform.
	/// </summary>
	[System.Serializable]
	public struct MenuItem
	{
		public string text;
		public bool disabled;
		public bool pcOnly;
		public bool consoleOnly;
		public UnityEvent action;
		[HideInInspector]
		public Transform transform;
		public Option[] options;
		public int currentOption;
		public string optionsKeyOverride;
	}

	[System.Serializable]
	public struct Option
	{
		public string name;
		public bool dontLocalize;
		public UnityEvent action;
	}

	public string localizationPrefix;
	public bool dontLocalize;
	public MenuItem[] items;
	public GameObject itemTextPrefab;
	public float lineHeight;
	public bool horizontalMenu;
	public float itemWidth;
	
	public float horizontalMaxWidth = 999;

	public GameObject cursor;
	public Vector3 cursorOffset;

	public Color selectionColor;
	public Color optionsColor;

	/// <summary>
	/// Index into items after RemoveDisabled has compacted the list; PauseMenu and TitleMenu set it
	/// to preselect an entry.
	/// </summary>
	public int currentSelection;
	/// <summary>
	/// Real time of the last selection step; on release it is set a full holdTime back, so the next
	/// push steps at once.
	/// </summary>
	float lastChange;
	float lastChangeX;
	int holdAmt;

	/// <summary>
	/// With a direction held, the first step is immediate, the second follows after 0.25 s, and
	/// later steps come every 0.1 s until release restores 0.25.
	/// </summary>
	private float holdTime = 0.25f;//quarter of a second

	public AudioClip changeSelectionSound;
	private AudioSource sounds;

	public bool ignoreStartButton;
	/// <summary>
	/// Highest item index given a text object; it is the upper bound when the selection is clamped.
	/// </summary>
	int maxItem;

	/// <summary>
	/// Longest label in characters, not counting option text or colour tags; PauseMenuSizeChange
	/// reads it.
	/// </summary>
	[HideInInspector]
	public int maxWidth;

	private void Awake()
	{
		sounds = GetComponent<AudioSource>();
		// The menu's sounds keep playing while the audio listener is paused.
		sounds.ignoreListenerPause = true;
	}

	void Start()
	{
		// Runs before the first build, so the created objects and the indices match the compacted
		// list.
		RemoveDisabled();
		BuildMenu();
	}

	public void BuildMenu()
	{
		// Fixed en-US formatting writes the colour values with a decimal point, so the commas in
		// the tag only separate the channels.
		System.Globalization.NumberFormatInfo format = new System.Globalization.CultureInfo("en-US", false).NumberFormat;
		string colourStrSelection = "[COLOR:" + selectionColor.r.ToString(format) + "," + selectionColor.g.ToString(format) + "," + selectionColor.b.ToString(format) + "]";
		string colourStrOptions = "[COLOR:" + optionsColor.r.ToString(format) + "," + optionsColor.g.ToString(format) + "," + optionsColor.b.ToString(format) + "]";

		Debug.Log("Color Strings: " + colourStrSelection + ", " + colourStrOptions);

		//Clean all texts out
		int builtCount = 0;

		for(int i = 0; i < items.Length; i++)
		{
			StaticText itemText;
			// Text objects are created on the first build only; later builds reuse them and
			// rewrite their text.
			if(items[i].transform == null)
			{
				if(items[i].disabled)
					continue;
				
				itemText = Instantiate(itemTextPrefab, transform).GetComponent<StaticText>();
				
				items[i].transform = itemText.transform;
				itemText.transform.position = transform.position;
				
				// Positions use builtCount rather than i, so a skipped item leaves no gap.
				if(!horizontalMenu)
					itemText.transform.position -= Vector3.up * lineHeight * builtCount;
				else
					itemText.transform.position += Vector3.right * itemWidth * builtCount;
				
				builtCount++;
				maxItem = Mathf.Max(maxItem, i);
			}
			else
			{
				itemText = items[i].transform.GetComponent<StaticText>();
			}

			if(localizationPrefix == "stageselect")
			{
				// Stage select labels are cut at the first colon, and the cut replaces the item
				// text, so later builds see the same text.
				items[i].text = items[i].text.Split(new char[]{':'})[0];
			}

			// For example, prefix 'pause' and text 'Quit Game' give the key 'pause-quitgame'.
			string localizationKey = localizationPrefix + "-" + items[i].text.Replace(" ", "").ToLower();
			
			int stringLength = dontLocalize ? items[i].text.Length : GetLocalizedString(localizationKey).Length;

			maxWidth = Mathf.Max(stringLength, maxWidth);

			// Rebuilt from empty on each call, so tags from earlier builds don't accumulate.
			itemText.Text = "";
			// The selection colour tag goes on the selected item, so the others draw in the text's
			// default colour.
			if(i == currentSelection && !items[i].disabled)
				itemText.Text += colourStrSelection;
			itemText.Text += dontLocalize ? items[i].text : GetLocalizedString(localizationKey);

			//Now check for the item's current option
			string optionText = "";
			if(items[i].options.Length > 0)
			{
				if(dontLocalize || items[i].options[items[i].currentOption].dontLocalize)
				{
					optionText = items[i].options[items[i].currentOption].name;
				}
				else
				{
					string optionLocalisationKey = localizationPrefix;
					// The option key is the prefix, then the override or the item's own key part,
					// then the option name, for example 'options-music-on'.
					optionLocalisationKey += "-" + (items[i].optionsKeyOverride == "" ? items[i].text.Replace(" ", "").ToLower() : items[i].optionsKeyOverride);

					optionText = GetLocalizedString(optionLocalisationKey + "-" + items[i].options[items[i].currentOption].name.Replace(" ", "").ToLower());
				}

				//Add to the itemText
				itemText.Text = itemText.Text + ": " + colourStrOptions + optionText;
			}

			// The length ignores colour tags: the label, plus 2 for ': ' and the option text. Past
			// the limit, the x scale becomes the limit divided by the length, so 30 over 40 gives
			// 0.75.
			int totalStringLength = (dontLocalize ? items[i].text : GetLocalizedString(localizationKey)).Length + (items[i].options.Length > 0 ? 2 + optionText.Length : 0);
			//Check to make sure it all fits, if it doesn't scale it down until it does
			if(totalStringLength > horizontalMaxWidth)
			{
				Vector3 scale = itemText.transform.localScale;
				scale.x = horizontalMaxWidth / totalStringLength;
				itemText.transform.localScale = scale;

				Debug.Log("Text too wide: " + itemText.Text);
			}
			itemText.gameObject.layer = gameObject.layer;
		}

		cursor.transform.position = items[currentSelection].transform.position + cursorOffset;

		if(localizationPrefix == "stageselect")
		{
			// Stage select menus also refresh their times display after each build.
			GetComponent<LoadFinishedLevels>().UpdateTimes();
		}
	}

	//NOTE: THIS IS SUPER SLOW BUT ONLY USE IT FOR MENUS PLEASE
	string GetLocalizedString(string key)
	{
		// A missing key yields a red error string that names the key, so the gap shows on screen.
		if(LocalizedText.strings.ContainsKey(key))
			return LocalizedText.strings[key];
		
		return "[COLOR:1,0,0]ERR:" + key + "[/COLOR]";
	}
	
	// Update is called once per frame
	void Update()
	{
		// No input is read while a scene change runs, so no action fires during the fade.
		if(SceneLoader.changingScene)
		{
			return;
		}

		//Controlling the menu
		if((!horizontalMenu && Mathf.Abs(ReadControls.control.y) > Mathf.Epsilon) ||
			(horizontalMenu && Mathf.Abs(ReadControls.control.x) > Mathf.Epsilon))
		{
			if(Time.realtimeSinceStartup - lastChange >= holdTime)
			{
				lastChange = Time.realtimeSinceStartup;
				//hold for first tick
				if(ReadControls.control.y < 0 || (horizontalMenu && ReadControls.control.x > 0))
				{
					currentSelection++;
					// A single disabled neighbour is stepped over in the direction of travel.
					if(currentSelection < items.Length && items[currentSelection].disabled)
						currentSelection++;
				}
				else if(ReadControls.control.y > 0 || (horizontalMenu && ReadControls.control.x < 0))
				{
					currentSelection--;
					if(currentSelection > 0 && items[currentSelection].disabled)
					{
						currentSelection--;
					}
				}
				
				// The selection is clamped, not wrapped, so pushing past either end holds it at 0
				// or at maxItem.
				currentSelection = Mathf.Clamp(currentSelection, 0, maxItem);

				

				BuildMenu();

				sounds.PlayOneShot(changeSelectionSound);

				//Start increasing the scroll speed when it begins
				if(holdAmt > 0)
				{
					holdTime = 0.1f;
				}

				holdAmt++;
			}
		}
		else if((!horizontalMenu && Mathf.Abs(ReadControls.control.y) <= Mathf.Epsilon) ||
			(horizontalMenu && Mathf.Abs(ReadControls.control.x) <= Mathf.Epsilon))
		{
			holdTime = 0.25f; //wait a quarter of a second before chaning the selection again
			holdAmt = 0;
			// Backdated by holdTime, so the next push passes the delay check straight away.
			lastChange = Time.realtimeSinceStartup - holdTime;
		}

		// The cursor follows the selection each frame; an item that was never built has no
		// transform and is skipped.
		if(items[currentSelection].transform != null)
		{
			cursor.transform.position = items[currentSelection].transform.position + cursorOffset;
		}

		//Selecting the item
		if(ReadControls.okPress || (ReadControls.start && !ignoreStartButton) || (items[currentSelection].options.Length > 0 && Mathf.Abs(ReadControls.control.x) > Mathf.Epsilon && Time.realtimeSinceStartup - lastChangeX >= 0.2f))
		{
			//If the item isn't disabled
			if(!items[currentSelection].disabled)
			{
				//If there are no options, then just trigger the action
				if(items[currentSelection].options.Length == 0)
				{
					// This block is reached by confirm, by start unless it is ignored, or by a
					// sideways push on an item with options, limited to one push per 0.2 s.
					items[currentSelection].action.Invoke();
				}
				else //If theres options then move the options value
				{
					// A push left steps back; a push right, or a confirm with the stick centred,
					// steps forward.
					if(ReadControls.control.x < 0)
						items[currentSelection].currentOption--;
					else
						items[currentSelection].currentOption++;

					// Mathf.Repeat wraps the index: with 3 options, -1 becomes 2 and 3 becomes 0.
					items[currentSelection].currentOption = (int)Mathf.Repeat(items[currentSelection].currentOption, items[currentSelection].options.Length);

					items[currentSelection].options[items[currentSelection].currentOption].action.Invoke();

					BuildMenu();

					// Records the time of this option change for the 0.2 s limit on sideways
					// repeats.
					lastChangeX = Time.realtimeSinceStartup;
				}

				sounds.PlayOneShot(changeSelectionSound);
			}
		}
	}

	/// <summary>
	/// Forces console-only items to disabled, counts the survivors to size the new array, then
	/// copies them across in their original order.
	/// </summary>
	void RemoveDisabled()
	{
		int validCount = 0;
		for(int i = 0; i < items.Length; i++)
		{
			if(items[i].consoleOnly)
			{
				items[i].disabled = true;// No console support
			}
			if(!items[i].disabled)
			{
				validCount++;
			}
		}

		MenuItem[] validItems = new MenuItem[validCount];
		int validIndex = 0;
		for(int i = 0; i < items.Length; i++)
		{
			if(!items[i].disabled)
			{
				validItems[validIndex] = items[i];
				validIndex++;
			}
		}

		items = validItems;
	}
}
