// Small working replacement of the InControl input library, on the engine stand-in's keyboard.
using UnityEngine;

namespace InControl {
	/// <summary>
	/// The scene object that runs listening for new bindings once a frame.
	/// </summary>
	public class InControlManager : MonoBehaviour {
		void Update() {
			PlayerActionSet.PollInput();
		}
	}
}
