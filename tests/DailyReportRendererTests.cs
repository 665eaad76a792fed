/*
 * Renders reports that ReportFactory builds from patient files written by PatientFiles, then
 * checks the HTML for three days: one with excursions, a meter reading and insulin, one with every
 * reading in range, and one with only three readings.
 */
using System;
using System.Linq;
using ReportNotification.Notification;
using Xunit;

namespace ReportNotification.Tests
{
    public class DailyReportRendererTests
    {
        private readonly ReportFactory _factory = new ReportFactory();
        private readonly DailyReportRenderer _renderer = new DailyReportRenderer();

        [Fact]
        public void RendersTheDailyReportIntoTheTemplate()
        {
            PatientFiles.WriteDay("render");

            string html = _renderer.Render(_factory.CreateOneDayReport("render"));

            Assert.Contains("Jane Test", html);
            Assert.Contains("Wednesday, December 09, 2026", html);
            Assert.Contains("<tr ><td>Hyperglycemia</td> <td>December 09, 2:00 PM</td> <td>250</td></tr>", html);
            // The four pre-meal levels in morning, day, evening and night order: the meter's 104
            // bare, then 120, 100 and 120 in parentheses.
            Assert.Contains("104 (120) (100) (120)", html);
            Assert.Contains("Peak &nbsp;&nbsp;&nbsp;&nbsp;December 09, 2:00 PM&nbsp;&nbsp;&nbsp;&nbsp;250", html);
            // (2680 / 22 + 46.7) / 28.7 = 5.87, shown rounded to one place.
            Assert.Contains("HbA1c: &nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;5.9%", html);
            Assert.DoesNotContain("No glucose data", html);
        }

        [Fact]
        public void RendersADayWithoutEvents()
        {
            var first = new DateTime(2026, 12, 9, 6, 0, 0);
            PatientFiles.Write("in-range", PatientFiles.Hourly(first, Enumerable.Repeat(120, 25).ToArray()));
            PatientFiles.Write("few", PatientFiles.Hourly(first, 120, 130, 140));

            string inRange = _renderer.Render(_factory.CreateOneDayReport("in-range"));
            string few = _renderer.Render(_factory.CreateOneDayReport("few"));

            Assert.Contains("Wednesday, December 09, 2026", inRange);
            // Every reading is 120, inside 70 to 180, so no event row is rendered.
            Assert.DoesNotContain("<tr", inRange);
            Assert.Contains("Pre-Meal Glucometer", inRange);
            Assert.Contains("Peak", inRange);
            // A flat 120 gives (120 + 46.7) / 28.7 = 5.81, shown as 5.8.
            Assert.Contains("HbA1c: &nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;5.8%", inRange);
            Assert.Contains("No glucose data available for the last 24 hours.", few);
            Assert.DoesNotContain("Peak", few);
        }
    }
}
