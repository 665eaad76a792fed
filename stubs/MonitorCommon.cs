// Stand-in for the maker's data library (MonitorCommon), which can't be had: it reads one plain
// XML file per device id, <id>.xml in the PatientData folder beside the running program, e.g.
// <PatientData Id="SM00000001" LastSerialNumber="SM00000001" FullName="Jane Sample">
//   <Glucose DisplayTime="2026-12-09T06:00:00" Value="112" />
//   <Meter DisplayTime="2026-12-09T07:10:00" Value="104" />
//   <Event DisplayTime="2026-12-09T12:00:00" TypeOfEvent="Insulin" />
// </PatientData>
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using MonitorCommon.Xml;

namespace MonitorCommon
{
    public class PatientInformation
    {
        public string FullName { get; set; }
    }

    public class PatientContext
    {
        public string Id { get; set; }
        public string LastSerialNumber { get; set; }
        public PatientInformation PatientInformation { get; set; }
    }
}

namespace MonitorCommon.Xml
{
    public class GlucoseData
    {
        public DateTime DisplayTime { get; set; }
        public double Value { get; set; }
    }

    public class MeterData
    {
        public DateTime DisplayTime { get; set; }
        public int Value { get; set; }
    }

    public class EventData
    {
        public DateTime DisplayTime { get; set; }
        public string TypeOfEvent { get; set; }
    }

    public class GlucoseDataArray
    {
        public IList<GlucoseData> GlucoseData { get; set; }
    }

    public class MeterDataCollection
    {
        public IList<MeterData> MeterData { get; set; }
    }

    public class EventDataCollection
    {
        public IList<EventData> EventData { get; set; }
    }

    public class PatientAppData
    {
        public GlucoseDataArray GlucoseDataArray { get; set; }
        public MeterDataCollection MeterDataCollection { get; set; }
        public EventDataCollection EventDataCollection { get; set; }
    }
}

namespace MonitorCommon.Dexcom
{
    public static class DexcomLauncher
    {
        public static string GetPatientDataFolder()
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PatientData");
        }
    }

    public static class DexcomUtils
    {
        /// <summary>Readings, meter readings and events of the device; null when it has no file.</summary>
        public static PatientAppData GetAppData(string id, bool readOnly)
        {
            XElement root = Load(id);
            if (root == null)
            {
                return null;
            }
            return new PatientAppData
            {
                GlucoseDataArray = new GlucoseDataArray
                {
                    GlucoseData = root.Elements("Glucose").Select(e => new GlucoseData
                    {
                        DisplayTime = (DateTime)e.Attribute("DisplayTime"),
                        Value = (double)e.Attribute("Value")
                    }).ToList()
                },
                MeterDataCollection = new MeterDataCollection
                {
                    MeterData = root.Elements("Meter").Select(e => new MeterData
                    {
                        DisplayTime = (DateTime)e.Attribute("DisplayTime"),
                        Value = (int)e.Attribute("Value")
                    }).ToList()
                },
                EventDataCollection = new EventDataCollection
                {
                    EventData = root.Elements("Event").Select(e => new EventData
                    {
                        DisplayTime = (DateTime)e.Attribute("DisplayTime"),
                        TypeOfEvent = (string)e.Attribute("TypeOfEvent")
                    }).ToList()
                }
            };
        }

        /// <summary>The patient of the device; null when it has no file.</summary>
        public static PatientContext GetPatientContext(string id, bool readOnly)
        {
            XElement root = Load(id);
            if (root == null)
            {
                return null;
            }
            return new PatientContext
            {
                Id = (string)root.Attribute("Id"),
                LastSerialNumber = (string)root.Attribute("LastSerialNumber"),
                PatientInformation = new PatientInformation {FullName = (string)root.Attribute("FullName")}
            };
        }

        // A file that is not well-formed XML throws.
        private static XElement Load(string id)
        {
            string path = Path.Combine(DexcomLauncher.GetPatientDataFolder(), id + ".xml");
            return File.Exists(path) ? XDocument.Load(path).Root : null;
        }
    }
}
