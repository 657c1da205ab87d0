// Stand-in for Unity's Resources and Instantiate: assets are read from the game's Resources folder
// (prefabs as JSON, empty sound placeholders, materials) and cloned into the world. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		public static string Folder => Path.Combine(AppContext.BaseDirectory, "Resources");

		/// <summary>
		/// Unity serves assets packed into the build. Here the path names a file in a single
		/// Resources folder beside the program, matched on the text before its first dot. Each
		/// result stays cached until UnityHost.Reset.
		/// </summary>
		public static Object Load(string path)
		{
			if (cache.TryGetValue(path, out var o)) return o;
			string dir = Path.Combine(Folder, Path.GetDirectoryName(path) ?? ""), file = Path.GetFileName(path);
			string found = Directory.Exists(dir) ? Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileName(f).Split('.')[0] == file) : null;
			if (found == null) return null;
			switch (Path.GetExtension(found))
			{
				// Prefabs are JSON text rather than Unity's serialized assets. References are by
				// object name, and a repeated name resolves to its first node.
				case ".json": o = Prefabs.Read(JsonDocument.Parse(File.ReadAllText(found)).RootElement); break;
				case ".mat": o = new Material(file); break;
				// The clip carries only its name, with no samples or length, where Unity would
				// load the sound data.
				case ".wav": case ".ogg": case ".mp3": o = new AudioClip { name = file }; break;
				default: return null;
			}
			return cache[path] = o;
		}
	}

	/// <summary>Builds prefabs from their JSON data and clones objects for Instantiate.</summary>
	static class Prefabs
	{
		static readonly Assembly stub = typeof(Object).Assembly;

		internal static Type FindType(string name) =>
			new[] { Assembly.Load("Assembly-CSharp"), stub }.SelectMany(a => a.GetTypes())
			.FirstOrDefault(t => (t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t))
			?? throw new ArgumentException("unknown component " + name);

		internal static GameObject Read(JsonElement root)
		{
			var refs = new List<Action<Dictionary<string, GameObject>>>();
			var named = new Dictionary<string, GameObject>();
			GameObject go = Build(root, null, named, refs);
			foreach (var r in refs) r(named);
			return go;
		}

		static GameObject Build(JsonElement e, Transform parent, Dictionary<string, GameObject> named, List<Action<Dictionary<string, GameObject>>> refs)
		{
			var go = new GameObject(e.GetProperty("name").GetString(), false);
			if (!named.ContainsKey(go.name)) named[go.name] = go;
			if (e.TryGetProperty("rect", out var rect) && rect.GetBoolean()) go.AddComponent<RectTransform>();
			if (e.TryGetProperty("tag", out var tag)) go.tag = tag.GetString();
			if (e.TryGetProperty("layer", out var layer)) go.layer = layer.GetInt32();
			if (e.TryGetProperty("active", out var active)) go.SetActive(active.GetBoolean());
			go.transform.SetParent(parent, false);
			if (e.TryGetProperty("position", out var p)) go.transform.localPosition = (Vector3)Value(p, typeof(Vector3), null, null);
			if (e.TryGetProperty("rotation", out var r)) go.transform.localEulerAngles = (Vector3)Value(r, typeof(Vector3), null, null);
			if (e.TryGetProperty("scale", out var s)) go.transform.localScale = (Vector3)Value(s, typeof(Vector3), null, null);
			if (e.TryGetProperty("size", out var size) && go.transform is RectTransform rt) rt.sizeDelta = (Vector2)Value(size, typeof(Vector2), null, null);
			if (e.TryGetProperty("components", out var comps))
				foreach (var c in comps.EnumerateArray())
				{
					Type t = FindType(c.GetProperty("type").GetString());
					Component comp = t == typeof(Transform) || t == typeof(RectTransform) ? go.AddComponent(t) : Serialized.Init((Component)Activator.CreateInstance(t, true));
					if (comp != go.transform) go.Attach(comp);
					if (c.TryGetProperty("fields", out var fields))
						foreach (var f in fields.EnumerateObject())
						{
							var target = comp; var fv = f.Value; string fname = f.Name;
							refs.Add(map => SetMember(target, fname, fv, map));
						}
				}
			if (e.TryGetProperty("children", out var kids))
				foreach (var k in kids.EnumerateArray()) Build(k, go.transform, named, refs);
			return go;
		}

		static void SetMember(object target, string name, JsonElement v, Dictionary<string, GameObject> map)
		{
			var f = target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (f != null) { f.SetValue(target, Value(v, f.FieldType, map, f.GetValue(target))); return; }
			var p = target.GetType().GetProperty(name) ?? throw new ArgumentException($"{target.GetType().Name} has no {name}");
			p.SetValue(target, Value(v, p.PropertyType, map, p.GetValue(target)));
		}

		static object Value(JsonElement v, Type t, Dictionary<string, GameObject> map, object current)
		{
			if (v.ValueKind == JsonValueKind.Null) return null;
			if (t == typeof(string)) return v.GetString();
			if (t == typeof(bool)) return v.GetBoolean();
			if (t.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString()) : Enum.ToObject(t, v.GetInt32());
			if (t.IsPrimitive) return Convert.ChangeType(v.GetDouble(), t);
			if (t == typeof(object)) return v.ValueKind == JsonValueKind.Number ? (object)v.GetSingle() : v.ValueKind == JsonValueKind.String ? v.GetString() : v.ValueKind == JsonValueKind.True;
			if (t == typeof(Vector3) || t == typeof(Vector2) || t == typeof(Color))
			{
				float[] a = v.EnumerateArray().Select(x => x.GetSingle()).ToArray();
				if (t == typeof(Vector2)) return new Vector2(a[0], a[1]);
				if (t == typeof(Vector3)) return new Vector3(a[0], a[1], a[2]);
				return new Color(a[0], a[1], a[2], a.Length > 3 ? a[3] : 1);
			}
			if (typeof(Object).IsAssignableFrom(t))
			{
				string n = v.GetString();
				var go = map[n];
				return t == typeof(GameObject) ? go : (object)go.GetComponent(t);
			}
			if (typeof(Events.UnityEventBase).IsAssignableFrom(t))
			{
				var ev = (Events.UnityEventBase)(current ?? Activator.CreateInstance(t));
				foreach (var call in v.EnumerateArray())
				{
					var go = map[call.GetProperty("target").GetString()];
					Object target = call.TryGetProperty("type", out var ct) ? (Object)go.GetComponent(ct.GetString()) : go;
					object arg = call.TryGetProperty("arg", out var a) ? Value(a, typeof(object), map, null) : null;
					ev.persistent.Add(new Events.PersistentCall { target = target, method = call.GetProperty("method").GetString(), argument = arg });
				}
				return ev;
			}
			if (t.IsArray || typeof(IList).IsAssignableFrom(t))
			{
				Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
				var items = v.EnumerateArray().Select(x => Value(x, et, map, null)).ToArray();
				if (t.IsArray) { var arr = Array.CreateInstance(et, items.Length); for (int i = 0; i < items.Length; i++) arr.SetValue(items[i], i); return arr; }
				var list = (IList)Activator.CreateInstance(t);
				foreach (var i in items) list.Add(i);
				return list;
			}
			object obj = current ?? Activator.CreateInstance(t);
			foreach (var f in v.EnumerateObject())
			{
				var fi = t.GetField(f.Name);
				fi.SetValue(obj, Value(f.Value, fi.FieldType, map, fi.GetValue(obj)));
			}
			return obj;
		}

		/// <summary>Unity's Instantiate: copies the hierarchy, its components and their serialized
		/// fields; references inside the copy point into the copy. The clone is live in the world.</summary>
		internal static Object Clone(Object original, Transform parent, Vector3? position = null, Quaternion? rotation = null)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(src, map);
			copy.name = src.name + "(Clone)";
			foreach (var pair in map.ToArray())
				if (pair.Key is Component sc && !(sc is Transform)) CopyFields(sc, (Component)pair.Value, map);
			copy.transform.SetParent(parent, false);
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			foreach (var t in copy.transform.Walk()) World.Add(t.gameObject);
			if (copy.activeInHierarchy) World.WakeTree(copy);
			return map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name, false) { tag = src.tag, layer = src.layer };
			go.SetActive(src.activeSelf);
			map[src] = go;
			if (src.transform is RectTransform) go.AddComponent<RectTransform>();
			Transform st = src.transform, t = go.transform;
			t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
			if (st is RectTransform sr) ((RectTransform)t).sizeDelta = sr.sizeDelta;
			map[st] = t;
			foreach (var c in src.components)
				if (!(c is Transform)) { var n = (Component)Activator.CreateInstance(c.GetType(), true); go.Attach(n); map[c] = n; }
			foreach (var child in st.children) CopyTree(child.gameObject, map).transform.SetParent(t, false);
			return go;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly && t.Assembly != stub || f.IsNotSerialized) continue;
					if (t.Assembly != stub && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					if (t == typeof(MonoBehaviour)) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			switch (v)
			{
				case null: return null;
				case Object o: return map.TryGetValue(o, out var m) ? m : o;
				case Events.UnityEventBase ev: return ev.Copy(o => (Object)Remap(o, map));
				case Array a:
					var arr = (Array)a.Clone();
					for (int i = 0; i < arr.Length; i++) arr.SetValue(Remap(arr.GetValue(i), map), i);
					return arr;
				case IList l when v.GetType().IsGenericType:
					var list = (IList)Activator.CreateInstance(v.GetType());
					foreach (var i in l) list.Add(Remap(i, map));
					return list;
				// Entries are copied as they are, without remapping. Unity does not serialize
				// Dictionary fields, so its clone keeps only what the field initializer makes.
				case IDictionary d:
					var dict = (IDictionary)Activator.CreateInstance(v.GetType());
					foreach (DictionaryEntry e in d) dict[e.Key] = e.Value;
					return dict;
				// Instances of serializable classes are shared with the original here. Unity
				// serializes them by value, so its clone gets its own copy.
				default: return v;
			}
		}
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
}
