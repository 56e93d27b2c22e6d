/*
 * Keeps four player preferences (60 FPS mode, language index, music, sound) in memory, backed by
 * PlayerPrefs. The constructor reads them once, and each setter writes through to PlayerPrefs,
 * updates its field and raises onSettingsChanged.
 */
using UnityEngine;

namespace Clicker {
	public delegate void OnSettingsChanged();

	public class LocalSettings {
		private const string VALUE_FPS60 = "FPS60";
		private const string VALUE_LANGUAGE = "LANGUAGE";
		private const string VALUE_MUSIC = "MUSIC";
		private const string VALUE_SOUND = "SOUND";

		public event OnSettingsChanged onSettingsChanged;

		private bool _FPS60;
		private int _Language;
		private bool _Sound;
		private bool _Music;

		public LocalSettings() {
			// Booleans are stored as 1 or 0, and any stored value other than 1 reads as false.
			// Missing keys default to FPS60, music and sound on, and language 0.
			_FPS60 = PlayerPrefs.GetInt (VALUE_FPS60, 1) == 1;
			_Language = PlayerPrefs.GetInt (VALUE_LANGUAGE, 0);
			_Music = PlayerPrefs.GetInt (VALUE_MUSIC, 1) == 1;
			_Sound  = PlayerPrefs.GetInt (VALUE_SOUND, 1) == 1;

			// Also set here so the saved choice applies at startup: 60 when enabled, otherwise 30.
			Application.targetFrameRate = (!_FPS60) ? 30 : 60;
		}

		public bool FPS60 {
			get {
				return _FPS60;
			}
			set {
				PlayerPrefs.SetInt (VALUE_FPS60, (!value) ? 0 : 1);
				_FPS60 = value;
				Application.targetFrameRate = (!value) ? 30 : 60;
				// Raised on every assignment, even when the value is unchanged.
				if (onSettingsChanged != null) { onSettingsChanged (); }
			}
		}

		public int Language {
			get {
				return _Language;
			}
			set {
				PlayerPrefs.SetInt (VALUE_LANGUAGE, value);
				_Language = value;
				if (onSettingsChanged != null) { onSettingsChanged (); }
			}
		}
		public bool Sound {
			get {
				return _Sound;
			}
			set {
				PlayerPrefs.SetInt (VALUE_SOUND, (!value) ? 0 : 1);
				_Sound = value;
				if (onSettingsChanged != null) { onSettingsChanged (); }
			}
		}
		public bool Music {
			get {
				return _Music;
			}
			set {
				PlayerPrefs.SetInt (VALUE_MUSIC, (!value) ? 0 : 1);
				_Music = value;
				if (onSettingsChanged != null) { onSettingsChanged (); }
			}
		}
	}
}
