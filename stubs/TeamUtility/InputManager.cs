// Replacement for the TeamUtility.IO input manager, written from the game's calls: named axes read
// from the input device through the active configuration, rebinding scans and saving the user's
// bindings. The configurations "Keyboard" and "Controller" ship in the game's Resources folder
// (InputManager.json); a saved copy in persistentDataPath takes their place.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;

namespace TeamUtility.IO
{
	public enum PlayerID { One, Two, Three, Four }
	public enum InputType { Button, DigitalAxis, MouseAxis, AnalogAxis }

	public delegate bool KeyScanHandler(KeyCode key, object[] userData);
	public delegate bool AxisScanHandler(int axis, object[] userData);

	public class AxisConfiguration
	{
		public string name { get; set; }
		[JsonConverter(typeof(JsonStringEnumConverter))] public InputType type { get; set; }
		[JsonConverter(typeof(JsonStringEnumConverter))] public KeyCode positive { get; set; }
		[JsonConverter(typeof(JsonStringEnumConverter))] public KeyCode negative { get; set; }
		[JsonConverter(typeof(JsonStringEnumConverter))] public KeyCode altPositive { get; set; }
		[JsonConverter(typeof(JsonStringEnumConverter))] public KeyCode altNegative { get; set; }
		public int axis { get; set; }
		public int joystick { get; set; }
		public bool invert { get; set; }

		public void SetAnalogAxis(int joystick, int axis) { type = InputType.AnalogAxis; this.joystick = joystick; this.axis = axis; }

		internal bool Held(Func<KeyCode, bool> key) => key(positive) || key(altPositive);
		internal float Value()
		{
			float v;
			switch (type)
			{
				case InputType.AnalogAxis: v = UnityEngine.Input.GetAxisRaw("joystick " + (joystick + 1) + " axis " + axis); break;
				case InputType.MouseAxis: v = UnityEngine.Input.GetAxisRaw(InputManager.MouseAxes[axis]); break;
				case InputType.DigitalAxis: v = (Held(UnityEngine.Input.GetKey) ? 1 : 0) - (UnityEngine.Input.GetKey(negative) || UnityEngine.Input.GetKey(altNegative) ? 1 : 0); break;
				default: v = Held(UnityEngine.Input.GetKey) ? 1 : 0; break;
			}
			return invert ? -v : v;
		}
	}

	public class InputConfiguration
	{
		public string name { get; set; }
		public List<AxisConfiguration> axes { get; set; } = new List<AxisConfiguration>();
	}

	class InputData
	{
		public string defaultConfiguration { get; set; }
		public List<InputConfiguration> configurations { get; set; }
	}

	public class InputManager : MonoBehaviour
	{
		internal static readonly string[] MouseAxes = { "Mouse X", "Mouse Y", "Mouse ScrollWheel" };
		static InputManager _instance;
		InputData data;
		readonly InputConfiguration[] active = new InputConfiguration[4];
		Scan scan;

		class Scan { public KeyScanHandler key; public AxisScanHandler axis; public Func<int> poll; public float until; public int frame; public string cancel; public object[] userData; }

		static string SavedFile => Path.Combine(Application.persistentDataPath, "input_config.json");

		static InputManager Instance
		{
			get
			{
				if (!_instance)
				{
					var go = new GameObject("InputManager");
					DontDestroyOnLoad(go);
					_instance = go.AddComponent<InputManager>();
				}
				return _instance;
			}
		}

		void Awake()
		{
			string file = File.Exists(SavedFile) ? SavedFile : Path.Combine(Resources.Folder, "InputManager.json");
			data = JsonSerializer.Deserialize<InputData>(File.ReadAllText(file));
			for (int i = 0; i < active.Length; i++) active[i] = Find(data.defaultConfiguration);
		}

		InputConfiguration Find(string name) => data.configurations.FirstOrDefault(c => c.name == name);
		static AxisConfiguration Axis(string name, PlayerID player) => GetAxisConfiguration(player, name);

