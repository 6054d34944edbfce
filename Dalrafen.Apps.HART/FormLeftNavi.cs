using System;
using System.Windows.Forms;

using BradaTia.Windows.Forms;

namespace Dalrafen.Apps.HART
{
    /// <summary>
    /// HART APP 最左侧导航区域
    /// </summary>
    public partial class FormLeftNavi : Form
    {
        /// <summary>
        /// HART APPLICATION
        /// </summary>
        private uHARTApp hartApp = null;

        /// <summary>
        /// HART 最左侧导航窗体
        /// </summary>
        /// <param name="hartApp">HART APP</param>
        public FormLeftNavi(uHARTApp hartApp)
        {
            // Fixed screen position for the menu; it opens as a borderless popup.
            InitializeComponent();
            this.Left = 2;
            this.Top = 76;
            this.hartApp = hartApp;
        }

        /// <summary>
        /// Configuration按钮
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        private void btnSetup_Click(object sender, EventArgs e)
        {
            this.hartApp.IntoSetupUI(sender);
            this.Close();
        }

        /// <summary>
        /// Service按钮
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        private void btnService_Click(object sender, EventArgs e)
        {
            this.hartApp.IntoServiceUI(sender);
            this.Close();
        }

        /// <summary>
        /// Search按钮
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        private void btnSearch_Click(object sender, EventArgs e)
        {
            // Every queued call is dropped before the search dialog opens. OK switches to the
            // device found, Cancel restarts reading process info, and any other result does
            // neither.
            AsyncHartWorker.Entity.ClearList();
            DialogResult res = FormPolling.Entity.ShowDialog();
            if (res == DialogResult.OK)
            {
                this.hartApp.SetOnlineDeviceAndProcess();
            }
            else if (res == DialogResult.Cancel)
            {
                this.hartApp.StartToReadHartProcessInfo();
            }
            this.Close();
        }

        /// <summary>
        /// Exit按钮
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        private void btnExit_Click(object sender, EventArgs e)
        {
            this.hartApp.ExitHartApp(true);
            this.Close();
        }

        /// <summary>
        /// 窗体失去焦点时关闭
        /// </summary>
        /// <param name="e">EventArgs</param>
        protected override void OnDeactivate(EventArgs e)
        {
            // Makes the menu a popup: it closes as soon as it loses focus, for example on a tap
            // outside it.
            this.Close();
        }

        /// <summary>
        /// Form背景覆写方法
        /// </summary>
        /// <param name="e">Form背景</param>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }
    }
}
