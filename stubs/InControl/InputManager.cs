// Small working replacement of the InControl input library, on the engine stand-in's keyboard.
namespace InControl {
	/// <summary>
	/// Gives the device the game reads.
	/// </summary>
	public static class InputManager {
		static readonly InputDevice activeDevice = new InputDevice();

		/// <summary>The device in use; always the same one here.</summary>
		public static InputDevice ActiveDevice {
			get { return activeDevice; }
		}
	}
}
