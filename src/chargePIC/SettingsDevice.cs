/*
 * Holds fixed constants for two device models, kept as text. Each property reads the application
 * settings store by name, and none has a setter. Callers must parse every value themselves.
 */
using System.Configuration;

namespace chargePIC
{
    /// <summary>
    /// Properties of the supported devices, as hex, read by name in uartCommunication.
    /// </summary>
    internal sealed class SettingsDevice : ApplicationSettingsBase
    {
        /// <summary>
        /// Every reader goes through this one synchronized instance.
        /// </summary>
        public static SettingsDevice Default { get; } = (SettingsDevice)Synchronized(new SettingsDevice());

        /// <summary>
        /// Application-scoped, so a value can come from the application configuration file but
        /// cannot be changed or saved at run time through this class. With no configured value, the
        /// default string is returned.
        /// </summary>
        [ApplicationScopedSetting, DefaultSettingValue("0720")]
        public string PIC16F87_ID => (string)this["PIC16F87_ID"];

        [ApplicationScopedSetting, DefaultSettingValue("1000")]
        public string PIC16F87_ProgMemSize => (string)this["PIC16F87_ProgMemSize"];

        [ApplicationScopedSetting, DefaultSettingValue("100")]
        public string PIC16F87_EEPROMsize => (string)this["PIC16F87_EEPROMsize"];

        [ApplicationScopedSetting, DefaultSettingValue("2100")]
        public string PIC16F87_EEPROMstartAddr => (string)this["PIC16F87_EEPROMstartAddr"];

        /// <summary>
        /// Read as hex, this address and the Config2 address are adjacent: 2007 and 2008.
        /// </summary>
        [ApplicationScopedSetting, DefaultSettingValue("2007")]
        public string PIC16F87_Config1Addr => (string)this["PIC16F87_Config1Addr"];

        [ApplicationScopedSetting, DefaultSettingValue("2008")]
        public string PIC16F87_Config2Addr => (string)this["PIC16F87_Config2Addr"];

        /// <summary>
        /// The two models share every default except this identifier, 0760 here against 0720 for
        /// the other model.
        /// </summary>
        [ApplicationScopedSetting, DefaultSettingValue("0760")]
        public string PIC16F88_ID => (string)this["PIC16F88_ID"];

        [ApplicationScopedSetting, DefaultSettingValue("1000")]
        public string PIC16F88_ProgMemSize => (string)this["PIC16F88_ProgMemSize"];

        [ApplicationScopedSetting, DefaultSettingValue("100")]
        public string PIC16F88_EEPROMsize => (string)this["PIC16F88_EEPROMsize"];

        [ApplicationScopedSetting, DefaultSettingValue("2100")]
        public string PIC16F88_EEPROMstartAddr => (string)this["PIC16F88_EEPROMstartAddr"];

        [ApplicationScopedSetting, DefaultSettingValue("2007")]
        public string PIC16F88_Config1Addr => (string)this["PIC16F88_Config1Addr"];

        [ApplicationScopedSetting, DefaultSettingValue("2008")]
        public string PIC16F88_Config2Addr => (string)this["PIC16F88_Config2Addr"];
    }
}
