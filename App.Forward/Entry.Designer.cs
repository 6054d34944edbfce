namespace App.Forward
{
	public partial class Entry : System.Windows.Forms.Form
	{
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			label1 = new System.Windows.Forms.Label();
			panel1 = new System.Windows.Forms.Panel();
			label7 = new System.Windows.Forms.Label();
			label6 = new System.Windows.Forms.Label();
			label5 = new System.Windows.Forms.Label();
			label4 = new System.Windows.Forms.Label();
			label3 = new System.Windows.Forms.Label();
			label2 = new System.Windows.Forms.Label();
			cbStopBits_PC = new System.Windows.Forms.ComboBox();
			cbDataBits_PC = new System.Windows.Forms.ComboBox();
			cbParity_PC = new System.Windows.Forms.ComboBox();
			cbBoardRate_PC = new System.Windows.Forms.ComboBox();
			cbPort_PC = new System.Windows.Forms.ComboBox();
			btnClose = new System.Windows.Forms.Button();
			btnOpen = new System.Windows.Forms.Button();
			panel2 = new System.Windows.Forms.Panel();
			label8 = new System.Windows.Forms.Label();
			label9 = new System.Windows.Forms.Label();
			label10 = new System.Windows.Forms.Label();
			label11 = new System.Windows.Forms.Label();
			label12 = new System.Windows.Forms.Label();
			label13 = new System.Windows.Forms.Label();
			cbSopBits_Board = new System.Windows.Forms.ComboBox();
			cbDataBits_Board = new System.Windows.Forms.ComboBox();
			cbParity_Board = new System.Windows.Forms.ComboBox();
			cbBoardRate_Board = new System.Windows.Forms.ComboBox();
			cbPort_Board = new System.Windows.Forms.ComboBox();
			button1 = new System.Windows.Forms.Button();
			panel1.SuspendLayout();
			panel2.SuspendLayout();
			SuspendLayout();
			label1.Font = new System.Drawing.Font("Arial", 14f, System.Drawing.FontStyle.Regular);
			label1.ForeColor = System.Drawing.Color.White;
			label1.Location = new System.Drawing.Point(242, 165);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(282, 38);
			label1.Text = "Forward Mode";
			label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			panel1.BackColor = System.Drawing.Color.Black;
			panel1.Controls.Add(label7);
			panel1.Controls.Add(label6);
			panel1.Controls.Add(label5);
			panel1.Controls.Add(label4);
			panel1.Controls.Add(label3);
			panel1.Controls.Add(label2);
			panel1.Controls.Add(cbStopBits_PC);
			panel1.Controls.Add(cbDataBits_PC);
			panel1.Controls.Add(cbParity_PC);
			panel1.Controls.Add(cbBoardRate_PC);
			panel1.Controls.Add(cbPort_PC);
			panel1.Location = new System.Drawing.Point(2, 266);
			panel1.Name = "panel1";
			panel1.Size = new System.Drawing.Size(341, 211);
			panel1.Visible = false;
			label7.Font = new System.Drawing.Font("Tahoma", 12f, System.Drawing.FontStyle.Bold);
			label7.ForeColor = System.Drawing.Color.White;
			label7.Location = new System.Drawing.Point(7, 3);
			label7.Name = "label7";
			label7.Size = new System.Drawing.Size(76, 20);
			label7.Text = "PC";
			label6.ForeColor = System.Drawing.Color.White;
			label6.Location = new System.Drawing.Point(0, 164);
			label6.Name = "label6";
			label6.Size = new System.Drawing.Size(83, 20);
			label6.Text = "Stop Bits";
			label6.TextAlign = System.Drawing.ContentAlignment.TopRight;
			label5.ForeColor = System.Drawing.Color.White;
			label5.Location = new System.Drawing.Point(0, 127);
			label5.Name = "label5";
			label5.Size = new System.Drawing.Size(83, 20);
			label5.Text = "Data Bits";
			label5.TextAlign = System.Drawing.ContentAlignment.TopRight;
			label4.ForeColor = System.Drawing.Color.White;
			label4.Location = new System.Drawing.Point(0, 92);
			label4.Name = "label4";
			label4.Size = new System.Drawing.Size(83, 20);
			label4.Text = "Parity";
			label4.TextAlign = System.Drawing.ContentAlignment.TopRight;
			label3.ForeColor = System.Drawing.Color.White;
			label3.Location = new System.Drawing.Point(0, 60);
			label3.Name = "label3";
			label3.Size = new System.Drawing.Size(83, 20);
			label3.Text = "Baud Rate";
			label3.TextAlign = System.Drawing.ContentAlignment.TopRight;
			label2.ForeColor = System.Drawing.Color.White;
			label2.Location = new System.Drawing.Point(0, 26);
			label2.Name = "label2";
			label2.Size = new System.Drawing.Size(83, 20);
			label2.Text = "COM";
			label2.TextAlign = System.Drawing.ContentAlignment.TopRight;
			cbStopBits_PC.ForeColor = System.Drawing.Color.Black;
			cbStopBits_PC.Items.Add("1");
			cbStopBits_PC.Items.Add("1.5");
			cbStopBits_PC.Items.Add("2");
			cbStopBits_PC.Location = new System.Drawing.Point(104, 164);
			cbStopBits_PC.Name = "cbStopBits_PC";
			cbStopBits_PC.Size = new System.Drawing.Size(168, 23);
			cbStopBits_PC.TabIndex = 4;
			cbDataBits_PC.ForeColor = System.Drawing.Color.Black;
			cbDataBits_PC.Items.Add("5");
			cbDataBits_PC.Items.Add("6");
			cbDataBits_PC.Items.Add("7");
			cbDataBits_PC.Items.Add("8");
			cbDataBits_PC.Location = new System.Drawing.Point(104, 127);
			cbDataBits_PC.Name = "cbDataBits_PC";
			cbDataBits_PC.Size = new System.Drawing.Size(168, 23);
			cbDataBits_PC.TabIndex = 3;
			cbParity_PC.ForeColor = System.Drawing.Color.Black;
			cbParity_PC.Items.Add("None");
			cbParity_PC.Items.Add("Odd");
			cbParity_PC.Items.Add("Even");
			cbParity_PC.Items.Add("Mark");
			cbParity_PC.Items.Add("Space");
			cbParity_PC.Location = new System.Drawing.Point(104, 92);
			cbParity_PC.Name = "cbParity_PC";
			cbParity_PC.Size = new System.Drawing.Size(168, 23);
			cbParity_PC.TabIndex = 2;
			cbBoardRate_PC.ForeColor = System.Drawing.Color.Black;
			cbBoardRate_PC.Items.Add("4800");
			cbBoardRate_PC.Items.Add("9600");
			cbBoardRate_PC.Items.Add("14400");
			cbBoardRate_PC.Items.Add("19200");
			cbBoardRate_PC.Items.Add("38400");
			cbBoardRate_PC.Items.Add("56000");
			cbBoardRate_PC.Items.Add("57600");
			cbBoardRate_PC.Items.Add("115200");
			cbBoardRate_PC.Items.Add("128000");
			cbBoardRate_PC.Items.Add("126000");
			cbBoardRate_PC.Location = new System.Drawing.Point(104, 57);
			cbBoardRate_PC.Name = "cbBoardRate_PC";
			cbBoardRate_PC.Size = new System.Drawing.Size(168, 23);
			cbBoardRate_PC.TabIndex = 1;
			cbPort_PC.ForeColor = System.Drawing.Color.Black;
			cbPort_PC.Items.Add(" ");
			cbPort_PC.Location = new System.Drawing.Point(104, 23);
			cbPort_PC.Name = "cbPort_PC";
			cbPort_PC.Size = new System.Drawing.Size(168, 23);
			cbPort_PC.TabIndex = 0;
			btnClose.Location = new System.Drawing.Point(717, 345);
			btnClose.Name = "btnClose";
			btnClose.Size = new System.Drawing.Size(72, 60);
			btnClose.TabIndex = 17;
			btnClose.Text = "Close";
			btnClose.Visible = false;
			btnClose.Click += new System.EventHandler(btnClosePC_Click);
			btnOpen.Location = new System.Drawing.Point(717, 276);
			btnOpen.Name = "btnOpen";
			btnOpen.Size = new System.Drawing.Size(72, 60);
			btnOpen.TabIndex = 16;
			btnOpen.Text = "Open";
			btnOpen.Visible = false;
			btnOpen.Click += new System.EventHandler(btnOpenPC_Click);
			panel2.BackColor = System.Drawing.Color.Black;
			panel2.Controls.Add(label8);
			panel2.Controls.Add(label9);
			panel2.Controls.Add(label10);
			panel2.Controls.Add(label11);
			panel2.Controls.Add(label12);
			panel2.Controls.Add(label13);
			panel2.Controls.Add(cbSopBits_Board);
			panel2.Controls.Add(cbDataBits_Board);
			panel2.Controls.Add(cbParity_Board);
			panel2.Controls.Add(cbBoardRate_Board);
			panel2.Controls.Add(cbPort_Board);
			panel2.Location = new System.Drawing.Point(348, 266);
			panel2.Name = "panel2";
			panel2.Size = new System.Drawing.Size(336, 211);
			panel2.Visible = false;
			label8.Font = new System.Drawing.Font("Tahoma", 12f, System.Drawing.FontStyle.Bold);
			label8.ForeColor = System.Drawing.Color.White;
			label8.Location = new System.Drawing.Point(7, 3);
			label8.Name = "label8";
			label8.Size = new System.Drawing.Size(76, 20);
			label8.Text = "Board";
			label9.ForeColor = System.Drawing.Color.White;
			label9.Location = new System.Drawing.Point(1, 164);
			label9.Name = "label9";
			label9.Size = new System.Drawing.Size(83, 20);
			label9.Text = "Stop Bits";
			label9.TextAlign = System.Drawing.ContentAlignment.TopRight;
			label10.ForeColor = System.Drawing.Color.White;
			label10.Location = new System.Drawing.Point(1, 127);
			label10.Name = "label10";
			label10.Size = new System.Drawing.Size(83, 20);
			label10.Text = "Data Bits";
			label10.TextAlign = System.Drawing.ContentAlignment.TopRight;
			label11.ForeColor = System.Drawing.Color.White;
			label11.Location = new System.Drawing.Point(1, 92);
			label11.Name = "label11";
			label11.Size = new System.Drawing.Size(83, 20);
			label11.Text = "Parity";
			label11.TextAlign = System.Drawing.ContentAlignment.TopRight;
			label12.ForeColor = System.Drawing.Color.White;
			label12.Location = new System.Drawing.Point(1, 63);
			label12.Name = "label12";
			label12.Size = new System.Drawing.Size(83, 20);
			label12.Text = "Baud Rate";
			label12.TextAlign = System.Drawing.ContentAlignment.TopRight;
			label13.ForeColor = System.Drawing.Color.White;
			label13.Location = new System.Drawing.Point(1, 29);
			label13.Name = "label13";
			label13.Size = new System.Drawing.Size(83, 20);
			label13.Text = "COM";
			label13.TextAlign = System.Drawing.ContentAlignment.TopRight;
			cbSopBits_Board.ForeColor = System.Drawing.Color.Black;
			cbSopBits_Board.Items.Add("1");
			cbSopBits_Board.Items.Add("1.5");
			cbSopBits_Board.Items.Add("2");
			cbSopBits_Board.Location = new System.Drawing.Point(105, 164);
			cbSopBits_Board.Name = "cbSopBits_Board";
			cbSopBits_Board.Size = new System.Drawing.Size(168, 23);
			cbSopBits_Board.TabIndex = 4;
			cbDataBits_Board.ForeColor = System.Drawing.Color.Black;
			cbDataBits_Board.Items.Add("5");
			cbDataBits_Board.Items.Add("6");
			cbDataBits_Board.Items.Add("7");
			cbDataBits_Board.Items.Add("8");
			cbDataBits_Board.Location = new System.Drawing.Point(105, 127);
			cbDataBits_Board.Name = "cbDataBits_Board";
			cbDataBits_Board.Size = new System.Drawing.Size(168, 23);
			cbDataBits_Board.TabIndex = 3;
			cbParity_Board.ForeColor = System.Drawing.Color.Black;
			cbParity_Board.Items.Add("None");
			cbParity_Board.Items.Add("Odd");
			cbParity_Board.Items.Add("Even");
			cbParity_Board.Items.Add("Mark");
			cbParity_Board.Items.Add("Space");
			cbParity_Board.Location = new System.Drawing.Point(105, 92);
			cbParity_Board.Name = "cbParity_Board";
			cbParity_Board.Size = new System.Drawing.Size(168, 23);
			cbParity_Board.TabIndex = 2;
			cbBoardRate_Board.ForeColor = System.Drawing.Color.Black;
			cbBoardRate_Board.Items.Add("4800");
			cbBoardRate_Board.Items.Add("9600");
			cbBoardRate_Board.Items.Add("14400");
			cbBoardRate_Board.Items.Add("19200");
			cbBoardRate_Board.Items.Add("38400");
			cbBoardRate_Board.Items.Add("56000");
			cbBoardRate_Board.Items.Add("57600");
			cbBoardRate_Board.Items.Add("115200");
			cbBoardRate_Board.Items.Add("128000");
			cbBoardRate_Board.Items.Add("126000");
			cbBoardRate_Board.Location = new System.Drawing.Point(105, 60);
			cbBoardRate_Board.Name = "cbBoardRate_Board";
			cbBoardRate_Board.Size = new System.Drawing.Size(168, 23);
			cbBoardRate_Board.TabIndex = 1;
			cbPort_Board.ForeColor = System.Drawing.Color.Black;
			cbPort_Board.Location = new System.Drawing.Point(105, 26);
			cbPort_Board.Name = "cbPort_Board";
			cbPort_Board.Size = new System.Drawing.Size(168, 23);
			cbPort_Board.TabIndex = 0;
			button1.Location = new System.Drawing.Point(717, 414);
			button1.Name = "button1";
			button1.Size = new System.Drawing.Size(72, 60);
			button1.TabIndex = 4;
			button1.Text = "Settings";
			button1.Click += new System.EventHandler(button1_Click);
			AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			AutoScroll = true;
			BackColor = System.Drawing.Color.Black;
			ClientSize = new System.Drawing.Size(800, 480);
			ControlBox = false;
			Controls.Add(btnClose);
			Controls.Add(button1);
			Controls.Add(btnOpen);
			Controls.Add(panel2);
			Controls.Add(panel1);
			Controls.Add(label1);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			Name = "Entry";
			Text = "Entry";
			DoubleClick += new System.EventHandler(Entry_DoubleClick);
			panel1.ResumeLayout(false);
			panel2.ResumeLayout(false);
			ResumeLayout(false);
		}

		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.Label label1;

		private System.Windows.Forms.Panel panel1;

		private System.Windows.Forms.ComboBox cbStopBits_PC;

		private System.Windows.Forms.ComboBox cbDataBits_PC;

		private System.Windows.Forms.ComboBox cbParity_PC;

		private System.Windows.Forms.ComboBox cbBoardRate_PC;

		private System.Windows.Forms.ComboBox cbPort_PC;

		private System.Windows.Forms.Label label6;

		private System.Windows.Forms.Label label5;

		private System.Windows.Forms.Label label4;

		private System.Windows.Forms.Label label3;

		private System.Windows.Forms.Label label2;

		private System.Windows.Forms.Label label7;

		private System.Windows.Forms.Panel panel2;

		private System.Windows.Forms.Label label8;

		private System.Windows.Forms.Label label9;

		private System.Windows.Forms.Label label10;

		private System.Windows.Forms.Label label11;

		private System.Windows.Forms.Label label12;

		private System.Windows.Forms.Label label13;

		private System.Windows.Forms.ComboBox cbSopBits_Board;

		private System.Windows.Forms.ComboBox cbDataBits_Board;

		private System.Windows.Forms.ComboBox cbParity_Board;

		private System.Windows.Forms.ComboBox cbBoardRate_Board;

		private System.Windows.Forms.ComboBox cbPort_Board;

		private System.Windows.Forms.Button button1;

		private System.Windows.Forms.Button btnClose;

		private System.Windows.Forms.Button btnOpen;
	}
}
