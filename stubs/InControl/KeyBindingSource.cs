// Small working replacement of the InControl input library, on the engine stand-in's keyboard.
using UnityEngine;

namespace InControl {
	/// <summary>
	/// A keyboard key as a binding; pressed while the engine's keyboard holds it.
	/// </summary>
	public class KeyBindingSource : BindingSource {
		readonly Key key;

		/// <summary>A binding to the given key.</summary>
		public KeyBindingSource(Key key) {
			this.key = key;
		}

		/// <summary>The key's readable name, e.g. "Left Arrow".</summary>
		public override string Name {
			get { return KeyInfo.DisplayName(key); }
		}

		/// <summary>True while the key is held.</summary>
		public override bool IsPressed {
			get { return Input.GetKey(KeyInfo.ToKeyCode(key)); }
		}

		internal override string Kind {
			get { return "Key"; }
		}

		internal override int Control {
			get { return (int)key; }
		}

		internal override string ControlName {
			get { return key.ToString(); }
		}
	}
}
