using System;
using System.IO;
using System.Linq;
using MonitorCommon.Dexcom;
using Xunit;

// ReportFactory keeps one ignore list and one balloon handler for the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ReportNotification.Tests
{
    /// <summary>Writes patient files where the data library reads them.</summary>
    internal static class PatientFiles
    {
        public static void Write(string id, string body)
        {
            Directory.CreateDirectory(DexcomLauncher.GetPatientDataFolder());
            File.WriteAllText(Path.Combine(DexcomLauncher.GetPatientDataFolder(), id + ".xml"),
                "<PatientData Id=\"" + id + "\" LastSerialNumber=\"SN-" + id + "\" FullName=\"Jane Test\">" + body + "</PatientData>");
        }

        /// <summary>One sensor reading an hour from first on.</summary>
        public static string Hourly(DateTime first, params int[] values)
        {
            return string.Concat(values.Select((value, i) => Element("Glucose", first.AddHours(i), "Value", value)));
        }

        public static string Element(string name, DateTime time, string attribute, object value)
        {
            return "<" + name + " DisplayTime=\"" + time.ToString("s") + "\" " + attribute + "=\"" + value + "\" />";
        }

        /// <summary>
        /// Readings from 06:00 on 9 December to 06:00 on the 10th: 120 but for 60 at 08:00,
        /// 110 at 12:00, 250 at 14:00 and 100 at 19:00; a meter reading of 104 at 07:30 and
        /// insulin at 15:00.
        /// </summary>
        public static void WriteDay(string id)
        {
            int[] values = Enumerable.Repeat(120, 25).ToArray();
            values[2] = 60;
            values[6] = 110;
            values[8] = 250;
            values[13] = 100;
            Write(id, Hourly(new DateTime(2026, 12, 9, 6, 0, 0), values) +
                      Element("Meter", new DateTime(2026, 12, 9, 7, 30, 0), "Value", 104) +
                      Element("Event", new DateTime(2026, 12, 9, 15, 0, 0), "TypeOfEvent", "Insulin"));
        }
    }
}
