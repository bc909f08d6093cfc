// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform and RectTransform. Messages, coroutines and the frame loop live in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool destroyedFlag;
		[NonSerialized] internal readonly int creationId = Engine.NextId();

		internal virtual bool IsDestroyed { get { return destroyedFlag; } }

		public virtual string name { get; set; }

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.IsDestroyed;
			bool bNull = b is null || b.IsDestroyed;
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return creationId; }
		/// <summary>
		/// Gives the bare name, while Unity's Object.ToString adds the type in parentheses after
		/// the name.
		/// </summary>
		public override string ToString() { return name; }

		public static T Instantiate<T>(T original) where T : Object
		{
			return Engine.Clone(original, null);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return Engine.Clone(original, t => { t.localPosition = position; t.localRotation = rotation; });
		}

		public static void Destroy(Object obj) { Engine.Destroy(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component).gameObject;
			// Marks the root of the target's hierarchy, while Unity applies DontDestroyOnLoad only
			// to root GameObjects and logs a warning for a child.
			go.transform.root.gameObject.dontDestroyOnLoad = true;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var found = new List<T>();
			// Only registered components are searched, so asking for GameObject yields an empty
			// array, whereas Unity also finds active GameObjects this way.
			foreach (Component component in Engine.Components())
				if (component is T match && component.gameObject.activeInHierarchy)
					found.Add(match);
			return found.ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> components = new List<Component>();
		[NonSerialized] internal bool activeSelfFlag = true;
		[NonSerialized] internal bool dontDestroyOnLoad;
		[NonSerialized] internal readonly bool isAsset;
		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") { }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			isAsset = Engine.buildingAssets;
			bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
			transform = (Transform)AttachComponent(rect ? typeof(RectTransform) : typeof(Transform));
			Engine.Register(this);
			foreach (Type type in components)
				if (type != typeof(RectTransform) && type != typeof(Transform))
					AddComponent(type);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelfFlag; } }
		public bool activeInHierarchy
		{
			get { return activeSelfFlag && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
		}

		internal Component AttachComponent(Type type)
		{
			var component = (Component)Activator.CreateInstance(type, true);
			component.gameObjectRef = this;
			components.Add(component);
			return component;
		}

		public Component AddComponent(Type type)
		{
			Component component = AttachComponent(type);
			Engine.ComponentAdded(component);
			return component;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component component in components)
				if (type.IsInstanceOfType(component) && !component.destroyedFlag)
					return component;
			return null;
		}

		public void SetActive(bool value)
		{
			if (activeSelfFlag == value)
				return;
			bool wasActive = activeInHierarchy;
			activeSelfFlag = value;
			if (wasActive != activeInHierarchy)
				Engine.ActiveChanged(this, activeInHierarchy);
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject gameObjectRef;

		internal override bool IsDestroyed { get { return destroyedFlag || gameObjectRef.destroyedFlag; } }

		public GameObject gameObject { get { return gameObjectRef; } }
		public Transform transform { get { return gameObjectRef.transform; } }
		public override string name { get { return gameObjectRef.name; } set { gameObjectRef.name = value; } }
		public T GetComponent<T>() { return gameObjectRef.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObjectRef.GetComponent(type); }
	}

	public class Behaviour : Component
	{
		[SerializeField] bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value)
					return;
				m_Enabled = value;
				Engine.EnabledChanged(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
	}

	public class Transform : Component
	{
		[SerializeField] Vector3 m_LocalPosition = Vector3.zero;
		[SerializeField] Quaternion m_LocalRotation = Quaternion.identity;
		[SerializeField] Vector3 m_LocalScale = Vector3.one;
		[NonSerialized] Transform parentRef;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
		public Vector3 localEulerAngles
		{
			get { return m_LocalRotation.eulerAngles; }
			set { m_LocalRotation = Quaternion.Euler(value); }
		}

		public Transform parent { get { return parentRef; } set { SetParent(value, true); } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public Transform root { get { return parentRef is null ? this : parentRef.root; } }

		public Vector3 position
		{
			get { return parentRef is null ? m_LocalPosition : parentRef.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = parentRef is null ? value : parentRef.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentRef is null ? m_LocalRotation : parentRef.rotation * m_LocalRotation; }
			set { m_LocalRotation = parentRef is null ? value : Quaternion.Inverse(parentRef.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 inParent = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, point);
			return parentRef is null ? inParent : parentRef.TransformPoint(inParent);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 inParent = parentRef is null ? point : parentRef.InverseTransformPoint(point);
			Vector3 unrotated = Quaternion.Inverse(m_LocalRotation) * (inParent - m_LocalPosition);
			return new Vector3(Divide(unrotated.x, m_LocalScale.x), Divide(unrotated.y, m_LocalScale.y), Divide(unrotated.z, m_LocalScale.z));
		}

		static float Divide(float value, float scale) { return scale == 0 ? 0 : value / scale; }

		public void SetParent(Transform newParent) { SetParent(newParent, true); }

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			bool wasActive = gameObject.activeInHierarchy;
			if (!(parentRef is null))
				parentRef.children.Remove(this);
			parentRef = newParent;
			if (!(newParent is null))
				newParent.children.Add(this);
			if (worldPositionStays)
			{
				position = worldPosition;
				rotation = worldRotation;
			}
			if (wasActive != gameObject.activeInHierarchy)
				Engine.ActiveChanged(gameObject, gameObject.activeInHierarchy);
		}
	}

	/// <summary>
	/// The anchored position is kept as the local position's x and y.
	/// </summary>
	public sealed class RectTransform : Transform
	{
		[SerializeField] Vector2 m_SizeDelta = new Vector2(100, 100);

		public Vector2 anchoredPosition
		{
			get { return new Vector2(localPosition.x, localPosition.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }
	}
}
