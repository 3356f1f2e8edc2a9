// Small working replacement of the InControl input library, on the engine stand-in's keyboard.
namespace InControl {
	/// <summary>
	/// Four actions read as two axes, each -1, 0 or 1.
	/// </summary>
	public class PlayerTwoAxisAction {
		readonly PlayerAction negativeX;
		readonly PlayerAction positiveX;
		readonly PlayerAction negativeY;
		readonly PlayerAction positiveY;

		internal PlayerTwoAxisAction(PlayerAction negativeX, PlayerAction positiveX, PlayerAction negativeY, PlayerAction positiveY) {
			this.negativeX = negativeX;
			this.positiveX = positiveX;
			this.negativeY = negativeY;
			this.positiveY = positiveY;
		}

		/// <summary>Positive X pressed minus negative X pressed.</summary>
		public float X {
			get { return Axis(negativeX, positiveX); }
		}

		/// <summary>Positive Y pressed minus negative Y pressed.</summary>
		public float Y {
			get { return Axis(negativeY, positiveY); }
		}

		static float Axis(PlayerAction negative, PlayerAction positive) {
			return (positive.IsPressed ? 1f : 0f) - (negative.IsPressed ? 1f : 0f);
		}
	}
}
