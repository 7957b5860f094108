using System.Windows.Forms;

namespace TorraTia.Forms
{
    // Asks for the store login at startup; Cancel continues without logging in
    public partial class StartupLoginForm : Form
    {
        // Constructor
        public StartupLoginForm(bool showCredFail, bool a360Available)
        {
            InitializeComponent();
            credFailLabel.Visible = showCredFail;
            a360Label.Visible = a360Available;
        }

        public string Username => usernameTextBox.Text;

        public string Password => passwordTextBox.Text;
    }
}
