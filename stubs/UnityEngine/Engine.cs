// Stand-in for Unity's engine services the scripts call: Time, Random, Debug, Application, Screen,
// Cursor, QualitySettings, PlayerPrefs, GUI, the input device and KeyCode. Not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeSinceLevelLoad { get; internal set; }
		public static float timeScale = 1;
		public static int frameCount { get; internal set; }
		internal static float realTime;
	}

	public static class Random
	{
		static System.Random rng = new System.Random();
		public static void InitState(int seed) { rng = new System.Random(seed); }
		public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
		public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
		[Obsolete] public static float RandomRange(float min, float max) => Range(min, max);
	}

	public static class Debug
	{
		static readonly bool verbose = Environment.GetEnvironmentVariable("UNITY_STUB_LOG") == "1";
		/// <summary>
		/// Prints only when UNITY_STUB_LOG is "1"; Unity always logs.
		/// </summary>
		public static void Log(object message) { if (verbose) Console.WriteLine(message); }
		public static void LogError(object message) => Console.Error.WriteLine(message);
		/// <summary>
		/// Both DrawRay overloads do nothing here; Unity draws the ray in the Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public bool allowSceneActivation = true;
	}

	public static class Application
	{
		public static string persistentDataPath => Environment.GetEnvironmentVariable("UNITY_STUB_DATA") ?? Path.Combine(Path.GetTempPath(), "unity-stub-data");
		public static int loadedLevel => SceneManagement.SceneManager.GetActiveScene().buildIndex;
		public static string loadedLevelName => SceneManagement.SceneManager.GetActiveScene().name;
		public static void LoadLevel(int index) => SceneManagement.SceneManager.LoadScene(index);
		public static void LoadLevel(string name) => SceneManagement.SceneManager.LoadScene(name);
		public static void Quit() { UnityHost.QuitRequested = true; }
	}

	public struct Resolution
	{
		public int width, height, refreshRate;
		public override string ToString() => $"{width} x {height} @ {refreshRate}Hz";
	}

	public static class Screen
	{
		internal static Resolution[] modes = new Resolution[0];
		public static int width { get; internal set; } = 1280;
		public static int height { get; internal set; } = 720;
		public static Resolution[] resolutions => modes.ToArray();
		/// <summary>
		/// The full-screen flag is ignored here; Unity applies it.
		/// </summary>
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; }
		[Obsolete] public static bool lockCursor;
	}

	public static class Cursor { public static bool visible = true; }

	public static class QualitySettings
	{
		public static string[] names => new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		internal static int level = 3;
		/// <summary>
		/// applyExpensiveChanges is ignored here, unlike Unity, where it decides whether costly
		/// changes such as anti-aliasing are applied.
		/// </summary>
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = Math.Max(0, Math.Min(index, names.Length - 1)); }
		public static int GetQualityLevel() => level;
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> store;
		static string File => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
		static Dictionary<string, JsonElement> Store
		{
			get
			{
				if (store == null)
					store = System.IO.File.Exists(File) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(System.IO.File.ReadAllText(File)) : new Dictionary<string, JsonElement>();
				return store;
			}
		}
		internal static void Reload() { store = null; }
		static void Set(string key, object v) { Store[key] = JsonSerializer.SerializeToElement(v); }
		public static void SetInt(string key, int v) => Set(key, v);
		public static void SetFloat(string key, float v) => Set(key, v);
		public static int GetInt(string key, int def = 0) => Store.TryGetValue(key, out var e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out int i) ? i : def;
		public static float GetFloat(string key, float def = 0) => Store.TryGetValue(key, out var e) && e.ValueKind == JsonValueKind.Number ? e.GetSingle() : def;
		public static bool HasKey(string key) => Store.ContainsKey(key);
		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			System.IO.File.WriteAllText(File, JsonSerializer.Serialize(Store));
		}
	}

	public static class GUI
	{
		internal static readonly List<(Rect rect, string text)> drawn = new List<(Rect, string)>();
		/// <summary>
		/// Only records the label for the host to read; Unity draws it.
		/// </summary>
		public static void Label(Rect position, string text) => drawn.Add((position, text));
	}

	public static class AudioListener { public static float volume = 1; }

	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }

	/// <summary>The input device: what the host holds this frame and held the frame before.</summary>
	public static class Input
	{
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static bool GetKey(KeyCode k) => held.Contains(k);
		public static bool GetKeyDown(KeyCode k) => held.Contains(k) && !before.Contains(k);
		public static bool GetKeyUp(KeyCode k) => !held.Contains(k) && before.Contains(k);
		/// <summary>Mouse axes ("Mouse X", "Mouse Y", "Mouse ScrollWheel") and joystick axes ("joystick 1 axis 0").</summary>
		public static float GetAxisRaw(string name) => axes.TryGetValue(name, out float v) ? v : 0;
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
		JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5, JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9,
		Joystick1Button0 = 350, Joystick1Button1, Joystick1Button2, Joystick1Button3, Joystick1Button4, Joystick1Button5, Joystick1Button6, Joystick1Button7, Joystick1Button8, Joystick1Button9,
	}
}
