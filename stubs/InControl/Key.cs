// Small working replacement of the InControl input library, on the engine stand-in's keyboard.
using System;
using System.Text;
using UnityEngine;

namespace InControl {
	/// <summary>
	/// A keyboard key that can be bound to an action.
	/// </summary>
	public enum Key {
		A, B, C, D, E, F, G, H, I, J, K, L, M,
		N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Key0, Key1, Key2, Key3, Key4, Key5, Key6, Key7, Key8, Key9,
		LeftArrow, RightArrow, UpArrow, DownArrow,
		Space, Tab, Backspace, Return, Escape,
		LeftShift, RightShift, LeftControl, RightControl, LeftAlt, RightAlt
	}

	/// <summary>
	/// What each Key is on the engine's keyboard, and how it is named in the controls menu.
	/// </summary>
	internal static class KeyInfo {
		/// <summary>Every key, in the order a new binding is looked for.</summary>
		internal static readonly Key[] All = Enum.GetValues<Key>();

		/// <summary>The engine key code of the same meaning.</summary>
		internal static KeyCode ToKeyCode(Key key) {
			switch (key) {
				case Key.A: return KeyCode.A;
				case Key.B: return KeyCode.B;
				case Key.C: return KeyCode.C;
				case Key.D: return KeyCode.D;
				case Key.E: return KeyCode.E;
				case Key.F: return KeyCode.F;
				case Key.G: return KeyCode.G;
				case Key.H: return KeyCode.H;
				case Key.I: return KeyCode.I;
				case Key.J: return KeyCode.J;
				case Key.K: return KeyCode.K;
				case Key.L: return KeyCode.L;
				case Key.M: return KeyCode.M;
				case Key.N: return KeyCode.N;
				case Key.O: return KeyCode.O;
				case Key.P: return KeyCode.P;
				case Key.Q: return KeyCode.Q;
				case Key.R: return KeyCode.R;
				case Key.S: return KeyCode.S;
				case Key.T: return KeyCode.T;
				case Key.U: return KeyCode.U;
				case Key.V: return KeyCode.V;
				case Key.W: return KeyCode.W;
				case Key.X: return KeyCode.X;
				case Key.Y: return KeyCode.Y;
				case Key.Z: return KeyCode.Z;
				case Key.Key0: return KeyCode.Alpha0;
				case Key.Key1: return KeyCode.Alpha1;
				case Key.Key2: return KeyCode.Alpha2;
				case Key.Key3: return KeyCode.Alpha3;
				case Key.Key4: return KeyCode.Alpha4;
				case Key.Key5: return KeyCode.Alpha5;
				case Key.Key6: return KeyCode.Alpha6;
				case Key.Key7: return KeyCode.Alpha7;
				case Key.Key8: return KeyCode.Alpha8;
				case Key.Key9: return KeyCode.Alpha9;
				case Key.LeftArrow: return KeyCode.LeftArrow;
				case Key.RightArrow: return KeyCode.RightArrow;
				case Key.UpArrow: return KeyCode.UpArrow;
				case Key.DownArrow: return KeyCode.DownArrow;
				case Key.Space: return KeyCode.Space;
				case Key.Tab: return KeyCode.Tab;
				case Key.Backspace: return KeyCode.Backspace;
				case Key.Return: return KeyCode.Return;
				case Key.Escape: return KeyCode.Escape;
				case Key.LeftShift: return KeyCode.LeftShift;
				case Key.RightShift: return KeyCode.RightShift;
				case Key.LeftControl: return KeyCode.LeftControl;
				case Key.RightControl: return KeyCode.RightControl;
				case Key.LeftAlt: return KeyCode.LeftAlt;
				case Key.RightAlt: return KeyCode.RightAlt;
				default: throw new ArgumentOutOfRangeException(nameof(key));
			}
		}

		/// <summary>The name shown in the controls menu: "Z", "5", "Left Arrow", "Return".</summary>
		internal static string DisplayName(Key key) {
			string name = key.ToString();
			if (name.Length == 4 && name.StartsWith("Key") && char.IsDigit(name[3])) {
				return name.Substring(3);
			}
			StringBuilder text = new StringBuilder();
			for (int i = 0; i < name.Length; i++) {
				if (i > 0 && char.IsUpper(name[i]) && char.IsLower(name[i - 1])) {
					text.Append(' ');
				}
				text.Append(name[i]);
			}
			return text.ToString();
		}
	}
}
