// A plain stand-in of the Unity engine, which can't run here and is not rebuilt: only what the
// scripts and the start call. Sound and animation do nothing; Engine plays the player loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
	public virtual string name { get; set; }
	/// <summary>
	/// Rotation is ignored, unlike Unity, which applies it; the root still lands at the given
	/// position.
	/// </summary>
	public static Object Instantiate(Object o, Vector3 p, Quaternion q)
	{
		var s = o as GameObject ?? ((Component)o).gameObject;
		var g = s.Clone(p + s.transform.position * -1, null);
		g.name += "(Clone)";
		return g;
	}
	/// <summary>
	/// Removes the object at once and accepts only a GameObject, unlike Unity, which destroys after
	/// the current frame and also takes components.
	/// </summary>
	public static void Destroy(Object o) => Engine.objects.Remove((GameObject)o);
}

public class GameObject : Object
{
	public List<Component> comps = new();
	public bool active = true;
	public GameObject(string name) { this.name = name; AddComponent<Transform>(); Engine.objects.Add(this); }
	public bool activeSelf => active;
	public bool activeInHierarchy => active && (transform.parent?.gameObject.activeInHierarchy ?? true);
	public void SetActive(bool on) => active = on;
	public GameObject gameObject => this;
	public Transform transform => GetComponent<Transform>();
	public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();
	public T AddComponent<T>() where T : Component, new() { var c = new T { gameObject = this }; comps.Add(c); return c; }
	internal GameObject Clone(Vector3 shift, Transform parent)
	{
		var g = (GameObject)MemberwiseClone();
		g.comps = comps.Select(c => c.CopyTo(g)).ToList();
		g.transform.position += shift;
		g.transform.parent = parent;
		Engine.objects.Add(g);
		foreach (var k in Engine.objects.Where(k => k.transform.parent == transform).ToList()) k.Clone(shift, g.transform);
		return g;
	}
}

public class Component : Object
{
	public GameObject gameObject;
	public Transform transform => gameObject.transform;
	public override string name { get => gameObject.name; set => gameObject.name = value; }
	public T GetComponent<T>() => gameObject.GetComponent<T>();
	internal Component CopyTo(GameObject g) { var c = (Component)MemberwiseClone(); c.gameObject = g; return c; }
}

public class MonoBehaviour : Component
{
	internal bool started;
	/// <summary>
	/// Only WaitForSeconds yields work here; Unity also accepts null and other yield instructions.
	/// </summary>
	public void StartCoroutine(IEnumerator e) { if (e.MoveNext()) Engine.routines.Add((this, e, Engine.time + ((WaitForSeconds)e.Current).seconds)); }
}

public class Transform : Component { public Vector3 position; public Transform parent; public void Translate(Vector3 v) => position += v; }

public class Collider : Component { public Vector3 size = new(1, 1, 1); }
public class AudioClip : Object { }
public class AudioSource : Component { public void PlayOneShot(AudioClip clip) { } }
public class Animation : Component { public void Play(string clip = null) { } }
public class WaitForSeconds { public float seconds; public WaitForSeconds(float s) => seconds = s; }
public class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }

public struct Vector2 { public float x, y; }
public struct Vector3
{
	public float x, y, z;
	public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	public static Vector3 down => new(0, -1, 0);
	public static Vector3 operator *(Vector3 a, float f) => new(a.x * f, a.y * f, a.z * f);
	public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
}
/// <summary>
/// Gives the default value for any angles, unlike Unity, which builds a rotation.
/// </summary>
public struct Quaternion { public static Quaternion Euler(float x, float y, float z) => default; }

public enum KeyCode { Mouse0, Mouse1, R }
public enum CursorLockMode { None, Locked }
public enum TouchPhase { Began, Moved }
public struct Touch { public Vector2 position; public TouchPhase phase; }

public static class Cursor { public static CursorLockMode lockState; public static bool visible = true; }
public static class Debug { public static void Log(object message) => Console.WriteLine(message); }
public static class Input { public static Touch[] touches = { }; public static int touchCount => touches.Length; }
public static class Screen { public static int width = 800; }
public static class Time { public static float deltaTime; }
public static class Random { static System.Random r = new(); public static int Range(int min, int max) => r.Next(min, max); }

/// <summary>
/// Values live only in memory for the process, unlike Unity, which saves them.
/// </summary>
public static class PlayerPrefs
{
	static Dictionary<string, int> ints = new();
	public static int GetInt(string key, int fallback = 0) => ints.GetValueOrDefault(key, fallback);
	public static void SetInt(string key, int value) => ints[key] = value;
}

public static class Application
{
	public static string loadedLevelName = "", url = "";
	/// <summary>
	/// Records the address instead of opening it, and LoadLevel only records the name, unlike
	/// Unity.
	/// </summary>
	public static void OpenURL(string u) => url = u;
	public static void LoadLevel(string level) => loadedLevelName = level;
}

public static class Engine
{
	public static List<GameObject> objects = new();
	public static List<(MonoBehaviour by, IEnumerator it, float at)> routines = new();
	static HashSet<(Collider, Collider)> touching = new();
	public static float time;

	static object Call(Component c, string method, params object[] args) =>
		c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(c, args);

	static bool Overlap(Transform a, Transform b, Vector3 size) =>
		Math.Abs(a.position.x - b.position.x) * 2 < size.x && Math.Abs(a.position.y - b.position.y) * 2 < size.y;

	// A frame: Start once then Update on every live script, due coroutines, then trigger enters.
	public static void Step(float dt)
	{
		Time.deltaTime = dt;
		time += dt;
		var live = objects.Where(g => g.activeInHierarchy).ToList();
		foreach (var b in live.SelectMany(g => g.comps.OfType<MonoBehaviour>()).ToList())
		{
			if (!b.started && (b.started = true) && Call(b, "Start") is IEnumerator e) b.StartCoroutine(e);
			Call(b, "Update");
		}
		foreach (var r in routines.ToList())
			if (time >= r.at && routines.Remove(r) && objects.Contains(r.by.gameObject)) r.by.StartCoroutine(r.it);
		var cs = live.Select(g => g.GetComponent<Collider>()).Where(c => c != null).ToList();
		foreach (var a in cs)
			foreach (var b in cs)
				if (a == b || !Overlap(a.transform, b.transform, a.size + b.size)) touching.Remove((a, b));
				else if (touching.Add((a, b)) && objects.Contains(a.gameObject) && objects.Contains(b.gameObject))
					foreach (var m in a.gameObject.comps.OfType<MonoBehaviour>().ToList()) Call(m, "OnTriggerEnter", b);
	}
}
