/*
 * Builds a rebinding menu from the shared ReadControls action set: one item per action listing its
 * bindings, then restore-defaults, cancel and save-and-return items. Awake sizes the item array,
 * fills it and sets InControl listen options whose callbacks rebuild the menu after each capture
 * or an Escape press. Choosing an action starts listening for a binding, and bindings are kept as
 * a JSON string in PlayerPrefs under "Bindings".
 */
using InControl;
using UnityEngine;

public class ControlConfig : MonoBehaviour {
	public TextMenu menu;
	ReadControls controlObject;
	public StageSelect stageSelect;

	/// <summary>
	/// Item i must match action i, because ChangeBinding indexes the actions by the menu's current
	/// selection; the three fixed items follow at indexes Count, Count+1 and Count+2.
	/// </summary>
	void CreateMenu() {
		for(int i = 0; i < controlObject.characterActions.Actions.Count; i++) {
			// The lookup key drops slashes from the action name and lowercases it, and the label
			// then opens an orange colour tag for the bindings.
			menu.items[i].text = LocalizedText.strings["controls-" + controlObject.characterActions.Actions[i].Name.Replace("/", "").ToLower()] + ": [COLOR:1,0.75,0]";
			menu.items[i].options = new TextMenu.Option[0];
			
			for(int j = 0; j < controlObject.characterActions.Actions[i].Bindings.Count; j++) {
				// Each binding after the first closes the tag and adds a slash, so bindings A and
				// B render as "[COLOR:1,0.75,0]A[/COLOR]/[COLOR:1,0.75,0]B".
				if(j > 0 && j < controlObject.characterActions.Actions[i].Bindings.Count)
					menu.items[i].text += "[/COLOR]/[COLOR:1,0.75,0]";

				menu.items[i].text += controlObject.characterActions.Actions[i].Bindings[j].Name;
			}

			menu.items[i].action = new UnityEngine.Events.UnityEvent();
			menu.items[i].action.AddListener(ChangeBinding);
		}
		
		int itemIndex = controlObject.characterActions.Actions.Count;
		menu.items[itemIndex].text = LocalizedText.strings["controls-restoredefaults"];
		menu.items[itemIndex].options = new TextMenu.Option[0];
		menu.items[itemIndex].action = new UnityEngine.Events.UnityEvent();
		menu.items[itemIndex].action.AddListener(ResetDefaults);
		itemIndex++;

		menu.items[itemIndex].text = LocalizedText.strings["controls-cancelchanges"];
		menu.items[itemIndex].options = new TextMenu.Option[0];
		menu.items[itemIndex].action = new UnityEngine.Events.UnityEvent();
		menu.items[itemIndex].action.AddListener(CancelChanges);
		itemIndex++;

		menu.items[itemIndex].text = LocalizedText.strings["controls-saveandreturntotitle"];
		menu.items[itemIndex].options = new TextMenu.Option[0];
		menu.items[itemIndex].action = new UnityEngine.Events.UnityEvent();
		menu.items[itemIndex].action.AddListener(QuitToTitle);

		menu.BuildMenu();
	}

	void Awake () {
        controlObject = ReadControls.instance;
		// The three extra slots hold the restore, cancel and save items that CreateMenu appends.
		menu.items = new TextMenu.MenuItem[controlObject.characterActions.Actions.Count + 3];
		CreateMenu();

		controlObject.characterActions.ListenOptions.IncludeUnknownControllers = true;
		
		controlObject.characterActions.ListenOptions.MaxAllowedBindings = 4;
		controlObject.characterActions.ListenOptions.UnsetDuplicateBindingsOnSet = true;

        // Pressing Escape while listening stops the capture and redraws the labels, and returning
        // false rejects Escape as a binding.
        controlObject.characterActions.ListenOptions.OnBindingFound = (action, binding) => {
            if (binding == new KeyBindingSource(Key.Escape)) {
                action.StopListeningForBinding();
                CreateMenu();
                return false;
            }

            return true;
        };
		
		controlObject.characterActions.ListenOptions.OnBindingAdded = (action, binding) => {
			CreateMenu();
		};
	}

	void Update () {
		
	}

	void ChangeBinding() {
		// The prompt replaces the bindings until OnBindingFound or OnBindingAdded rebuilds the
		// menu.
		menu.items[menu.currentSelection].text = controlObject.characterActions.Actions[menu.currentSelection].Name + ": [COLOR:1,0,0]CHOOSE A BUTTON...";
		menu.BuildMenu();
		controlObject.characterActions.Actions[menu.currentSelection].ListenForBinding();
	}

    /// <summary>
    /// Reloads the last saved bindings, discarding unsaved edits; with nothing saved, the current
    /// defaults come back.
    /// </summary>
    void CancelChanges() {
        LoadBindings();
        stageSelect.JumpToScene("menu");
    }

    void QuitToTitle() {
        // Bindings are written before the scene change so the edits are kept.
        SaveBindings();
		stageSelect.JumpToScene("menu");
	}
	
	void ResetDefaults() {
		controlObject.characterActions.Reset();
		CreateMenu();
	}

    void SaveBindings() {
        string json = controlObject.characterActions.Save();
        PlayerPrefs.SetString("Bindings", json);
    }

    void LoadBindings() {
        if(PlayerPrefs.HasKey("Bindings")) {
            string json = PlayerPrefs.GetString("Bindings");
            controlObject.characterActions.Load(json);
        } else {
            controlObject.characterActions.Reset();
        }
    }
}
