// Stand-in for the Unity engine's player loop: scenes built in code, frames in simulated time, messages, coroutines and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Every frame is exactly 1/60 s of simulated time, counted from the frame number, whereas
		/// Unity measures the real time each frame takes.
		/// </summary>
		public const float FrameTime = 1f / 60f;
		public static int frameCount;
		public static double time;
		public static string sceneName;
		public static bool hasQuit;
		public static List<string> errors = new List<string>();

		internal static bool quitRequested;
		internal static AsyncOperation pendingLoad;
		internal static List<Collider> colliders = new List<Collider>();
		internal static List<Rigidbody> bodies = new List<Rigidbody>();

		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static List<GameObject> all = new List<GameObject>();
		static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static bool holding;

		public static IReadOnlyList<GameObject> objects { get { return all; } }

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		/// <summary>Destroys the objects of the scene before, builds the new one with messages held
		/// back, then sends Awake and OnEnable in creation order to every object active in the hierarchy.</summary>
		public static void LoadScene(string name)
		{
			Clear();
			sceneName = name;
			holding = true;
			try { scenes[name](); }
			finally { holding = false; }
			foreach (GameObject go in all.ToArray())
				RefreshSelf(go);
		}

		/// <summary>Back to a fresh start, as a new process: no objects, no time, no static references left in the scripts.</summary>
		public static void Reset()
		{
			Clear();
			frameCount = 0;
			time = 0;
			sceneName = null;
			hasQuit = quitRequested = false;
			pendingLoad = null;
			errors.Clear();
			Input.Clear();
			Assembly self = typeof(Engine).Assembly;
			foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (asm != self && !Array.Exists(asm.GetReferencedAssemblies(), a => a.Name == self.GetName().Name)) continue;
				foreach (Type t in asm.GetTypes())
					foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
						if (!f.IsLiteral && !f.IsInitOnly && !t.ContainsGenericParameters && (typeof(Object).IsAssignableFrom(f.FieldType) || typeof(Delegate).IsAssignableFrom(f.FieldType)))
							f.SetValue(null, null);
			}
		}

		static void Clear()
		{
			foreach (Coroutine c in coroutines) c.stopped = true;
			coroutines = new List<Coroutine>();
			all = new List<GameObject>();
			behaviours = new List<MonoBehaviour>();
			colliders = new List<Collider>();
			bodies = new List<Rigidbody>();
			Physics.Clear();
		}

		/// <summary>One frame: input edges, FixedUpdate, physics, Update, coroutines, LateUpdate, then a pending scene switch or quit.</summary>
		public static void Step()
		{
			frameCount++;
			time = frameCount / 60.0;
			Input.BeginFrame();
			RunStarts();
			// Exactly one FixedUpdate and one physics step run per frame here; Unity runs fixed
			// steps on their own clock (0.02 s by default), so a frame there may have none or
			// several.
			Broadcast("FixedUpdate");
			Physics.Step();
			RunStarts();
			Broadcast("Update");
			RunCoroutines();
			Broadcast("LateUpdate");
			if (pendingLoad != null && pendingLoad.allowSceneActivation)
			{
				AsyncOperation op = pendingLoad;
				pendingLoad = null;
				LoadScene(op.sceneName);
				op.progress = 1;
				op.isDone = true;
			}
			if (quitRequested) hasQuit = true;
		}

		internal static void Register(GameObject go) { all.Add(go); }

		/// <summary>As Unity's serializer: a script's serialized strings, arrays, lists and serializable classes are never null.</summary>
		internal static void FillSerialized(Component c)
		{
			if (c.GetType().Assembly == typeof(Engine).Assembly) return;
			foreach (FieldInfo f in CopiedFields(c.GetType()))
			{
				if (f.GetValue(c) != null) continue;
				Type t = f.FieldType;
				if (t == typeof(string)) f.SetValue(c, "");
				else if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
				else if (!typeof(Object).IsAssignableFrom(t) && !t.IsAbstract && (t.IsDefined(typeof(SerializableAttribute), false) || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
					f.SetValue(c, Activator.CreateInstance(t));
			}
		}

		internal static void ComponentAdded(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				behaviours.Add(mb);
				if (!holding) RefreshBehaviour(mb);
			}
			else if (c is Collider col) colliders.Add(col);
			else if (c is Rigidbody rb) bodies.Add(rb);
		}

		// ---- activation ----

		internal static void Refresh(GameObject go)
		{
			if (!holding) RefreshTree(go.transform);
		}

		static void RefreshTree(Transform t)
		{
			RefreshSelf(t.gameObject);
			foreach (Transform child in t.children.ToArray())
				RefreshTree(child);
		}

		static void RefreshSelf(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb) RefreshBehaviour(mb);
		}

		/// <summary>Awake the first time the object is active, then OnEnable or OnDisable as its state changes;
		/// an object that leaves the hierarchy's active part loses its coroutines.</summary>
		internal static void RefreshBehaviour(MonoBehaviour mb)
		{
			if (holding) return;
			GameObject go = mb.gameObject;
			if (go.activeInHierarchy && !mb.awoken)
			{
				mb.awoken = true;
				Send(mb, "Awake", null);
			}
			bool shouldRun = mb.awoken && mb.enabled && go.activeInHierarchy;
			if (shouldRun && !mb.onEnabled)
			{
				mb.onEnabled = true;
				Send(mb, "OnEnable", null);
			}
			else if (!shouldRun && mb.onEnabled)
			{
				mb.onEnabled = false;
				Send(mb, "OnDisable", null);
			}
			if (!go.activeInHierarchy) StopCoroutines(mb, c => true);
		}

		static void RunStarts()
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (!mb.onEnabled || mb.started) continue;
				mb.started = true;
				Send(mb, "Start", null);
			}
		}

		static void Broadcast(string message)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.onEnabled && FindMethod(mb.GetType(), message) != null)
					Send(mb, message, null);
		}

		// ---- messages ----

		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		static MethodInfo FindMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1) { found = m; break; }
			methods[(type, name)] = found;
			return found;
		}

		/// <summary>Calls the method of that name on the component, private ones too; an IEnumerator result runs as a coroutine.</summary>
		internal static bool Send(Component c, string name, object arg)
		{
			MethodInfo m = FindMethod(c.GetType(), name);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new object[] { arg ?? (ps[0].HasDefaultValue ? ps[0].DefaultValue : null) };
			try
			{
				object result = m.Invoke(c, args);
				if (result is IEnumerator routine && c is MonoBehaviour mb)
					StartCoroutine(mb, routine, null);
			}
			catch (TargetInvocationException e) { LogException(e.InnerException); }
			return true;
		}

		internal static void SendToObject(GameObject go, string name, object arg)
		{
			foreach (Component c in go.components.ToArray())
				Send(c, name, arg);
		}

		internal static void SendMessage(GameObject go, string name)
		{
			bool received = false;
			foreach (Component c in go.components.ToArray())
				received |= Send(c, name, null);
			if (!received) Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		public static void LogException(Exception e)
		{
			errors.Add(e.ToString());
			string[] lines = e.ToString().Split('\n');
			Console.WriteLine("Exception: " + string.Join("\n", lines, 0, Math.Min(4, lines.Length)));
		}

		// ---- coroutines ----

		internal static IEnumerator CallForRoutine(MonoBehaviour mb, string methodName)
		{
			MethodInfo m = FindMethod(mb.GetType(), methodName);
			if (m == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			try { return (IEnumerator)m.Invoke(mb, m.GetParameters().Length == 0 ? null : new object[] { m.GetParameters()[0].DefaultValue }); }
			catch (TargetInvocationException e) { LogException(e.InnerException); return null; }
		}

		/// <summary>Runs the body at once up to its first yield, as Unity does.</summary>
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
		{
			foreach (Coroutine c in coroutines)
				if (c.owner == owner && which(c)) c.stopped = true;
		}

		static void Advance(Coroutine c)
		{
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { LogException(e); more = false; }
			if (!more) { c.stopped = true; return; }
			c.minFrame = frameCount + 1;
			c.resumeTime = c.routine.Current is WaitForSeconds w ? time + w.seconds - 1e-7 : 0;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (!c.stopped && frameCount >= c.minFrame && time >= c.resumeTime)
					Advance(c);
			coroutines.RemoveAll(c => c.stopped);
		}

		// ---- Instantiate ----

		internal static T Instantiate<T>(T original) where T : Object
		{
			GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<Component> sources = new List<Component>();
			bool wasHolding = holding;
			holding = true;
			GameObject copy = CloneTree(source.transform, null, map, sources);
			foreach (Component c in sources)
				foreach (FieldInfo f in CopiedFields(c.GetType()))
					f.SetValue(map[c], CopyValue(f.GetValue(c), map));
			copy.name = source.name + "(Clone)";
			copy.transform.localPosition = source.transform.position;
			copy.transform.localRotation = source.transform.rotation;
			holding = wasHolding;
			Refresh(copy);
			return (T)map[original];
		}

		static GameObject CloneTree(Transform t, Transform parent, Dictionary<Object, Object> map, List<Component> sources)
		{
			GameObject from = t.gameObject;
			GameObject go = new GameObject(from.name) { tag = from.tag, layer = from.layer };
			go.active = from.active;
			go.transform.Attach(parent);
			map[from] = go;
			map[t] = go.transform;
			sources.Add(t);
			for (int i = 1; i < from.components.Count; i++)
			{
				Component c = (Component)Activator.CreateInstance(from.components[i].GetType());
				go.AddExisting(c);
				map[from.components[i]] = c;
				sources.Add(from.components[i]);
			}
			foreach (Transform child in t.children)
				CloneTree(child, go.transform, map, sources);
			return go;
		}

		static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

		/// <summary>Stub types: every instance field but [NonSerialized]; game types: public and [SerializeField] ones.</summary>
		static List<FieldInfo> CopiedFields(Type type)
		{
			if (fieldCache.TryGetValue(type, out List<FieldInfo> list)) return list;
			list = new List<FieldInfo>();
			bool plain = !typeof(Object).IsAssignableFrom(type);
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsDefined(typeof(NonSerializedAttribute), false) && (plain || t.Assembly == typeof(Engine).Assembly || f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
						list.Add(f);
			fieldCache[type] = list;
			return list;
		}

		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			if (value == null) return null;
			if (value is Object obj) return map.TryGetValue(obj, out Object mapped) ? mapped : obj;
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || value is string || value is Delegate) return value;
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value) copy.Add(CopyValue(item, map));
				return copy;
			}
			bool serializable = t.IsValueType || (t.IsDefined(typeof(SerializableAttribute), false) && !t.FullName.StartsWith("System."));
			if (!serializable || t.Assembly == typeof(object).Assembly) return value;
			object clone = t.IsValueType ? System.Runtime.CompilerServices.RuntimeHelpers.GetObjectValue(value) : Activator.CreateInstance(t, true);
			foreach (FieldInfo f in CopiedFields(t))
				f.SetValue(clone, CopyValue(f.GetValue(value), map));
			return clone;
		}
	}
}
