/*
 * The small status window of a cloud-settings download or upload. MainForm assigns it to
 * GameClient.CloudSettingUI before starting the exchange; GameClient reports each step through
 * ShowUpdatingStatus from the connection's thread, so the text is moved onto the UI thread.
 */
using System;
using System.Windows.Forms;

namespace KingAssist
{
    internal class CloudSettingForm : Form, ICloudSettingDlg
    {
        private System.Windows.Forms.ListBox lstStatus;

        public CloudSettingForm()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lstStatus = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // lstStatus
            // 
            this.lstStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstStatus.Name = "lstStatus";
            this.lstStatus.TabIndex = 0;
            // 
            // CloudSettingForm
            // 
            this.ClientSize = new System.Drawing.Size(360, 120);
            this.Controls.Add(this.lstStatus);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CloudSettingForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "云配置";
            this.ResumeLayout(false);
        }

        public void ShowUpdatingStatus(string msg)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new AppHelper.StringHandler(ShowUpdatingStatus), msg);
                return;
            }
            lstStatus.Items.Add(string.Format("{0:HH:mm:ss} {1}", DateTime.Now, msg));
        }
    }
}
