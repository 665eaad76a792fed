/*
 * Template reopens the embedded resource on every read and returns its full text, with nothing
 * cached between reads.
 */
using System.IO;

namespace ReportNotification.Properties
{
    internal static class Resources
    {
        /// <summary>The Liquid template of the daily report, embedded from Template.html.</summary>
        internal static string Template
        {
            get
            {
                // A name that matches no resource gives a null stream, and StreamReader then
                // throws ArgumentNullException.
                using (Stream stream = typeof(Resources).Assembly.GetManifestResourceStream("ReportNotification.Properties.Template.html"))
                using (var reader = new StreamReader(stream))
                {
                    return reader.ReadToEnd();
                }
            }
        }
    }
}
