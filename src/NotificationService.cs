/*
 * Queues reports and shows them one at a time in a single ReportForm. The constructor builds the
 * form and schedules ShowCurrent at the configured interval, and AddReport only enqueues. On each
 * tick the oldest report is shown, but only while the form is hidden and not disposed, so a report
 * waits until the previous one is closed.
 */
using System;
using System.Collections.Generic;
using ComLib.Scheduling;
using ReportNotification.Properties;
using log4net;

namespace ReportNotification.Notification
{
    public class NotificationService
    {
        private readonly Queue<BaseReport> _reports = new Queue<BaseReport>();
        private IReportRenderer _reportRenderer;
        private string _title;
        protected ReportForm Form;

        public NotificationService(IReportRenderer renderer, string title)
        {
            _reportRenderer = renderer;
            _title = title;
            Form = new ReportForm(_reportRenderer, _title);
            // The form is built before scheduling so ShowCurrent never finds it null.
            Scheduler.Schedule("Report", new Trigger {Interval = Settings.Default.NotificationIntervalMillis}, ShowCurrent);
        }

        public void AddReport(BaseReport report)
        {
            _reports.Enqueue(report);
        }

        public void ShowCurrent()
        {
            // A failure is logged, and a report already dequeued is dropped.
            try
            {
                // if there are no more report or the form is already visible
                if (_reports.Count < 1 || Form.Visible || Form.IsDisposed)
                {
                    return;
                }
                Log.Debug("NotificationService: Show current. Count of reports: " + _reports.Count);
                BaseReport currentReport = _reports.Dequeue();
                Form.ShowReport(currentReport);
            }
            catch (Exception e)
            {
                Log.Error("", e);
            }
        }

        public void PrepareExit()
        {
            // FormClosing then stops cancelling the close, so the form really closes instead of
            // hiding.
            Form.IsPreventDispose = false;
        }

        private static readonly ILog Log = LogManager.GetLogger(typeof (NotificationService));
    }
}
