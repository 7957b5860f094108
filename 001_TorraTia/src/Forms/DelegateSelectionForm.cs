using System;
using System.Windows.Forms;

namespace TorraTia.Forms
{
    public partial class DelegateSelectionForm : Form
    {
        Action<String> submitCallback;

        // Constructor
        public DelegateSelectionForm(Action<String> callback)
        {
            InitializeComponent();
            submitCallback = callback;

            Show();
            this.BringToFront();
            this.Focus();
        }

        // Called when the user presses the submit button
        private void submitButton_Click(object sender, EventArgs e)
        {
            // Close then raises FormClosed, so every submit is followed by a null call; callbacks
            // must treat null as no action.
            submitCallback.Invoke(userEntryTextBox.Text);
            this.Close();
        }

        // Called when the user closes the window via the X button
        private void DelegateSelectionForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Null means the window closed without a choice.
            submitCallback.Invoke(null);
        }
    }
}
