namespace GardaLin.Core
{
    partial class Viewer
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Viewer));
            this.crViewer = new CrViewer();
            this.SuspendLayout();
            // 
            // crViewer
            // 
            resources.ApplyResources(this.crViewer, "crViewer");
            this.crViewer.ActiveViewIndex = -1;
            this.crViewer.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.crViewer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.crViewer.Cursor = System.Windows.Forms.Cursors.Default;
            this.crViewer.DisplayStatusBar = false;
            this.crViewer.Name = "crViewer";
            this.crViewer.ReportTitle = null;
            // 
            // Viewer
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.crViewer);
            this.KeyPreview = true;
            this.Name = "Viewer";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Viewer_KeyDown);
            this.ResumeLayout(false);
        }

        #endregion

        private CrViewer crViewer;
    }
}
