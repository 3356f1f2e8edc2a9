// Small working replacement of the InControl input library, on the engine stand-in's keyboard.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

namespace InControl {
	/// <summary>
	/// A named action of a set, pressed while any of its bindings is held.
	/// </summary>
	public class PlayerAction {
		static readonly List<PlayerAction> listening = new List<PlayerAction>();

		readonly string name;
		readonly PlayerActionSet owner;
		readonly List<BindingSource> defaults = new List<BindingSource>();
		readonly List<BindingSource> bindings = new List<BindingSource>();
		readonly ReadOnlyCollection<BindingSource> bindingsView;
		// Keys held when listening started, or already offered; skipped until released.
		readonly HashSet<Key> skipped = new HashSet<Key>();
		bool isListening;

		internal PlayerAction(string name, PlayerActionSet owner) {
			this.name = name;
			this.owner = owner;
			bindingsView = bindings.AsReadOnly();
		}

		/// <summary>The action's name, as given to its set.</summary>
		public string Name {
			get { return name; }
		}

		/// <summary>The current bindings, oldest first.</summary>
		public IReadOnlyList<BindingSource> Bindings {
			get { return bindingsView; }
		}

		/// <summary>True while any binding is held; false while its set is listening for a binding.</summary>
		public bool IsPressed {
			get {
				if (owner.IsSilent) {
					return false;
				}
				for (int i = 0; i < bindings.Count; i++) {
					if (bindings[i].IsPressed) {
						return true;
					}
				}
				return false;
			}
		}

		/// <summary>Adds a gamepad control to the defaults and to the current bindings.</summary>
		public void AddDefaultBinding(InputControlType control) {
			AddDefault(new DeviceBindingSource(control));
		}

		/// <summary>Adds a key to the defaults and to the current bindings.</summary>
		public void AddDefaultBinding(Key key) {
			AddDefault(new KeyBindingSource(key));
		}

		/// <summary>Takes the next key pressed down as a new binding; any other listening action of the set stops.</summary>
		public void ListenForBinding() {
			owner.StopListening();
			skipped.Clear();
			foreach (Key key in KeyInfo.All) {
				if (Input.GetKey(KeyInfo.ToKeyCode(key))) {
					skipped.Add(key);
				}
			}
			isListening = true;
			listening.Add(this);
		}

		/// <summary>Stops listening without adding a binding.</summary>
		public void StopListeningForBinding() {
			if (!isListening) {
				return;
			}
			isListening = false;
			listening.Remove(this);
		}

		internal bool IsListening {
			get { return isListening; }
		}

		internal void ResetBindings() {
			bindings.Clear();
			bindings.AddRange(defaults);
		}

		internal void SetBindings(List<BindingSource> sources) {
			bindings.Clear();
			bindings.AddRange(sources);
		}

		internal void RemoveBinding(BindingSource source) {
			bindings.Remove(source);
		}

		/// <summary>Looks for a new binding for every listening action; run once a frame.</summary>
		internal static void PollListening() {
			if (listening.Count == 0) {
				return;
			}
			foreach (PlayerAction action in listening.ToArray()) {
				if (action.isListening) {
					action.Poll();
				}
			}
		}

		void AddDefault(BindingSource source) {
			if (!defaults.Contains(source)) {
				defaults.Add(source);
			}
			if (!bindings.Contains(source)) {
				bindings.Add(source);
			}
		}

		void Poll() {
			skipped.RemoveWhere(key => !Input.GetKey(KeyInfo.ToKeyCode(key)));
			foreach (Key key in KeyInfo.All) {
				if (skipped.Contains(key) || !Input.GetKeyDown(KeyInfo.ToKeyCode(key))) {
					continue;
				}
				skipped.Add(key);
				owner.WaitForRelease(key);
				Offer(new KeyBindingSource(key));
				return;
			}
		}

		// Found binding: asked, then deduplicated, trimmed to the limit, added; listening then stops.
		void Offer(BindingSource source) {
			BindingListenOptions options = owner.ListenOptions;
			if (options.OnBindingFound != null && !options.OnBindingFound(this, source)) {
				return;
			}
			if (bindings.Contains(source)) {
				// Already bound here: listening ends as if it had been added.
				StopListeningForBinding();
				options.OnBindingAdded?.Invoke(this, source);
				return;
			}
			if (options.UnsetDuplicateBindingsOnSet) {
				owner.RemoveFromOthers(this, source);
			}
			if (options.MaxAllowedBindings > 0) {
				while (bindings.Count > 0 && bindings.Count >= options.MaxAllowedBindings) {
					bindings.RemoveAt(0);
				}
			}
			bindings.Add(source);
			StopListeningForBinding();
			if (options.OnBindingAdded != null) {
				options.OnBindingAdded(this, source);
			}
		}
	}
}
