/*
 * 登录窗口：学校编号、密码和服务地址，确定后存入Config，取消则退出程序；主窗口用的托盘图标也在这里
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
