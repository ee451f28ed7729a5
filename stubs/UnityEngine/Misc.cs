// Plain stand-in for the rest of the Unity engine that the scripts call: camera, time, input, saved
// preferences, resources, levels, audio (no sound), animator parameters, log and attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Camera : Behaviour {
		public float fieldOfView = 60f;

		// The enabled camera on the active object tagged "MainCamera".
		public static Camera main {
			get {
				foreach (var go in Engine.objects) {
					var camera = go.GetComponent<Camera>();
					if (go.tag == "MainCamera" && camera != null && camera.enabled && go.activeInHierarchy)
						return camera;
				}
				return null;
			}
		}
	}

	public class Canvas : Behaviour {
	}

	public static class Time {
		public static float timeScale = 1f;
		public static float time { get; internal set; }
		/// <summary>
		/// The step is fixed at 0.02 seconds scaled by timeScale, unlike Unity, where deltaTime is
		/// the measured time since the last frame.
		/// </summary>
		public static float deltaTime => 0.02f * timeScale;
	}

	public static class Input {
		public static float GetAxis(string axisName) => Engine.axes.TryGetValue(axisName, out var value) ? value : 0f;
	}

	public static class PlayerPrefs {
		/// <summary>
		/// Values live only in this dictionary and are gone when the process ends, unlike Unity,
		/// which keeps saved preferences on disk between runs.
		/// </summary>
		private static readonly Dictionary<string, object> prefs = new();

		public static void DeleteAll() { prefs.Clear(); }
		public static void SetFloat(string key, float value) { prefs[key] = value; }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void SetString(string key, string value) { prefs[key] = value; }
		public static float GetFloat(string key, float defaultValue = 0f) => prefs.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
		public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
		public static string GetString(string key, string defaultValue = "") => prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
	}

	public static class Resources {
		public static Object Load(string path) => Engine.resources.TryGetValue(path, out var asset) ? asset : null;
	}

	public static class Application {
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; }

		// Carried out at the end of the frame: the scene's objects go and the level is built anew.
		public static void LoadLevel(int index) {
			Engine.levelToLoad = index;
		}
	}

	public static class RenderSettings {
		public static float fogEndDistance = 300f;
	}

	public static class AudioListener {
		public static float volume = 1f;
	}

	public class AudioSource : Behaviour {
		public float volume = 1f;

		// No sound device here: the clip is not heard.
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) {
		}
	}

	public class AudioClip : Object {
	}

	public class AnimationClip : Object {
	}

	public class Animator : Behaviour {
		internal readonly Dictionary<string, object> parameters = new();

		public void SetFloat(string name, float value) { parameters[name] = value; }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		/// <summary>
		/// The trigger stays true once set and is never reset, unlike Unity, where the Animator
		/// clears a trigger when a transition uses it.
		/// </summary>
		public void SetTrigger(string name) { parameters[name] = true; }
	}

	public static class Debug {
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogWarning(object message) { Console.Error.WriteLine(message); }
	}

	public class SerializeField : Attribute {
	}

	public class HideInInspector : Attribute {
	}

	public class RangeAttribute : Attribute {
		public RangeAttribute(float min, float max) {
		}
	}

	public class RequireComponent : Attribute {
		/// <summary>
		/// The type is dropped and nothing is added, unlike Unity, which adds the required
		/// component along with the script that carries this attribute.
		/// </summary>
		public RequireComponent(Type type) {
		}
	}
}
