// Small working replacement of the InControl input library, on the engine stand-in's keyboard.
using UnityEngine;

namespace InControl {
	/// <summary>
	/// The input the game polls: the keyboard, and a gamepad that is never attached here.
	/// </summary>
	public class InputDevice {
		static readonly InputControl released = new InputControl(() => false);
		readonly InputControl anyButton = new InputControl(() => Input.anyKey);

		internal InputDevice() {
		}

		/// <summary>True while any key is held.</summary>
		public InputControl AnyButton {
			get { return anyButton; }
		}

		/// <summary>A gamepad control; never pressed, as no gamepad is attached.</summary>
		internal InputControl GetControl(InputControlType control) {
			return released;
		}
	}
}
