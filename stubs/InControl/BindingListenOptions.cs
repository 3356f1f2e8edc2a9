// Small working replacement of the InControl input library, on the engine stand-in's keyboard.
using System;

namespace InControl {
	/// <summary>
	/// How an action set takes a new binding while one of its actions listens.
	/// </summary>
	public class BindingListenOptions {
		/// <summary>Accepted for the game's sake; no effect, as no gamepad is attached.</summary>
		public bool IncludeUnknownControllers { get; set; }

		/// <summary>Most bindings an action keeps; the oldest goes first. 0 means no limit.</summary>
		public uint MaxAllowedBindings { get; set; }

		/// <summary>Whether a new binding is removed from the set's other actions.</summary>
		public bool UnsetDuplicateBindingsOnSet { get; set; }

		/// <summary>Asked first about a found binding; false drops it.</summary>
		public Func<PlayerAction, BindingSource, bool> OnBindingFound { get; set; }

		/// <summary>Called after a found binding is added and listening stops.</summary>
		public Action<PlayerAction, BindingSource> OnBindingAdded { get; set; }
	}
}
