using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Opencoding.CommandHandlerSystem;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GameHost
{
	/// <summary>
	/// One run of the game: starts scene 0, turns typed commands into the input a phone would give, runs
	/// game time and tells what the screen shows.
	/// </summary>
	public class Session
	{
		public Session(string dataFolder, bool touchOnly)
		{
			Engine.Reset(dataFolder);
			Scenes.Register(touchOnly);
			Engine.LoadScene(0);
		}

		/// <summary>
		/// Runs one command, then a second of game time (wait N runs N). False once the player quits.
		/// </summary>
		public bool Do(string command)
		{
			string[] words = command.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				return true;
			string rest = words.Length > 1 ? words[1] : "";
			float seconds = 1f;
			switch (words[0])
			{
				case "left": Input.PressKey(KeyCode.LeftArrow); break;
				case "right": Input.PressKey(KeyCode.RightArrow); break;
				case "up": Input.PressKey(KeyCode.UpArrow); break;
				case "down": Input.PressKey(KeyCode.DownArrow); break;
				case "shift": Input.PressKey(KeyCode.LeftShift); break;
				case "click": Click(rest); break;
				case "swipe":
					Vector2 move;
					if (!swipes.TryGetValue(rest, out move))
					{
						Console.WriteLine("swipe takes left, right, up or down: " + command);
						return true;
					}
					Swipe(move);
					break;
				case "tap": Swipe(Vector2.zero); break;
				case "cmd": CommandHandlers.Execute(rest); break;
				case "wait":
					if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
					{
						Console.WriteLine("wait takes a number of seconds: " + command);
						return true;
					}
					break;
				case "pause": Engine.SetApplicationPaused(true); break;
				case "resume": Engine.SetApplicationPaused(false); break;
				case "quit":
					PlayerPrefs.Save();
					return false;
				default:
					Console.WriteLine("Unknown command: " + command);
					return true;
			}
			Engine.Run(seconds);
			return true;
		}

		/// <summary>
		/// The screen's centre, in the pixels a touch is given in; a UI position is measured from it.
		/// </summary>
		static readonly Vector2 centre = new Vector2(UnityEngine.Screen.width / 2, UnityEngine.Screen.height / 2);

		static void Click(string name)
		{
			Button button = ActiveButtons().LastOrDefault(b => b.name == name);
			if (button == null)
			{
				Console.WriteLine("No active button " + name);
				return;
			}
			Vector2 at = centre + (Vector2)button.transform.position;
			EventSystem.Touch(TouchedAt(at), at, at);
		}

		// A swipe is a stroke across half the screen's width.
		static readonly Dictionary<string, Vector2> swipes = new Dictionary<string, Vector2>
		{
			{ "left", new Vector2(-540, 0) }, { "right", new Vector2(540, 0) },
			{ "up", new Vector2(0, 540) }, { "down", new Vector2(0, -540) },
		};

		static void Swipe(Vector2 move)
		{
			GameObject touched = TouchedAt(centre);
			if (touched == null)
			{
				Console.WriteLine("Nothing to touch here");
				return;
			}
			EventSystem.Touch(touched, centre, centre + move);
		}

		/// <summary>
		/// What a finger at this point reaches: the topmost active image whose rect holds it, the images
		/// drawn in hierarchy order, a later one on top.
		/// </summary>
		static GameObject TouchedAt(Vector2 point)
		{
			var images = new List<Image>();
			foreach (GameObject go in Engine.Objects())
				if (go.transform.parent == null)
					AddImages(go.transform, images);
			Image top = images.LastOrDefault(image => Holds((RectTransform)image.transform, point - centre));
			return top == null ? null : top.gameObject;
		}

		static void AddImages(Transform transform, List<Image> images)
		{
			var image = transform.GetComponent<Image>();
			if (image != null && image.IsActive())
				images.Add(image);
			for (int i = 0; i < transform.childCount; i++)
				AddImages(transform.GetChild(i), images);
		}

		static bool Holds(RectTransform rect, Vector2 point)
		{
			Vector2 offset = point - (Vector2)rect.position;
			return Math.Abs(offset.x) <= rect.sizeDelta.x / 2 && Math.Abs(offset.y) <= rect.sizeDelta.y / 2;
		}

		static bool OnScreen(Vector2 position)
		{
			return Math.Abs(position.x) <= centre.x && Math.Abs(position.y) <= centre.y;
		}

		/// <summary>
		/// Whether a world position lies within what the main camera shows.
		/// </summary>
		static bool InView(Vector2 position)
		{
			Camera camera = Engine.Objects().Select(o => o.GetComponent<Camera>()).LastOrDefault(c => c != null && c.enabled && c.gameObject.activeInHierarchy);
			if (camera == null)
				return false;
			Vector2 offset = position - (Vector2)camera.transform.position;
			float halfHeight = camera.orthographicSize;
			return Math.Abs(offset.y) <= halfHeight && Math.Abs(offset.x) <= halfHeight * centre.x / centre.y;
		}

		/// <summary>
		/// The buttons a finger can press: active, on the screen and not covered by an image drawn above.
		/// </summary>
		static IEnumerable<Button> ActiveButtons()
		{
			foreach (GameObject go in Engine.Objects())
			{
				var button = go.GetComponent<Button>();
				if (button == null || !button.IsActive() || !button.interactable || !OnScreen(go.transform.position))
					continue;
				GameObject touched = TouchedAt(centre + (Vector2)go.transform.position);
				if (touched != null && Within(touched.transform, go.transform))
					yield return button;
			}
		}

		static bool Within(Transform transform, Transform ancestor)
		{
			return transform == ancestor || (transform.parent != null && Within(transform.parent, ancestor));
		}

		/// <summary>
		/// Every active text on the screen with something to read, with its object's path and position, then
		/// the buttons a finger can press.
		/// </summary>
		public string Screen()
		{
			var screen = new StringBuilder();
			foreach (GameObject go in Engine.Objects())
			{
				if (!go.activeInHierarchy)
					continue;
				var text = go.GetComponent<Text>();
				var mesh = go.GetComponent<TextMesh>();
				if (text != null && text.enabled && text.text.Length > 0 && Alpha(go, text.color.a) > 0.01f && OnScreen(go.transform.position))
					screen.AppendLine(string.Format(CultureInfo.InvariantCulture, "  {0} \"{1}\" at {2}", Path(go), text.text.Replace("\n", " "), (Vector2)go.transform.position));
				else if (mesh != null && mesh.text.Length > 0 && mesh.color.a > 0.01f && InView(go.transform.position))
					screen.AppendLine(string.Format(CultureInfo.InvariantCulture, "  {0} \"{1}\" at {2}", Path(go), mesh.text, (Vector2)go.transform.position));
			}
			screen.AppendLine("  buttons: " + string.Join(", ", ActiveButtons().Select(b => b.name)));
			return screen.ToString();
		}

		static float Alpha(GameObject go, float alpha)
		{
			for (Transform t = go.transform; t != null; t = t.parent)
			{
				var group = t.GetComponent<CanvasGroup>();
				if (group != null)
					alpha *= group.alpha;
			}
			return alpha;
		}

		static string Path(GameObject go)
		{
			return go.transform.parent == null ? go.name : Path(go.transform.parent.gameObject) + "/" + go.name;
		}
	}
}
