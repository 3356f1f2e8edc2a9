using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Small helpers for building scenes in code: what Unity's editor and its scene files would hold.
/// </summary>
public static class Build
{
	public static GameObject Object(string name, Transform parent = null, float x = 0, float y = 0)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	/// <summary>A prefab: kept out of the scene until it is instantiated.</summary>
	public static GameObject Prefab(string name)
	{
		return Engine.MakeAsset(new GameObject(name));
	}

	public static Sprite Sprite(string name, float width = 16, float height = 16) { return UnityEngine.Sprite.Blank(name, width, height); }

	public static AudioClip Clip(string name, float seconds = 0.5f)
	{
		return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
	}

	public static SpriteRenderer Picture(GameObject go, string sprite, float width = 16, float height = 16)
	{
		SpriteRenderer render = go.AddComponent<SpriteRenderer>();
		render.sprite = Sprite(sprite, width, height);
		return render;
	}

	public static Camera Camera(float x = 0, float y = 0)
	{
		GameObject go = Object("Main Camera", null, x, y);
		go.tag = "MainCamera";
		Camera cam = go.AddComponent<Camera>();
		cam.orthographicSize = 9;
		return cam;
	}

	/// <summary>A sprite-font text; key names a LocalizedText entry, otherwise text is shown as it is.</summary>
	public static StaticText Text(string name, Transform parent, float x, float y, string key, string text = "", int lineWidth = 0)
	{
		GameObject go = Object(name, parent, x, y);
		StaticText st = go.AddComponent<StaticText>();
		st.localizationKey = key;
		st.lineWidth = lineWidth;
		typeof(StaticText).GetField("text", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(st, text);
		return st;
	}

	public static UnityEvent Event(Action call)
	{
		UnityEvent e = new UnityEvent();
		e.AddListener(new UnityAction(call));
		return e;
	}

	public static TextMenu.MenuItem Item(string text, Action action, params TextMenu.Option[] options)
	{
		return new TextMenu.MenuItem { text = text, action = Event(action ?? (() => { })), options = options, optionsKeyOverride = "" };
	}

	public static TextMenu.Option Option(string name, Action action, bool dontLocalize = false)
	{
		return new TextMenu.Option { name = name, dontLocalize = dontLocalize, action = Event(action) };
	}

	/// <summary>A TextMenu with its item text prefab, cursor and sound, items keyed prefix-item.</summary>
	public static TextMenu Menu(GameObject go, string prefix, params TextMenu.MenuItem[] items)
	{
		go.AddComponent<AudioSource>();
		TextMenu menu = go.AddComponent<TextMenu>();
		menu.localizationPrefix = prefix;
		menu.items = items;
		GameObject prefab = Prefab("Menu Item");
		prefab.AddComponent<StaticText>().localizationKey = "";
		menu.itemTextPrefab = prefab;
		menu.lineHeight = 1;
		menu.selectionColor = new Color(1, 1, 0.5f);
		menu.optionsColor = new Color(1, 0.75f, 0);
		menu.cursor = Object("Cursor", go.transform);
		Picture(menu.cursor, "cursor");
		menu.cursorOffset = Vector3.left;
		menu.changeSelectionSound = Clip("select", 0.1f);
		return menu;
	}

	/// <summary>Options named 0 to 10, each calling set with ten times its number.</summary>
	public static TextMenu.Option[] Volumes(Action<int> set)
	{
		TextMenu.Option[] options = new TextMenu.Option[11];
		for (int i = 0; i <= 10; i++) {
			int volume = i * 10;
			options[i] = Option(i.ToString(), () => set(volume), true);
		}
		return options;
	}
}
