// Stand-in for the Unity engine's runtime services: time, keyboard input, PlayerPrefs, Application,
// Screen, Debug, the inspector attributes and the plain components (renderers, text meshes, audio,
// camera, particles, animator, canvas). Nothing is drawn and no sound is made: a played sound that is heard is a log line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float timeScale = 1f;

		internal static void Reset()
		{
			time = 0;
			deltaTime = 0;
			timeScale = 1f;
		}

		internal static void Advance(float frameTime)
		{
			deltaTime = frameTime * timeScale;
			time += deltaTime;
		}
	}

	public enum KeyCode
	{
		UpArrow,
		DownArrow,
		RightArrow,
		LeftArrow,
		LeftShift,
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

		/// <summary>
		/// The key reads as down during the next frame only.
		/// </summary>
		public static void PressKey(KeyCode key) { pressed.Add(key); }

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

		internal static void Reset()
		{
			pressed.Clear();
			down.Clear();
		}

		internal static void NextFrame()
		{
			down.Clear();
			down.UnionWith(pressed);
			pressed.Clear();
		}
	}

	/// <summary>
	/// Kept in a file in Application.persistentDataPath, so progress survives a restart.
	/// </summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, string> values = new Dictionary<string, string>();

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		internal static void Load()
		{
			values.Clear();
			if (!File.Exists(FilePath))
				return;
			foreach (string line in File.ReadAllLines(FilePath))
			{
				int tab = line.IndexOf('\t');
				if (tab > 0)
					values[line.Substring(0, tab)] = line.Substring(tab + 1);
			}
		}

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			var lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in values)
				lines.Add(pair.Key + "\t" + pair.Value);
			File.WriteAllLines(FilePath, lines);
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			string value;
			return values.TryGetValue(key, out value) ? int.Parse(value, CultureInfo.InvariantCulture) : defaultValue;
		}

		public static void SetInt(string key, int value) { values[key] = value.ToString(CultureInfo.InvariantCulture); }

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			string value;
			return values.TryGetValue(key, out value) ? float.Parse(value, CultureInfo.InvariantCulture) : defaultValue;
		}

		public static void SetFloat(string key, float value) { values[key] = value.ToString("R", CultureInfo.InvariantCulture); }
	}

	public enum RuntimePlatform
	{
		OSXPlayer,
		IPhonePlayer,
		Android,
	}

	public static class Application
	{
		/// <summary>
		/// Fixed to Android whatever machine runs the program, where Unity reports the platform
		/// that is actually running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static string persistentDataPath { get; internal set; }
	}

	public enum ScreenOrientation
	{
		Portrait = 1,
		AutoRotation = 5,
	}

	/// <summary>
	/// A portrait phone screen.
	/// </summary>
	public static class Screen
	{
		public static int width { get { return 1080; } }
		public static int height { get { return 1920; } }
		public static bool autorotateToLandscapeLeft = true;
		public static bool autorotateToLandscapeRight = true;
		public static ScreenOrientation orientation = ScreenOrientation.AutoRotation;

		static void ResetStandIn()
		{
			autorotateToLandscapeLeft = true;
			autorotateToLandscapeRight = true;
			orientation = ScreenOrientation.AutoRotation;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Out.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine(message); }
		public static void LogException(Exception exception) { Console.Error.WriteLine(exception); }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public abstract class PropertyAttribute : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		/// <summary>
		/// The type argument is dropped, unlike Unity, which adds the required component when a
		/// component carrying this attribute is added.
		/// </summary>
		public RequireComponent(Type requiredComponent) { }
	}

	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }

		public string text { get; private set; }
	}

	public sealed class Sprite : Object
	{
	}

	public sealed class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1f;
		public Audio.AudioMixerGroup outputAudioMixerGroup;

		/// <summary>
		/// Neither enabled nor the GameObject's active state is checked here, while Unity refuses
		/// to play a disabled AudioSource.
		/// </summary>
		public void Play() { PlayOneShot(clip); }

		public void PlayOneShot(AudioClip oneShot)
		{
			if (outputAudioMixerGroup is null || !outputAudioMixerGroup.audioMixer.Silent)
				Debug.Log("[sound] " + (oneShot is null ? "(none)" : oneShot.name));
		}
	}

	public sealed class Camera : Behaviour
	{
		public float orthographicSize = 5f;
	}

	public class Renderer : Component
	{
		public int sortingOrder;
	}

	public sealed class MeshRenderer : Renderer
	{
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public sealed class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	public sealed class ParticleSystem : Component
	{
		/// <summary>
		/// Empty body, where Unity starts emitting particles.
		/// </summary>
		public void Play() { }
	}

	public sealed class Animator : Behaviour
	{
		/// <summary>
		/// Empty body: the value is not stored, unlike Unity's Animator, which sets the parameter.
		/// </summary>
		public void SetBool(string name, bool value) { }
	}

	public sealed class Canvas : Behaviour
	{
	}

	public sealed class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
	}

	/// <summary>
	/// Calls static methods of the Java-side stand-ins in stubs/Android by class and method name.
	/// </summary>
	public class AndroidJavaClass : IDisposable
	{
		readonly Type javaClass;

		public AndroidJavaClass(string className) { javaClass = Android.JavaSide.Find(className); }

		public void CallStatic(string methodName, params object[] args) { Android.JavaSide.Call(javaClass, methodName, args); }

		public T CallStatic<T>(string methodName, params object[] args) { return (T)Android.JavaSide.Call(javaClass, methodName, args); }

		public void Dispose() { }
	}
}
