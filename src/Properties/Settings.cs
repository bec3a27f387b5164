/*
 * Keeps two user-scoped strings, the gateway's serial port name and the recipients' phone numbers,
 * each empty until set; changes reach the user's settings store only when Save is called.
 */
using System.Configuration;

namespace FenroLia.Properties
{
    /// <summary>
    /// User settings: the short-message gateway's serial port and its recipients' numbers.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Created once per process, and Synchronized makes this shared instance thread-safe, so
        /// every caller of Default reads and writes the same values.
        /// </summary>
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string SMGPortName
        {
            get { return (string)this["SMGPortName"]; }
            set { this["SMGPortName"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string SMGPhoneNumbers
        {
            get { return (string)this["SMGPhoneNumbers"]; }
            set { this["SMGPhoneNumbers"] = value; }
        }
    }
}
