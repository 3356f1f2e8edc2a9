// Small working replacement of the InControl input library, on the engine stand-in's keyboard.
using System;

namespace InControl {
	/// <summary>
	/// One input bound to an action: a key or a gamepad control. Two sources are equal when they are
	/// the same kind and name the same key or control.
	/// </summary>
	public abstract class BindingSource {
		/// <summary>Readable name shown in the controls menu.</summary>
		public abstract string Name { get; }

		/// <summary>True while the input is held.</summary>
		public abstract bool IsPressed { get; }

		/// <summary>The kind word used in saved bindings ("Key" or "Pad").</summary>
		internal abstract string Kind { get; }

		/// <summary>The key or control, as a number, for equality.</summary>
		internal abstract int Control { get; }

		/// <summary>The key or control's name, as saved.</summary>
		internal abstract string ControlName { get; }

		/// <summary>Same kind and same key or control.</summary>
		public override bool Equals(object obj) {
			BindingSource other = obj as BindingSource;
			return !ReferenceEquals(other, null) && other.Kind == Kind && other.Control == Control;
		}

		/// <summary>Hash of kind and key or control.</summary>
		public override int GetHashCode() {
			return Kind.GetHashCode() * 397 ^ Control;
		}

		/// <summary>Equal by value; null equals only null.</summary>
		public static bool operator ==(BindingSource a, BindingSource b) {
			if (ReferenceEquals(a, b)) {
				return true;
			}
			if (ReferenceEquals(a, null) || ReferenceEquals(b, null)) {
				return false;
			}
			return a.Equals(b);
		}

		/// <summary>Not equal by value.</summary>
		public static bool operator !=(BindingSource a, BindingSource b) {
			return !(a == b);
		}

		/// <summary>The source as saved: "Key Z" or "Pad Action1".</summary>
		internal string SaveText {
			get { return Kind + " " + ControlName; }
		}

		/// <summary>Reads one saved source back; null when the text is not one.</summary>
		internal static BindingSource FromSaveText(string text) {
			string[] parts = text.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length != 2 || !char.IsLetter(parts[1][0])) {
				return null;
			}
			if (parts[0] == "Key" && Enum.TryParse(parts[1], false, out Key key) && Enum.IsDefined(key)) {
				return new KeyBindingSource(key);
			}
			if (parts[0] == "Pad" && Enum.TryParse(parts[1], false, out InputControlType control) && Enum.IsDefined(control)) {
				return new DeviceBindingSource(control);
			}
			return null;
		}
	}
}
