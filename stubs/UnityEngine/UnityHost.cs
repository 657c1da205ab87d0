// The host's hand: not a Unity API. It plays the part of Unity's player loop and devices for the
// example and the tests: steps frames, holds keys and axes, sets display modes and the scene build
// list, and resets the world.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class UnityHost
	{
		/// <summary>Called with the build index after a scene loads, so the host can build its content.</summary>
		public static Action<int> SceneLoaded;
		public static bool QuitRequested { get; internal set; }
		/// <summary>What GUI.Label drew in the last frame.</summary>
		public static IReadOnlyList<(Rect rect, string text)> Labels => GUI.drawn;
		public static IReadOnlyList<GameObject> Objects => World.objects;

		public static void Press(params KeyCode[] keys) { foreach (var k in keys) Input.held.Add(k); }
		public static void Release(params KeyCode[] keys) { foreach (var k in keys) Input.held.Remove(k); }
		public static void ReleaseAll() { Input.held.Clear(); Input.axes.Clear(); }
		/// <summary>Sets a raw device axis: "Mouse X", "Mouse Y", "Mouse ScrollWheel" or "joystick 1 axis N".</summary>
		public static void SetAxis(string name, float value) { Input.axes[name] = value; }
		public static void SetDisplayModes(params (int width, int height)[] modes) { Screen.modes = modes.Select(m => new Resolution { width = m.width, height = m.height, refreshRate = 60 }).ToArray(); }
		public static void SetScenes(params string[] names) { SceneManager.buildList = names; }
		/// <summary>Loads a scene at once, as the player does at start.</summary>
		public static void LoadScene(int index) { SceneManager.LoadScene(index); SceneManager.Finish(); }

		/// <summary>One frame: Start, FixedUpdate, Update, coroutines, LateUpdate, OnAnimatorIK, OnGUI, then destroys and loads.</summary>
		public static void Step(float deltaTime = 1 / 60f)
		{
			Time.deltaTime = deltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.timeSinceLevelLoad += Time.deltaTime;
			Time.realTime += deltaTime;
			Time.frameCount++;
			foreach (var b in Live()) if (!b.started) { b.started = true; Messages.Call(b, "Start"); }
			Send("FixedUpdate");
			Send("Update");
			foreach (var co in World.coroutines.ToArray()) if (co.owner && co.owner.isActiveAndEnabled) Messages.Advance(co);
			Send("LateUpdate");
			foreach (var b in Live().Where(b => b.GetComponent<Animator>() is Animator a && a.enabled)) Messages.Call(b, "OnAnimatorIK", 0);
			GUI.drawn.Clear();
			Send("OnGUI");
			World.EndFrame();
			SceneManager.Finish();
			Input.before.Clear();
			Input.before.UnionWith(Input.held);
		}
		public static void Frames(int count, float deltaTime = 1 / 60f) { for (int i = 0; i < count; i++) Step(deltaTime); }
		/// <summary>Steps frames until the given seconds of game time have passed.</summary>
		public static void Run(float seconds, float deltaTime = 1 / 60f) { for (float t = 0; t < seconds - 1e-4f; t += deltaTime) Step(deltaTime); }

		static IEnumerable<MonoBehaviour> Live() =>
			World.objects.ToArray().Where(g => g.activeInHierarchy).SelectMany(g => g.components.ToArray()).OfType<MonoBehaviour>().Where(b => b.enabled);
		static void Send(string message) { foreach (var b in Live()) if (b && b.enabled && b.gameObject.activeInHierarchy) Messages.Call(b, message); }

		/// <summary>Empties the world and the engine's state, as a fresh start of the player;
		/// PlayerPrefs are read again from their file.</summary>
		public static void Reset()
		{
			foreach (var g in World.objects.ToArray()) World.DestroyNow(g);
			World.destroyQueue.Clear(); World.coroutines.Clear();
			SceneManager.loaded.Clear(); SceneManager.pending.Clear();
			Resources.cache.Clear(); GUI.drawn.Clear();
			Input.held.Clear(); Input.before.Clear(); Input.axes.Clear();
			Time.time = Time.timeSinceLevelLoad = Time.realTime = 0; Time.timeScale = 1; Time.frameCount = 0;
			QuitRequested = false; SceneLoaded = null; AudioListener.volume = 1;
			Screen.lockCursor = false; Cursor.visible = true;
			Screen.width = 1280; Screen.height = 720; QualitySettings.level = 3;
			EventSystems.EventSystem.current = null;
			PlayerPrefs.Reload();
		}
		/// <summary>Deletes what the game saved (PlayerPrefs and other files in persistentDataPath).</summary>
		public static void ClearSavedData()
		{
			if (Directory.Exists(Application.persistentDataPath)) Directory.Delete(Application.persistentDataPath, true);
			PlayerPrefs.Reload();
		}
	}
}
