/*
 * Keeps three per-user values of the time-out calculator in one shared synchronized instance. Each
 * property reads or writes the base-class store under its own name and casts the stored object
 * back to its declared type.
 */
using System.Configuration;

namespace chargePIC.Properties
{
    /// <summary>
    /// User settings of the time-out calculator.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        /// <summary>
        /// With no user value stored, the default string is converted to a float, giving 20000000.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("20000000")]
        public float OscillatorFrequency
        {
            get { return (float)this["OscillatorFrequency"]; }
            // A user-scoped value set here stays in memory until the base class is told to save.
            set { this["OscillatorFrequency"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("20")]
        public decimal TimeOut
        {
            get { return (decimal)this["TimeOut"]; }
            set { this["TimeOut"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool SaveChangesTimeOut
        {
            get { return (bool)this["SaveChangesTimeOut"]; }
            set { this["SaveChangesTimeOut"] = value; }
        }
    }
}
