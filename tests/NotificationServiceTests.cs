/*
 * Drives NotificationService and ReportForm directly, without the scheduler or tray icon: queued
 * reports shown one at a time, a Close that only hides the form until PrepareExit, a show started
 * on another thread, and the end of a Windows session.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using ReportNotification.Notification;
using Xunit;

namespace ReportNotification.Tests
{
    public class NotificationServiceTests
    {
        /// <summary>
        /// Exposes the protected Form so the tests can check its visibility and disposal.
        /// </summary>
        private class Service : NotificationService
        {
            public Service() : base(new DailyReportRenderer(), "Daily Upload Notification")
            {
            }

            public ReportForm ReportForm
            {
                get { return Form; }
            }
        }

        private class SessionForm : ReportForm
        {
            public SessionForm() : base(new DailyReportRenderer(), "Daily Upload Notification")
            {
            }

            public void QueryEndSession()
            {
                // 0x0011 is WM_QUERYENDSESSION; passing it to WndProc acts as if Windows were
                // ending the session.
                var message = Message.Create(Handle, 0x0011, IntPtr.Zero, IntPtr.Zero);
                WndProc(ref message);
            }
        }

        [Fact]
        public void ShowsOneQueuedReportAtATimeAndClosesAfterPrepareExit()
        {
            var service = new Service();
            var report = new DailyReport {PatientName = "Jane Test"};

            service.AddReport(report);
            service.ShowCurrent();
            Assert.True(service.ReportForm.Visible);

            service.AddReport(report);
            service.ShowCurrent();
            // Before PrepareExit, closing only hides the form and keeps it for the next
            // ShowCurrent.
            service.ReportForm.Close();
            Assert.False(service.ReportForm.Visible);
            Assert.False(service.ReportForm.IsDisposed);
            service.ShowCurrent();
            Assert.True(service.ReportForm.Visible);

            service.PrepareExit();
            // After PrepareExit, the same Close disposes the form.
            service.ReportForm.Close();
            Assert.True(service.ReportForm.IsDisposed);
        }

        [Fact]
        public void ShowsAReportFromTheSchedulersThreadOnTheFormsThread()
        {
            var service = new Service();
            service.AddReport(new DailyReport {PatientName = "Jane Test"});
            // With this flag set, touching the form from the other thread throws, so the test
            // passes only if ShowCurrent moves its work onto the form's thread.
            Control.CheckForIllegalCrossThreadCalls = true;
            var scheduler = new Thread(service.ShowCurrent);
            scheduler.Start();
            // Pumps this thread's messages while the other thread runs, so work it hands to the
            // form's thread can execute here.
            while (scheduler.IsAlive)
            {
                Application.DoEvents();
            }
            // The flag is process-wide; resetting it keeps later tests unaffected.
            Control.CheckForIllegalCrossThreadCalls = false;
            Assert.True(service.ReportForm.Visible);
            service.PrepareExit();
            service.ReportForm.Close();
        }

        [Fact]
        public void ClosesTheFormWhenTheSessionEnds()
        {
            var form = new SessionForm();
            form.Show();
            form.QueryEndSession();
            // Session end disposes the form even though PrepareExit was never called.
            Assert.True(form.IsDisposed);
        }
    }
}
