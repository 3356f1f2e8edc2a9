// Plain stand-in for the Unity engine: scenes. A scene is whatever the host registers under a name and a
// build index: a method that creates its objects.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>A scene load under way; its progress stops at 0.9 while activation is held back.</summary>
	public class AsyncOperation : YieldInstruction
	{
		internal SceneManagement.Scene scene;
		public bool allowSceneActivation = true;
		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex { get; internal set; }
	}

	public enum LoadSceneMode { Single, Additive }

	/// <summary>Loading a scene destroys every object that is not kept, then builds the new one.</summary>
	public static class SceneManager
	{
		static List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		static Scene active;
		static List<AsyncOperation> loads = new List<AsyncOperation>();

		/// <summary>Host: registers a scene; its build index is its place in the order of registration.</summary>
		public static void AddScene(string name, Action build)
		{
			scenes.Add(new KeyValuePair<string, Action>(name, build));
		}

		public static Scene GetActiveScene() { return active; }

		static Scene Named(string name)
		{
			int i = scenes.FindIndex(s => s.Key == name);
			if (i < 0)
				throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
			return new Scene { name = name, buildIndex = i };
		}
		static Scene Numbered(int index)
		{
			if (index < 0 || index >= scenes.Count)
				throw new ArgumentException("Cannot load scene: Invalid scene index " + index);
			return new Scene { name = scenes[index].Key, buildIndex = index };
		}

		public static void LoadScene(string sceneName) { Queue(Named(sceneName)); }
		public static void LoadScene(int sceneBuildIndex) { Queue(Numbered(sceneBuildIndex)); }
		public static AsyncOperation LoadSceneAsync(string sceneName) { return Queue(Named(sceneName)); }

		static AsyncOperation Queue(Scene scene)
		{
			AsyncOperation op = new AsyncOperation { scene = scene };
			loads.Add(op);
			return op;
		}

		/// <summary>Host: loads a scene at once, as the player does with the first scene.</summary>
		public static void LoadNow(string sceneName) { Load(Named(sceneName)); }

		static void Load(Scene scene)
		{
			Engine.UnloadScene();
			active = scene;
			Time.levelLoadTime = Time.time;
			Engine.Build(scenes[scene.buildIndex].Value);
		}

		public static void MoveGameObjectToScene(GameObject go, Scene scene) { go.transform.root.gameObject.persistent = false; }

		/// <summary>A load takes a frame to reach 0.9, then happens at the end of a frame once allowed.</summary>
		internal static void EndOfFrame()
		{
			foreach (AsyncOperation op in loads.ToArray()) {
				if (op.progress < 0.9f) {
					op.progress = 0.9f;
				} else if (op.allowSceneActivation) {
					loads.Remove(op);
					Load(op.scene);
					op.progress = 1;
					op.isDone = true;
				}
			}
		}

		internal static void Reset()
		{
			scenes.Clear();
			loads.Clear();
			active = new Scene();
		}
	}
}
