// Small working replacement of the InControl input library, on the engine stand-in's keyboard.
namespace InControl {
	/// <summary>
	/// A gamepad control as a binding; reads the active device, which here never has it pressed.
	/// </summary>
	public class DeviceBindingSource : BindingSource {
		readonly InputControlType control;

		/// <summary>A binding to the given gamepad control.</summary>
		public DeviceBindingSource(InputControlType control) {
			this.control = control;
		}

		/// <summary>The control's name, e.g. "Action1".</summary>
		public override string Name {
			get { return control.ToString(); }
		}

		/// <summary>True while the active device holds the control.</summary>
		public override bool IsPressed {
			get { return InputManager.ActiveDevice.GetControl(control); }
		}

		internal override string Kind {
			get { return "Pad"; }
		}

		internal override int Control {
			get { return (int)control; }
		}

		internal override string ControlName {
			get { return control.ToString(); }
		}
	}
}
