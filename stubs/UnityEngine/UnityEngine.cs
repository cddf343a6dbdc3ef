// A plain stand-in for the Unity engine, not the engine: only the members that src/ calls, and the
// frame loop that a host runs (Engine.RunFrame). Vector and rotation math is System.Numerics'.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using N = System.Numerics;

namespace UnityEngine
{
	public class HideInInspector : Attribute { }

	public class Object
	{
		internal bool destroyed;

		public static implicit operator bool(Object obj) => obj != null && !obj.destroyed && !(obj is Component c && c.gameObject.destroyed);

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var source = original as GameObject ?? ((Component)original).gameObject;
			var copy = new GameObject(source.name) { tag = source.tag };
			foreach (var component in source.components.Skip(1))
			{
				var clone = (Component)component.MemberwiseClone();
				clone.gameObject = copy;
				copy.components.Add(clone);
			}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return original is GameObject ? copy : copy.GetComponent(original.GetType());
		}

		public static void Destroy(Object obj)
		{
			if (obj == null)
				return;
			obj.destroyed = true;
			// Destroy acts at once here, marking the object and taking it out of the scene, while
			// Unity waits until the end of the current frame.
			GameObject.scene.Remove(obj as GameObject);
		}
	}

	public class GameObject : Object
	{
		public static readonly List<GameObject> scene = new();
		public string name, tag = "Untagged";
		public Transform transform;
		internal readonly List<Component> components = new();

		// live: false makes a prefab, outside the scene.
		public GameObject(string name, bool live = true)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			if (live)
				scene.Add(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

		public static GameObject FindWithTag(string tag) => scene.FirstOrDefault(g => g.tag == tag);
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public Rigidbody rigidbody => (Rigidbody)GetComponent(typeof(Rigidbody));

		public Component GetComponent(Type type) => gameObject.GetComponent(type);
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation = new(0, 0, 0, 1);
		public Transform parent;
		public Vector3 up => Direction(N.Vector3.UnitY);
		public Vector3 right => Direction(N.Vector3.UnitX);
		public Vector3 forward => Direction(N.Vector3.UnitZ);

		Vector3 Direction(N.Vector3 axis) => new(N.Vector3.Transform(axis, rotation.numerics));
	}

	public class MonoBehaviour : Component
	{
		public void StartCoroutine(IEnumerator routine) => Engine.Resume(routine);
	}

	public class Collider : Component { }

	public class Camera : Component
	{
		/// <summary>
		/// With no MainCamera object this throws, whereas Unity's Camera.main gives null.
		/// </summary>
		public static Camera main => (Camera)GameObject.FindWithTag("MainCamera").GetComponent(typeof(Camera));
	}

	public class Rigidbody : Component
	{
		public Vector3 force;

		public void AddForce(Vector3 force) => this.force = this.force + force;
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);
		internal Vector3(N.Vector3 v) : this(v.X, v.Y, v.Z) { }
		internal N.Vector3 numerics => new(x, y, z);

		public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.numerics + b.numerics);
		public static Vector3 operator *(Vector3 a, float d) => new(a.numerics * d);
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => new(N.Vector3.Lerp(a.numerics, b.numerics, t));
		public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
	}

	public struct Quaternion
	{
		internal N.Quaternion numerics;

		public Quaternion(float x, float y, float z, float w) => numerics = new(x, y, z, w);

		public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => new() { numerics = N.Quaternion.Slerp(a.numerics, b.numerics, t) };
	}

	public static class Time
	{
		/// <summary>
		/// deltaTime is a fixed 0.02 here, unlike Unity, where it is the measured length of the
		/// last frame.
		/// </summary>
		public static float deltaTime = 0.02f, time;
	}

	// The host adds to pressed for one frame, and to held for as long as a button is held.
	public static class Input
	{
		public static readonly HashSet<string> held = new(), pressed = new();

		public static bool GetButton(string name) => held.Contains(name) || pressed.Contains(name);
		public static bool GetButtonDown(string name) => pressed.Contains(name);
		public static bool GetKeyDown(string name) => pressed.Contains(name);
	}

	public static class Random
	{
		public static int Range(int min, int max) => System.Random.Shared.Next(min, max);
	}

	public class WaitForSeconds
	{
		public float seconds;

		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public static class Engine
	{
		static readonly HashSet<MonoBehaviour> started = new();
		static readonly List<(IEnumerator routine, float due)> waiting = new();

		public static void RunFrame()
		{
			Time.time += Time.deltaTime;
			foreach (var behaviour in GameObject.scene.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
			{
				if (started.Add(behaviour))
					Call(behaviour, "Start");
				Call(behaviour, "Update");
			}
			foreach (var wait in waiting.Where(w => w.due <= Time.time).ToList())
			{
				waiting.Remove(wait);
				Resume(wait.routine);
			}
			Input.pressed.Clear();
		}

		static void Call(MonoBehaviour behaviour, string method) => behaviour.GetType().GetMethod(method, Type.EmptyTypes)?.Invoke(behaviour, null);

		internal static void Resume(IEnumerator routine)
		{
			if (routine.MoveNext())
				waiting.Add((routine, Time.time + ((WaitForSeconds)routine.Current).seconds));
		}
	}
}
