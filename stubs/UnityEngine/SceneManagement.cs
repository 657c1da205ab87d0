// Stand-in for UnityEngine.SceneManagement and UnityEngine.AI: the scene build list, loading by
// index or name (single or additive) and a NavMeshAgent that records where it is sent. Scenes hold
// no data here: the host builds their content. Not Unity's code.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex { get; internal set; }
		internal int handle;
	}

	public static class SceneManager
	{
		internal static string[] buildList = new string[0];
		internal static readonly List<Scene> loaded = new List<Scene>();
		internal static readonly List<(Scene scene, AsyncOperation op, LoadSceneMode mode)> pending = new List<(Scene, AsyncOperation, LoadSceneMode)>();
		static int handles;

		public static int sceneCount => loaded.Count;
		public static Scene GetActiveScene() => loaded.Count > 0 ? loaded[0] : new Scene { name = "", buildIndex = -1 };
		public static Scene GetSceneAt(int index) => loaded[index];

		public static void LoadScene(int index) => LoadSceneAsync(index, LoadSceneMode.Single);
		public static void LoadScene(string name) => LoadScene(System.Array.IndexOf(buildList, name));
		public static AsyncOperation LoadSceneAsync(int index, LoadSceneMode mode = LoadSceneMode.Single)
		{
			var op = new AsyncOperation();
			if (index < 0 || index >= buildList.Length) { Debug.LogError("Scene " + index + " is not in the build list"); return op; }
			var scene = new Scene { name = buildList[index], buildIndex = index, handle = ++handles };
			if (mode == LoadSceneMode.Additive) loaded.Add(scene);
			pending.Add((scene, op, mode));
			return op;
		}
		/// <summary>
		/// The scene's root objects are destroyed and the operation is already done when this
		/// returns. In Unity the unload completes over later frames.
		/// </summary>
		public static AsyncOperation UnloadSceneAsync(string name)
		{
			var op = new AsyncOperation { isDone = true };
			int i = loaded.FindIndex(s => s.name == name);
			if (i < 0) return op;
			int h = loaded[i].handle;
			loaded.RemoveAt(i);
			foreach (var g in World.objects.Where(g => g.scene == h && !g.keepOnLoad && g.transform.parent == null).ToArray()) World.DestroyNow(g);
			World.activeScene = GetActiveScene().handle;
			return op;
		}

		/// <summary>Finishes the loads asked for this frame (Unity completes them at the frame's end).</summary>
		internal static void Finish()
		{
			var list = pending.ToArray();
			pending.Clear();
			foreach (var (scene, op, mode) in list)
			{
				if (mode == LoadSceneMode.Single)
				{
					foreach (var g in World.objects.Where(g => !g.keepOnLoad && g.transform.parent == null).ToArray()) World.DestroyNow(g);
					loaded.Clear();
					loaded.Add(scene);
					World.activeScene = scene.handle;
					Time.timeSinceLevelLoad = 0;
				}
				op.isDone = true;
				int before = World.activeScene;
				World.activeScene = scene.handle;
				UnityHost.SceneLoaded?.Invoke(scene.buildIndex);
				World.activeScene = mode == LoadSceneMode.Single ? scene.handle : before;
			}
		}
	}
}

namespace UnityEngine.AI
{
	public class NavMeshAgent : Behaviour
	{
		public Vector3 destination { get; set; }
		/// <summary>
		/// Only records the target and returns true, so the agent never moves. Unity's agent plans
		/// a path and walks it.
		/// </summary>
		public bool SetDestination(Vector3 target) { destination = target; return true; }
	}
}
