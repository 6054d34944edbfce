/*
 * A borderless 800x480 dialog that shows each writable item of an EnumeratorParam as a button in a
 * grid. On Load it counts the writable items and picks the number of columns, the button size and
 * the gaps. It then places the buttons down each column before moving right. A click either writes
 * the item's key to the device through FormWaiting and closes with OK on success, or just records
 * the choice and closes with OK. The result is read through ValuePair.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BradaTia.Windows.Forms;
using BradaTia.FieldBus.Profibus;
using BradaTia.FieldBus.Profibus.Devices;
using BradaTia.FieldBus.Profibus.Devices.Params;

namespace Dalrafen.Apps.Profibus
{
	public class FormEditForEnumerator : Form
	{
		private ucPanel pnlTitle;
		private ucButton btnClose;
		private ucLabel lblTitle;
		/// <summary>
		/// Its Items supply the buttons; each item's key becomes the button's Tag.
		/// </summary>
		private EnumeratorParam enumParam = null;
		/// <summary>
		/// When true, a click must write to the device before the choice is accepted.
		/// </summary>
		private bool isCommWithSubmit = false;
		/// <summary>
		/// Read through ValuePair after OK; stays (0, "") if the dialog is cancelled.
		/// </summary>
		private KeyValuePair<uint, string> valuePair = new KeyValuePair<uint, string>(0, ""); 
		private System.ComponentModel.IContainer components = null;

		public FormEditForEnumerator(string title, EnumeratorParam param, bool isCommunicationWithSubmit)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			lblTitle.Text = title;
			
			this.enumParam = param;
			isCommWithSubmit = isCommunicationWithSubmit;
		}
	
		/// <summary>
		/// Reads and writes the panel's Text, not lblTitle, which the constructor fills.
		/// </summary>
		public string Title
		{
			get
			{
				return this.pnlTitle.Text;
			}
			set
			{
				this.pnlTitle.Text = value;
			}
		}
		public KeyValuePair<uint, string> ValuePair
		{
			get
			{
				return this.valuePair;
			}
		}
		private void btnClose_Click(object sender, System.EventArgs e)
		{
			// Closes the form without touching ValuePair.
			this.DialogResult = DialogResult.Cancel;
		}

		private void FormEditForEnumerator_Load(object sender, System.EventArgs e)
		{
			int itemWidth = 30;
			int itemHeight = 10;

			int totalHeight, x, y;

			// Starting limit on rows per column.
			int parameterOfColumn = 7;

			int defautWidth = 160, defaultHeight = 45; //默认的按钮宽度和高度
			int paramCount = 0;

			//测量要对画的对象数量
			foreach(KeyValuePair<UInt32, EnumeratorParam.EnumeratorItem> kp in this.enumParam.Items)
			{
				EnumeratorParam.EnumeratorItem item = kp.Value;
				if(item.IsCanWrite)
				{
					paramCount ++;
				}
			}

			int itemTotal = paramCount;
			// With no writable items only the title bar is shown.
			if(itemTotal == 0)
			{
				return;
			}
			// Ceiling division, then the rows are spread evenly: 10 items give (10+6)/7 = 2
			// columns and (10+1)/2 = 5 rows, rather than 7 and 3.
			int totalColumn = (itemTotal + parameterOfColumn - 1) / parameterOfColumn;
			parameterOfColumn = (itemTotal + totalColumn - 1) / totalColumn;
			if(itemTotal < parameterOfColumn)
			{
				parameterOfColumn = itemTotal;
			}

			//column == 1
			if(totalColumn == 1)
			{
				defautWidth = 200;
				defaultHeight = 50;
				if(parameterOfColumn == 1)	itemHeight = 0;
				else itemHeight = (400 - defaultHeight * parameterOfColumn)/(parameterOfColumn + 1);
				if(itemHeight > 50) itemHeight = 50;
			}
			else
			{
				if(totalColumn <= 3)
				{
					defautWidth = 200;
					defaultHeight = 50;
				}
				else if(totalColumn == 4)
				{
					defautWidth = 160;
					defaultHeight = 50;
				}
				else if(totalColumn == 5)
				{
					defautWidth = 140;
					defaultHeight = 50;
				}
				else if(totalColumn == 6)
				{
					defautWidth = 120;
					defaultHeight = 45;

					//调整最大行数和最大列数
					parameterOfColumn = 8;
					totalColumn = (itemTotal + parameterOfColumn - 1) / parameterOfColumn;
					parameterOfColumn = (itemTotal + totalColumn - 1) / totalColumn;
				}
				else // >= 7
				{
					defautWidth = 110;
					defaultHeight = 45;

					parameterOfColumn = 8;
					totalColumn = (itemTotal + parameterOfColumn - 1) / parameterOfColumn;
					parameterOfColumn = (itemTotal + totalColumn - 1) / totalColumn;
				}

				// Gaps share the space left in a 400x800 area among n+1 spaces in each direction.
				itemHeight = (400 - defaultHeight * parameterOfColumn)/(parameterOfColumn + 1);
				itemWidth = (800 - defautWidth * totalColumn)/(totalColumn + 1);
			}
			

			// Centres the grid horizontally, counting one gap per column.
			x = (this.ClientRectangle.Width - defautWidth * totalColumn - itemWidth * totalColumn) / 2;
			// Starts below the title panel and centres the grid in the remaining height.
			y = this.pnlTitle.Location.Y + this.pnlTitle.Height +  (this.ClientRectangle.Height - this.pnlTitle.Location.Y - this.pnlTitle.Height - defaultHeight * parameterOfColumn - itemHeight * parameterOfColumn) / 2;
	
			
			int atColumn = 0, atRow = 0;

			this.SuspendLayout();
			foreach(KeyValuePair<UInt32, EnumeratorParam.EnumeratorItem> kp in this.enumParam.Items)
			{
				EnumeratorParam.EnumeratorItem item = kp.Value;
				if(item.IsCanWrite)
				{
					ucButton btn = new ucButton();
					btn.Font = new Font("Lucida Sans Unicode", 12F, FontStyle.Regular);
					btn.ForeColor = Color.White;
					btn.Width = defautWidth;
					btn.Height = defaultHeight;
					btn.Text = uProfibusApp.GetProfibusDDLabel(item.ToString());
					btn.Click += new EventHandler(this.ItemBtn_Click);
					// Holds the item key, which ItemBtn_Click casts back to uint.
					btn.Tag = kp.Key;
					int tempX = x + atColumn * defautWidth + itemWidth * atColumn;
					int tempY = y + atRow * defaultHeight + itemHeight * atRow;

					btn.Location = new Point(tempX, tempY);
					
					// Fills down the column; after parameterOfColumn rows it moves to the next
					// column.
					atRow ++;
					if(atRow >= parameterOfColumn)
					{
						atRow = 0;
						atColumn ++;
					}

					// Setting Parent adds the button to the form's Controls.
					btn.Parent = this;
				}
			}
			this.ResumeLayout(false);
		}
		private void ItemBtn_Click(object sender, EventArgs e)
		{
			ucButton btn = sender as ucButton;
			if(btn != null)
			{
				if(this.isCommWithSubmit)
				{ 
					// OK means the write finished; Abort together with FormWaiting.Result carries
					// the error.
					DialogResult result = FormWaiting.Entity.ShowWritingDialog(enumParam, btn.Tag);
					if(result == DialogResult.OK) 
					{
						valuePair = new KeyValuePair<UInt32, string>((UInt32)btn.Tag, btn.Text);
						this.DialogResult = DialogResult.OK;
					}
					else if(result == DialogResult.Abort && FormWaiting.Result != null)
					{
						// In both error branches DialogResult is left unset, so the dialog stays
						// open for another choice.
						PAError error = FormWaiting.Result as PAError;
						if(error != null)
						{
							IMessageBox.Show(uProfibusApp.GetProfibusErrorMessage(error), "PROFIBUS PA" , MessageBoxButtons.OK, MessageBoxIcon.Information);
							return;
						}
						else
						{
							Exception ex = FormWaiting.Result as Exception;
							if(ex != null)
							{
								IMessageBox.Show(ex.Message, "Hart", MessageBoxButtons.OK, MessageBoxIcon.Warning);
							}
							
						}
					}
				}
				else
				{
					// Without a device write, the choice is recorded in ValuePair and the dialog closes with OK.
					valuePair = new KeyValuePair<UInt32, string>((UInt32)btn.Tag, btn.Text);
					this.DialogResult = DialogResult.OK;
				}
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormEditForEnumerator));
			this.pnlTitle = new BradaTia.Windows.Forms.ucPanel();
			this.lblTitle = new BradaTia.Windows.Forms.ucLabel();
			this.btnClose = new BradaTia.Windows.Forms.ucButton();
			this.pnlTitle.SuspendLayout();
			this.SuspendLayout();

			// pnlTitle
			// 
			this.pnlTitle.Background = ((System.Drawing.Image)(resources.GetObject("pnlTitle.Background")));
			this.pnlTitle.Controls.Add(this.lblTitle);
			this.pnlTitle.Controls.Add(this.btnClose);
			this.pnlTitle.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlTitle.Location = new System.Drawing.Point(0, 0);
			this.pnlTitle.Name = "pnlTitle";
			this.pnlTitle.Size = new System.Drawing.Size(800, 73);
			this.pnlTitle.TextFont = new Font("Microsoft YaHei", 12F, FontStyle.Regular);

			//
			// lblTitle
			// 
			this.lblTitle.Alignment = System.Drawing.ContentAlignment.MiddleCenter;
			this.lblTitle.Font = new Font("Lucida Sans Unicode", 12F, FontStyle.Regular);
			this.lblTitle.ForeColor = System.Drawing.Color.White;
			this.lblTitle.LocalizableTextKeyword = "";
			this.lblTitle.Location = new System.Drawing.Point(200, 6);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(400, 60);
			this.lblTitle.TabIndex = 47;
			this.lblTitle.Transparent = true;
			// 
			// btnClose
			//  
			this.btnClose.ActiveImage =((Image)(resources.GetObject("btnClose.ActiveImage")));
			this.btnClose.Image = ((Image)(resources.GetObject("btnClose.Image")));
			this.btnClose.Location = new System.Drawing.Point(0, 0);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(89, 73);
			this.btnClose.TabIndex = 41;
			this.btnClose.Click += new EventHandler(this.btnClose_Click);
			// 
			// FormEditForEnumerator
			// 
			this.AutoScaleMode = AutoScaleMode.None;
			this.AutoScroll = true;
			this.BackColor = Color.Black;
			this.ClientSize = new System.Drawing.Size(800, 480);
			this.ControlBox = false;
			this.Controls.Add(this.pnlTitle);
			this.FormBorderStyle = FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormEditForEnumerator";
			this.Text = "FormEditForEnumerator";
			this.Load += new EventHandler(this.FormEditForEnumerator_Load);
			this.pnlTitle.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
