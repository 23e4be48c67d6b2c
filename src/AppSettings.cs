using System;
using System.Linq;
using System.IO.IsolatedStorage;

namespace WP7_Metronome
{
    /// <summary>
    /// Application settings. Application settings allow you to easily persist name-value pairs while your application is running or 
    /// between instances of your application. The IsolatedStorageSettings class provides a dictionary of key/value pairs, and stores settings automatically 
    /// when a key/value is added or changed. All changes are persisted when the user exits the application.
    /// 
    /// http://msdn.microsoft.com/en-us/library/ff769510(VS.92).aspx
    /// </summary>
    public class AppSettings
    {
        /// <summary>
        /// Constructor that gets the application settings.
        /// </summary>
        /// 
        public AppSettings()
        {
            // If reading the settings store throws, the exception is swallowed and isolatedStore
            // stays null, so every later read or write through this instance fails.
            try
            {
                // Get the settings for this application.
                isolatedStore = IsolatedStorageSettings.ApplicationSettings;

            }
            catch (Exception)
            {
            }
        }

        // use the following if you're going to use the data interface as key and value pairs...

        public bool AddOrUpdateValue(string Key, Object value)
        {
            // The result is true when the key is new or the stored object differs by reference;
            // boxed values such as a double or int are separate objects, so an equal value stored
            // again still counts as changed and is rewritten.
            bool valueChanged = false;

            // If the key exists
            if (isolatedStore.Contains(Key))
            {
                // If the value has changed
                if (isolatedStore[Key] != value)
                {
                    // Store the new value
                    isolatedStore[Key] = value;
                    valueChanged = true;
                }
            }
            // Otherwise create the key.
            else
            {
                isolatedStore.Add(Key, value);
                valueChanged = true;
            }

            return valueChanged;
        }

        public valueType GetValueOrDefault<valueType>(string Key, valueType defaultValue)
        {
            valueType value;

            // If the key exists, retrieve the value.
            if (isolatedStore.Contains(Key))
            {
                // The cast must match the type stored under this key; reading an int key as double
                // throws an InvalidCastException instead of falling back to the default.
                value = (valueType)isolatedStore[Key];
            }
            // Otherwise, use the default value.
            else
            {
                value = defaultValue;
            }

            return value;
        }

        public valueType GetDefault<valueType>(string Key, valueType defaultValue)
        {
            // The key is ignored and nothing is read from storage; only the supplied default comes
            // back.
            return defaultValue;
        }

        public void Save()
        {
            // Each property setter calls this, so every single change is written to storage at
            // once rather than only when the app exits.
            isolatedStore.Save();
        }

        // here come the application specific settings

        // BPM

        private const string BpmKeyName = "Bpm";
        /// <summary>
        /// Kept inside the 20-240 range that the selector and tap input enforce.
        /// </summary>
        private const double BpmDefault = 120;

        public double BpmSetting
        {
            get
            {
                return GetValueOrDefault<double>(BpmKeyName, BpmDefault);
            }
            set
            {
                AddOrUpdateValue(BpmKeyName, value);
                Save();
            }
        }

        public double BpmSettingDefault
        {
            get
            {
                return BpmDefault;
            }
        }

        // Volume
        private const string VolumeKeyName = "Volume";
        private const int VolumeDefault = 10;

        public int VolumeSetting
        {
            get
            {
                return GetValueOrDefault<int>(VolumeKeyName, VolumeDefault);
            }
            set
            {
                AddOrUpdateValue(VolumeKeyName, value);
                Save();
            }
        }

        public int VolumeSettingDefault
        {
            get
            {
                return VolumeDefault;
            }
        }

        // Highlight 1st
        private const string Highlight1stKeyName = "Highlight1st";
        private const bool Highlight1stDefault = true;

        public bool Highlight1stSetting
        {
            get
            {
                return GetValueOrDefault<bool>(Highlight1stKeyName, Highlight1stDefault);
            }
            set
            {
                AddOrUpdateValue(Highlight1stKeyName, value);
                Save();
            }
        }

        public bool Highlight1stSettingDefault
        {
            get
            {
                return Highlight1stDefault;
            }
        }

        // shows the beat no inside tap button
        private const string ShowBeatNoKeyName = "ShowBeatNo";
        private const bool ShowBeatNoDefault = true;

        public bool ShowBeatNoSetting
        {
            get
            {
                return GetValueOrDefault<bool>(ShowBeatNoKeyName, ShowBeatNoDefault);
            }
            set
            {
                AddOrUpdateValue(ShowBeatNoKeyName, value);
                Save();
            }
        }

        public bool ShowBeatNoSettingDefault
        {
            get
            {
                return ShowBeatNoDefault;
            }
        }

        // Time signature
        private const string TimeSignatureKeyName = "TimeSignature";
        /// <summary>
        /// This is an index into MainPage's time signature list, not a beat count; index 2 selects
        /// 4/4.
        /// </summary>
        private const int TimeSignatureDefault = 2;

        public int TimeSignatureSetting
        {
            get
            {
                return GetValueOrDefault<int>(TimeSignatureKeyName, TimeSignatureDefault);
            }
            set
            {
                AddOrUpdateValue(TimeSignatureKeyName, value);
                Save();
            }
        }

        public int TimeSignatureSettingDefault
        {
            get
            {
                return TimeSignatureDefault;
            }
        }


        // Sound

        private const string SoundKeyName = "Sound";
        /// <summary>
        /// Must match a sound name prefix in MainPage's SoundTable, which appends " hi" and " lo";
        /// any other string makes the lookup throw.
        /// </summary>
        private const string SoundDefault = "Tic Tac";
        public string SoundSetting
        {
            get
            {
                return GetValueOrDefault<string>(SoundKeyName, SoundDefault);
            }
            set
            {
                AddOrUpdateValue(SoundKeyName, value);
                Save();
            }
        }

        public string SoundSettingDefault
        {
            get
            {
                return SoundDefault;
            }
        }

        private IsolatedStorageSettings isolatedStore;
    }
}
