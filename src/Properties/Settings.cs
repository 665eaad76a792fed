using System.Configuration;

namespace ReportNotification.Properties
{
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>Milliseconds between two attempts to show a queued report.</summary>
        [ApplicationScopedSetting, DefaultSettingValue("5000")]
        public int NotificationIntervalMillis
        {
            get { return (int)this["NotificationIntervalMillis"]; }
        }

        /// <summary>Readings below this, in mg/dL, are hypoglycemia.</summary>
        [ApplicationScopedSetting, DefaultSettingValue("70")]
        public int GlucoseMin
        {
            get { return (int)this["GlucoseMin"]; }
        }

        /// <summary>Readings above this, in mg/dL, are hyperglycemia.</summary>
        [ApplicationScopedSetting, DefaultSettingValue("180")]
        public int GlucoseMax
        {
            get { return (int)this["GlucoseMax"]; }
        }

        // The periods of the pre-meal levels, as hours of the day that starts at 05:00; an hour
        // above 23 falls on the next date.
        [ApplicationScopedSetting, DefaultSettingValue("5")]
        public int MorningStart
        {
            get { return (int)this["MorningStart"]; }
        }

        [ApplicationScopedSetting, DefaultSettingValue("11")]
        public int MorningEnd
        {
            get { return (int)this["MorningEnd"]; }
        }

        [ApplicationScopedSetting, DefaultSettingValue("11")]
        public int DayStart
        {
            get { return (int)this["DayStart"]; }
        }

        [ApplicationScopedSetting, DefaultSettingValue("17")]
        public int DayEnd
        {
            get { return (int)this["DayEnd"]; }
        }

        [ApplicationScopedSetting, DefaultSettingValue("17")]
        public int EveningStart
        {
            get { return (int)this["EveningStart"]; }
        }

        [ApplicationScopedSetting, DefaultSettingValue("23")]
        public int EveningEnd
        {
            get { return (int)this["EveningEnd"]; }
        }

        [ApplicationScopedSetting, DefaultSettingValue("23")]
        public int NightStart
        {
            get { return (int)this["NightStart"]; }
        }

        [ApplicationScopedSetting, DefaultSettingValue("29")]
        public int NightEnd
        {
            get { return (int)this["NightEnd"]; }
        }

        /// <summary>Minutes on each side of an insulin event.</summary>
        [ApplicationScopedSetting, DefaultSettingValue("120")]
        public int InsulinInterval
        {
            get { return (int)this["InsulinInterval"]; }
        }
    }
}
