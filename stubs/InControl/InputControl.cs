// Small working replacement of the InControl input library, on the engine stand-in's keyboard.
using System;

namespace InControl {
	/// <summary>
	/// One button of a device, read as a bool.
	/// </summary>
	public class InputControl {
		readonly Func<bool> read;

		internal InputControl(Func<bool> read) {
			this.read = read;
		}

		/// <summary>True while the control is held.</summary>
		public static implicit operator bool(InputControl control) {
			return !ReferenceEquals(control, null) && control.read();
		}
	}
}
