using ReportNotification.Notification;
using Xunit;

namespace ReportNotification.Tests
{
    public class NotificationServiceTests
    {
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
            service.ReportForm.Close();
            Assert.False(service.ReportForm.Visible);
            Assert.False(service.ReportForm.IsDisposed);
            service.ShowCurrent();
            Assert.True(service.ReportForm.Visible);

            service.PrepareExit();
            service.ReportForm.Close();
            Assert.True(service.ReportForm.IsDisposed);
        }
    }
}
