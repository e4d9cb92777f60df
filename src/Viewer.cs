using System;
using System.ComponentModel;
using System.Windows.Forms;
using CrystalDecisions.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using GardaLin.Core.Properties;
using Microsoft.Win32;

namespace GardaLin.Core
{
    public partial class Viewer : Form
    {
        /// <summary>
        /// A single key under the current user is shared by all preview windows, so the last window
        /// to close sets what the next one restores.
        /// </summary>
        private readonly string REG_KEY = @"Software\Example Software\Example Report Viewer\Forms\Preview";

        public Viewer()
        {
            InitializeComponent();
            // Runs after InitializeComponent so that crViewer exists for Zoom and the saved bounds
            // replace the designer values.
            RestoreSettings();
        }

        public string ReportTitle
        {
            get { return crViewer.ReportTitle; }
            set 
            {
                crViewer.ReportTitle = value;
                Text = value;
            }
        }

        public ExportFormatFlags AllowedFormats
        {
            get { return crViewer.AllowedFormats; }
            set { crViewer.AllowedFormats = value; }
        }

        public void SetReportSource(ReportDocument report)
        {
            crViewer.ReportSource = report;
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            try
            {
                // The document is left open: it belongs to the Report that opened it, which can
                // still print or export it and disposes it. Exceptions are swallowed so the window
                // still closes.
                SaveSettings();
            }
            catch(Exception)
            {
                //ne rien faire
                //L'instance pourrait ne plus exister !
            }
            base.OnClosing(e);
        }

        private void Viewer_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Escape reaches the form even when the viewer has focus, because KeyPreview is
                // on.
                if (e.KeyCode == Keys.Escape)
                {
                    Close();
                }
            }
            catch(Exception ex)
            {
                ShowError(ex.Message);
            }  
        }

        private void SaveSettings()
        {
            RegistryKey k = Registry.CurrentUser.CreateSubKey(REG_KEY);
            // A minimized state is never saved. Bounds are saved only in the Normal state, so a
            // maximized window keeps the bounds stored earlier. The zoom is always saved.
            if (WindowState != FormWindowState.Minimized)
            {
                k.SetValue("WindowState", (int)WindowState,RegistryValueKind.DWord);
                if (WindowState == FormWindowState.Normal)
                {
                    k.SetValue("Left", this.Left, RegistryValueKind.DWord);
                    k.SetValue("Top", this.Top, RegistryValueKind.DWord);
                    k.SetValue("Width", this.Width, RegistryValueKind.DWord);
                    k.SetValue("Height", this.Height, RegistryValueKind.DWord);
                }
            }
            k.SetValue("ZoomLevel", this.crViewer.GetZoomFactor(), RegistryValueKind.DWord);
            k.Close();
        }

        private void RestoreSettings()
        {
            int zoom = 100;
            RegistryKey k = Registry.CurrentUser.OpenSubKey(REG_KEY);
            if (k != null)
            {
                // Missing values, as when the window was only ever closed maximized, keep the
                // designer's bounds. The int casts expect DWORD values, which is what
                // SaveSettings writes. Of the window states, only Maximized is restored.
                Left = (int)k.GetValue("Left", Left);
                Top = (int)k.GetValue("Top", Top);
                Width = (int)k.GetValue("Width", Width);
                Height = (int)k.GetValue("Height", Height);
                if ((FormWindowState)k.GetValue("WindowState", 0) == FormWindowState.Maximized)
                {
                    WindowState = FormWindowState.Maximized;
                }
                zoom = (int)k.GetValue("ZoomLevel", zoom);
                k.Close();
            }
            // Without a saved key, the zoom stays at 100.
            crViewer.Zoom(zoom);
        }

        private void ShowError(string message)
        {
            MessageBox.Show(message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
