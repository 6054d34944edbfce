/*
 * Shows a borderless numeric entry dialog: a toolbar carries the title and Done and Close buttons,
 * and a numeric pad holds the value. Done and the pad's Enter run the same check, which closes the
 * dialog with OK only for a number within Lower and Upper. Close returns Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using BradaTia.Windows.Forms;
using BradaTia.Advantech;
using BradaTia.Profile;
namespace Dalrafen.Apps.AutoStep
{
	public class NumberBox : System.Windows.Forms.Form
	{
		#region Private Components
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.ComponentModel.IContainer components = null;

		private BradaTia.Profile.iProfile profile = new iProfile(string.Format("{0}\\Profile\\app.config", ApplicationEx.StartupPath));
		/// <summary>
		/// These defaults span the whole double range, so any number passes until a caller narrows
		/// the bounds.
		/// </summary>
		private double _lower = double.MinValue;
		private double _Upper = double.MaxValue;
		private ucToolBar tlbNumericBox;
		private ucNumericPad numPad;
		#endregion

		#region Public Properties
		public double Value
		{
			get{ return numPad.Value;}
			set{numPad.Text = value.ToString();}
		}

		public double Lower
		{
			get{return this._lower;}
			set{this._lower = value;}
		}

		public double Upper
		{
			get{return this._Upper;}
			set{this._Upper = value;}
		}
		public string Title
		{
			get{return this.tlbNumericBox.Text;}
			set{this.tlbNumericBox.Text = value;}
		}
		#endregion

		#region Constructor & destructor
		public NumberBox()
		{
			InitializeComponent();

			bool TouchSounds = Boolean.Parse(profile.GetValue("General","TouchSounds"));
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Components  initialization
		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.tlbNumericBox = new ucToolBar();
			this.numPad = new BradaTia.Windows.Forms.ucNumericPad();
			this.SuspendLayout();

			// 
			// tlbNumericBox
			// 
			this.tlbNumericBox.Dock = System.Windows.Forms.DockStyle.Top;
			this.tlbNumericBox.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
			this.tlbNumericBox.ForeColor = System.Drawing.Color.White;
			this.tlbNumericBox.Location = new System.Drawing.Point(0, 0);
			this.tlbNumericBox.Name = "tlbNumericBox";
			this.tlbNumericBox.Size = new System.Drawing.Size(800, 73);
			this.tlbNumericBox.TabIndex = 17;
			this.tlbNumericBox.OnDoneButtonClicked +=new EventHandler (this.numPad_OnEnter);
			this.tlbNumericBox.OnCloseButtonClicked +=new EventHandler (this.btnClose_Click);

			// 
			// numPad
			// 
			this.numPad.BackColor = System.Drawing.Color.Black;
			this.numPad.Font = new System.Drawing.Font("Lucida Sans Unicode", 22F, System.Drawing.FontStyle.Regular);
			this.numPad.ForeColor = System.Drawing.Color.White;
			this.numPad.Location = new System.Drawing.Point(160, 79);
			this.numPad.Name = "numPad";
			this.numPad.Size = new System.Drawing.Size(470, 383);
			this.numPad.TabIndex = 16;
			this.numPad.Text = "0";
			this.numPad.OnPadEnter += new OnPadEnterEventHandler(numPad_OnEnter);
			
			// 
			// NumberBox
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.BackColor = System.Drawing.Color.Black;
			this.ClientSize = new System.Drawing.Size(800, 480);
			this.ControlBox = false;
			this.Controls.Add(this.tlbNumericBox);
			this.Controls.Add(this.numPad);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "NumberBox";
			this.Text = "NumberBox";
			this.ResumeLayout(false);

		}
		#endregion

		#region Event Handler
		private void numPad_OnEnter(object sender,EventArgs e)
		{
			// NaN and out-of-range values both beep and mark the pad as in error while the dialog
			// stays open. Both bounds are inclusive: with Lower 0 and Upper 100, 100 closes with
			// OK but 100.5 does not.
			if (!Double.IsNaN(this.numPad.Value))
			{
				double Val = this.numPad.Value;
				if (Val >= this.Lower && Val <= this.Upper)
					DialogResult = DialogResult.OK;
				else
				{
					ISusi.BeepError();
					this.numPad.SetError();
				}
			}
			else
			{
				ISusi.BeepError();
				this.numPad.SetError();
			}
		}

		private void btnClose_Click(object sender,EventArgs e)
		{
			// Setting DialogResult on a form shown with ShowDialog closes it and returns this
			// result to the caller.
			DialogResult = DialogResult.Cancel;
		}
		#endregion

		public void SetStyle(bool style)
		{
			this.numPad.Style = style? PadStyle.EngineerMode:PadStyle.NormalMode;
		}

	}
}
