// Stand-in for the Unity engine, which can't be had here: only the members that the project's
// scripts, the example host and the pigeon stand-in call. The example host plays the engine's
// frame loop; physics knows only boxes, and Animation and AudioSource record what was asked.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class GameObject
	{
		// Every object of the loaded scene, in the order they were made.
		public static List<GameObject> all = new List<GameObject> ();

		public string tag = "Untagged";
		public bool activeSelf = true;
		public Transform transform;
		List<Component> components = new List<Component> ();

		public GameObject ()
		{
			all.Add (this);
			transform = AddComponent<Transform> ();
		}

		public T AddComponent<T> () where T : Component, new ()
		{
			T component = new T ();
			component.gameObject = this;
			components.Add (component);
			return component;
		}

		public T GetComponent<T> () where T : Component => (T)components.Find (component => component is T);

		public void SetActive (bool value)
		{
			activeSelf = value;
		}

		// Calls the named method on every MonoBehaviour of the object that has one.
		public void SendMessage (string methodName)
		{
			foreach (Component component in components.ToArray ()) {
				MethodInfo method = component.GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (component is MonoBehaviour && method != null)
					method.Invoke (component, null);
			}
		}
	}

	public class Component
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;

		public T GetComponent<T> () where T : Component => gameObject.GetComponent<T> ();
	}

	public class MonoBehaviour : Component
	{
	}

	public class Transform : Component
	{
		Transform parentTransform;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		// Setting the parent keeps the world position and rotation.
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				parentTransform = value;
				position = worldPosition;
				rotation = worldRotation;
			}
		}

		public Vector3 position {
			get { return parent == null ? localPosition : parent.TransformPoint (localPosition); }
			set { localPosition = parent == null ? value : Quaternion.Inverse (parent.rotation) * (value - parent.position); }
		}

		public Quaternion rotation {
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse (parent.rotation) * value; }
		}

		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 up => rotation * Vector3.up;
		public Vector3 right => rotation * new Vector3 (1f, 0f, 0f);

		public Vector3 TransformPoint (Vector3 point) => position + rotation * point;
	}

	public class Camera : Component
	{
		public float fieldOfView = 60f;
		public int pixelWidth, pixelHeight;

		public static Camera main => GameObject.all.Find (gameObject => gameObject.activeSelf && gameObject.tag == "MainCamera")?.GetComponent<Camera> ();

		// A perspective ray from the camera through a pixel counted from the bottom left.
		public Ray ScreenPointToRay (Vector3 position)
		{
			float height = Mathf.Tan (fieldOfView * Mathf.Deg2Rad / 2f);
			Vector3 direction = new Vector3 ((position.x / pixelWidth * 2f - 1f) * height * pixelWidth / pixelHeight, (position.y / pixelHeight * 2f - 1f) * height, 1f);
			return new Ray (transform.position, transform.rotation * direction);
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray (Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Collider collider;
	}

	// A box of the given size, centred at its transform and lined up with the world's axes.
	public class Collider : Component
	{
		public Vector3 size = new Vector3 (1f, 1f, 1f);
	}

	public static class Physics
	{
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo) => Raycast (new Ray (origin, direction), out hitInfo);

		// The nearest box of an active object that the ray enters from outside.
		public static bool Raycast (Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit ();
			float nearest = float.PositiveInfinity;
			foreach (GameObject gameObject in GameObject.all) {
				Collider box = gameObject.GetComponent<Collider> ();
				if (box == null || !gameObject.activeSelf)
					continue;
				float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
				for (int axis = 0; axis < 3; axis++) {
					float near = (box.transform.position [axis] - box.size [axis] / 2f - ray.origin [axis]) / ray.direction [axis];
					float far = (box.transform.position [axis] + box.size [axis] / 2f - ray.origin [axis]) / ray.direction [axis];
					enter = Math.Max (enter, Math.Min (near, far));
					exit = Math.Min (exit, Math.Max (near, far));
				}
				if (enter >= 0f && enter <= exit && enter < nearest) {
					nearest = enter;
					hitInfo.point = ray.origin + ray.direction * enter;
					hitInfo.collider = box;
				}
			}
			return hitInfo.collider != null;
		}
	}

	// Records the last clip that Play started and the last one that PlayQueued queued.
	public class Animation : Component
	{
		public string playing, queued;

		public bool Play (string animation)
		{
			playing = animation;
			return true;
		}

		public void PlayQueued (string animation)
		{
			queued = animation;
		}
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		public bool isPlaying;

		public void Play ()
		{
			isPlaying = true;
		}
	}

	public class AudioClip
	{
		public string name;
	}

	public enum KeyCode
	{
		Escape,
		UpArrow,
		DownArrow
	}

	// The host sets what is held each frame, and what was first held in it.
	public static class Input
	{
		public static HashSet<KeyCode> held = new HashSet<KeyCode> (), down = new HashSet<KeyCode> ();
		public static Vector3 mousePosition;

		public static bool GetKey (KeyCode key) => held.Contains (key);
		public static bool GetKeyDown (KeyCode key) => down.Contains (key);
	}

	public static class Time
	{
		public static float deltaTime = 1f / 60f;
	}

	public static class Application
	{
		public static bool quit;

		public static void Quit ()
		{
			quit = true;
		}
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Console.WriteLine (message);
		}
	}
}

namespace UnityEngine.UI
{
}
