// Stand-in for Unity's built-in components and assets (UnityEngine): camera, rigid body,
// colliders, sound, particles, materials and animators. Nothing is rendered or heard.
using System;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		/// <summary>The camera on the active object tagged MainCamera.</summary>
		public static Camera main =>
			Engine.objects.Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
		const float fieldOfView = 60;
		public Rect pixelRect => new Rect(0, 0, Screen.width, Screen.height);

		/// <summary>A perspective projection from the camera's pose; z is the depth along its view.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 d = position - transform.position;
			Quaternion r = transform.rotation;
			float x = Vector3.Dot(d, r * Vector3.right), y = Vector3.Dot(d, r * Vector3.up), z = Vector3.Dot(d, r * Vector3.forward);
			float focal = pixelRect.height / 2 / MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			return new Vector3(pixelRect.center.x + x / z * focal, pixelRect.center.y + y / z * focal, z);
		}
	}

	/// <summary>Moves its object by its velocity each frame unless kinematic.</summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;
	}

	public class Collider : Component { }

	public class Collision
	{
		public Collision(GameObject other) { gameObject = other; }
		public GameObject gameObject { get; }
		public Transform transform => gameObject.transform;
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public void Play() { }
		public void Stop() { }
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying;
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class Animator : Behaviour
	{
		public void SetBool(string name, bool value) { }
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class Image : Behaviour
	{
		public float fillAmount = 1;
		public Color color = Color.white;
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
	}
}
