// Stand-in for the Unity engine (see README.md): Object, GameObject, Component, Transform, Behaviour, MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName = "";

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		/// <summary>True when o is a real null or a destroyed object.</summary>
		internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static bool operator ==(Object x, Object y)
		{
			bool xn = IsNull(x), yn = IsNull(y);
			if(xn || yn) return xn && yn;
			return ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		/// <summary>Copies a GameObject tree (or a Component's GameObject) into the scene at position.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			if(IsNull(original)) throw new ArgumentException("The thing you want to instantiate is null.");
			GameObject go = original as GameObject;
			Component comp = original as Component;
			if(comp != null) go = comp.gameObject;
			if(go == null) throw new ArgumentException("Only a GameObject or a Component can be instantiated: " + original);
			var map = new Dictionary<Object, Object>();
			GameObject copy = Engine.CopyTree(go, null, map);
			copy.name = go.name + "(Clone)";
			copy.transform.localPosition = position;
			Engine.CopyFields(map);
			if(!Engine.building) Engine.AwakeTree(copy);
			return comp != null ? map[comp] : copy;
		}

		/// <summary>Destroys a GameObject (with its children) or a Component at the end of the frame.</summary>
		public static void Destroy(Object obj)
		{
			if(IsNull(obj)) return;
			if(!Engine.pendingDestroys.Contains(obj)) Engine.pendingDestroys.Add(obj);
		}

		/// <summary>Keeps the root GameObject of obj through scene loads.</summary>
		public static void DontDestroyOnLoad(Object obj)
		{
			if(IsNull(obj)) return;
			GameObject go = obj as GameObject;
			if(go == null && obj is Component c) go = c.gameObject;
			if(go != null) go.transform.root.gameObject.kept = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Transform transformComponent;
		internal bool activeFlag = true;
		internal bool prefabRoot;
		internal bool kept;

		public string tag = "Untagged";
		public int layer;

		public GameObject(string name)
		{
			this.name = name;
			transformComponent = new Transform();
			transformComponent.go = this;
			components.Add(transformComponent);
			Engine.all.Add(this);
		}

		/// <summary>A GameObject kept out of the scene until copied by Instantiate.</summary>
		public static GameObject CreatePrefab(string name)
		{
			var go = new GameObject(name);
			go.prefabRoot = true;
			Engine.all.Remove(go);
			return go;
		}

		public Transform transform { get { return transformComponent; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeFlag; } }
		public bool activeInHierarchy
		{
			get
			{
				for(Transform t = transformComponent; t != null; t = t.parentTransform)
					if(!t.go.activeFlag) return false;
				return true;
			}
		}

		/// <summary>A live object of the scene: not destroyed and not part of a prefab.</summary>
		internal bool InScene { get { return !destroyed && !transformComponent.root.go.prefabRoot; } }

		public void SetActive(bool value)
		{
			if(activeFlag == value) return;
			activeFlag = value;
			if(!InScene) return;
			if(value)
			{
				if(!Engine.building && activeInHierarchy) Engine.AwakeTree(this);
			}
			else
			{
				Engine.DropInactiveCoroutines();
			}
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public T GetComponent<T>() where T : Component
		{
			foreach(Component c in components)
				if(c is T t && !c.destroyed) return t;
			return null;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		internal Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			foreach(FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				Type ft = f.FieldType;
				if(!ft.IsClass || ft.IsAbstract || ft.IsArray || ft.IsGenericType || ft == typeof(string)) continue;
				if(typeof(Object).IsAssignableFrom(ft) || typeof(Delegate).IsAssignableFrom(ft)) continue;
				if((ft.Attributes & TypeAttributes.Serializable) == 0) continue;
				if(f.GetValue(c) == null) f.SetValue(c, RuntimeHelpers.GetUninitializedObject(ft));
			}
			if(!Engine.building && InScene && activeInHierarchy && c is MonoBehaviour mb) Engine.Awake(mb);
			return c;
		}

		/// <summary>The first active live scene object with that name, or null.</summary>
		public static GameObject Find(string name)
		{
			foreach(GameObject go in Engine.all)
				if(go.InScene && go.name == name && go.activeInHierarchy) return go;
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken;
		internal bool started;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transformComponent; } }
		public Renderer renderer { get { return go.renderer; } }

		public override string name
		{
			get { return go.name; }
			set { go.name = value; }
		}

		public string tag
		{
			get { return go.tag; }
			set { go.tag = value; }
		}

		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }

		/// <summary>Called on a fresh copy made by Instantiate, after its fields were copied.</summary>
		internal virtual void AfterCopy() { }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Quaternion rotation { get; set; } = Quaternion.identity;

		/// <summary>World position: the parent's world position plus localPosition.</summary>
		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Vector3 lossyScale
		{
			get
			{
				Vector3 s = localScale;
				for(Transform t = parentTransform; t != null; t = t.parentTransform)
					s = new Vector3(s.x * t.localScale.x, s.y * t.localScale.y, s.z * t.localScale.z);
				return s;
			}
		}

		/// <summary>Setting the parent keeps the world position.</summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if(ReferenceEquals(value, parentTransform)) return;
				for(Transform t = value; t != null; t = t.parentTransform)
					if(ReferenceEquals(t, this)) throw new InvalidOperationException("A transform cannot be parented under itself.");
				Vector3 world = position;
				if(parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if(value != null) value.children.Add(this);
				position = world;
			}
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while(t.parentTransform != null) t = t.parentTransform;
				return t;
			}
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}

	public class Behaviour : Component
	{
		bool enabledFlag = true;

		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if(value != enabledFlag && !Engine.building) Switched(value);
				enabledFlag = value;
			}
		}

		/// <summary>Called when a script switches the behaviour on or off (not while a scene is built).</summary>
		internal virtual void Switched(bool on) { }
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>Calls the named method (private ones too) after time seconds of scaled time.</summary>
		public void Invoke(string methodName, float time)
		{
			Engine.invokes.Add(new Engine.PendingInvoke
			{
				target = this,
				method = methodName,
				due = Engine.time + time,
				order = Engine.invokeCounter++
			});
		}

		/// <summary>Drops every pending Invoke of this behaviour.</summary>
		public void CancelInvoke()
		{
			Cancel(null);
		}

		/// <summary>Drops the pending Invokes of the named method on this behaviour.</summary>
		public void CancelInvoke(string methodName)
		{
			Cancel(methodName);
		}

		/// <summary>Drops this behaviour's pending Invokes of the named method, or of every method for null.</summary>
		void Cancel(string methodName)
		{
			foreach(var inv in Engine.invokes)
				if(ReferenceEquals(inv.target, this) && (methodName == null || inv.method == methodName)) inv.cancelled = true;
			Engine.invokes.RemoveAll(inv => inv.cancelled);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName, (Type)null);
			if(m == null) throw new MissingMethodException(GetType().Name, methodName);
			return StartCoroutine((IEnumerator)m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null));
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if(routine == null) throw new ArgumentNullException(nameof(routine));
			if(!go.activeInHierarchy)
			{
				Debug.Log("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = this, routine = routine };
			Engine.Step(co);
			if(!co.done) Engine.coroutines.Add(co);
			return co;
		}
	}
}
