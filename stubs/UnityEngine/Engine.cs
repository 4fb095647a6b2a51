// Stand-in for the Unity engine, which can't run here: the frame, scene loading, time, input, GUI
// recording, quality levels, sounds and the log. Only what src/ and play/ call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace UnityEngine {
	// What the host drives: one frame of 0.02 s at a time; the host's builder makes each level.
	public static class Engine {
		public static string[] levels = { };
		public static Action<string> buildLevel;
		public static bool quit;
		internal static string pending;

		public static void Frame() {
			Time.deltaTime = 0.02f * Time.timeScale;
			if (pending != null) Load();
			if (Time.timeScale > 0) {
				Call("FixedUpdate");
				Rigidbody.Step();
			}
			Call("Update");
			GUI.shown.Clear();
			Call("OnGUI");
			Time.time += Time.deltaTime;
			Input.keyDown = null;
			GUI.click = null;
			GUI.slide = null;
			if (quit) End();
		}

		// A fresh engine for a new run.
		public static void Reset() {
			End();
			quit = false;
			pending = null;
			Time.time = 0;
			Time.timeScale = 1;
			Application.loadedLevelName = "";
			Input.acceleration = Vector3.zero;
			Input.touches = new Touch[0];
			Debug.log.Clear();
		}

		// Start runs before a script's first other message.
		static void Call(string message) {
			foreach (Component c in GameObject.Live<Component>())
				if (c.gameObject.activeInHierarchy) {
					if (!c.started) {
						c.started = true;
						c.Send("Start");
					}
					c.Send(message);
				}
		}

		static void Load() {
			string level = pending;
			pending = null;
			foreach (GameObject g in GameObject.all.ToList())
				if (g.transform.parent is null && !g.keep) g.Kill();
			Application.loadedLevelName = level;
			int first = GameObject.all.Count;
			GameObject.loading = true;
			buildLevel(level);
			GameObject.loading = false;
			foreach (GameObject g in GameObject.all.Skip(first).ToList())
				if (g.activeInHierarchy) g.Changed();
			int index = Array.IndexOf(levels, level);
			foreach (Component c in GameObject.Live<Component>())
				if (c.gameObject.activeInHierarchy) c.Send("OnLevelWasLoaded", index);
		}

		// As when a player closes: every object gets OnDisable and OnDestroy.
		static void End() {
			foreach (GameObject g in GameObject.all.ToList())
				if (g.transform.parent is null) g.Kill();
		}
	}

	public static class Application {
		public static bool runInBackground;
		public static string loadedLevelName = "";

		// Loads at the start of the next frame.
		public static void LoadLevel(string name) {
			Debug.Log("Application.LoadLevel(" + name + ")");
			Engine.pending = name;
		}

		public static void LoadLevel(int index) {
			LoadLevel(Engine.levels[index]);
		}

		public static void Quit() {
			Debug.Log("Application.Quit()");
			Engine.quit = true;
		}
	}

	public static class Time {
		public static float time, deltaTime, timeScale = 1;
	}

	public static class Screen {
		public static int width = 1280, height = 720;
	}

	public enum KeyCode { Escape }

	public struct Touch {
	}

	public static class Input {
		public static Vector3 acceleration;
		public static Touch[] touches = new Touch[0];
		public static KeyCode? keyDown;

		public static bool GetKeyDown(KeyCode key) {
			return keyDown == key;
		}
	}

	public static class Debug {
		public static readonly List<string> log = new List<string>();

		public static void Log(object message) {
			log.Add(message.ToString());
		}
	}

	public static class QualitySettings {
		public static readonly string[] names = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		static int level = 3;

		public static int GetQualityLevel() {
			return level;
		}

		public static void SetQualityLevel(int index) {
			level = index;
			Debug.Log("QualitySettings.SetQualityLevel(" + index + ") " + names[index]);
		}
	}

	public class AudioClip : Object {
	}

	public static class AudioSource {
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1) {
			Debug.Log("AudioSource.PlayClipAtPoint(" + clip.name + ")");
		}
	}

	public class Font : Object {
	}

	public class GUISkin {
		public Font font;
	}

	public struct Rect {
		public Rect(float x, float y, float width, float height) {
		}
	}

	// Each call is recorded for the frame's printout, rich-text tags left out as the screen shows them.
	public static class GUI {
		public static GUISkin skin = new GUISkin();
		public static readonly List<string> shown = new List<string>();
		public static string click;
		public static float? slide;

		static void Show(string kind, string text) {
			shown.Add(kind + ": " + Regex.Replace(text, "<[^>]*>", ""));
		}

		public static void Box(Rect position, string text) {
			Show("Box", text);
		}

		public static void Label(Rect position, string text) {
			Show("Label", text);
		}

		public static bool Button(Rect position, string text) {
			Show("Button", text);
			return click == text;
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) {
			if (slide != null) value = Math.Clamp(slide.Value, leftValue, rightValue);
			Show("Slider", value.ToString());
			return value;
		}
	}
}
