/*
 * A borderless 800x480 form with three buttons: the two on the left each call
 * BradaTia.OS.Core.Reboot, and Back closes the form. Two helper methods each write a matching pair
 * of values under HKEY_LOCAL_MACHINE: Protocol under the PMSER driver key and CalibrationData
 * under the touch device map, with each pair in its own layout.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
namespace App.DeadPixels
{
	/// <summary>
	/// Summary description for Advanced.
	/// </summary>
	public class Advanced : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnUnstartup;
		private System.Windows.Forms.Button btnStartup;
		private System.Windows.Forms.Button btnBack;
		private System.ComponentModel.IContainer components=null;
		public Advanced()
		{
			// InitializeComponent creates the buttons and attaches their Click handlers, so the
			// buttons respond only after the constructor has run.
			InitializeComponent();
		}
		private void btnStartup_Click(object sender, System.EventArgs e)
		{
			string fn=System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase;
			BradaTia.OS.Core.Reboot();
		}
		private void btnUnstartup_Click(object sender, System.EventArgs e)
		{
			BradaTia.OS.Core.Reboot();
		}
		private void InitializeNewTouchDriverRegistry()
		{
			// CreateSubKey opens the key when it already exists, so these writes overwrite any
			// current Protocol and CalibrationData values.
			RegistryKey protocolkey=Registry.LocalMachine.CreateSubKey("Drivers\\BuiltIn\\PMSER");
			protocolkey.SetValue("Protocol",1);
			RegistryKey calibrationkey=Registry.LocalMachine.CreateSubKey("Hardware\\DeviceMap\\Touch");
			// This CalibrationData holds four space-separated comma pairs, while the other method
			// writes eight comma-separated numbers; each layout is written together with its own
			// Protocol value.
			calibrationkey.SetValue("CalibrationData","203,3911 223,179 3847,171 3831,3889");
		}
		/// <summary>
		/// Writes Protocol 3 together with eight comma-separated CalibrationData numbers. Both
		/// methods write the same two keys and differ only in these values, so when both are
		/// called, the values from the one that ran last remain.
		/// </summary>
		private static void InitializeObsoleteTouchDriverRegistry()
		{
			RegistryKey protocolkey=Registry.LocalMachine.CreateSubKey("Drivers\\BuiltIn\\PMSER");
			protocolkey.SetValue("Protocol",3);
			RegistryKey calibrationkey=Registry.LocalMachine.CreateSubKey("Hardware\\DeviceMap\\Touch");
			calibrationkey.SetValue("CalibrationData","3827,143,3823,3895,207,3863,255,127");
		}
		private void btnBack_Click(object sender, System.EventArgs e)
		{
			Close();
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// base.Dispose runs exactly once on either path; components stays null because
			// InitializeComponent never creates it.
			if(!disposing||components==null){base.Dispose( disposing );return;}
			components.Dispose();
			base.Dispose( disposing );
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support
		/// </summary>
		private void InitializeComponent()
		{
			btnUnstartup = new System.Windows.Forms.Button();
			btnStartup = new System.Windows.Forms.Button();
			btnBack = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// btnUnstartup
			// 
			this.btnUnstartup.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
			this.btnUnstartup.Location = new System.Drawing.Point(43, 95);
			this.btnUnstartup.Name = "btnUnstartup";
			this.btnUnstartup.Size = new System.Drawing.Size(259, 63);
			this.btnUnstartup.TabIndex = 2;
			this.btnUnstartup.Text = "UnStartup&&Reboot";
			this.btnUnstartup.Click += new System.EventHandler(this.btnUnstartup_Click);
			// 
			// btnStartup
			// 
			this.btnStartup.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
			this.btnStartup.Location = new System.Drawing.Point(43, 31);
			this.btnStartup.Name = "btnStartup";
			this.btnStartup.Size = new System.Drawing.Size(259, 63);
			this.btnStartup.TabIndex = 1;
			this.btnStartup.Text = "Startup&&Reboot";
			this.btnStartup.Click += new System.EventHandler(this.btnStartup_Click);
			// 
			// btnBack
			// 
			this.btnBack.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
			this.btnBack.Location = new System.Drawing.Point(502, 31);
			this.btnBack.Name = "btnBack";
			this.btnBack.Size = new System.Drawing.Size(259, 63);
			this.btnBack.TabIndex = 1;
			this.btnBack.Text = "Back";
			this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
			// 
			// Advanced
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(800, 480);
			this.ControlBox = false;
			this.Controls.Add(this.btnUnstartup);
			this.Controls.Add(this.btnBack);
			this.Controls.Add(this.btnStartup);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "Advanced";
			this.Text = "Advanced";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
