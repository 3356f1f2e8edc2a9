/*
 * Turns InControl action bindings into static per-frame input flags that other scripts read
 * straight from the class fields. Awake keeps the first instance, reads the saved control preset
 * and builds default bindings through SetDefaults, where GetControlPreset picks the gamepad
 * buttons. It then fills the actions lookup and applies any saved bindings over the defaults.
 * Update runs each frame: it reduces the movement axes to -1, 0 or 1 and works out the held and
 * just-pressed flags. Each press flag compares the current state with last frame's held field, so
 * every held field must be written after its press flag.
 */
using InControl;
using System.Collections.Generic;
using UnityEngine;

public class ReadControls : MonoBehaviour {	
	public static Vector2 control;
	public static bool a, b, x, y; //Buttons that are held
	public static bool aPress, bPress, xPress, yPress; //Buttons that are being pressed this frame
	public static bool rightTrigger, rightBumper, leftTrigger;
	public static bool rightTriggerPress, rightBumperPress, leftTriggerPress;
	public static bool start, startHeld;
	public static bool ok, okPress;
	public static bool cancel, cancelPress;
	public static bool anyButton, anyButtonPress;
	/// <summary>
	/// The x component is the horizontal threshold and y the vertical one; an axis whose magnitude
	/// is at or below its threshold leaves that component of control at 0.
	/// </summary>
	public Vector2 deadzone = new Vector2(0.25f, 0.4f);

	public ControlBinding characterActions;
	bool isNintendo;
	public static ReadControls instance;

	/// <summary>
	/// SetButtonStrings handles presets 0 to 3, but GetControlPreset only tells 0, 1 and 2 apart,
	/// so preset 3 binds the same gamepad buttons as preset 0.
	/// </summary>
	public static int controlType = 0;
	/// <summary>
	/// Maps action names such as "jump" to short button labels such as "a"; SetButtonStrings
	/// rebuilds it.
	/// </summary>
	public static Dictionary<string, string> actions = new Dictionary<string, string>();

	//---------------------------------------------------

	void Awake() { 
        if (instance == null) { 
            instance = this; 
        } 
        else {
            // A second instance disables itself and returns before it can touch the shared statics
            // or the bindings.
            gameObject.SetActive(false); 
            return; 
        } 

		// On Switch, Update swaps the UI meaning of the buttons: B confirms and A cancels.
		isNintendo = Application.platform == RuntimePlatform.Switch;
		// The saved preset picks the gamepad buttons that SetDefaults binds.
		controlType = PlayerPrefs.GetInt("ControlPreset", 0);

		SetDefaults();
		SetButtonStrings();
		// This must follow SetDefaults, because the saved JSON is loaded into the object
		// SetDefaults creates; in the other order, the new object would throw the loaded bindings
		// away.
		LoadBindings();
	}

	public void SetDefaults() {
		// Creating a new ControlBinding drops every earlier binding, including ones loaded from
		// PlayerPrefs.
		characterActions = new ControlBinding();
        characterActions.Left.AddDefaultBinding(InputControlType.DPadLeft);
		characterActions.Left.AddDefaultBinding(InputControlType.LeftStickLeft);
        characterActions.Left.AddDefaultBinding(Key.A);
        characterActions.Left.AddDefaultBinding(Key.LeftArrow);

		characterActions.Right.AddDefaultBinding(InputControlType.DPadRight);
		characterActions.Right.AddDefaultBinding(InputControlType.LeftStickRight);
		characterActions.Right.AddDefaultBinding(Key.D);
        characterActions.Right.AddDefaultBinding(Key.RightArrow);

		characterActions.Up.AddDefaultBinding(InputControlType.DPadUp);
		characterActions.Up.AddDefaultBinding(InputControlType.LeftStickUp);
		characterActions.Up.AddDefaultBinding(Key.W);
		characterActions.Up.AddDefaultBinding(Key.UpArrow);

		characterActions.Down.AddDefaultBinding(InputControlType.DPadDown);
		characterActions.Down.AddDefaultBinding(InputControlType.LeftStickDown);
		characterActions.Down.AddDefaultBinding(Key.S);
		characterActions.Down.AddDefaultBinding(Key.DownArrow);

        characterActions.A.AddDefaultBinding(InputControlType.Action1);
		characterActions.A.AddDefaultBinding(Key.X);
		characterActions.B.AddDefaultBinding(InputControlType.Action2);
		characterActions.B.AddDefaultBinding(Key.V);
		// With controlType 1, X on the gamepad becomes RightTrigger instead of Action3.
		characterActions.X.AddDefaultBinding(GetControlPreset(InputControlType.Action3, InputControlType.RightTrigger, InputControlType.Action3));
		characterActions.X.AddDefaultBinding(Key.Z);
		characterActions.Y.AddDefaultBinding(GetControlPreset(InputControlType.Action4, InputControlType.Action4, InputControlType.LeftBumper));
		// Y gets two gamepad bindings; under preset 0 they are Action4 and LeftBumper.
		characterActions.Y.AddDefaultBinding(GetControlPreset(InputControlType.LeftBumper, InputControlType.RightBumper, InputControlType.RightBumper));
		characterActions.Y.AddDefaultBinding(Key.C);
		characterActions.RightTrigger.AddDefaultBinding(GetControlPreset(InputControlType.RightTrigger, InputControlType.LeftBumper, InputControlType.RightTrigger));
		characterActions.RightTrigger.AddDefaultBinding(Key.LeftAlt);
		characterActions.LeftTrigger.AddDefaultBinding(InputControlType.LeftTrigger);
		characterActions.RightBumper.AddDefaultBinding(GetControlPreset(InputControlType.RightBumper, InputControlType.Action3, InputControlType.Action4));
		characterActions.RightBumper.AddDefaultBinding(Key.LeftShift);
		characterActions.Start.AddDefaultBinding(InputControlType.Command);
		characterActions.Start.AddDefaultBinding(Key.Return);
	}
	/// <summary>
	/// Returns the argument that matches controlType; any other value, such as 3, falls back to
	/// typeA.
	/// </summary>
	InputControlType GetControlPreset(InputControlType typeA, InputControlType typeB, InputControlType typeC) {
		if (controlType == 0) return typeA;
		if (controlType == 1) return typeB;
		if (controlType == 2) return typeC;
		return typeA;
	}

