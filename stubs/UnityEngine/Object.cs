// Plain stand-in for Unity's Object: identity, destroyed objects equal to null, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		private static int nextId;
		private readonly int id = ++nextId;
		internal bool destroyed;

		public virtual string name { get; set; }

		public int GetInstanceID() => id;

		public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

		public static bool operator ==(Object a, Object b) {
			if (!a || !b)
				return !a && !b;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);

		public override bool Equals(object o) => base.Equals(o);

		public override int GetHashCode() => id;

		public static void Destroy(Object obj, float seconds = 0f) {
			if (!ReferenceEquals(obj, null))
				Engine.destroys.Add((obj, Time.time + seconds));
		}

		public static T FindObjectOfType<T>() where T : Object {
			// Every object in the scene is searched, inactive ones too, unlike Unity, which
			// returns only active objects here.
			foreach (var go in Engine.objects) {
				var found = go.GetComponent<T>();
				if (found != null)
					return found;
			}
			return null;
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
			var clone = Instantiate(original);
			var transform = ((GameObject)(Object)clone).transform;
			transform.position = position;
			transform.rotation = rotation;
			return clone;
		}

		// Clones a GameObject's hierarchy with its components, copies their serialized fields (public or [SerializeField]),
		// points references inside the copy at the copy, names it "NAME(Clone)" and wakes it in the scene.
		public static T Instantiate<T>(T original) where T : Object {
			// The original must be a GameObject, or this cast throws, unlike Unity, which also
			// clones a component's whole GameObject and returns the copied component.
			var source = (GameObject)(Object)original;
			var map = new Dictionary<Object, Object>();
			var root = CloneObject(source, map);
			foreach (var pair in map) {
				if (pair.Key is Component from)
					CopyFields(from, (Component)pair.Value, map);
			}
			root.name = source.name + "(Clone)";
			root.transform.position = source.transform.position;
			root.transform.rotation = source.transform.rotation;
			Engine.Add(root);
			Engine.Wake(root);
			return (T)map[original];
		}

		private static GameObject CloneObject(GameObject source, Dictionary<Object, Object> map) {
			var copy = new GameObject(source.name, source.transform.GetType());
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.activeSelf = source.activeSelf;
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (var component in source.components) {
				if (component != source.transform) {
					var c = (Component)Activator.CreateInstance(component.GetType());
					c.gameObject = copy;
					copy.components.Add(c);
					map[component] = c;
				}
			}
			foreach (var child in source.transform.children)
				CloneObject(child.gameObject, map).transform.SetParent(copy.transform, false);
			return copy;
		}

		private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map) {
			if (from is Behaviour b)
				((Behaviour)to).enabled = b.enabled;
			for (var type = from.GetType(); type != typeof(Component); type = type.BaseType) {
				foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (field.IsPublic || field.IsDefined(typeof(SerializeField))) {
						var value = field.GetValue(from);
						if (Copy(ref value, map))
							field.SetValue(to, value);
					}
				}
			}
		}

		// Copies what Unity serializes: values, strings, objects (mapped into the copy), arrays and lists of these.
		private static bool Copy(ref object value, Dictionary<Object, Object> map) {
			if (value == null || value is string || value.GetType().IsValueType)
				return true;
			if (value is Object o) {
				value = map.TryGetValue(o, out var mapped) ? mapped : o;
				return true;
			}
			if (value is Array array) {
				var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) {
					var item = array.GetValue(i);
					Copy(ref item, map);
					copy.SetValue(item, i);
				}
				value = copy;
				return true;
			}
			if (value is IList list && value.GetType().IsGenericType) {
				var copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (var element in list) {
					var item = element;
					Copy(ref item, map);
					copy.Add(item);
				}
				value = copy;
				return true;
			}
			// Other class instances are not copied and keep the clone's defaults, unlike Unity,
			// which copies [Serializable] classes by value.
			return false;
		}
	}
}
