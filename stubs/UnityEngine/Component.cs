// Plain stand-in for Unity's Component, Behaviour and MonoBehaviour.
using System.Collections;
using System.Reflection;

namespace UnityEngine {
	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		internal bool awake;
		internal bool started;

		public Transform transform => gameObject.transform;

		public override string name {
			get => gameObject.name;
			set => gameObject.name = value;
		}

		public string tag {
			get => gameObject.tag;
			set => gameObject.tag = value;
		}

		public T GetComponent<T>() => gameObject.GetComponent<T>();

		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

		public void BroadcastMessage(string methodName, SendMessageOptions options) {
			gameObject.BroadcastMessage(methodName, null, options);
		}
	}

	public class Behaviour : Component {
		private bool isEnabled = true;

		public bool enabled {
			get => isEnabled;
			set {
				if (value == isEnabled)
					return;
				isEnabled = value;
				if (awake && gameObject.inScene && gameObject.activeInHierarchy)
					Engine.Call(this, value ? "OnEnable" : "OnDisable", null);
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		public Coroutine StartCoroutine(IEnumerator routine) {
			var coroutine = new Coroutine { owner = this, routine = routine };
			Engine.coroutines.Add(coroutine);
			Engine.Step(coroutine);
			return coroutine;
		}

		public Coroutine StartCoroutine(string methodName) {
			var method = Engine.Find(GetType(), methodName);
			return StartCoroutine((IEnumerator)method.Invoke(this, null));
		}

		public void StopAllCoroutines() {
			Engine.coroutines.RemoveAll(c => c.owner == (object)this);
		}

		public void Invoke(string methodName, float seconds) {
			Engine.invokes.Add((this, methodName, Time.time + seconds));
		}

		public static void print(object message) {
			Debug.Log(message);
		}
	}

	public class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float resumeAt;
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}
}
