// Plain stand-in for Unity's GameObject: components, activity, tags and messages.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new();
		internal bool inScene;
		private bool active = true;

		public Transform transform;
		/// <summary>
		/// Any string is accepted here, while Unity throws when a tag not defined in the project is
		/// assigned.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name, params Type[] types) : this(name, Array.Find(types, t => typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform)) {
			if (!Engine.makingAssets)
				Engine.Add(this);
			foreach (var type in types) {
				if (!typeof(Transform).IsAssignableFrom(type))
					AddComponent(type);
			}
		}

		internal GameObject(string name, Type transformType) {
			this.name = name;
			transform = (Transform)Activator.CreateInstance(transformType);
			transform.gameObject = this;
			components.Add(transform);
		}

		public bool activeSelf {
			get => active;
			internal set => active = value;
		}

		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value) {
			if (value == active)
				return;
			var was = activeInHierarchy;
			active = value;
			if (inScene && !Engine.building && was && !value)
				Engine.Disable(this);
			else if (inScene && !Engine.building)
				Engine.Wake(this);
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type) {
			var component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			if (inScene && !Engine.building && activeInHierarchy)
				Engine.Awake(component);
			return component;
		}

		public T GetComponent<T>() {
			foreach (var component in components) {
				if (component is T found)
					return found;
			}
			return default(T);
		}

		/// <summary>
		/// Inactive children are searched too, while Unity's one-argument GetComponentInChildren
		/// skips inactive objects.
		/// </summary>
		public T GetComponentInChildren<T>() {
			var found = GetComponent<T>();
			if (found == null) {
				foreach (var child in transform.children) {
					found = child.gameObject.GetComponentInChildren<T>();
					if (found != null)
						break;
				}
			}
			return found;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.FindAll(o => o.tag == tag && o.activeInHierarchy).ToArray();

		public void BroadcastMessage(string methodName, SendMessageOptions options) {
			BroadcastMessage(methodName, null, options);
		}

		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) {
			SendMessage(methodName, value, options);
			foreach (var child in transform.children.ToArray())
				child.gameObject.BroadcastMessage(methodName, value, options);
		}

		/// <summary>
		/// The options argument is ignored, so no error arises when nothing handles the method,
		/// unlike Unity with RequireReceiver.
		/// </summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			foreach (var component in components.ToArray()) {
				if (component is MonoBehaviour)
					Engine.Call(component, methodName, value);
			}
		}
	}
}