	public static void SetButtonStrings() {
		string jump = "a";
		string skip = "b";
		string fire = "x";
		string dash = "r";
		string swap = "y";
		string alt = "l";
		string aim = "rt";
		string altAim = "lt";
		// Case 0 and default repeat the starting values; case 3 only changes these labels.
		switch (controlType) {
			case 0:
				jump = "a"; skip = "b"; fire = "x"; dash = "r";
				swap = "y"; alt = "l"; aim = "rt"; altAim = "lt";
				break;
			case 1:
				jump = "a"; skip = "b"; fire = "rt"; dash = "x";
				swap = "y"; alt = "r"; aim = "l"; altAim = "lt";
				break;
			case 2:
				jump = "a"; skip = "b"; fire = "x"; dash = "y";
				swap = "l"; alt = "r"; aim = "rt"; altAim = "lt";
				break;
			case 3:
				jump = "b"; skip = "y"; fire = "a"; dash = "x";
				swap = "r"; alt = "l"; aim = "rt"; altAim = "lt";
				break;
			default:
				jump = "a"; skip = "b"; fire = "x"; dash = "r";
				swap = "y"; alt = "l"; aim = "rt"; altAim = "lt";
				break;
		}
		// The Clear is needed because Dictionary.Add throws on a key that already exists when this
		// is called a second time.
		actions.Clear();
		actions.Add("jump", jump);
		actions.Add("skip", skip);
		actions.Add("fire", fire);
		actions.Add("dash", dash);
		actions.Add("weaponswap", swap);
		actions.Add("altweaponswap", alt);
		actions.Add("aim", aim);
		actions.Add("altaim", altAim);
	}

	void Update() {
		InputDevice device = InputManager.ActiveDevice;

		//Set up public control variables
		control = Vector2.zero;
		// For example, Movement.X of -0.3 is below -0.25 and gives -1, while 0.2 gives 0.
		if (characterActions.Movement.X < -deadzone.x) control.x = -1;
		else if (characterActions.Movement.X > deadzone.x) control.x = 1;
		// The sign is flipped here: Movement.Y above 0.4 gives control.y = -1.
		if (characterActions.Movement.Y < -deadzone.y) control.y = 1;
		else if (characterActions.Movement.Y > deadzone.y) control.y = -1;

		//Buttons
		aPress = characterActions.A.IsPressed && !a;
		a = characterActions.A.IsPressed;
		bPress = characterActions.B.IsPressed && !b;
		b = characterActions.B.IsPressed;
		xPress = characterActions.X.IsPressed && !x;
		x = characterActions.X.IsPressed;
		yPress = characterActions.Y.IsPressed && !y;
		y = characterActions.Y.IsPressed;

		rightBumperPress = characterActions.RightBumper.IsPressed && !rightBumper;
		rightBumper = characterActions.RightBumper.IsPressed;
		rightTriggerPress = characterActions.RightTrigger.IsPressed && !rightTrigger;
		rightTrigger = characterActions.RightTrigger.IsPressed;
		leftTriggerPress = characterActions.LeftTrigger.IsPressed && !leftTrigger;
		leftTrigger = characterActions.LeftTrigger.IsPressed;

		// In this pair the unsuffixed start is the press flag and startHeld is the held state, the
		// reverse of the other pairs.
		start = characterActions.Start.IsPressed && !startHeld;
		startHeld = characterActions.Start.IsPressed;

		// This reads the active device directly and bypasses the bindings.
		anyButtonPress = device.AnyButton && !anyButton;
		anyButton = device.AnyButton;

		//UI Buttons
		okPress = isNintendo ? characterActions.B.IsPressed && !ok : characterActions.A.IsPressed && !ok;
		ok = isNintendo ? characterActions.B.IsPressed : characterActions.A.IsPressed;
		// Escape uses its own key-down edge, so cancelPress can be true from Escape while cancel
		// is already held by the gamepad.
		cancelPress = isNintendo ? (characterActions.A.IsPressed && !cancel) || Input.GetKeyDown(KeyCode.Escape) : 
			(characterActions.B.IsPressed && !cancel) || Input.GetKeyDown(KeyCode.Escape);
		cancel = isNintendo ? characterActions.A.IsPressed || Input.GetKey(KeyCode.Escape) : 
			characterActions.B.IsPressed || Input.GetKey(KeyCode.Escape);
	}

	void LoadBindings() {
        // With no saved key, the defaults from SetDefaults stay in place.
        if (PlayerPrefs.HasKey("Bindings")) {
			string json = PlayerPrefs.GetString("Bindings");
			characterActions.Load(json);
		}
    }
}
