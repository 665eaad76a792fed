using System;
using System.Drawing;
using System.Windows.Forms;
using log4net.Config;
using ReportNotification.Notification;

namespace ReportNotification
{
    internal static class Program
    {
        /// <summary>
        /// Queues the daily report of each device id given on the command line and shows them one
        /// at a time until Exit is chosen on the tray icon.
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
            BasicConfigurator.Configure();
            var factory = new ReportFactory();
            var service = new NotificationService(new DailyReportRenderer(), "Daily Upload Notification");
            using (var trayIcon = new NotifyIcon {Icon = SystemIcons.Application, Text = "Report Notification", Visible = true})
            {
                trayIcon.ContextMenu = new ContextMenu(new[]
                {
                    new MenuItem("Exit", (sender, e) =>
                    {
                        service.PrepareExit();
                        Application.Exit();
                    })
                });
                ReportFactory.ShowBalloonTip = (text, icon) => trayIcon.ShowBalloonTip(5000, trayIcon.Text, text, icon);
                foreach (string id in args)
                {
                    DailyReport report = factory.CreateOneDayReport(id);
                    if (report != null)
                    {
                        service.AddReport(report);
                    }
                }
                Application.Run();
            }
        }
    }
}
