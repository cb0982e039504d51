// Stand-in for Unity's object model (UnityEngine): objects, game objects, components,
// transforms and the script lifecycle that the engine runs (see Engine.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		// As in Unity, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);

		/// <summary>A plain copy of a game object (its name and tag) at the given pose.</summary>
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			// Components and children are not copied, unlike Unity's Instantiate, which clones the
			// whole object.
			GameObject copy = new GameObject(original.name + "(Clone)") { tag = (original as GameObject).tag };
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy as T;
		}

		/// <summary>
		/// The object is removed at once, unlike Unity, which destroys it after the current frame's
		/// update loop.
		/// </summary>
		public static void Destroy(Object o)
		{
			if (o == null) return;
			if (o is GameObject g)
			{
				foreach (Transform child in g.transform.children.ToArray()) Destroy(child.gameObject);
				g.transform.parent = null;
				Engine.objects.Remove(g);
				foreach (Component c in g.components) c.destroyed = true;
			}
			else if (o is Component c) c.gameObject.components.Remove(c);
			o.destroyed = true;
		}

		public static void DontDestroyOnLoad(Object o) => (o as GameObject ?? ((Component)o).gameObject).keep = true;

		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static Object FindObjectOfType(Type type) =>
			Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);

		public override bool Equals(object o) => base.Equals(o);
		public override int GetHashCode() => base.GetHashCode();
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		internal bool active = true, keep;
		internal List<Component> components = new List<Component>();
		public Transform transform { get; }

		public GameObject(string name = "GameObject")
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			Engine.objects.Add(this);
		}
		internal void Attach(Component c) { c.gameObject = this; c.destroyed = false; components.Add(c); }

		public GameObject gameObject => this;
		public bool activeSelf => active;
		public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		/// <summary>OnEnable runs (after Awake, the first time) on the scripts that this makes active.</summary>
		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			active = value;
			// Only a change to active runs OnEnable; deactivating calls no OnDisable, unlike
			// Unity.
			if (!was && activeInHierarchy) Engine.Enable(this);
		}

		public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			Attach(c);
			if (activeInHierarchy && c is MonoBehaviour m) Engine.Wake(m);
			return c;
		}

		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

		/// <summary>Calls the method, public or not, on every script of this object that has it.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			// A method that no script has is skipped without a message, unlike Unity, whose
			// default option logs an error.
			foreach (MonoBehaviour m in components.OfType<MonoBehaviour>().ToArray()) m.Call(methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
	}

	/// <summary>Positions and rotations are world ones; the parent only groups.</summary>
	public class Transform : Component
	{
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Vector3 position { get; set; }
		public Quaternion rotation { get; set; } = Quaternion.identity;
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 forward => rotation * Vector3.forward;
		public Transform parent
		{
			get => parentTransform;
			set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
		}
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// This is a plain field here: setting it runs no OnEnable or OnDisable, unlike Unity.
		/// </summary>
		public bool enabled = true;
	}

	public class Coroutine { }

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public static void print(object message) => Debug.Log(message);

		/// <summary>Runs to the first yield now; the engine resumes it on later frames.</summary>
		public Coroutine StartCoroutine(IEnumerator routine) => StartCoroutine(routine, null);
		/// <summary>Started by its method's name, it can be stopped by that name.</summary>
		public Coroutine StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Engine.Method(GetType(), methodName).Invoke(this, null), methodName);
		Coroutine StartCoroutine(IEnumerator routine, string name)
		{
			Engine.Resume(new Engine.Routine { owner = this, steps = routine, name = name });
			return new Coroutine();
		}
		public void StopCoroutine(string methodName) => Engine.routines.RemoveAll(r => r.owner == this && r.name == methodName);

		public void Invoke(string methodName, float time) => StartCoroutine(CallLater(methodName, time));
		IEnumerator CallLater(string methodName, float time)
		{
			yield return new WaitForSeconds(time);
			Call(methodName);
		}

		internal void Call(string methodName, object value = null)
		{
			var method = Engine.Method(GetType(), methodName);
			if (method == null) return;
			var parameters = method.GetParameters();
			object arg = parameters.Length == 1 && value is IConvertible && parameters[0].ParameterType.IsPrimitive
				? Convert.ChangeType(value, parameters[0].ParameterType) : value;
			Engine.Invoke(method, this, parameters.Length == 0 ? null : new[] { arg });
		}
	}
}
