using System;
using System.Collections.Generic;

namespace ReportNotification.Notification
{
    /// <summary>
    /// Plain container: CreateAvg copies readings into it one by one without averaging them.
    /// </summary>
    public class AvgLine
    {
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
}
