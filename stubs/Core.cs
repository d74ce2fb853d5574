// Stand-in for the Unity engine's object model (Object, GameObject, Component, MonoBehaviour, Transform): only what the scripts and the start use.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		public virtual string name { get { return objectName; } set { objectName = value; } }

		/// <summary>Copies the whole hierarchy; the copy is named original.name + "(Clone)".</summary>
		public static T Instantiate<T>(T original) where T : Object { return Engine.Instantiate(original); }

		/// <summary>
		/// Gives the bare name, unlike Unity, which adds the type in parentheses, as in "root
		/// (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() { return name; }
	}

	public class GameObject : Object
	{
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] internal bool active = true;
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name)
		{
			this.name = name;
			Engine.Register(this);
			AddExisting(new Transform());
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy
		{
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			Engine.Refresh(this);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T t) return t;
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			foreach (Component c in components)
				if (c is T t) found.Add(t);
			return found.ToArray();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			Engine.FillSerialized(c);
			AddExisting(c);
			return c;
		}

		internal void AddExisting(Component c)
		{
			c.owner = this;
			components.Add(c);
			Engine.ComponentAdded(c);
		}

		/// <summary>
		/// Any string is compared without a check, unlike Unity, which reports an error for a tag
		/// that is not defined.
		/// </summary>
		public bool CompareTag(string t) { return tag == t; }

		public void SendMessage(string methodName) { Engine.SendMessage(this, methodName); }

		/// <summary>An active object by name.</summary>
		public static GameObject Find(string name)
		{
			// Matches whole names only, unlike Unity, which also accepts a hierarchy path such as
			// "menu/playVR".
			foreach (GameObject go in Engine.objects)
				if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject owner;
		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }
		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
		public void SendMessage(string methodName) { owner.SendMessage(methodName); }
		public bool CompareTag(string t) { return owner.CompareTag(t); }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (this is MonoBehaviour mb) Engine.RefreshBehaviour(mb);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, onEnabled, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }

		/// <summary>Finds the method by name, private ones too.</summary>
		public Coroutine StartCoroutine(string methodName)
		{
			IEnumerator routine = Engine.CallForRoutine(this, methodName);
			return routine == null ? null : Engine.StartCoroutine(this, routine, methodName);
		}

		/// <summary>Stops only the coroutines started by that name.</summary>
		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, c => c.methodName == methodName); }

		/// <summary>Stops only that very enumerator.</summary>
		public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, c => c.routine == routine); }

		public void StopAllCoroutines() { Engine.StopCoroutines(this, c => true); }

		public static void print(object message) { Debug.Log(message); }
	}

	public class Transform : Component
	{
		Vector3 localPos;
		Quaternion localRot = Quaternion.identity;
		Vector3 localSc = Vector3.one;
		[NonSerialized] internal Transform parentTransform;
		[NonSerialized] internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = Quaternion.Normalized(value); } }
		public Vector3 localScale { get { return localSc; } set { localSc = value; } }
		public Vector3 lossyScale { get { return parentTransform == null ? localSc : Vector3.Scale(parentTransform.lossyScale, localSc); } }

		public Vector3 position
		{
			get { return parentTransform == null ? localPos : parentTransform.TransformPoint(localPos); }
			set { localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
			set
			{
				Quaternion q = Quaternion.Normalized(value);
				localRot = parentTransform == null ? q : Quaternion.Normalized(Quaternion.Inverse(parentTransform.rotation) * q);
			}
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint(Vector3 p) { return rotation * Vector3.Scale(lossyScale, p) + position; }

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(rotation) * (p - position);
			Vector3 s = lossyScale;
			return new Vector3(v.x / s.x, v.y / s.y, v.z / s.z);
		}

		public Transform parent { get { return parentTransform; } set { SetParent(value); } }

		/// <summary>Keeps the world pose, as Unity does.</summary>
		public void SetParent(Transform newParent)
		{
			Vector3 p = position;
			Quaternion r = rotation;
			Vector3 s = lossyScale;
			Attach(newParent);
			position = p;
			rotation = r;
			Vector3 ps = newParent == null ? Vector3.one : newParent.lossyScale;
			localSc = new Vector3(s.x / ps.x, s.y / ps.y, s.z / ps.z);
			Engine.Refresh(gameObject);
		}

		internal void Attach(Transform newParent)
		{
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = newParent;
			if (newParent != null) newParent.children.Add(this);
		}

		public Transform GetChild(int index) { return children[index]; }
		public int childCount { get { return children.Count; } }

		public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(xAngle, yAngle, zAngle, Space.Self); }

		public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo)
		{
			Quaternion turn = Quaternion.Euler(xAngle, yAngle, zAngle);
			if (relativeTo == Space.Self)
				localRotation = localRot * turn;
			else
				rotation = turn * rotation;
		}

		/// <summary>Moves along the transform's own axes.</summary>
		public void Translate(Vector3 translation) { position = position + rotation * translation; }

		public void LookAt(Transform target) { rotation = Quaternion.LookRotation(target.position - position); }
	}

	public class WaitForSeconds
	{
		public float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool stopped;
		internal int minFrame;
		internal double resumeTime;
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		/// <summary>
		/// Draws nothing, unlike Unity, which shows the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
	}

	public class AsyncOperation
	{
		internal string sceneName;
		public float progress;
		public bool isDone;
		public bool allowSceneActivation = true;
	}

	public static class Application
	{
		/// <summary>
		/// Only sets a flag for the engine loop, unlike Unity, where a built player shuts down.
		/// </summary>
		public static void Quit() { Engine.quitRequested = true; }

		/// <summary>Reports 0.9 at once; the scene switches at the end of the frame in which allowSceneActivation is true.</summary>
		public static AsyncOperation LoadLevelAsync(string sceneName)
		{
			AsyncOperation op = new AsyncOperation { sceneName = sceneName, progress = 0.9f };
			Engine.pendingLoad = op;
			return op;
		}

		public static string loadedLevelName { get { return Engine.sceneName; } }
	}
}
