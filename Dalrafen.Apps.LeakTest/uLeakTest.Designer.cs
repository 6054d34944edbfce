using System;
using System.ComponentModel;
using BradaTia.Windows.Forms;

namespace Dalrafen.Apps.LeakTest
{
    partial class uLeakTest
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(uLeakTest));
            this.timer1 = new System.Windows.Forms.Timer();
            this.tlbLeakTest = new BradaTia.Windows.Forms.ucLabel();
            this.AppSetupButton = new BradaTia.Windows.Forms.ucButton();
            this.ExitButton = new BradaTia.Windows.Forms.ucButton();
            this.ucPanel1 = new BradaTia.Windows.Forms.ucPanel();
            this.MessageLabel = new BradaTia.Windows.Forms.ucLabel();
            this.lblTestTime = new BradaTia.Windows.Forms.ucLabel();
            this.ucLabel3 = new BradaTia.Windows.Forms.ucLabel();
            this.lblWaitTime = new BradaTia.Windows.Forms.ucLabel();
            this.ucLabel2 = new BradaTia.Windows.Forms.ucLabel();
            this.lblLeakRate = new BradaTia.Windows.Forms.ucLabel();
            this.labelUnit5 = new BradaTia.Windows.Forms.ucLabel();
            this.ucLabel12 = new BradaTia.Windows.Forms.ucLabel();
            this.lblRealPressure = new BradaTia.Windows.Forms.ucLabel();
            this.lblLeakage = new BradaTia.Windows.Forms.ucLabel();
            this.lblEndPressure = new BradaTia.Windows.Forms.ucLabel();
            this.lblStartPressure = new BradaTia.Windows.Forms.ucLabel();
            this.graphicsBoard1 = new GraphicBoard();
            this.labelUnit4 = new BradaTia.Windows.Forms.ucLabel();
            this.labelUnit3 = new BradaTia.Windows.Forms.ucLabel();
            this.labelUnit2 = new BradaTia.Windows.Forms.ucLabel();
            this.labelUnit1 = new BradaTia.Windows.Forms.ucLabel();
            this.btnExecute = new BradaTia.Windows.Forms.ucButton();
            this.ucLabel7 = new BradaTia.Windows.Forms.ucLabel();
            this.ucLabel6 = new BradaTia.Windows.Forms.ucLabel();
            this.ucLabel5 = new BradaTia.Windows.Forms.ucLabel();
            this.ucLabel4 = new BradaTia.Windows.Forms.ucLabel();
            this.ucPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // tlbLeakTest
            // 
            this.tlbLeakTest.Alignment = System.Drawing.ContentAlignment.TopCenter;
            this.tlbLeakTest.Background = ((System.Drawing.Image)(resources.GetObject("tlbLeakTest.Background")));
            this.tlbLeakTest.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
            this.tlbLeakTest.ForeColor = System.Drawing.Color.White;
            this.tlbLeakTest.LocalizableTextKeyword = "Dalrafen_Apps_LeakTest_Title";
            this.tlbLeakTest.Location = new System.Drawing.Point(0, 0);
            this.tlbLeakTest.Name = "tlbLeakTest";
            this.tlbLeakTest.Size = new System.Drawing.Size(800, 73);
            this.tlbLeakTest.TabIndex = 128;
            // 
            // AppSetupButton
            // 
            this.AppSetupButton.ActiveImage = ((System.Drawing.Image)(resources.GetObject("AppSetupButton.ActiveImage")));
            this.AppSetupButton.BackColor = System.Drawing.Color.Black;
            this.AppSetupButton.BottomSpace = 2;
            this.AppSetupButton.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
            this.AppSetupButton.ForeColor = System.Drawing.Color.White;
            this.AppSetupButton.Image = ((System.Drawing.Image)(resources.GetObject("AppSetupButton.Image")));
            this.AppSetupButton.IsBottomCenterAlignment = true;
            this.AppSetupButton.LocalizableTextKeyword = "Dalrafen_Apps_LeakTest_Setup";
            this.AppSetupButton.Location = new System.Drawing.Point(695, 0);
            this.AppSetupButton.Name = "AppSetupButton";
            this.AppSetupButton.Size = new System.Drawing.Size(105, 72);
            this.AppSetupButton.TabIndex = 129;
            this.AppSetupButton.Click += new System.EventHandler(this.AppSetupButton_Click);
            // 
            // ExitButton
            // 
            this.ExitButton.ActiveImage = ((System.Drawing.Image)(resources.GetObject("ExitButton.ActiveImage")));
            this.ExitButton.BackColor = System.Drawing.Color.Black;
            this.ExitButton.BottomSpace = 2;
            this.ExitButton.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
            this.ExitButton.ForeColor = System.Drawing.Color.White;
            this.ExitButton.Image = ((System.Drawing.Image)(resources.GetObject("ExitButton.Image")));
            this.ExitButton.IsBottomCenterAlignment = true;
            this.ExitButton.LocalizableTextKeyword = "Dalrafen_Apps_Exit";
            this.ExitButton.Location = new System.Drawing.Point(0, 0);
            this.ExitButton.Name = "ExitButton";
            this.ExitButton.Size = new System.Drawing.Size(105, 72);
            this.ExitButton.TabIndex = 130;
            this.ExitButton.Click += new System.EventHandler(this.ExitButton_Click);
            // 
            // ucPanel1
            // 
            this.ucPanel1.BackColor = System.Drawing.Color.Black;
            this.ucPanel1.Border = true;
            this.ucPanel1.Controls.Add(this.MessageLabel);
            this.ucPanel1.Controls.Add(this.lblTestTime);
            this.ucPanel1.Controls.Add(this.ucLabel3);
            this.ucPanel1.Controls.Add(this.lblWaitTime);
            this.ucPanel1.Controls.Add(this.ucLabel2);
            this.ucPanel1.Controls.Add(this.lblLeakRate);
            this.ucPanel1.Controls.Add(this.labelUnit5);
            this.ucPanel1.Controls.Add(this.ucLabel12);
            this.ucPanel1.Controls.Add(this.lblRealPressure);
            this.ucPanel1.Controls.Add(this.lblLeakage);
            this.ucPanel1.Controls.Add(this.lblEndPressure);
            this.ucPanel1.Controls.Add(this.lblStartPressure);
            this.ucPanel1.Controls.Add(this.graphicsBoard1);
            this.ucPanel1.Controls.Add(this.labelUnit4);
            this.ucPanel1.Controls.Add(this.labelUnit3);
            this.ucPanel1.Controls.Add(this.labelUnit2);
            this.ucPanel1.Controls.Add(this.labelUnit1);
            this.ucPanel1.Controls.Add(this.btnExecute);
            this.ucPanel1.Controls.Add(this.ucLabel7);
            this.ucPanel1.Controls.Add(this.ucLabel6);
            this.ucPanel1.Controls.Add(this.ucLabel5);
            this.ucPanel1.Controls.Add(this.ucLabel4);
            this.ucPanel1.Location = new System.Drawing.Point(0, 75);
            this.ucPanel1.Name = "ucPanel1";
            this.ucPanel1.Size = new System.Drawing.Size(800, 405);
            // 
            // MessageLabel
            // 
            this.MessageLabel.Alignment = System.Drawing.ContentAlignment.TopCenter;
            this.MessageLabel.BackColor = System.Drawing.Color.Black;
            this.MessageLabel.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
            this.MessageLabel.ForeColor = System.Drawing.Color.White;
            this.MessageLabel.Location = new System.Drawing.Point(22, 5);
            this.MessageLabel.Name = "MessageLabel";
            this.MessageLabel.Size = new System.Drawing.Size(307, 50);
            this.MessageLabel.TabIndex = 149;
            // 
            // lblTestTime
            // 
            this.lblTestTime.Alignment = System.Drawing.ContentAlignment.TopCenter;
            this.lblTestTime.BackColor = System.Drawing.Color.Black;
            this.lblTestTime.Border = false;
            this.lblTestTime.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
            this.lblTestTime.ForeColor = System.Drawing.Color.White;
            this.lblTestTime.LocalizableTextKeyword = "";
            this.lblTestTime.Location = new System.Drawing.Point(672, 5);
            this.lblTestTime.Name = "lblTestTime";
            this.lblTestTime.Size = new System.Drawing.Size(100, 45);
            this.lblTestTime.TabIndex = 148;
            // 
            // ucLabel3
            // 
            this.ucLabel3.Alignment = System.Drawing.ContentAlignment.TopRight;
            this.ucLabel3.BackColor = System.Drawing.Color.Black;
            this.ucLabel3.Border = false;
            this.ucLabel3.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
            this.ucLabel3.ForeColor = System.Drawing.Color.White;
            this.ucLabel3.LocalizableTextKeyword = "";
            this.ucLabel3.Location = new System.Drawing.Point(563, 5);
            this.ucLabel3.Name = "ucLabel3";
            this.ucLabel3.Size = new System.Drawing.Size(109, 45);
            this.ucLabel3.TabIndex = 147;
            this.ucLabel3.Text = "TestTime:";
            // 
            // lblWaitTime
            // 
            this.lblWaitTime.Alignment = System.Drawing.ContentAlignment.TopCenter;
            this.lblWaitTime.BackColor = System.Drawing.Color.Black;
            this.lblWaitTime.Border = false;
            this.lblWaitTime.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
            this.lblWaitTime.ForeColor = System.Drawing.Color.White;
            this.lblWaitTime.LocalizableTextKeyword = "";
            this.lblWaitTime.Location = new System.Drawing.Point(461, 5);
            this.lblWaitTime.Name = "lblWaitTime";
            this.lblWaitTime.Size = new System.Drawing.Size(100, 45);
            this.lblWaitTime.TabIndex = 146;
            // 
            // ucLabel2
            // 
            this.ucLabel2.Alignment = System.Drawing.ContentAlignment.TopRight;
            this.ucLabel2.BackColor = System.Drawing.Color.Black;
            this.ucLabel2.Border = false;
            this.ucLabel2.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
            this.ucLabel2.ForeColor = System.Drawing.Color.White;
            this.ucLabel2.LocalizableTextKeyword = "";
            this.ucLabel2.Location = new System.Drawing.Point(352, 5);
            this.ucLabel2.Name = "ucLabel2";
            this.ucLabel2.Size = new System.Drawing.Size(109, 45);
            this.ucLabel2.TabIndex = 145;
            this.ucLabel2.Text = "WaitTime:";
            // 
            // lblLeakRate
            // 
            this.lblLeakRate.Alignment = System.Drawing.ContentAlignment.TopCenter;
            this.lblLeakRate.BackColor = System.Drawing.Color.Black;
            this.lblLeakRate.Border = true;
            this.lblLeakRate.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
            this.lblLeakRate.ForeColor = System.Drawing.Color.Chocolate;
            this.lblLeakRate.LocalizableTextKeyword = "";
            this.lblLeakRate.Location = new System.Drawing.Point(118, 228);
            this.lblLeakRate.Name = "lblLeakRate";
            this.lblLeakRate.Size = new System.Drawing.Size(100, 45);
            this.lblLeakRate.TabIndex = 144;
            this.lblLeakRate.Text = "0";
            // 
            // labelUnit5
            // 
            this.labelUnit5.Alignment = System.Drawing.ContentAlignment.TopLeft;
            this.labelUnit5.BackColor = System.Drawing.Color.Black;
            this.labelUnit5.Border = false;
            this.labelUnit5.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
            this.labelUnit5.ForeColor = System.Drawing.Color.DimGray;
            this.labelUnit5.LocalizableTextKeyword = "";
            this.labelUnit5.Location = new System.Drawing.Point(224, 228);
            this.labelUnit5.Name = "labelUnit5";
            this.labelUnit5.Size = new System.Drawing.Size(120, 45);
            this.labelUnit5.TabIndex = 143;
            this.labelUnit5.Text = "kPa";
            // 
            // ucLabel12
            // 
            this.ucLabel12.Alignment = System.Drawing.ContentAlignment.TopRight;
            this.ucLabel12.BackColor = System.Drawing.Color.Black;
            this.ucLabel12.Border = false;
            this.ucLabel12.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
            this.ucLabel12.ForeColor = System.Drawing.Color.DimGray;
            this.ucLabel12.LocalizableTextKeyword = "Dalrafen_Apps_LeakTest_LeakRate";
            this.ucLabel12.Location = new System.Drawing.Point(4, 228);
            this.ucLabel12.Name = "ucLabel12";
            this.ucLabel12.Size = new System.Drawing.Size(110, 45);
            this.ucLabel12.TabIndex = 142;
            // 
            // lblRealPressure
            // 
            this.lblRealPressure.Alignment = System.Drawing.ContentAlignment.TopCenter;
            this.lblRealPressure.BackColor = System.Drawing.Color.Black;
            this.lblRealPressure.Border = true;
            this.lblRealPressure.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
            this.lblRealPressure.ForeColor = System.Drawing.Color.Chocolate;
            this.lblRealPressure.LocalizableTextKeyword = "";
            this.lblRealPressure.Location = new System.Drawing.Point(118, 281);
            this.lblRealPressure.Name = "lblRealPressure";
            this.lblRealPressure.Size = new System.Drawing.Size(100, 45);
            this.lblRealPressure.TabIndex = 141;
            // 
            // lblLeakage
            // 
            this.lblLeakage.Alignment = System.Drawing.ContentAlignment.TopCenter;
            this.lblLeakage.BackColor = System.Drawing.Color.Black;
            this.lblLeakage.Border = true;
            this.lblLeakage.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
            this.lblLeakage.ForeColor = System.Drawing.Color.Chocolate;
            this.lblLeakage.LocalizableTextKeyword = "";
            this.lblLeakage.Location = new System.Drawing.Point(118, 175);
            this.lblLeakage.Name = "lblLeakage";
            this.lblLeakage.Size = new System.Drawing.Size(100, 45);
            this.lblLeakage.TabIndex = 140;
            this.lblLeakage.Text = "0";
            // 
            // lblEndPressure
            // 
            this.lblEndPressure.Alignment = System.Drawing.ContentAlignment.TopCenter;
            this.lblEndPressure.BackColor = System.Drawing.Color.Black;
            this.lblEndPressure.Border = true;
            this.lblEndPressure.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
            this.lblEndPressure.ForeColor = System.Drawing.Color.Chocolate;
            this.lblEndPressure.LocalizableTextKeyword = "";
            this.lblEndPressure.Location = new System.Drawing.Point(118, 122);
            this.lblEndPressure.Name = "lblEndPressure";
            this.lblEndPressure.Size = new System.Drawing.Size(100, 45);
            this.lblEndPressure.TabIndex = 139;
            this.lblEndPressure.Text = "0";
            // 
            // lblStartPressure
            // 
            this.lblStartPressure.Alignment = System.Drawing.ContentAlignment.TopCenter;
            this.lblStartPressure.BackColor = System.Drawing.Color.Black;
            this.lblStartPressure.Border = true;
            this.lblStartPressure.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
            this.lblStartPressure.ForeColor = System.Drawing.Color.Chocolate;
            this.lblStartPressure.LocalizableTextKeyword = "";
            this.lblStartPressure.Location = new System.Drawing.Point(118, 69);
            this.lblStartPressure.Name = "lblStartPressure";
            this.lblStartPressure.Size = new System.Drawing.Size(100, 45);
            this.lblStartPressure.TabIndex = 138;
            this.lblStartPressure.Text = "0";
            // 
            // graphicsBoard1
            // 
            this.graphicsBoard1.BackColor = System.Drawing.Color.Black;
            this.graphicsBoard1.Font = new System.Drawing.Font("Lucida Sans Unicode", 11F);
            this.graphicsBoard1.ForeColor = System.Drawing.Color.Red;
            this.graphicsBoard1.GridColor = System.Drawing.Color.FromArgb(192, 224, 255);
            this.graphicsBoard1.GridHeight = 114;
            this.graphicsBoard1.GridWidth = 110;
            this.graphicsBoard1.Location = new System.Drawing.Point(348, 54);
            this.graphicsBoard1.Name = "graphicsBoard1";
            this.graphicsBoard1.Size = new System.Drawing.Size(446, 348);
            this.graphicsBoard1.TabIndex = 137;
            this.graphicsBoard1.XMax = 400F;
            // 
            // labelUnit4
            // 
            this.labelUnit4.Alignment = System.Drawing.ContentAlignment.TopLeft;
            this.labelUnit4.BackColor = System.Drawing.Color.Black;
            this.labelUnit4.Border = false;
            this.labelUnit4.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
            this.labelUnit4.ForeColor = System.Drawing.Color.DimGray;
            this.labelUnit4.LocalizableTextKeyword = "";
            this.labelUnit4.Location = new System.Drawing.Point(224, 175);
            this.labelUnit4.Name = "labelUnit4";
            this.labelUnit4.Size = new System.Drawing.Size(120, 45);
            this.labelUnit4.TabIndex = 136;
            this.labelUnit4.Text = "kPa";
            // 
            // labelUnit3
            // 
            this.labelUnit3.Alignment = System.Drawing.ContentAlignment.TopLeft;
            this.labelUnit3.BackColor = System.Drawing.Color.Black;
            this.labelUnit3.Border = false;
            this.labelUnit3.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
            this.labelUnit3.ForeColor = System.Drawing.Color.DimGray;
            this.labelUnit3.LocalizableTextKeyword = "";
            this.labelUnit3.Location = new System.Drawing.Point(224, 122);
            this.labelUnit3.Name = "labelUnit3";
            this.labelUnit3.Size = new System.Drawing.Size(120, 45);
            this.labelUnit3.TabIndex = 135;
            this.labelUnit3.Text = "kPa";
            // 
            // labelUnit2
            // 
            this.labelUnit2.Alignment = System.Drawing.ContentAlignment.TopLeft;
            this.labelUnit2.BackColor = System.Drawing.Color.Black;
            this.labelUnit2.Border = false;
            this.labelUnit2.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
            this.labelUnit2.ForeColor = System.Drawing.Color.DimGray;
            this.labelUnit2.LocalizableTextKeyword = "";
            this.labelUnit2.Location = new System.Drawing.Point(224, 69);
            this.labelUnit2.Name = "labelUnit2";
            this.labelUnit2.Size = new System.Drawing.Size(120, 45);
            this.labelUnit2.TabIndex = 134;
            this.labelUnit2.Text = "kPa";
            // 
            // labelUnit1
            // 
            this.labelUnit1.Alignment = System.Drawing.ContentAlignment.TopLeft;
            this.labelUnit1.BackColor = System.Drawing.Color.Black;
            this.labelUnit1.Border = false;
            this.labelUnit1.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
            this.labelUnit1.ForeColor = System.Drawing.Color.DimGray;
            this.labelUnit1.LocalizableTextKeyword = "";
            this.labelUnit1.Location = new System.Drawing.Point(224, 281);
            this.labelUnit1.Name = "labelUnit1";
            this.labelUnit1.Size = new System.Drawing.Size(120, 45);
            this.labelUnit1.TabIndex = 133;
            this.labelUnit1.Text = "kPa";
            // 
            // btnExecute
            // 
            this.btnExecute.Active = false;
            this.btnExecute.Font = new System.Drawing.Font("Lucida Sans Unicode", 14F);
            this.btnExecute.ForeColor = System.Drawing.Color.White;
            this.btnExecute.LocalizableTextKeyword = "";
            this.btnExecute.Location = new System.Drawing.Point(84, 344);
            this.btnExecute.Name = "btnExecute";
            this.btnExecute.Size = new System.Drawing.Size(176, 55);
            this.btnExecute.TabIndex = 132;
            this.btnExecute.Click += new System.EventHandler(this.btnExecute_Click);
            // 
            // ucLabel7
            // 
            this.ucLabel7.Alignment = System.Drawing.ContentAlignment.TopRight;
            this.ucLabel7.BackColor = System.Drawing.Color.Black;
            this.ucLabel7.Border = false;
            this.ucLabel7.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
            this.ucLabel7.ForeColor = System.Drawing.Color.DimGray;
            this.ucLabel7.LocalizableTextKeyword = "Dalrafen_Apps_LeakTest_Leakage";
            this.ucLabel7.Location = new System.Drawing.Point(4, 175);
            this.ucLabel7.Name = "ucLabel7";
            this.ucLabel7.Size = new System.Drawing.Size(110, 45);
            this.ucLabel7.TabIndex = 131;
            this.ucLabel7.Text = "Leakage:";
            // 
            // ucLabel6
            // 
            this.ucLabel6.Alignment = System.Drawing.ContentAlignment.TopRight;
            this.ucLabel6.BackColor = System.Drawing.Color.Black;
            this.ucLabel6.Border = false;
            this.ucLabel6.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
            this.ucLabel6.ForeColor = System.Drawing.Color.DimGray;
            this.ucLabel6.LocalizableTextKeyword = "Dalrafen_Apps_LeakTest_EndPressure";
            this.ucLabel6.Location = new System.Drawing.Point(4, 122);
            this.ucLabel6.Name = "ucLabel6";
            this.ucLabel6.Size = new System.Drawing.Size(110, 45);
            this.ucLabel6.TabIndex = 130;
            this.ucLabel6.Text = "EndPressure:";
            // 
            // ucLabel5
            // 
            this.ucLabel5.Alignment = System.Drawing.ContentAlignment.TopRight;
            this.ucLabel5.BackColor = System.Drawing.Color.Black;
            this.ucLabel5.Border = false;
            this.ucLabel5.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
            this.ucLabel5.ForeColor = System.Drawing.Color.DimGray;
            this.ucLabel5.LocalizableTextKeyword = "Dalrafen_Apps_LeakTest_StartPressure";
            this.ucLabel5.Location = new System.Drawing.Point(4, 69);
            this.ucLabel5.Name = "ucLabel5";
            this.ucLabel5.Size = new System.Drawing.Size(110, 45);
            this.ucLabel5.TabIndex = 129;
            this.ucLabel5.Text = "StartPressure:";
            // 
            // ucLabel4
            // 
            this.ucLabel4.Alignment = System.Drawing.ContentAlignment.TopRight;
            this.ucLabel4.BackColor = System.Drawing.Color.Black;
            this.ucLabel4.Border = false;
            this.ucLabel4.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
            this.ucLabel4.ForeColor = System.Drawing.Color.DimGray;
            this.ucLabel4.LocalizableTextKeyword = "Dalrafen_Apps_LeakTest_RealPressure";
            this.ucLabel4.Location = new System.Drawing.Point(4, 276);
            this.ucLabel4.Name = "ucLabel4";
            this.ucLabel4.Size = new System.Drawing.Size(110, 57);
            this.ucLabel4.TabIndex = 128;
            this.ucLabel4.Text = "RealPressure:";
            // 
            // uLeakTest
            // 
            this.ActiveImage = ((System.Drawing.Image)(resources.GetObject("$this.ActiveImage")));
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(800, 480);
            this.ControlBox = false;
            this.Controls.Add(this.ucPanel1);
            this.Controls.Add(this.ExitButton);
            this.Controls.Add(this.AppSetupButton);
            this.Controls.Add(this.tlbLeakTest);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Image = ((System.Drawing.Image)(resources.GetObject("$this.Image")));
            this.Name = "uLeakTest";
            this.Load += new System.EventHandler(this.uLeakTest_Load);
            this.ucPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Timer timer1;
        private BradaTia.Windows.Forms.ucLabel tlbLeakTest;
        private BradaTia.Windows.Forms.ucButton AppSetupButton;
        private BradaTia.Windows.Forms.ucButton ExitButton;
        private BradaTia.Windows.Forms.ucPanel ucPanel1;
        private BradaTia.Windows.Forms.ucLabel MessageLabel;
        private BradaTia.Windows.Forms.ucLabel lblTestTime;
        private BradaTia.Windows.Forms.ucLabel ucLabel3;
        private BradaTia.Windows.Forms.ucLabel lblWaitTime;
        private BradaTia.Windows.Forms.ucLabel ucLabel2;
        private BradaTia.Windows.Forms.ucLabel lblLeakRate;
        private BradaTia.Windows.Forms.ucLabel labelUnit5;
        private BradaTia.Windows.Forms.ucLabel ucLabel12;
        private BradaTia.Windows.Forms.ucLabel lblRealPressure;
        private BradaTia.Windows.Forms.ucLabel lblLeakage;
        private BradaTia.Windows.Forms.ucLabel lblEndPressure;
        private BradaTia.Windows.Forms.ucLabel lblStartPressure;
        private GraphicBoard graphicsBoard1;
        private BradaTia.Windows.Forms.ucLabel labelUnit4;
        private BradaTia.Windows.Forms.ucLabel labelUnit3;
        private BradaTia.Windows.Forms.ucLabel labelUnit2;
        private BradaTia.Windows.Forms.ucLabel labelUnit1;
        private BradaTia.Windows.Forms.ucButton btnExecute;
        private BradaTia.Windows.Forms.ucLabel ucLabel7;
        private BradaTia.Windows.Forms.ucLabel ucLabel6;
        private BradaTia.Windows.Forms.ucLabel ucLabel5;
        private BradaTia.Windows.Forms.ucLabel ucLabel4;
    }
}
