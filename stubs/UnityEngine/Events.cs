// Plain stand-in for the Unity engine: UnityEvent, a list of calls made when it is invoked.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	[System.Serializable]
	public abstract class UnityEventBase
	{
		internal abstract UnityEventBase Copy();
	}

	/// <summary>The calls the inspector or the code adds, made in order on Invoke.</summary>
	[System.Serializable]
	public class UnityEvent : UnityEventBase
	{
		List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction call) { calls.Add(call); }
		public void RemoveListener(UnityAction call) { calls.Remove(call); }
		public void RemoveAllListeners() { calls.Clear(); }
		public void Invoke()
		{
			foreach (UnityAction call in calls.ToArray())
				call();
		}
		internal override UnityEventBase Copy() { return new UnityEvent { calls = new List<UnityAction>(calls) }; }
	}

	[System.Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { calls.Add(call); }
		public void RemoveListener(UnityAction<T0> call) { calls.Remove(call); }
		public void Invoke(T0 arg0)
		{
			foreach (UnityAction<T0> call in calls.ToArray())
				call(arg0);
		}
		internal override UnityEventBase Copy() { return new UnityEvent<T0> { calls = new List<UnityAction<T0>>(calls) }; }
	}
}
