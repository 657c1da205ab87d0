using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh world for each test: the host reset, saved data cleared and the game's static
/// state back to its first values; helpers build what a scene would hold.</summary>
public abstract class World
{
	static Dictionary<FieldInfo, object> firstStatics;

	protected World()
	{
		UnityHost.Reset();
		UnityHost.ClearSavedData();
		var fields = typeof(PC).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition)
			.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)).Where(f => !f.IsLiteral && !f.IsInitOnly);
		firstStatics ??= fields.ToDictionary(f => f, f => Copy(f.GetValue(null)));
		foreach (var pair in firstStatics) pair.Key.SetValue(null, Copy(pair.Value));
		UnityEngine.Random.InitState(1);
		UnityHost.SetScenes(Scenes);
	}

	static readonly string[] Scenes = { "menu", "scene2h", "scene3", "scene5a", "scene9a_remastered", "scene10", "scene3c" };

	static object Copy(object v) => v switch
	{
		Array a => a.Clone(),
		IList l when v.GetType().IsGenericType => Activator.CreateInstance(v.GetType(), l),
		_ => v,
	};

	/// <summary>Loads a level by name with a floor under the origin, as the level's scene holds one.</summary>
	protected static void Level(string name = "scene2h")
	{
		UnityHost.SceneLoaded = i => { if (i > 0) Box("FLOOR", new Vector3(0, -0.5f, 0), new Vector3(100, 1, 100)); };
		if (!PlayerPrefs.HasKey("c_keyboard")) PlayerPrefs.SetInt("c_keyboard", 1);
		UnityHost.LoadScene(Array.IndexOf(Scenes, name));
	}

	/// <summary>The player as a level's scene holds it; one frame runs so it starts.</summary>
	protected static PC Player(Vector3 at = default)
	{
		var go = UnityEngine.Object.Instantiate(Resources.Load("PC") as GameObject, at, Quaternion.identity);
		var anim = go.GetComponent<Animator>();
		anim.SetFloat("col_h", 2);
		anim.SetFloat("col_rad", 0.3f);
		UnityHost.Step();
		return go.GetComponent<PC>();
	}

	protected static GameObject Obj(string name, Vector3 at = default, Transform parent = null)
	{
		var go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.position = at;
		return go;
	}

	/// <summary>An object the scene holds inactive, for a script to show.</summary>
	protected static GameObject Shown(string name) { var g = Obj(name); g.SetActive(false); return g; }

	/// <summary>Whether a prompt shows: its icon is active.</summary>
	protected static bool Showing(NotificationController prompt) => prompt.transform.GetChild(0).gameObject.activeSelf;

	protected static T Add<T>(string name, Vector3 at = default, Transform parent = null) where T : Component => Obj(name, at, parent).AddComponent<T>();

	protected static BoxCollider Box(string name, Vector3 at, Vector3 size, bool trigger = false, string tag = "Untagged")
	{
		var box = Obj(name, at).AddComponent<BoxCollider>();
		box.size = size; box.isTrigger = trigger; box.gameObject.tag = tag;
		return box;
	}

	/// <summary>Holds keys for some frames, delivering a contact message each frame when given.</summary>
	protected static void Hold(int frames, KeyCode[] keys, Action each = null)
	{
		UnityHost.Press(keys);
		for (int i = 0; i < frames; i++) { each?.Invoke(); UnityHost.Step(); }
		UnityHost.Release(keys);
	}
	protected static void Hold(int frames, KeyCode key, Action each = null) => Hold(frames, new[] { key }, each);
	protected static void Tap(KeyCode key) => Hold(1, key);

	protected static void Stay(Component target, Collider col, int frames, KeyCode? key = null) =>
		Hold(frames, key.HasValue ? new[] { key.Value } : new KeyCode[0], () => target.SendMessage("OnTriggerStay", col));

	protected static AudioClip Clip(float seconds) => AudioClip.Create("clip", (int)(seconds * 1000), 1, 1000, false);
	protected static bool Played(AudioSource source, string clip) => source.played.Any(c => c.name == clip);
}
