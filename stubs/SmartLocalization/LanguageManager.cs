// Stand-in for SmartLocalization: reads the language files in Resources/Localization beside the game
// (one "key=text" line a key, "\n" for a line break). English until ChangeLanguage picks another.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace SmartLocalization
{
	public delegate void ChangeLanguageEventHandler(LanguageManager thisLanguageManager);

	public class SmartCultureInfo
	{
		public string languageCode;

		public SmartCultureInfo(string languageCode) { this.languageCode = languageCode; }

		public override string ToString() { return languageCode; }
	}

	public class LanguageManager : MonoBehaviour
	{
		static LanguageManager instance;
		readonly Dictionary<string, string> texts = new Dictionary<string, string>();

		public event ChangeLanguageEventHandler OnChangeLanguage;

		public static LanguageManager Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new GameObject("LanguageManager").AddComponent<LanguageManager>();
					instance.Load("en");
				}
				return instance;
			}
		}

		public static bool HasInstance { get { return instance != null; } }

		/// <summary>
		/// Language files are read from disk beside the running program, whereas the real plug-in
		/// loads them through Unity's Resources.
		/// </summary>
		static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources", "Localization"); } }

		public static void SetDontDestroyOnLoad() { DontDestroyOnLoad(Instance.gameObject); }

		public List<SmartCultureInfo> GetSupportedLanguages()
		{
			var languages = new List<SmartCultureInfo>();
			string[] files = Directory.GetFiles(Folder, "*.txt");
			Array.Sort(files, StringComparer.Ordinal);
			foreach (string file in files)
				languages.Add(new SmartCultureInfo(Path.GetFileNameWithoutExtension(file)));
			return languages;
		}

		public void ChangeLanguage(SmartCultureInfo cultureInfo)
		{
			Load(cultureInfo.languageCode);
			if (OnChangeLanguage != null)
				OnChangeLanguage(this);
		}

		/// <summary>
		/// Null for a key the language does not have.
		/// </summary>
		public string GetTextValue(string key)
		{
			string text;
			return texts.TryGetValue(key, out text) ? text : null;
		}

		void Load(string languageCode)
		{
			texts.Clear();
			foreach (string line in File.ReadAllLines(Path.Combine(Folder, languageCode + ".txt")))
			{
				int separator = line.IndexOf('=');
				if (separator > 0)
					texts[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim().Replace("\\n", "\n");
			}
		}

		void OnDestroy()
		{
			if (ReferenceEquals(instance, this))
				instance = null;
		}
	}
}
