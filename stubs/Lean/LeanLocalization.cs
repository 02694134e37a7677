// Stand-in for Lean Localization (namespace Lean): a scene component holding phrases per language.
using System.Collections.Generic;
using UnityEngine;

namespace Lean
{
	public class LeanTranslation
	{
		public string Language;
		public string Text;
	}

	public class LeanPhrase
	{
		public string Name;
		public List<LeanTranslation> Entries = new List<LeanTranslation>();
	}

	public class LeanLocalization : MonoBehaviour
	{
		static LeanLocalization instance;

		public List<LeanPhrase> Phrases = new List<LeanPhrase>();

		string currentLanguage = "English";
		public string CurrentLanguage { get { return currentLanguage; } set { currentLanguage = value; } }

		void Awake() { if (instance == null) instance = this; }

		public static LeanLocalization GetInstance()
		{
			if (instance == null) instance = (LeanLocalization)FindObjectOfType(typeof(LeanLocalization));
			return instance;
		}

		// The phrase's text in the current language, or null when missing.
		public static string GetTranslationText(string phraseName)
		{
			var loc = GetInstance();
			if (loc == null || loc.Phrases == null) return null;
			foreach (var p in loc.Phrases)
				if (p != null && p.Name == phraseName && p.Entries != null)
					foreach (var e in p.Entries)
						if (e != null && e.Language == loc.currentLanguage) return e.Text;
			return null;
		}
	}
}
