/*
 * Builds daily and multi-day glucose reports for one patient id from data loaded through
 * DexcomUtils. Both public builders keep readings strictly between 38 and 402 and cut them to a
 * time window. They then turn the readings into points with CreateAvg and derive the (mean + 46.7)
 * / 28.7 estimate, the interquartile range and events, which GetEvents finds through the low and
 * high extremum searches. The daily report also gets four per-period levels from
 * FillGlucoseLevels, GetPeriods and GetGlucoseLevel. The static ignoreList is shared by all
 * instances: an id whose data is missing or whose load throws is recorded, and later calls for it
 * return null at once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ComLib;
using ComLib.Extensions;
using log4net;
using MathNet.Numerics.Statistics;
using MonitorCommon;
using MonitorCommon.Dexcom;
using MonitorCommon.Xml;

namespace ReportNotification.Notification
{
    /// <summary>
    ///     Фабрика для создания отчетов
    /// </summary>
    public class ReportFactory
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(ReportFactory));
        /// <summary>
        /// Shared by every instance and by both builders; nothing shown removes an entry, so a
        /// recorded id stays skipped for as long as the static field lives.
        /// </summary>
        private static readonly List<string> ignoreList = new List<string>();
        /// <summary>
        /// Gates the text dumps of readings and events; as a false constant it leaves every dump
        /// block unrun.
        /// </summary>
        private static readonly bool Datalog = false;
        /// <summary>
        /// Shows a text as a balloon on the program's tray icon; the program sets it.
        /// </summary>
        public static Action<string, System.Windows.Forms.ToolTipIcon> ShowBalloonTip;

        /// <summary>
        /// Отчет за 24 часа
        /// </summary>
        /// <param name="id">Id устройства</param>
        /// <returns>Отчет</returns>
        public DailyReport CreateOneDayReport(string id)
        {
            // A null result means the id was skipped or failed to load, while a report with empty
            // fields means the data loaded but held no readings.
            if (ignoreList.Contains(id))
            {
                Log.Info("Attempt load ignored file" + id);
                return null;
            }
            try
            {
                Log.Info("Find events for " + id);
                PatientAppData appData = DexcomUtils.GetAppData(id, true);
                PatientContext patientContext = DexcomUtils.GetPatientContext(id, true);
                // Both objects are needed; if either is missing the id is recorded, so later calls
                // skip it without loading again.
                if (appData == null || patientContext == null)
                {
                    Log.Warn("App-data or context not found for " + id);
                    if (!ignoreList.Contains(id))
                    {
                        ignoreList.Add(id);
                    }
                    return null;
                }
                // Created before the emptiness check so that case returns a default report instead
                // of null.
                DailyReport report = new DailyReport();
                if (appData.GlucoseDataArray.GlucoseData.IsEmpty())
                {
                    Log.Warn("No glucose data" + id);
                    return report;
                }
                // Bounds are exclusive, so 38 and 402 are dropped while 39 and 401 are kept. The
                // filtered list is written back into appData, so FillGlucoseLevels later sees only
                // these readings too.
                appData.GlucoseDataArray.GlucoseData =
                    appData.GlucoseDataArray.GlucoseData.Where(data => data.Value > 38 && data.Value < 402).ToList().AsReadOnly();
                if (Datalog)
                {
                    // Dumps all range-filtered readings for the id as tab-separated lines; skipped
                    // while Datalog is false.
                    using (var fileWriter = new StreamWriter(DexcomLauncher.GetPatientDataFolder() + "\\" + id + "_Patient_DataAll.txt"))
                    {
                        fileWriter.WriteLine("Display Time\tValue");
                        foreach (GlucoseData glucoseData in appData.GlucoseDataArray.GlucoseData)
                        {
                            fileWriter.WriteLine(glucoseData.DisplayTime + "\t" + glucoseData.Value);
                        }
                    }
                }
                List<GlucoseData> glucoseDataList = appData.GlucoseDataArray.GlucoseData.ToList();
                // If the range filter left nothing, Max throws and the catch block below returns
                // null.
                DateTime end = glucoseDataList.Max(data => data.DisplayTime);
                // The window ends at 05:00. A latest reading at 14:20 on the 10th gives end 05:00
                // on the 10th and start 05:00 on the 9th. A latest reading at 03:10 or 05:30 on
                // the 10th (hour not above 5) gives end 05:00 on the 9th.
                if (end.Hour > 5)
                {
                    end = new DateTime(end.Year, end.Month, end.Day, 5, 0, 0);
                }
                else
                {
                    end = end.Date.AddDays(-1).AddHours(5);
                }
                var start = end.AddDays(-1);
                // Strict bounds drop readings exactly at start or end.
                glucoseDataList = glucoseDataList.Where(data => data.DisplayTime > start && data.DisplayTime < end).ToList();
                if (Datalog)
                {
                    using (var fileWriter = new StreamWriter(DexcomLauncher.GetPatientDataFolder() + "\\" + id + "_Patient_Data.txt"))
                    {
                        fileWriter.WriteLine("Display Time\tValue");
                        foreach (GlucoseData glucoseData in glucoseDataList)
                        {
                            fileWriter.WriteLine(glucoseData.DisplayTime + "\t" + glucoseData.Value);
                        }
                    }
                }
                // FillEvents leaves the statistics at their defaults when fewer than five readings
                // remain; the period levels below are filled regardless.
                FillEvents(report, glucoseDataList);
                FillGlucoseLevels(report, appData, start);
                report.PatientName = patientContext.PatientInformation.FullName;
                // Id comes from the loaded context, not from the id argument.
                report.Id = patientContext.Id;
                if (Datalog)
                {
                    using (var fileWriter = new StreamWriter(DexcomLauncher.GetPatientDataFolder() + "\\" + id + "_Patient_Events_Day.txt"))
                    {
                        fileWriter.WriteLine("--------------------------------");
                        fileWriter.WriteLine("Found events");
                        fileWriter.WriteLine("--------------------------------");
                        fileWriter.WriteLine("Display Time\tType\tValue");
                        foreach (ReportEvent ev in report.Events)
                        {
                            fileWriter.WriteLine(ev.Time + "\t" + ev.Type + "\t" + ev.Value);
                        }
                    }
                }
                return report;
            }
            catch (Exception ex)
            {
                // Every exception ends here. Only the first failure for an id shows a balloon,
                // since the id is then recorded and skipped on later calls. ShowBalloonTip is
                // called without a null check, so it needs to be assigned before a load can fail.
                Log.Error("Something was wrong.", ex);
                if (!ignoreList.Contains(id))
                {
                    ShowBalloonTip.Invoke("Can not load file [" + id + "]", System.Windows.Forms.ToolTipIcon.Error);
                    ignoreList.Add(id);
                }
                return null;
            }
        }

        /// <summary>
        /// Отчет за несколько дней
        /// </summary>
        /// <param name="id">Id устройства</param>
        /// <param name="days">Количество дней</param>
        /// <returns>Отчет</returns>
        public WeekReport CreateSeveralDaysReport(string id, int days)
        {
            if (ignoreList.Contains(id))
            {
                Log.Info("Attempt load ignored file" + id);
                return null;
            }
            try
            {
                // readBegin to readEnd times the two loads; the calculation span starts at
                // readEnd, and calcEnd is taken again just before returning.
                DateTime readBegin = DateTime.Now;
                PatientAppData appData = DexcomUtils.GetAppData(id, true);
                PatientContext patientContext = DexcomUtils.GetPatientContext(id, true);
                DateTime readEnd = DateTime.Now;
                DateTime calcBegin = readEnd;
                DateTime calcEnd = DateTime.Now;
                if (appData == null || patientContext == null)
                {
                    Log.Warn("App-data or context not found for " + id);
                    if (!ignoreList.Contains(id))
                    {
                        ignoreList.Add(id);
                    }
                    return null;
                }
                // No readings at all still gives a non-null report, marked Empty and carrying only
                // the name and serial number.
                if (appData.GlucoseDataArray.GlucoseData.IsEmpty())
                {
                    Log.Warn("No glucose data" + id);
                    return new WeekReport
                    {
                        Empty = true,
                        PatientName = patientContext.PatientInformation.FullName,
                        LastSerialNumber = patientContext.LastSerialNumber
                    };
                }
                var glucoseDataList = appData.GlucoseDataArray.GlucoseData.ToList();
                // LastGlucoseDate is taken before the range filter, so an out-of-range latest
                // reading still sets it and anchors the window below.
                var report = new WeekReport
                {
                    PatientName = patientContext.PatientInformation.FullName,
                    LastGlucoseDate = glucoseDataList.Max(data => data.DisplayTime),
                    LastSerialNumber = patientContext.LastSerialNumber
                }; 
                glucoseDataList = glucoseDataList.Where(data => data.Value > 38 && data.Value < 402).ToList();
                if (Datalog)
                {
                    using (var fileWriter = new StreamWriter(DexcomLauncher.GetPatientDataFolder() + "\\" + id + "_DataAll.txt"))
                    {
                        fileWriter.WriteLine("Display Time\tValue");
                        foreach (GlucoseData glucoseData in glucoseDataList)
                        {
                            fileWriter.WriteLine(glucoseData.DisplayTime + "\t" + glucoseData.Value);
                        }
                    }
                }
                // The window reaches the given number of days back from the latest reading and has
                // no upper bound. For example, days = 7 and a latest reading at 12:00 on the 10th
                // keep readings after 12:00 on the 3rd, that instant excluded.
                var start = report.LastGlucoseDate.AddDays(-days);
                glucoseDataList = glucoseDataList.Where(data => data.DisplayTime > start).ToList();
                // Fewer than two readings inside the window give CreateAvg no points, so the report
                // is marked Empty and returned without statistics.
                if (glucoseDataList.Count < 2)
                {
                    Log.Warn("No actual glucose data");
                    report.Empty = true;
                    return report;
                }
                if (Datalog)
                {
                    using (var fileWriter = new StreamWriter(DexcomLauncher.GetPatientDataFolder() + "\\" + id + "_Data.txt"))
                    {
                        fileWriter.WriteLine("Display Time\tValue");
                        foreach (GlucoseData glucoseData in glucoseDataList)
                        {
                            fileWriter.WriteLine(glucoseData.DisplayTime + "\t" + glucoseData.Value);
                        }
                    }
                }
                // These log the first and last readings in list order; nothing here sorts the
                // list.
                Log.Info("First glucose date:" + glucoseDataList[0].DisplayTime);
                Log.Info("Last glucose date:" + glucoseDataList[glucoseDataList.Count - 1].DisplayTime);
                // With at least two readings, CreateAvg yields at least one point, so the
                // divisions by the point count below are nonzero.
                AvgLine avg = CreateAvg(glucoseDataList);
                var events = GetEvents(avg.points);
                if (Datalog)
                {
                    using (var fileWriter = new StreamWriter(DexcomLauncher.GetPatientDataFolder() + "\\" + id + "_Events_Week.txt"))
                    {
                        fileWriter.WriteLine("--------------------------------");
                        fileWriter.WriteLine("Found events");
                        fileWriter.WriteLine("--------------------------------");
                        fileWriter.WriteLine("Display Time\tType\tValue");
                        foreach (ReportEvent ev in events)
                        {
                            fileWriter.WriteLine(ev.Time + "\t" + ev.Type + "\t" + ev.Value);
                        }
                    }
                }
                // Plain mean of the point values; for example, points 100, 150 and 212 give 154.
                double avgValue = avg.points.Sum(point => point.Value)/avg.points.Count;
                // A mean of 154 gives (154 + 46.7) / 28.7 = 200.7 / 28.7, about 6.99.
                report.HbA1c = (avgValue + 46.7)/28.7;
                // Counts events after GetEvents has thinned each type to at most one per 59
                // minutes.
                report.HyperCount = events.Count(point => point.Type == ReportEvent.EventType.Hyperglycemia);
                report.HypoCount = events.Count(point => point.Type == ReportEvent.EventType.Hypoglycemia);
                report.PatientName = patientContext.PatientInformation.FullName;
                double[] array = avg.points.Select(point => point.Value).ToArray();
                // InterquartileRange from SortedArrayStatistics expects ascending input, hence the
                // sort first.
                Array.Sort(array);
                report.Iqr = SortedArrayStatistics.InterquartileRange(array);
                // Points exactly at 70 or 180 count as in range; for example, 3 of 12 points
                // outside gives 25.
                report.NotInRange = (100d*avg.points.Count(point => point.Value < 70 || point.Value > 180))/avg.points.Count;
                report.Empty = false;
                calcEnd = DateTime.Now;
                report.TimeRead = readEnd - readBegin;
                report.TimeCalc = calcEnd - calcBegin;
                return report;
            }
            catch (Exception ex)
            {
                // Same failure handling as the daily builder: log the error, show a balloon on the
                // first failure, record the id and return null.
                Log.Error("Something was wrong.", ex);
                if (!ignoreList.Contains(id))
                {
                    ShowBalloonTip.Invoke("Can not load file [" + id + "]", System.Windows.Forms.ToolTipIcon.Error);
                    ignoreList.Add(id);
                }
                return null;
            }
        }

        /// <summary>
        /// Заполняет события отчета за сутки
        /// </summary>
        /// <param name="report">Отчет</param>
        /// <param name="glucoseData">Данные</param>
        private void FillEvents(DailyReport report, IEnumerable<GlucoseData> glucoseData)
        {
            List<GlucoseData> glucoseDataArr = glucoseData.ToList();
            // Fewer than five readings leave HB, events, interquartile range and peak at their
            // defaults.
            if (glucoseDataArr.Count < 5)
            {
                Log.Warn("Not enought data to produce report");
                return;
            }
            // CreateAvg drops the last reading, so at least four points remain here and the mean
            // has a nonzero divisor.
            AvgLine line = CreateAvg(glucoseDataArr);
            double avgValue = line.points.Sum(point => point.Value)/line.points.Count;
            report.HB = (avgValue + 46.7)/28.7;
            report.Events.AddRange(GetEvents(line.points));
            double[] array = line.points.Select(point => point.Value).ToArray();
            Array.Sort(array);
            report.Iqr = SortedArrayStatistics.InterquartileRange(array);
            // The seed has value 0 and the current time. A point replaces it only when strictly
            // higher, so among equal maxima the first is kept. Readings from CreateOneDayReport
            // all exceed 38, so on that path the seed is always replaced.
            Point peak = new Point(DateTime.Now, 0);
            foreach (Point p in line.points)
            {
                if (peak.Value < p.Value) peak = p;
            }
            report.PeakTime = peak.Time;
            report.PeakValue = (int) peak.Value;
        }

        /// <summary>
        /// Ищет выбросы глюкозы
        /// </summary>
        /// <param name="points">Точки</param>
        /// <returns>Список выбросов глюкозы</returns>
        protected List<ReportEvent> GetEvents(List<Point> points)
        {
            // Starting from DateTime(0) lets the first extremum of each type pass the spacing
            // check.
            DateTime lastTime = new DateTime(0);
            var events = new List<ReportEvent>();
            // Extremums are searched within 29 minutes either side of each point; the thresholds
            // come from settings.
            var hypo = GetLowExtremums(points, Properties.Settings.Default.GlucoseMin, 30.Minutes().Add(-1.Minutes()));
            var hyper = GetHighExtremums(points, Properties.Settings.Default.GlucoseMax, 30.Minutes().Add(-1.Minutes()));
            foreach (var p in hypo)
            {
                ReportEvent ev = AsEvent(ReportEvent.EventType.Normal, p);
                // Keeps an extremum only if it is at least 59 minutes after the last kept one of
                // the same type. For example, with lows at 02:00, 02:40 and 03:05, 02:00 is kept,
                // 02:40 is dropped (40 minutes) and 03:05 is kept (65 minutes after 02:00). A
                // point earlier than lastTime gives a negative span and is dropped, so the result
                // depends on the points being in time order.
                if (ev.Time - lastTime >= 60.Minutes().Add(-1.Minutes()))
                {
                    ev.Type = ReportEvent.EventType.Hypoglycemia;
                    lastTime = ev.Time;
                    events.Add(ev);
                }
            }
            // Reset so the hyper spacing is measured independently of hypo events; the result
            // lists all hypo events before all hyper ones.
            lastTime = new DateTime(0);
            foreach (var p in hyper)
            {
                ReportEvent ev = AsEvent(ReportEvent.EventType.Normal, p); 
                if (ev.Time - lastTime >= 60.Minutes().Add(-1.Minutes()))
                {
                    ev.Type = ReportEvent.EventType.Hyperglycemia;
                    lastTime = ev.Time;
                    events.Add(ev);
                }
            }
            return events;
        }

        /// <summary>
        /// Формирует краткую статистику за период
        /// </summary>
        /// <param name="glucoseData">Данные за период</param>
        /// <returns>Краткая статистика</returns>
        private AvgLine CreateAvg(IEnumerable<GlucoseData> glucoseData)
        {
            List<GlucoseData> glucoseDataArr = glucoseData.ToList();
            var line = new AvgLine();
            // Copies each reading into a point unchanged, stopping before the last one: three
            // readings give two points, and zero or one reading give an empty line.
            for (int i = 0; i < glucoseDataArr.Count - 1; i++)
            {
                GlucoseData data = glucoseDataArr[i];
                line.points.Add(new Point(data.DisplayTime, data.Value));
            }
            return line;
        }

        /// <summary>
        /// Заполняет уровни глюкозы для отчета за сутки
        /// </summary>
        /// <param name="report">Отчет</param>
        /// <param name="appData">Приложение Dexcom</param>
        /// <param name="start">Начало дня</param>
        public void FillGlucoseLevels(DailyReport report, PatientAppData appData, DateTime start)
        {
            // Periods come back as morning, day, evening and night, indexed 0 to 3; any level can
            // be null when its period has no data.
            List<Period> period = GetPeriods(start);
            report.DailyStatsDay = start;
            report.MorningValue = GetGlucoseLevel(appData, period[0].start, period[0].end);
            report.DailyValue = GetGlucoseLevel(appData, period[1].start, period[1].end);
            report.EveningValue = GetGlucoseLevel(appData, period[2].start, period[2].end);
            report.NightValue = GetGlucoseLevel(appData, period[3].start, period[3].end);
        }

        protected List<Period> GetPeriods(DateTime begin)
        {
            // Each bound is begin moved to a configured hour on begin's date, keeping begin's
            // minutes, through AddHours(H - begin.Hour). With begin at 05:00 on the 9th, H = 6
            // gives 06:00 on the 9th and H = 29 gives 05:00 on the 10th, so hours of 24 or more
            // reach into the next day.
            return new List<Period>
                {
                    new Period
                        {
                            start = begin.AddHours(Properties.Settings.Default.MorningStart - begin.Hour),
                            end = begin.AddHours(Properties.Settings.Default.MorningEnd - begin.Hour)
                        },
                    new Period
                        {
                            start = begin.AddHours(Properties.Settings.Default.DayStart - begin.Hour),
                            end = begin.AddHours(Properties.Settings.Default.DayEnd - begin.Hour)
                        },
                    new Period
                        {
                            start = begin.AddHours(Properties.Settings.Default.EveningStart - begin.Hour),
                            end = begin.AddHours(Properties.Settings.Default.EveningEnd -begin.Hour)
                        },
                    new Period
                        {
                            start = begin.AddHours(Properties.Settings.Default.NightStart - begin.Hour),
                            end = begin.AddHours(Properties.Settings.Default.NightEnd - begin.Hour)
                        }
                };
        }

        /// <summary>
        /// Получает уровень глюкозы в данный период времени
        /// </summary>
        /// <param name="appData">Данные Dexcom</param>
        /// <param name="start">Начало периода</param>
        /// <param name="end">Конец периода</param>
        /// <returns>Уровень глюкозы</returns>
        public GlucoseLevel GetGlucoseLevel(PatientAppData appData, DateTime start, DateTime end)
        {
            // Chooses one value by priority: the average meter reading (blood), else the lowest
            // sensor reading near an insulin event (insulin), else the lowest sensor reading in
            // the period (global), else null. All period bounds are exclusive.
            var insulinInterval = Properties.Settings.Default.InsulinInterval;
            List<MeterData> inputList = appData.MeterDataCollection.MeterData
                 .Where(data => data.DisplayTime > start && data.DisplayTime < end).ToList();
            int bloodGlucose = 0;
            if (!inputList.IsEmpty())
            {
                // Integer division, so meter values 100 and 103 give 203 / 2 = 101. An average of
                // 0 is treated as no meter data.
                bloodGlucose = inputList.Sum(data => data.Value) / inputList.Count;
            }
            var result = new GlucoseLevel { periodStart = start, periodEnd = end };
            if (bloodGlucose > 0)
            {
                result.type = GlucoseLevel.Type.blood;
                result.value = bloodGlucose;
                return result;
            }
            // Only events whose type equals the exact string Insulin count.
            var insulin = appData.EventDataCollection.EventData.Where(data =>
                                                            data.DisplayTime > start &&
                                                            data.DisplayTime < end &&
                                                            data.TypeOfEvent.Equals("Insulin")).ToList();
            // On the daily path appData already holds only readings strictly between 38 and 402,
            // because CreateOneDayReport wrote its filter back.
            List<GlucoseData> glucoseData = appData.GlucoseDataArray.GlucoseData.Where(data =>
                                                                                      data.DisplayTime > start &&
                                                                                      data.DisplayTime < end)
                                                   .ToList();
            // Sorted newest first; the minima found below do not depend on this order.
            glucoseData.Sort((first, second) => second.DisplayTime.CompareTo(first.DisplayTime));
            // int.MaxValue marks that no reading was seen. Both variables hold the lowest reading
            // found. minInsulinGlucose covers readings inside the window around any insulin event,
            // and minGlucose covers the whole period.
            int minInsulinGlucose = int.MaxValue;
            int minGlucose = int.MaxValue;
            foreach (GlucoseData gd in glucoseData)
            {
                minGlucose = Math.Min(minGlucose, (int)gd.Value);
                foreach (EventData ins in insulin)
                {
                    // A reading is near an insulin event when it lies strictly within
                    // insulinInterval minutes on either side. For example, an interval of 60 and
                    // insulin at 12:00 cover readings after 11:00 and before 13:00. Values are
                    // truncated to int.
                    if (gd.DisplayTime < ins.DisplayTime.AddMinutes(insulinInterval))
                    {
                        if (gd.DisplayTime > ins.DisplayTime.AddMinutes(-insulinInterval))
                        {
                            minInsulinGlucose = Math.Min(minInsulinGlucose, (int)gd.Value);
                        }
                    }
                }
            }
            // The insulin-window minimum wins over the period minimum even when the period minimum
            // is lower.
            if (minInsulinGlucose != int.MaxValue)
            {
                result.type = GlucoseLevel.Type.insulin;
                result.value = minInsulinGlucose;
                return result;
            }
            if (minGlucose != int.MaxValue)
            {
                result.type = GlucoseLevel.Type.global;
                result.value = minGlucose;
                return result;
            }
            return null;
        }

        /// <summary>
        /// Формирует событие
        /// </summary>
        /// <param name="type">Тип выброса</param>
        /// <param name="p">Точка по которой создается выброс</param>
        /// <returns>Выброс</returns>
        private ReportEvent AsEvent(ReportEvent.EventType type, Point p)
        {
            // Copies the point's time and truncated value; GetEvents passes Normal and sets the
            // real type only on the events it keeps.
            return new ReportEvent
                {
                    Time = p.Time,
                    Value = (int) p.Value,
                    Type = type
                };
        }

        /// <summary>
        /// Ищет экстремумы меньше чем границы
        /// </summary>
        /// <param name="points">Точки</param>
        /// <param name="border">Граница</param>
        /// <param name="interval">Интервал</param>
        /// <returns>Список точек экстремумов</returns>
        private List<Point> GetLowExtremums(List<Point> points, int border, TimeSpan interval)
        {
            // Only points strictly below border take part, both as candidates and as neighbours.
            List<Point> results = points.Where(p => p.Value < border).ToList();
            var extremums = new List<Point>();
            if (Datalog)
            {
                using (var fileWriter = new StreamWriter(@"C:\Dexcom\Dexcom Studio\" + "Ex-Hypo.txt"))
                {
                    foreach (var result in results)
                    {
                        fileWriter.WriteLine(result.Time + "\t" + result.Value);
                    }
                }
            }
            if (results.Count > 0)
            {
                foreach (var r in results)
                {
                    // A candidate is kept when no below-border point within interval on either
                    // side (exclusive) is lower. With a positive interval the candidate lies
                    // inside its own window, so Min never sees an empty list. Equal lows in one
                    // window are all kept, for example two readings of 55 ten minutes apart;
                    // GetEvents then drops the second by its spacing rule.
                    DateTime begin = r.Time - interval;
                    DateTime end = r.Time + interval;
                    var localList = results.Where(point => (point.Time > begin) && (point.Time < end)).ToList();
                    double min = localList.Min(point => point.Value);
                    if (min.Equals(r.Value))
                    {
                        extremums.Add(r);
                    }
                }
            }
            return extremums;
        }

        /// <summary>
        /// Ищет экстремумы большие чем границы
        /// </summary>
        /// <param name="points">Точки</param>
        /// <param name="border">Граница</param>
        /// <param name="interval">Интервал</param>
        /// <returns>Список точек экстремумов</returns>
        private List<Point> GetHighExtremums(List<Point> points, int border, TimeSpan interval)
        {
            // Mirror of GetLowExtremums: points strictly above border, each kept when no such
            // point within interval on either side is higher, with ties kept the same way.
            List<Point> results = points.Where(p => p.Value > border).ToList();
            var extremums = new List<Point>();
            if (Datalog)
            {
                using (var fileWriter = new StreamWriter(@"C:\Dexcom\Dexcom Studio\" + "Ex-Hyper.txt"))
                {
                    foreach (var result in results)
                    {
                        fileWriter.WriteLine(result.Time + "\t" + result.Value);
                    }
                }
            }
            if (results.Count > 0)
            {
                foreach (var r in results)
                {
                    DateTime begin = r.Time - interval;
                    DateTime end = r.Time + interval;
                    var localList = results.Where(point => (point.Time > begin) && (point.Time < end)).ToList();
                    double max = localList.Max(point => point.Value);
                    if (max.Equals(r.Value))
                    {
                        extremums.Add(r);
                    }
                }
            }
            return extremums;
        }

        /// <summary>
        /// Основное периоды
        /// </summary>
        public class Period
        {
            /// <summary>
            /// Filled by GetPeriods; GetGlucoseLevel uses start and end as exclusive bounds.
            /// </summary>
            public DateTime end;
            public DateTime start;
        }

        /// <summary>
        /// Уровень глюкозы за период
        /// </summary>
        public class GlucoseLevel
        {
            /// <summary>
            /// Начало периода
            /// </summary>
            public DateTime periodStart { get; internal set; }
            /// <summary>
            /// Конец периода
            /// </summary>
            public DateTime periodEnd { get; internal set; }
            /// <summary>
            /// Значение глюкозы в мг\дл
            /// </summary>
            public int value { get; internal set; }
            /// <summary>
            /// Тип значения
            /// </summary>
            public Type type { get; internal set; }

            public override string ToString()
            {
                // Formats as start-end followed by the source and value; the g format uses the
                // current culture's short date and time.
                return periodStart.ToString("g") + "-" + periodEnd.ToString("g") + " " + type + " " + value;
            }

            /// <summary>
            /// Source of value: global is the period minimum, insulin the minimum near insulin
            /// events, and blood the meter average.
            /// </summary>
            public enum Type
            {
                global,
                insulin,
                blood
            }
        }
    }
}
