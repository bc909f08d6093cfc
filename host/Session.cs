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

		static void Click(string name)
		{
			Button button = ActiveButtons().LastOrDefault(b => b.name == name);
			if (button == null)
			{
				Console.WriteLine("No active button " + name);
				return;
			}
			Vector2 at = ((RectTransform)button.transform).anchoredPosition;
			EventSystem.Touch(button.gameObject, at, at);
		}

		static readonly Dictionary<string, Vector2> swipes = new Dictionary<string, Vector2>
		{
			{ "left", new Vector2(-200, 0) }, { "right", new Vector2(200, 0) },
			{ "up", new Vector2(0, 200) }, { "down", new Vector2(0, -200) },
		};

		static void Swipe(Vector2 move)
		{
			GameObject area = Engine.Objects().FirstOrDefault(o => o.name == "TouchArea" && o.activeInHierarchy);
			if (area == null)
			{
				Console.WriteLine("Nothing to touch here");
				return;
			}
			var from = new Vector2(UnityEngine.Screen.width / 2, UnityEngine.Screen.height / 2);
			EventSystem.Touch(area, from, from + move);
		}

		static IEnumerable<Button> ActiveButtons()
		{
			foreach (GameObject go in Engine.Objects())
			{
				var button = go.GetComponent<Button>();
				if (button != null && button.IsActive() && button.interactable)
					yield return button;
			}
		}

		/// <summary>
		/// Every active text with something to read, with its object's path and position, then the buttons.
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
				if (text != null && text.enabled && text.text.Length > 0 && Alpha(go, text.color.a) > 0.01f)
					screen.AppendLine(string.Format(CultureInfo.InvariantCulture, "  {0} \"{1}\" at {2}", Path(go), text.text.Replace("\n", " "), (Vector2)go.transform.position));
				else if (mesh != null && mesh.text.Length > 0 && mesh.color.a > 0.01f)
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
