// Small working replacement of the InControl input library, on the engine stand-in's keyboard.
namespace InControl {
	/// <summary>
	/// A gamepad control that can be bound to an action.
	/// </summary>
	public enum InputControlType {
		DPadLeft, DPadRight, DPadUp, DPadDown,
		LeftStickLeft, LeftStickRight, LeftStickUp, LeftStickDown,
		Action1, Action2, Action3, Action4,
		LeftBumper, RightBumper, LeftTrigger, RightTrigger,
		Command
	}
}
