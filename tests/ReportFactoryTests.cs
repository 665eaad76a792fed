/*
 * Builds daily and several-day reports from patient files written by PatientFiles and checks what
 * ReportFactory derives: events, peak, HbA1c, pre-meal levels and counts, plus a file with no
 * readings, a missing file and an unreadable one.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using ReportNotification.Notification;
using Xunit;

namespace ReportNotification.Tests
{
    public class ReportFactoryTests
    {
        private readonly ReportFactory _factory = new ReportFactory();

        [Fact]
        public void OneDayReportHasTheDaysEventsPeakHbAndPreMealLevels()
        {
            PatientFiles.WriteDay("day");

            DailyReport report = _factory.CreateOneDayReport("day");

            Assert.Equal("Jane Test", report.PatientName);
            // The reporting day begins at 05:00 even though the first reading is at 06:00.
            Assert.Equal(new DateTime(2026, 12, 9, 5, 0, 0), report.DailyStatsDay);
            // Only 60, below 70, and 250, above 180, become events; 110 and 100 stay in range.
            Assert.Equal(new[] {"Hypoglycemia 60 08:00", "Hyperglycemia 250 14:00"},
                report.Events.Select(e => e.Type + " " + e.Value + " " + e.Time.ToString("HH:mm")));
            Assert.Equal(250, report.PeakValue);
            Assert.Equal(new DateTime(2026, 12, 9, 14, 0, 0), report.PeakTime);
            // 06:00 to 03:00: the last reading of the day and the one at 06:00 on the 10th are left out.
            Assert.Equal((2680 / 22.0 + 46.7) / 28.7, report.HB, 6);
            // The meter's 104 at 07:30 lies in the morning period 05 to 11, so the morning level
            // is that reading rather than a sensor value.
            Assert.Equal(ReportFactory.GlucoseLevel.Type.blood, report.MorningValue.type);
            Assert.Equal(104, report.MorningValue.value);
            // The insulin event at 15:00 lies in the day period 11 to 17, and that level is typed
            // insulin.
            Assert.Equal(ReportFactory.GlucoseLevel.Type.insulin, report.DailyValue.type);
            Assert.Equal(120, report.DailyValue.value);
            // The evening period 17 to 23 has no meter reading or event; its expected 100 is the
            // 19:00 reading.
            Assert.Equal(ReportFactory.GlucoseLevel.Type.global, report.EveningValue.type);
            Assert.Equal(100, report.EveningValue.value);
            Assert.Equal(120, report.NightValue.value);
        }

        [Fact]
        public void SeveralDaysReportCountsEventsOfTheLastDays()
        {
            var first = new DateTime(2026, 12, 1);
            int[] values = Enumerable.Repeat(120, 48).ToArray();
            values[5] = 60;
            values[10] = 250;
            values[30] = 65;
            // A reading ten days earlier lies outside the seven days.
            PatientFiles.Write("week", PatientFiles.Hourly(first.AddDays(-10), 40) + PatientFiles.Hourly(first, values));

            WeekReport report = _factory.CreateSeveralDaysReport("week", 7);

            Assert.False(report.Empty);
            Assert.Equal("SN-week", report.LastSerialNumber);
            Assert.Equal(first.AddHours(47), report.LastGlucoseDate);
            // 60 at 05:00 on the 1st and 65 at 06:00 on the 2nd; 250 is the only reading above
            // 180.
            Assert.Equal(2, report.HypoCount);
            Assert.Equal(1, report.HyperCount);
            // The 48 readings sum to 5775; the expected 5655 over 47 is that sum less one reading
            // of 120, giving (120.32 + 46.7) / 28.7 = 5.82.
            Assert.Equal((5655 / 47.0 + 46.7) / 28.7, report.HbA1c, 6);
            // Three out-of-range readings among 47, as a percentage: 300 / 47 = 6.38.
            Assert.Equal(300 / 47.0, report.NotInRange, 6);
        }

        [Fact]
        public void SeveralDaysReportOfAFileWithoutReadingsIsEmpty()
        {
            PatientFiles.Write("no-readings", "");

            WeekReport report = _factory.CreateSeveralDaysReport("no-readings", 7);

            // An empty report still carries the patient's name and serial number.
            Assert.True(report.Empty);
            Assert.Equal("Jane Test", report.PatientName);
            Assert.Equal("SN-no-readings", report.LastSerialNumber);
        }

        [Fact]
        public void AnIdWithoutFileGivesNoReport()
        {
            Assert.Null(_factory.CreateOneDayReport("no-file"));
            Assert.Null(_factory.CreateSeveralDaysReport("no-file", 7));
        }

        [Fact]
        public void AFileThatCannotBeReadGivesNoReportAndOneBalloon()
        {
            PatientFiles.Write("broken", "<Glucose");
            int balloons = 0;
            // ShowBalloonTip is a static handler, so this one stays set for later tests in the
            // process.
            ReportFactory.ShowBalloonTip = (text, icon) =>
            {
                Assert.Equal("Can not load file [broken]", text);
                Assert.Equal(ToolTipIcon.Error, icon);
                balloons++;
            };

            Assert.Null(_factory.CreateOneDayReport("broken"));
            Assert.Null(_factory.CreateSeveralDaysReport("broken", 7));
            // Two failed loads of the same id raise one balloon, and both calls still return null.
            Assert.Equal(1, balloons);
        }
    }
}
