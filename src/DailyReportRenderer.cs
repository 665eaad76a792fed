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
            string tmp = "";

            foreach (ReportEvent e in report.Events)
            {
                // Each event becomes one table row of type, time and value cells. Times use en-US,
                // so month names stay English whatever the machine culture.
                tmp += string.Format("<tr >{0} {1} {2}</tr>",
                Wrap(e.Type),
                Wrap(e.Time.ToString(@"MMMM dd, h:mm tt", new CultureInfo("en-US"))),
                Wrap(e.Value));
            }

            String s = "Pre-Meal Glucometer " + report.DailyStatsDay.ToShortDateString() + ": <br/>" +
                       (String.Format("{0} {1} {2} {3}",
                                      DefaultIfNull(report.MorningValue),
                                       DefaultIfNull(report.DailyValue),
                                      DefaultIfNull(report.EveningValue),
                                      DefaultIfNull(report.NightValue)));


            // The heading date comes from the latest event, or from the report's day when there is
            // no event.
            string date = (report.Events.Count > 0 ? report.Events.Max(e => e.Time) : report.DailyStatsDay).ToString(@"dddd, MMMM dd, yyyy", new CultureInfo("en-US"));
            String zero = "";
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
                zero = "No glucose data available for the last 24 hours.";

                s = "";
                peak = "";
                iqr = "";
            }

            string template = Properties.Resources.Template;
            Template t = Template.Parse(template);
            // These property names are the template's variable names, and the peak is exposed as
            // "peakd". Renaming one blanks it in the output.
            Hash hash = Hash.FromAnonymousObject(new
            {
                date,
                tmp,
                s,
                name = report.PatientName,
                zero,
                hb,
                iqr,
                peakd = peak
            });
            return t.Render(hash);
        }


        /// <summary>
        /// Null gives "*". A blood reading prints bare, and any other type is wrapped in
        /// parentheses, e.g. "(5.5)".
        /// </summary>
        protected string DefaultIfNull(ReportFactory.GlucoseLevel e)
        {
            if(e == null) {
                return "*";
            }

            if(e.type == ReportFactory.GlucoseLevel.Type.blood)
                return e.value.ToString(CultureInfo.InvariantCulture);
            return "(" + e.value.ToString(CultureInfo.InvariantCulture) + ")";
        }

        private static string Wrap(object s)
        {
            return "<td>" + s + "</td>";
        }
    }
}
