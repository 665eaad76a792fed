/*
 * Renders a report as text; the daily renderer gives HTML.
 */
namespace ReportNotification.Notification
{
    public interface IReportRenderer
    {
        string Render(BaseReport report);
    }
}
