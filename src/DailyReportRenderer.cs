using System;
using System.Linq;
using DotLiquid;
using System.Globalization;

namespace ReportNotification.Notification
{
    public class DailyReportRenderer : IReportRenderer
    {
        public string Render(BaseReport r)
        {
            // Throws InvalidCastException for any report that is not a DailyReport.
            var report = (DailyReport)r;
            string eventRows = "";

            foreach (ReportEvent e in report.Events)
            {
                // Each event becomes one table row of type, time and value cells. Times use en-US,
                // so month names stay English whatever the machine culture.
                eventRows += string.Format("<tr >{0} {1} {2}</tr>",
                Wrap(e.Type),
                Wrap(e.Time.ToString(@"MMMM dd, h:mm tt", new CultureInfo("en-US"))),
                Wrap(e.Value));
            }

            String preMeal = "Pre-Meal Glucometer " + report.DailyStatsDay.ToShortDateString() + ": <br/>" +
                       (String.Format("{0} {1} {2} {3}",
                                      DefaultIfNull(report.MorningValue),
                                       DefaultIfNull(report.DailyValue),
                                      DefaultIfNull(report.EveningValue),
                                      DefaultIfNull(report.NightValue)));


            // The heading date comes from the latest event, or from the report's day when there is
            // no event.
            string date = (report.Events.Count > 0 ? report.Events.Max(e => e.Time) : report.DailyStatsDay).ToString(@"dddd, MMMM dd, yyyy", new CultureInfo("en-US"));
            String noData = "";
            String hb = "";
            String peak;
            String iqr;
            // A zero peak means no data. The pre-meal line, peak and variability are then blanked,
            // and only the no-data message shows.
            if (report.PeakValue != 0)
            {
                peak = "Peak &nbsp;&nbsp;&nbsp;&nbsp;" + report.PeakTime.ToString("MMMM dd, h:mm tt", new CultureInfo("en-US")) + "&nbsp;&nbsp;&nbsp;&nbsp;" + report.PeakValue;

                // "0.0" keeps one decimal, e.g. 6.24 gives "6.2".
                hb = " HbA1c: &nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;" + report.HB.ToString("0.0") + "%";
                iqr = "Variability: " + report.Iqr.ToString("0.0");
            } else
            {
                noData = "No glucose data available for the last 24 hours.";

                preMeal = "";
                peak = "";
                iqr = "";
            }

            string template = Properties.Resources.Template;
            Template t = Template.Parse(template);
            // These property names are the template's variable names: the event rows are exposed
            // as "tmp", the pre-meal line as "s", the no-data message as "zero" and the peak as
            // "peakd". Renaming one blanks it in the output.
            Hash hash = Hash.FromAnonymousObject(new
            {
                date,
                tmp = eventRows,
                s = preMeal,
                name = report.PatientName,
                zero = noData,
                hb,
                iqr,
                peakd = peak
            });
            return t.Render(hash);
        }


        /// <summary>
        /// Null gives "*". A blood reading prints bare, and any other type is wrapped in
        /// parentheses, e.g. "(95)".
        /// </summary>
        protected string DefaultIfNull(ReportFactory.GlucoseLevel level)
        {
            if(level == null) {
                return "*";
            }

            if(level.type == ReportFactory.GlucoseLevel.Type.blood)
                return level.value.ToString(CultureInfo.InvariantCulture);
            return "(" + level.value.ToString(CultureInfo.InvariantCulture) + ")";
        }

        private static string Wrap(object s)
        {
            return "<td>" + s + "</td>";
        }
    }
}
