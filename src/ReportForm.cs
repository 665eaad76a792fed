using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using log4net;

namespace ReportNotification.Notification
{
    public partial class ReportForm : Form
    {
        protected IReportRenderer Renderer;

        public bool IsPreventDispose { get; set; }

        public ReportForm(IReportRenderer renderer, string title)
        {
            InitializeComponent();
            Text = title;
            Renderer = renderer;
            
            // Place the form so its bottom-right corner meets the primary screen's working area.
            // This uses the size set by InitializeComponent, so it must come after that call.
            var workingArea = Screen.PrimaryScreen.WorkingArea;
            var x = workingArea.Width - Width;
            var y = workingArea.Height - Height;
            DesktopLocation = new System.Drawing.Point(x, y);
            // The window handle is made here, on the thread that creates the form, so that
            // ShowReport's Invoke from the scheduler's thread can run Show on this thread.
            CreateHandle();
            webBrowser1.DocumentText = "<html/>";

            var padding = new Padding(0);
            Padding = padding;
            webBrowser1.Padding = padding;
            webBrowser1.Margin = padding;
            Margin = padding;

            // While this is true, a close request only hides the form, so ShowReport can show it
            // again. PrepareExit clears the flag so a close really closes it.
            IsPreventDispose = true;
            FormClosing += (sender, args) =>
                               {
                                   args.Cancel = IsPreventDispose;
                                   Hide();
                               };
        }

        public void ShowReport(BaseReport report)
        {
            // The report is rendered on the caller's thread; the browser's properties, Show and
            // Refresh go through one Invoke so they run on the form's UI thread.
            string html = Renderer.Render(report);
            Invoke((MethodInvoker)delegate
            {
                webBrowser1.DocumentText = html;
                webBrowser1.BackColor = BackColor;
                Show();
                Refresh();
            });
        }

        private void ReportForm_Load(object sender, EventArgs e)
        {
            // Fade the window in over 500 ms and activate it.
            AnimateWindow(Handle, 500, AnimateWindowFlags.AW_ACTIVATE | AnimateWindowFlags.AW_BLEND);
        }

        [Flags]
        private enum AnimateWindowFlags
        {
            AW_HOR_POSITIVE = 0x00000001,
            AW_HOR_NEGATIVE = 0x00000002,
            AW_VER_POSITIVE = 0x00000004,
            AW_VER_NEGATIVE = 0x00000008,
            AW_CENTER = 0x00000010,
            AW_HIDE = 0x00010000,
            AW_ACTIVATE = 0x00020000,
            AW_SLIDE = 0x00040000,
            AW_BLEND = 0x00080000
        }
        [DllImport("user32.dll")]
        private static extern bool AnimateWindow(IntPtr hWnd, int time, AnimateWindowFlags flags);
        private const int WM_QUERYENDSESSION = 0x0011;
        private static readonly ILog Log = LogManager.GetLogger(typeof(ReportForm));

        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                // On a session-end query the form stops only hiding on close, the application
                // exits, and returning 1 agrees to end the session. The message is not passed to
                // the base handler.
                case WM_QUERYENDSESSION:
                    {
                        Log.Debug("Query session ending. Shutdown application.");
                        IsPreventDispose = false;
                        Application.Exit();
                        m.Result = (IntPtr)1;
                        break;
                    }
                default:
                    {
                        base.WndProc(ref m);
                        break;
                    }
            }
        }
    }
}
