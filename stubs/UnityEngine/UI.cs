// Plain stand-in for Unity's UI, event system and ads service: values only, no drawing, no UI hit testing.
// No ad is ready unless the host side sets the result of the ads (Engine.adResult).
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text = "";
	}

	public class Button : Behaviour {
		public bool interactable = true;
	}

	public class Slider : Behaviour {
		public float value;
	}

	public class GraphicRaycaster : Behaviour {
		public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList) {
		}
	}
}

namespace UnityEngine.EventSystems {
	public class EventSystem : Behaviour {
		public static EventSystem current;
	}

	public class PointerEventData {
		public Vector2 position;

		public PointerEventData(EventSystem eventSystem) {
		}
	}

	public struct RaycastResult {
		public GameObject gameObject;
	}
}

namespace UnityEngine.Advertisements {
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions {
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement {
		public static bool IsReady(string placementId) => Engine.adResult != null;

		public static void Show(string placementId, ShowOptions options) {
			options.resultCallback(Engine.adResult.Value);
		}
	}
}
