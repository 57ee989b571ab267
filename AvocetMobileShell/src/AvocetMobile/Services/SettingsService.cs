/*
 * Persists app settings in Android's default shared preferences under one key each, through a
 * single reader and a single editor made in the constructor. Every setter writes and commits at
 * once, so values survive restarts. Dates and booleans are mostly stored as strings and parsed
 * back, falling to a default when parsing fails, while list and object values go through a
 * serialize/deserialize extension pair. The as-of date, culture-change flag, authenticated user
 * and web API version live only in memory, and setting the as-of date is announced through the
 * event aggregator. Saved logins are kept as a string set of comma-joined username, hash and
 * header entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Preferences;

using Caliburn.Micro;

using Velroren.AvocetVM.Client.Mobile.DataModels.Usage;
using Velroren.AvocetVM.Client.Mobile.HandlerMessages;
using Velroren.AvocetVM.Client.Mobile.Settings;
using Velroren.AvocetVM.Client.Mobile.Utilities;
using Velroren.AvocetVM.Utilities;

using TinyIoC;

namespace AvocetMobile.Services
{
	public class SettingsService : SettingsServiceBase, ISettingsService
	{
		/// <summary>
		/// Preference keys; renaming one leaves any value already saved under the old key unread.
		/// </summary>
		private const string HideToolbarSetting = "pref_key_hide_toolbar";
		private const string SelectedThemeSetting = "pref_key_selected_theme";
		private const string LastDateEnteredSetting = "pref_key_last_date_setting";
		private const string DefaultDateSetting = "pref_key_default_day";
		private const string LastLoggedInUserSetting = "pref_key_last_logged_in_user_setting";
		private const string SavePasswordSetting = "pref_key_save_password_setting";
		private const string CacheVersionDictionarySetting = "pref_key_cache_version_dictionary_setting";
		private const string AuthenticatedUsersSetting = "pref_key_authenticated_users";
		private const string LastSelectedRouteIdSetting = "pref_key_last_selected_route_id";
		private const string LastSelectedStopIdSetting = "pref_key_last_selected_stop_id";
		private const string LastSelectedCultureSetting = "pref_key_last_selected_culture";
		private const string LastFeedbackEnteredSetting = "pref_key_last_feedback_setting";
		private const string PerformanceMetricsSetting = "pref_key_performance_metrics_setting";
		private const string ApplicationIdsSetting = "pref_key_application_ids_setting";
		private const string LastApplicationIdSetting = "pref_key_last_application_id_setting";
		private const string WorkOfflineSetting = "pref_key_work_offline_setting";
		private const string EnforceSSLCheckSetting = "pref_key_enforce_ssl_check";

		private readonly ISharedPreferences _defaultSharedPreferences;
		/// <summary>
		/// One editor is shared by every setter; each Commit flushes whatever is pending on it,
		/// including puts made by other setters.
		/// </summary>
		private readonly ISharedPreferencesEditor _defaultSharedPreferencesEditor;
		/// <summary>
		/// Resolved in the constructor, so IEventAggregator must be registered in the container
		/// before this service is built.
		/// </summary>
		private readonly IEventAggregator _eventAggregator;

		/// <summary>
		/// Null until first read or set and never persisted, so each new instance starts again from
		/// today.
		/// </summary>
		private DateTime? _asOfDate = null;

		public SettingsService()
		{
			_defaultSharedPreferences = PreferenceManager.GetDefaultSharedPreferences(Application.Context);
			_defaultSharedPreferencesEditor = _defaultSharedPreferences.Edit();
			_eventAggregator = TinyIoCContainer.Current.Resolve<IEventAggregator>();
		}

		public DateTime AsOfDate 
		{ 
			get 
			{
				if (_asOfDate.HasValue) return _asOfDate.Value;

				// The first read pins today's local date and relabels it as UTC without shifting
				// the clock value; later reads keep returning that same date even after midnight.
				_asOfDate = DateTime.SpecifyKind(DateTime.Today, DateTimeKind.Utc);

				return _asOfDate.Value;
			} 
			set
			{
				// Relabels rather than converts: a local 08:00 stays 08:00 and only its Kind
				// becomes Utc.
				_asOfDate = DateTime.SpecifyKind(value, DateTimeKind.Utc);

				// Published on every set, even when the date is unchanged.
				_eventAggregator.Publish(new AsOfDateMessage(_asOfDate.Value));
			}
		}

		public DateTime DefaultNavigationDate
		{
			get { return GetDefaultNavigationDate(DefaultNavigationDateMode, LastDateEntered); }
		}

		public NavigationDateMode DefaultNavigationDateMode
		{
			get
			{
				int value;
				// Stored as the enum's integer in text form, with Today's number as the default
				// text.
				var defaultValue = ((int)NavigationDateMode.Today).ToString();

				// If the stored text is not an integer, TryParse leaves value at 0, so a corrupt
				// entry yields the mode numbered 0.
				int.TryParse(_defaultSharedPreferences.GetString(DefaultDateSetting, defaultValue), out value);

				return (NavigationDateMode)value;
			}
			set
			{
				int intValue = (int)value;

				// Written as a string to match the GetString read; a PutInt under this key would
				// make the getter's GetString throw.
				_defaultSharedPreferencesEditor.PutString(DefaultDateSetting, intValue.ToString());
				_defaultSharedPreferencesEditor.Commit();
			}
		}

		public DateTime LastDateEntered
		{
			get
			{
				DateTime result;

				if (DateTime.TryParse(_defaultSharedPreferences.GetString(LastDateEnteredSetting, string.Empty), out result))
				{
					return result;
				}

				// A missing or unparsable entry gives DateTime.MinValue.
				return new DateTime();
			}
			set
			{
				// Stored as the default ToString text, which drops fractions of a second and is
				// parsed back under the current culture.
				_defaultSharedPreferencesEditor.PutString(LastDateEnteredSetting, value.ToString());
				_defaultSharedPreferencesEditor.Commit();
			}
		}

		public string LastLoggedInUser
		{
			get
			{
				return _defaultSharedPreferences.GetString(LastLoggedInUserSetting, string.Empty);
			}
			set
			{
				_defaultSharedPreferencesEditor.PutString(LastLoggedInUserSetting, value);
				_defaultSharedPreferencesEditor.Commit();
			}
		}

		public bool SavePassword
		{
			get
			{
				bool result;

				// bool.ToString writes "True" or "False", which TryParse accepts; missing or other
				// text yields false.
				if (bool.TryParse(_defaultSharedPreferences.GetString(SavePasswordSetting, string.Empty), out result))
				{
					return result;
				}

				return false;
			}
			set
			{
				_defaultSharedPreferencesEditor.PutString(SavePasswordSetting, value.ToString());
				_defaultSharedPreferencesEditor.Commit();
			}
		}

		/// <summary>
		/// Memory only; not written to preferences.
		/// </summary>
		public bool IsCultureChanged { get; set; }

		public string CacheVersionDictionary
		{
			get
			{
				return _defaultSharedPreferences.GetString(CacheVersionDictionarySetting, string.Empty);
			}
			set
			{
				_defaultSharedPreferencesEditor.PutString(CacheVersionDictionarySetting, value);
				_defaultSharedPreferencesEditor.Commit();
			}
		}

		/// <summary>
		/// Memory only, and separate from the persisted login set read by GetAuthenticatedUser.
		/// </summary>
		public string AuthenticatedUser { get; set; }

		public bool HideToolbar
		{
			get
			{
				return _defaultSharedPreferences.GetBoolean(HideToolbarSetting, false);
			}

			set
			{
				_defaultSharedPreferencesEditor.PutBoolean(HideToolbarSetting, value);
				_defaultSharedPreferencesEditor.Commit();
			}
		}
		
		public string Theme
		{
			get
			{
				// Falls back to "brown" when no theme has been saved.
				return _defaultSharedPreferences.GetString(SelectedThemeSetting, "brown");
			}

			set
			{
				_defaultSharedPreferencesEditor.PutString(SelectedThemeSetting, value);
				_defaultSharedPreferencesEditor.Commit();
			}
		}

		/// <summary>
		/// Returns the stored header for a username whose saved hash matches. Example: with entry
		/// "u1,h1,hdr", hash "h1" returns "hdr", hash "h2" throws, and username "u2" returns null.
		/// </summary>
		public string GetAuthenticatedUser(string username, string hash)
		{
			var persistedValueHashSet = _defaultSharedPreferences.GetStringSet(AuthenticatedUsersSetting, new List<string>());

			// No persisted user
			if (persistedValueHashSet == null) return null;

			// The trailing comma stops "u" from matching an entry for "u2".
			var persistedValue = persistedValueHashSet.FirstOrDefault(u => u.StartsWith(username + ","));

			// No persisted value for this user
			if (persistedValue == null) return null;

			var persistedValues = persistedValue.Split(',');

			// Exactly three fields are required, so a username, hash or header containing a comma
			// makes the entry unreadable and this throws.
			if (persistedValues == null || persistedValues.Length != 3) 
				throw new ArgumentException("The persisted authenticated user has a malformed hash/header.", persistedValue);

			// Password change since persisted value
			if (persistedValues[1] != hash) 
				throw new ArgumentException("Invalid username/password.", persistedValue);

			return persistedValues[2];
		}

		/// <summary>
		/// Replaces the first existing entry for the username with the new comma-joined one and
		/// commits, so a call after a password change overwrites the old hash.
		/// </summary>
		public void SetAuthenticatedUser(string username, string hash, string aunthenticatedHeader)
		{
			// Get a copy of the persisted set of users
			var persistedValueHashSet = new List<string>(_defaultSharedPreferences.GetStringSet(AuthenticatedUsersSetting, new List<string>()));
			// Same prefix match as GetAuthenticatedUser, so both methods find the same entry.
			var persistedValue = persistedValueHashSet.FirstOrDefault(u => u.StartsWith(username + ","));

			// Replace the persisted user
			if (persistedValue != null)
			{
				persistedValueHashSet.Remove(persistedValue);
			}

			// Add the new user, hash and header to the set
			persistedValueHashSet.Add(username + "," + hash + "," + aunthenticatedHeader);
			// A new collection is written rather than the one read, as Android expects for
			// string-set changes to be saved.
			_defaultSharedPreferencesEditor.PutStringSet(AuthenticatedUsersSetting, persistedValueHashSet);
			_defaultSharedPreferencesEditor.Commit();
		}

		public void Reset()
		{
			// Clears every key in the default preference file, saved logins included; in-memory
			// values such as the as-of date are untouched.
			_defaultSharedPreferencesEditor.Clear();
			_defaultSharedPreferencesEditor.Commit();
		}

		public string LastSelectedRouteId 
		{
			get
			{
				// Empty when nothing has been selected yet.
				return _defaultSharedPreferences.GetString(LastSelectedRouteIdSetting, string.Empty);
			}

			set
			{
				_defaultSharedPreferencesEditor.PutString(LastSelectedRouteIdSetting, value);
				_defaultSharedPreferencesEditor.Commit();
			}
		}
		public string LastSelectedStopId 
		{
			get
			{
				return _defaultSharedPreferences.GetString(LastSelectedStopIdSetting, string.Empty);
			}

			set
			{
				_defaultSharedPreferencesEditor.PutString(LastSelectedStopIdSetting, value);
				_defaultSharedPreferencesEditor.Commit();
			}
		}
		public string LastSelectedCulture
		{
			get
			{
				return _defaultSharedPreferences.GetString(LastSelectedCultureSetting, string.Empty);
			}
			set
			{
				_defaultSharedPreferencesEditor.PutString(LastSelectedCultureSetting, value);
				_defaultSharedPreferencesEditor.Commit();
			}
		}

		public DateTime LastFeedbackEntered
		{
			get
			{
				DateTime result;

				// Parsed the same way as LastDateEntered: missing or unparsable text gives
				// DateTime.MinValue.
				if (DateTime.TryParse(_defaultSharedPreferences.GetString(LastFeedbackEnteredSetting, string.Empty), out result))
				{
					return result;
				}

				return new DateTime();
			}

			set
			{
				_defaultSharedPreferencesEditor.PutString(LastFeedbackEnteredSetting, value.ToString());
				_defaultSharedPreferencesEditor.Commit();
			}
		}

		public Dictionary<string, Metric> PerformanceMetrics
		{
			get
			{
				// Edits to the returned dictionary are stored only by assigning it back through
				// the setter, which serializes and commits it.
				return _defaultSharedPreferences.GetString(PerformanceMetricsSetting, string.Empty).DeserializedValue<Dictionary<string, Metric>>();
			}

			set
			{
				_defaultSharedPreferencesEditor.PutString(PerformanceMetricsSetting, value.SerializedValue<Dictionary<string, Metric>>());
				_defaultSharedPreferencesEditor.Commit();
			}
		}

		public List<StringPair> ApplicationIds
		{
			get
			{
				// As with PerformanceMetrics, list changes persist only when assigned back.
				return _defaultSharedPreferences.GetString(ApplicationIdsSetting, string.Empty).DeserializedValue<List<StringPair>>();
			}

			set
			{
				_defaultSharedPreferencesEditor.PutString(ApplicationIdsSetting, value.SerializedValue<List<StringPair>>());
				_defaultSharedPreferencesEditor.Commit();
			}
		}

		public StringPair LastApplicationId
		{
			get
			{
				return _defaultSharedPreferences.GetString(LastApplicationIdSetting, string.Empty).DeserializedValue<StringPair>();
			}

			set
			{
				_defaultSharedPreferencesEditor.PutString(LastApplicationIdSetting, value.SerializedValue<StringPair>());
				_defaultSharedPreferencesEditor.Commit();
			}
		}

		public bool WorkOffline
		{
			get
			{
				// Defaults to false; NetworkConnectionService.IsOnline reads this through
				// ISettingsService and reports offline while it is true.
				return _defaultSharedPreferences.GetBoolean(WorkOfflineSetting, false);
			}

			set
			{
				_defaultSharedPreferencesEditor.PutBoolean(WorkOfflineSetting, value);
				_defaultSharedPreferencesEditor.Commit();
			}
		}

		public bool EnforceSSLCheck
		{
			get
			{
				// Defaults to true, so the check stays on until explicitly turned off.
				return _defaultSharedPreferences.GetBoolean(EnforceSSLCheckSetting, true);
			}

			set
			{
				_defaultSharedPreferencesEditor.PutBoolean(EnforceSSLCheckSetting, value);
				_defaultSharedPreferencesEditor.Commit();
			}
		}

		/// <summary>
		/// Memory only; 0 until something sets it.
		/// </summary>
		public double LastAccessWebAPIVersion { get; set; }
  }
}
