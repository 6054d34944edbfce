/*
 * Shows a borderless 800 by 480 launcher menu with four buttons. Two buttons open in-process
 * dialogs modally and dispose them after they close. The other two start executables under
 * \Windows, but only when the file exists.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
namespace App.DeadPixels
{
	/// <summary>
	/// Summary description for Entry.
	/// </summary>
	public class Entry : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnDeadPixels;
		private System.Windows.Forms.Button btnDrawer;
		private System.Windows.Forms.Button btnTouchCalibration;
		private System.Windows.Forms.Button btnAdvanced;
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// With no designer container, or when not disposing, only the base cleanup runs;
			// otherwise the container is disposed first.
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
			this.btnDeadPixels = new System.Windows.Forms.Button();
			this.btnDrawer = new System.Windows.Forms.Button();
			this.btnTouchCalibration = new System.Windows.Forms.Button();
			this.btnAdvanced = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// btnDeadPixels
			// 
			this.btnDeadPixels.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
			this.btnDeadPixels.Location = new System.Drawing.Point(46, 48);
			this.btnDeadPixels.Name = "btnDeadPixels";
			this.btnDeadPixels.Size = new System.Drawing.Size(259, 63);
			this.btnDeadPixels.TabIndex = 0;
			this.btnDeadPixels.Text = "Dead Pixels";
			this.btnDeadPixels.Click += new System.EventHandler(this.btnDeadPixels_Click);
			// 
			// btnDrawer
			// 
			this.btnDrawer.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
			this.btnDrawer.Location = new System.Drawing.Point(46, 128);
			this.btnDrawer.Name = "btnDrawer";
			this.btnDrawer.Size = new System.Drawing.Size(259, 63);
			this.btnDrawer.TabIndex = 0;
			this.btnDrawer.Text = "Touch Drawer";
			this.btnDrawer.Click += new System.EventHandler(this.btnDrawer_Click);
			// 
			// btnTouchCalibration
			// 
			this.btnTouchCalibration.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
			this.btnTouchCalibration.Location = new System.Drawing.Point(46, 309);
			this.btnTouchCalibration.Name = "btnTouchCalibration";
			this.btnTouchCalibration.Size = new System.Drawing.Size(259, 63);
			this.btnTouchCalibration.TabIndex = 0;
			this.btnTouchCalibration.Text = "Touch Calibration";
			this.btnTouchCalibration.Click += new System.EventHandler(this.btnTouchCalibration_Click);
			// 
			// btnAdvanced
			// 
			this.btnAdvanced.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
			this.btnAdvanced.Location = new System.Drawing.Point(46, 387);
			this.btnAdvanced.Name = "btnAdvanced";
			this.btnAdvanced.Size = new System.Drawing.Size(259, 63);
			this.btnAdvanced.TabIndex = 1;
			this.btnAdvanced.Text = "Advanced...";
			this.btnAdvanced.Click += new System.EventHandler(this.btnAdvanced_Click);
			// 
			// Entry
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(800, 480);
			this.ControlBox = false;
			this.Controls.Add(this.btnAdvanced);
			this.Controls.Add(this.btnTouchCalibration);
			this.Controls.Add(this.btnDrawer);
			this.Controls.Add(this.btnDeadPixels);
			this.Font = new System.Drawing.Font("Lucida Sans Unicode", 10F, System.Drawing.FontStyle.Regular);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "Entry";
			this.Text = "Entry";
			this.ResumeLayout(false);
		}
		#endregion
		private System.ComponentModel.IContainer components=null;
		public Entry()
		{
			InitializeComponent();
		}
		private void btnDeadPixels_Click(object sender, System.EventArgs e)
		{
			DeadPixels font=new DeadPixels();
			// ShowDialog blocks until the dialog closes, and closing a modal form does not dispose
			// it, hence the explicit Dispose.
			font.ShowDialog();
			font.Dispose();
		}
		private void btnDrawer_Click(object sender, System.EventArgs e)
		{
			string pn="\\Windows\\pm-draw.exe";
			// A missing executable is ignored silently, with no message.
			if(System.IO.File.Exists(pn))
				Process.Start(pn,"");
		}
		private void btnTouchCalibration_Click(object sender, System.EventArgs e)
		{
			string pn="\\Windows\\pm-tchCalib.exe";
			if(System.IO.File.Exists(pn))
				Process.Start(pn,"-ui");
		}
		private void btnAdvanced_Click(object sender, System.EventArgs e)
		{
			// Same modal show-then-dispose pattern as the dead-pixels dialog.
			Advanced advanced=new Advanced();
			advanced.ShowDialog();
			advanced.Dispose();
		}
	}
}
