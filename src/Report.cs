/*
 * Plain data holders for the glucose reports that ReportFactory fills: a daily report with events,
 * spread and per-period levels, a multi-day summary, and the time and value points and events
 * these are built from.
 */
using System;
using System.Collections.Generic;

namespace ReportNotification.Notification
{
    public class AvgLine
    {
        /// <summary>
        /// CreateAvg fills this with every input reading except the last, in input order.
        /// </summary>
        public List<Point> points = new List<Point>();
    }

    public class Point
    {
        public DateTime Time;
        public double Value;

        public Point(DateTime time, double value)
        {
            Time = time;
            Value = value;
        }
    }

    public class BaseReport
    {
        public string PatientName { get; set; }
    }

    public class DailyReport : BaseReport
    {
        public string Id { get; set; }
        public List<ReportEvent> Events { get; } = new List<ReportEvent>();
        /// <summary>
        /// Set from the mean of the points as (mean + 46.7) / 28.7.
        /// </summary>
        public double HB { get; set; }
        public double Iqr { get; set; }
        public DateTime PeakTime { get; set; }
        /// <summary>
        /// The peak point's value, truncated to an int.
        /// </summary>
        public int PeakValue { get; set; }
        public DateTime DailyStatsDay { get; set; }
        public ReportFactory.GlucoseLevel MorningValue { get; set; }
        public ReportFactory.GlucoseLevel DailyValue { get; set; }
        public ReportFactory.GlucoseLevel EveningValue { get; set; }
        public ReportFactory.GlucoseLevel NightValue { get; set; }
    }

    public class WeekReport : BaseReport
    {
        /// <summary>
        /// True when no readings exist or fewer than two fall in the window; the statistics then
        /// stay at their defaults.
        /// </summary>
        public bool Empty { get; set; }
        public string LastSerialNumber { get; set; }
        public DateTime LastGlucoseDate { get; set; }
        public double HbA1c { get; set; }
        public int HyperCount { get; set; }
        public int HypoCount { get; set; }
        public double Iqr { get; set; }
        /// <summary>
        /// Percentage, from 0 to 100, of points below 70 or above 180.
        /// </summary>
        public double NotInRange { get; set; }
        public TimeSpan TimeRead { get; set; }
        public TimeSpan TimeCalc { get; set; }
    }

    public class ReportEvent
    {
        public DateTime Time { get; set; }
        public int Value { get; set; }
        public EventType Type { get; set; }

        public enum EventType
        {
            Normal,
            Hypoglycemia,
            Hyperglycemia
        }
    }
}
