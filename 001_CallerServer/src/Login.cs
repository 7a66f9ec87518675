/*
 * The login dialog shown before the main window: school number, password and the address of the
 * management service (prefilled from the settings). OK with every field filled hands them to
 * Config; Cancel ends the program. It also owns the tray icon that the main window uses.
 */
using System;
using System.Windows.Forms;
using CallerClient;

namespace CallerServer
{
    public partial class Login : Form
    {
        public Login()
        {
            InitializeComponent();
            tbxServiceUrl.Text = CallerClient.Properties.Settings.Default.CallerClient_CallerAPI_Caller;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (tbxUserName.Text.Trim() == "" || tbxPassword.Text == "" || tbxServiceUrl.Text.Trim() == "")
            {
                MessageBox.Show("请输入学校编号、密码和服务器地址。");
                return;
            }
            Config.UserName = tbxUserName.Text.Trim();
            Config.Password = tbxPassword.Text;
            Config.ServiceUrl = tbxServiceUrl.Text.Trim();
            DialogResult = DialogResult.OK;
        }
    }
}
