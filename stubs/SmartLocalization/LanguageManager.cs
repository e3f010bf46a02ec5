// A small working replacement for SmartLocalization's LanguageManager (outside code that no registry
// serves): it loads Resources/{language}.txt beside the game as key=value lines. The first line of
// Resources/languages.list names the first supported language.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace SmartLocalization
{
	public delegate void ChangeLanguageEventHandler(LanguageManager thisLanguageManager);

	public class LanguageManager
	{
		static LanguageManager instance;

		Dictionary<string, string> texts = new Dictionary<string, string>();

		public static LanguageManager Instance
		{
			get { return instance ?? (instance = new LanguageManager()); }
		}

		public static bool HasInstance
		{
			get { return instance != null; }
		}

		/// <summary>The replacement holds no scene object, so it always outlives a scene load.</summary>
		public static void SetDontDestroyOnLoad()
		{
		}

		public event ChangeLanguageEventHandler OnChangeLanguage;

		public string LoadedLanguage { get; private set; }

		static string FilePath(string name)
		{
			return Path.Combine(AppContext.BaseDirectory, "Resources", name);
		}

		/// <summary>Loads the language's file; a language with no file is refused and the loaded one stays.</summary>
		public void ChangeLanguage(string languageCode)
		{
			string path = FilePath(languageCode + ".txt");
			if (!File.Exists(path))
			{
				UnityEngine.Debug.LogError("LanguageManager: no file for language " + languageCode);
				return;
			}
			texts = File.ReadAllLines(path).Where(l => l.Contains('='))
				.ToDictionary(l => l.Substring(0, l.IndexOf('=')).Trim(), l => l.Substring(l.IndexOf('=') + 1).Trim().Replace("\\n", "\n"));
			LoadedLanguage = languageCode;
			OnChangeLanguage?.Invoke(this);
		}

		/// <summary>The text of the key in the loaded language, or null where it has none.</summary>
		public string GetTextValue(string key)
		{
			return texts.TryGetValue(key, out string value) ? value : null;
		}

		/// <summary>The machine's language where the game has it, else the first supported language.</summary>
		public string GetSupportedSystemLanguageCode()
		{
			string system = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
			return File.Exists(FilePath(system + ".txt")) ? system : File.ReadAllLines(FilePath("languages.list"))[0].Trim();
		}
	}
}