		public static bool GetButton(string name) => GetButton(name, PlayerID.One);
		public static bool GetButton(string name, PlayerID player) => Axis(name, player)?.Held(UnityEngine.Input.GetKey) ?? false;
		public static bool GetButtonDown(string name) => GetButtonDown(name, PlayerID.One);
		public static bool GetButtonDown(string name, PlayerID player) => Axis(name, player)?.Held(UnityEngine.Input.GetKeyDown) ?? false;
		public static bool GetButtonUp(string name, PlayerID player) => Axis(name, player)?.Held(UnityEngine.Input.GetKeyUp) ?? false;
		public static float GetAxis(string name) => GetAxis(name, PlayerID.One);
		public static float GetAxis(string name, PlayerID player) => Axis(name, player)?.Value() ?? 0;
		public static bool GetKeyDown(KeyCode key) => UnityEngine.Input.GetKeyDown(key);

		public static AxisConfiguration GetAxisConfiguration(PlayerID player, string axisName) =>
			Instance.active[(int)player]?.axes.FirstOrDefault(a => a.name == axisName);
		public static void SetInputConfiguration(string name, PlayerID player)
		{
			var c = Instance.Find(name);
			if (c != null) Instance.active[(int)player] = c;
		}
		/// <summary>Writes every configuration, the user's bindings included, for the next start.</summary>
		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(SavedFile, JsonSerializer.Serialize(Instance.data));
		}

		public static void StartKeyboardButtonScan(KeyScanHandler handler, float timeout, string cancelScanButton = null, params object[] userData) =>
			Begin(new Scan { key = handler, poll = () => PollKeys(k => k != KeyCode.None && k < KeyCode.Mouse0) }, timeout, cancelScanButton, userData);
		public static void StartJoystickButtonScan(KeyScanHandler handler, int joystick, float timeout, string cancelScanButton = null, params object[] userData) =>
			Begin(new Scan { key = handler, poll = () => PollKeys(k => k >= KeyCode.Joystick1Button0 + 20 * joystick && k < KeyCode.Joystick1Button0 + 20 * (joystick + 1)) }, timeout, cancelScanButton, userData);
		public static void StartMouseAxisScan(AxisScanHandler handler, float timeout, string cancelScanButton = null, params object[] userData) =>
			Begin(new Scan { axis = handler, poll = () => Array.FindIndex(MouseAxes, a => Math.Abs(UnityEngine.Input.GetAxisRaw(a)) >= 0.5f) }, timeout, cancelScanButton, userData);
		public static void StartJoystickAxisScan(AxisScanHandler handler, int joystick, float timeout, string cancelScanButton = null, params object[] userData) =>
			Begin(new Scan { axis = handler, poll = () => Enumerable.Range(0, 10).Select(i => (int?)i).FirstOrDefault(i => Math.Abs(UnityEngine.Input.GetAxisRaw("joystick " + (joystick + 1) + " axis " + i)) >= 0.5f) ?? -1 }, timeout, cancelScanButton, userData);

		static int PollKeys(Func<KeyCode, bool> filter) =>
			(int)(Enum.GetValues(typeof(KeyCode)).Cast<KeyCode>().FirstOrDefault(k => filter(k) && UnityEngine.Input.GetKeyDown(k)));

		static void Begin(Scan s, float timeout, string cancel, object[] userData)
		{
			s.until = Time.realTime + timeout; s.frame = Time.frameCount; s.cancel = cancel; s.userData = userData;
			Instance.scan = s;
		}

		/// <summary>Runs the scan: the input pressed after the frame it began goes to the handler until
		/// it returns true; on timeout or the cancel button the handler gets KeyCode.None or -1.</summary>
		void Update()
		{
			var s = scan;
			if (s == null || Time.frameCount == s.frame) return;
			bool end = Time.realTime >= s.until || (s.cancel != null && GetButtonDown(s.cancel));
			int found = end ? (s.key != null ? 0 : -1) : s.poll();
			if (!end && found == (s.key != null ? 0 : -1)) return;
			bool done = s.key != null ? s.key((KeyCode)found, s.userData) : s.axis(found, s.userData);
			if (done || end) scan = scan == s ? null : scan;
		}
	}
}
