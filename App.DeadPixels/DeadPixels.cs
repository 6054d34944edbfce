using System;
using System.Drawing;
using System.Windows.Forms;
namespace App.DeadPixels
{
	/// <summary>
	/// Full-screen dead pixel test: each tap shows the next plain colour, and the tap on the
	/// last one closes the form.
	/// </summary>
	public class DeadPixels : System.Windows.Forms.Form
	{
		private static readonly Color[] colors={Color.Red,Color.Lime,Color.Blue,Color.White,Color.Black};
		private int index=0;
		public DeadPixels()
		{
			InitializeComponent();
		}
		private void DeadPixels_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			index++;
			if(index<colors.Length)
				BackColor=colors[index];
			else
				Close();
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// DeadPixels
			// 
			this.BackColor = colors[0];
			this.ClientSize = new System.Drawing.Size(800, 480);
			this.ControlBox = false;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "DeadPixels";
			this.Text = "DeadPixels";
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.DeadPixels_MouseUp);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
