// Small working replacement of the InControl input library, on the engine stand-in's keyboard.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using UnityEngine;

namespace InControl {
	/// <summary>
	/// A group of actions with shared listen options, saved and loaded together.
	/// </summary>
	public abstract class PlayerActionSet {
		static readonly List<PlayerActionSet> waitingForRelease = new List<PlayerActionSet>();

		readonly List<PlayerAction> actions = new List<PlayerAction>();
		readonly ReadOnlyCollection<PlayerAction> actionsView;
		readonly BindingListenOptions listenOptions = new BindingListenOptions();
		// The key that ended a listen; the set stays silent until it is released.
		Key releaseKey;

		protected PlayerActionSet() {
			actionsView = actions.AsReadOnly();
		}

		/// <summary>The actions, in the order they were created.</summary>
		public IReadOnlyList<PlayerAction> Actions {
			get { return actionsView; }
		}

		/// <summary>How the set's actions take new bindings.</summary>
		public BindingListenOptions ListenOptions {
			get { return listenOptions; }
		}

		/// <summary>Makes a new action with no bindings.</summary>
		protected PlayerAction CreatePlayerAction(string name) {
			PlayerAction action = new PlayerAction(name, this);
			actions.Add(action);
			return action;
		}

		/// <summary>Combines four actions into two axes: X = positiveX - negativeX, Y = positiveY - negativeY.</summary>
		protected PlayerTwoAxisAction CreateTwoAxisPlayerAction(PlayerAction negativeX, PlayerAction positiveX, PlayerAction negativeY, PlayerAction positiveY) {
			return new PlayerTwoAxisAction(negativeX, positiveX, negativeY, positiveY);
		}

		/// <summary>Puts every action back to its default bindings.</summary>
		public void Reset() {
			foreach (PlayerAction action in actions) {
				action.ResetBindings();
			}
		}

		/// <summary>
		/// The current bindings of every action, as one line:
		/// "Left: Pad DPadLeft, Key A | Right: Key D" (an action without bindings is "Name:").
		/// </summary>
		public string Save() {
			StringBuilder text = new StringBuilder();
			foreach (PlayerAction action in actions) {
				if (text.Length > 0) {
					text.Append(" | ");
				}
				text.Append(action.Name).Append(':');
				for (int i = 0; i < action.Bindings.Count; i++) {
					text.Append(i == 0 ? " " : ", ").Append(action.Bindings[i].SaveText);
				}
			}
			return text.ToString();
		}

		/// <summary>
		/// Puts back bindings written by Save. Unknown action names are ignored; text that is not in
		/// Save's form changes nothing.
		/// </summary>
		public void Load(string data) {
			if (data == null) {
				return;
			}
			List<string> names = new List<string>();
			List<List<BindingSource>> lists = new List<List<BindingSource>>();
			foreach (string part in data.Split('|')) {
				int colon = part.LastIndexOf(':');
				if (colon <= 0) {
					return;
				}
				List<BindingSource> sources = new List<BindingSource>();
				string rest = part.Substring(colon + 1);
				if (rest.Trim().Length > 0) {
					foreach (string token in rest.Split(',')) {
						BindingSource source = BindingSource.FromSaveText(token);
						if (source == null) {
							return;
						}
						if (!sources.Contains(source)) {
							sources.Add(source);
						}
					}
				}
				names.Add(part.Substring(0, colon).Trim());
				lists.Add(sources);
			}
			for (int i = 0; i < names.Count; i++) {
				foreach (PlayerAction action in actions) {
					if (action.Name.Trim() == names[i]) {
						action.SetBindings(lists[i]);
					}
				}
			}
		}

		/// <summary>True while an action listens, or while the key that ended a listen is still held.</summary>
		internal bool IsSilent {
			get {
				foreach (PlayerAction action in actions) {
					if (action.IsListening) {
						return true;
					}
				}
				return waitingForRelease.Contains(this) && Input.GetKey(KeyInfo.ToKeyCode(releaseKey));
			}
		}

		/// <summary>Ends the silence of sets whose listen-ending key is released, then listens; run once a frame.</summary>
		internal static void PollInput() {
			waitingForRelease.RemoveAll(set => !Input.GetKey(KeyInfo.ToKeyCode(set.releaseKey)));
			PlayerAction.PollListening();
		}

		internal void StopListening() {
			foreach (PlayerAction action in actions) {
				action.StopListeningForBinding();
			}
		}

		internal void WaitForRelease(Key key) {
			releaseKey = key;
			if (!waitingForRelease.Contains(this)) {
				waitingForRelease.Add(this);
			}
		}

		internal void RemoveFromOthers(PlayerAction keep, BindingSource source) {
			foreach (PlayerAction action in actions) {
				if (action != keep) {
					action.RemoveBinding(source);
				}
			}
		}
	}
}
