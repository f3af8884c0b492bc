// Stand-in for the Dialogue System for Unity by Pixel Crushers (not its code): a working replacement
// with only the members the game calls: the language and its text table, localized labels, the
// dialogue data's item fields, and loading a saved game's level.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace PixelCrushers.DialogueSystem
{
	public static class DialogueManager
	{
		public static DisplaySettings DisplaySettings = new DisplaySettings();
		public static void SetLanguage(string language) { Localization.Language = language; }
	}

	public class DisplaySettings
	{
		public LocalizationSettings localizationSettings = new LocalizationSettings();
	}

	public class LocalizationSettings
	{
		public LocalizedTextTable localizedText;
	}

	public static class Localization
	{
		static string language;

		/// <summary>Starts as the machine's: the culture's name where the table has it (zh-CN), else its two-letter code.</summary>
		public static string Language
		{
			get {
				if (language == null) {
					CultureInfo culture = CultureInfo.CurrentUICulture;
					LocalizedTextTable table = DialogueManager.DisplaySettings.localizationSettings.localizedText;
					language = table != null && table.languages.Contains(culture.Name) ? culture.Name : culture.TwoLetterISOLanguageName;
				}
				return language;
			}
			set { language = value; }
		}
	}

	/// <summary>Read from tab-separated text: a header "field, then the languages", then a row a field.</summary>
	public class LocalizedTextTable
	{
		internal List<string> languages;
		Dictionary<string, string[]> rows = new Dictionary<string, string[]>();

		public LocalizedTextTable(string text)
		{
			string[][] lines = text.Split('\n').Where(l => l.Trim() != "").Select(l => l.TrimEnd('\r').Split('\t')).ToArray();
			languages = lines[0].Skip(1).ToList();
			foreach (string[] cells in lines.Skip(1))
				rows[cells[0]] = cells.Skip(1).ToArray();
		}

		/// <summary>The field's text in that language, or null where it has none.</summary>
		internal string Text(string field, string language)
		{
			string[] row;
			int i = languages.IndexOf(language);
			return rows.TryGetValue(field, out row) && i >= 0 && i < row.Length && row[i] != "" ? row[i] : null;
		}

		public string this[string field] { get { return Text(field, Localization.Language) ?? Text(field, "Default"); } }
	}

	/// <summary>Beside a Text, whose first text names the field; left as it is where the language has none.</summary>
	public class LocalizeUIText : MonoBehaviour
	{
		public string fieldName;
		Text text;

		void Awake()
		{
			text = GetComponent<Text>();
			if (string.IsNullOrEmpty(fieldName))
				fieldName = text.text;
		}

		void Start() { LocalizeText(); }

		public void LocalizeText()
		{
			string localized = DialogueManager.DisplaySettings.localizationSettings.localizedText.Text(fieldName, Localization.Language);
			if (localized != null)
				text.text = localized;
		}
	}

	/// <summary>The dialogue data, as item fields.</summary>
	public static class DialogueLua
	{
		public static Dictionary<string, object> itemFields = new Dictionary<string, object>();
		public static void SetItemField(string item, string field, object value) { itemFields[item + "." + field] = value; }
	}

	public static class PersistentDataManager
	{
		public static void Reset() { DialogueLua.itemFields.Clear(); }
	}

	/// <summary>Loads the level named by SavedLevelName="..." in PlayerPrefs "savedgame" + slot.</summary>
	public class GameSaver : MonoBehaviour
	{
		public void LoadGame(int slot)
		{
			Match saved = Regex.Match(PlayerPrefs.GetString("savedgame" + slot), "SavedLevelName=\"([^\"]*)\"");
			if (saved.Success)
				GetComponentInChildren<LevelManager>().LoadLevel(saved.Groups[1].Value);
		}
	}

	public class LevelManager : MonoBehaviour
	{
		public void LoadLevel(string levelName) { SceneManager.LoadScene(levelName); }
	}
}
