using System;
using System.Windows.Forms;

namespace TorraTia.Forms
{
    public partial class LicenseKeyEntryForm : Form
    {
        Action<Guid?> submitCallback;

        // Constructor
        public LicenseKeyEntryForm(Action<Guid?> callback)
        {
            InitializeComponent();
            this.submitCallback = callback;

            Show();
            this.BringToFront();
            this.Focus();
        }

        // Called when the user presses the submit button
        private void SubmitButton_Click(object sender, EventArgs e)
        {
            // Invalid text keeps the form open so the user can correct it.
            if (Guid.TryParse(keyEntryTextBox.Text, out Guid guid))
            {
                submitCallback.Invoke(guid);
                // Close raises FormClosed, which calls back again with null; the caller ignores
                // that.
                this.Close();
            }
            else
                MessageBox.Show("License code is not in a valid format");
        }

        // Called when the user closes the window via the X button
        private void LicenseKeyEntryForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            submitCallback.Invoke(null);
        }
    }
}
