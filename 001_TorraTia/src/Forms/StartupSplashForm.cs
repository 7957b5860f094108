using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace TorraTia.Forms
{
    // Shows the progress of the login and of the module and content loads
    public partial class StartupSplashForm : Form
    {
        // Constructor
        public StartupSplashForm()
        {
            InitializeComponent();
        }

        // Moves the progress bar and shows the status; repaints at once, as the add-in works on the UI thread
        public void UpdateProgress(float fraction, string status = null, bool error = false)
        {
            loadProgressBar.Value = (int)(Math.Max(0, Math.Min(1, fraction)) * loadProgressBar.Maximum);
            if (status != null)
                statusLabel.Text = status;
            if (error)
                statusLabel.ForeColor = Color.Firebrick;
            Refresh();
        }

        // Lists a product the user is entitled to, once, with its icon when it has one
        public void AddEntitlementDisplay(byte[] icon, string name)
        {
            string key = name ?? "";
            if (entitlementsListView.Items.ContainsKey(key))
                return;
            if (icon != null)
            {
                try
                {
                    entitlementIcons.Images.Add(key, Image.FromStream(new MemoryStream(icon)));
                }
                catch (ArgumentException) { }
            }
            entitlementsListView.Items.Add(key, name, key);
            Refresh();
        }

        // Closes the splash; on error it stays open on its last status until the user closes it
        public void CompleteAndClose(bool error = false)
        {
            if (!error)
            {
                Close();
                return;
            }
            closeButton.Visible = true;
            if (!Visible)
                Show();
            Refresh();
        }

        private void closeButton_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
