using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BradaTia;
using BradaTia.Drawing;
using BradaTia.Text;
using BradaTia.Resources;
using BradaTia.Windows;
using BradaTia.Windows.Forms;
using BradaTia.Instrument;
using BradaTia.Instrument.Multimeters;
using BradaTia.Pressure;
using BradaTia.Protocols;
using BradaTia.Protocols.SCPI;
using BradaTia.Instrument.Controllers;
using BradaTia.Advantech;
using Dalrafen.Module.Pressure;
using BradaTia.FieldBus.HART;
using BradaTia.FieldBus.HART.DataLink;
using BradaTia.FieldBus.HART.Device;
using BradaTia.Profile;
using BradaTia.OS;
namespace Dalrafen.Apps.HART
{
    partial class uHARTApp
    {
        /// <summary> 
        /// 設計工具所需的變數。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清除任何使用中的資源。
        /// </summary>
        /// <param name="disposing">如果應該處置受控資源則為 true，否則為 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗體設計工具產生的程式碼

        /// <summary>
        /// 此為設計工具支援所需的方法 - 請勿使用程式碼編輯器修改
        /// 這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(uHARTApp));
            this.HartSetupButton = new BradaTia.Windows.Forms.ucButton();
            this.HartServiceButton = new BradaTia.Windows.Forms.ucButton();
            this.ExitButton = new BradaTia.Windows.Forms.ucButton();
            this.ControlSetupButton = new BradaTia.Windows.Forms.ucButton();
            this.tlbHART = new BradaTia.Windows.Forms.ucLabel();
            this.ucPanel3 = new BradaTia.Windows.Forms.ucPanel();
            this.sourcePressure1 = new BradaTia.Instrument.Controllers.SourcePressure();
            this.btnPressureZero = new BradaTia.Windows.Forms.ucButton();
            this.ucPanel1 = new BradaTia.Windows.Forms.ucPanel();
            this.btnSteppingDown = new BradaTia.Windows.Forms.ucButton();
            this.btnSteppingSize = new BradaTia.Windows.Forms.ucButton();
            this.btnSteppingUp = new BradaTia.Windows.Forms.ucButton();
            this.btnPressureNavi = new BradaTia.Windows.Forms.ucDualButton();
            this.lblPressure = new BradaTia.Windows.Forms.ucLabel();
            this.btnControl = new BradaTia.Windows.Forms.ucButton();
            this.lblPressureUnit = new BradaTia.Windows.Forms.ucLabel();
            this.btnMeasure = new BradaTia.Windows.Forms.ucButton();
            this.btnVent = new BradaTia.Windows.Forms.ucButton();
            this.ucPanel2 = new BradaTia.Windows.Forms.ucPanel();
            this.btnHartNavi = new BradaTia.Windows.Forms.ucDualButton();
            this.ucLabel1 = new BradaTia.Windows.Forms.ucLabel();
            this.lblProcess = new BradaTia.Windows.Forms.ucLabel();
            this.lblLoopCurrent = new BradaTia.Windows.Forms.ucLabel();
            this.lblUnit = new BradaTia.Windows.Forms.ucLabel();
            this.lblLoopCurrentText = new BradaTia.Windows.Forms.ucLabel();
            this.ucPanel3.SuspendLayout();
            this.ucPanel1.SuspendLayout();
            this.ucPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // HartSetupButton
            // 
            this.HartSetupButton.ActiveImage = ((System.Drawing.Image)(resources.GetObject("HartSetupButton.ActiveImage")));
            this.HartSetupButton.BackColor = System.Drawing.Color.Black;
            this.HartSetupButton.BottomSpace = 2;
            this.HartSetupButton.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.HartSetupButton.ForeColor = System.Drawing.Color.White;
            this.HartSetupButton.Image = ((System.Drawing.Image)(resources.GetObject("HartSetupButton.Image")));
            this.HartSetupButton.IsBottomCenterAlignment = true;
            this.HartSetupButton.LocalizableTextKeyword = "Dalrafen_Apps_HART_Setup";
            this.HartSetupButton.Location = new System.Drawing.Point(485, 0);
            this.HartSetupButton.Name = "HartSetupButton";
            this.HartSetupButton.Size = new System.Drawing.Size(105, 72);
            this.HartSetupButton.TabIndex = 134;
            this.HartSetupButton.Click += new System.EventHandler(this.HartSetupButton_Click);
            // 
            // HartServiceButton
            // 
            this.HartServiceButton.ActiveImage = ((System.Drawing.Image)(resources.GetObject("HartServiceButton.ActiveImage")));
            this.HartServiceButton.BackColor = System.Drawing.Color.Black;
            this.HartServiceButton.BottomSpace = 2;
            this.HartServiceButton.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.HartServiceButton.ForeColor = System.Drawing.Color.White;
            this.HartServiceButton.Image = ((System.Drawing.Image)(resources.GetObject("HartServiceButton.Image")));
            this.HartServiceButton.IsBottomCenterAlignment = true;
            this.HartServiceButton.LocalizableTextKeyword = "Dalrafen_Apps_HART_Service";
            this.HartServiceButton.Location = new System.Drawing.Point(590, 0);
            this.HartServiceButton.Name = "HartServiceButton";
            this.HartServiceButton.Size = new System.Drawing.Size(105, 72);
            this.HartServiceButton.TabIndex = 133;
            this.HartServiceButton.Click += new System.EventHandler(this.HartServiceButton_Click);
            // 
            // ExitButton
            // 
            this.ExitButton.ActiveImage = ((System.Drawing.Image)(resources.GetObject("ExitButton.ActiveImage")));
            this.ExitButton.BackColor = System.Drawing.Color.Black;
            this.ExitButton.BottomSpace = 2;
            this.ExitButton.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.ExitButton.ForeColor = System.Drawing.Color.White;
            this.ExitButton.Image = ((System.Drawing.Image)(resources.GetObject("ExitButton.Image")));
            this.ExitButton.IsBottomCenterAlignment = true;
            this.ExitButton.LocalizableTextKeyword = "Dalrafen_Apps_Exit";
            this.ExitButton.Location = new System.Drawing.Point(0, 0);
            this.ExitButton.Name = "ExitButton";
            this.ExitButton.Size = new System.Drawing.Size(105, 72);
            this.ExitButton.TabIndex = 132;
            this.ExitButton.Click += new System.EventHandler(this.ExitButton_Click);
            // 
            // ControlSetupButton
            // 
            this.ControlSetupButton.ActiveImage = ((System.Drawing.Image)(resources.GetObject("ControlSetupButton.ActiveImage")));
            this.ControlSetupButton.BackColor = System.Drawing.Color.Black;
            this.ControlSetupButton.BottomSpace = 2;
            this.ControlSetupButton.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.ControlSetupButton.ForeColor = System.Drawing.Color.White;
            this.ControlSetupButton.Image = ((System.Drawing.Image)(resources.GetObject("ControlSetupButton.Image")));
            this.ControlSetupButton.IsBottomCenterAlignment = true;
            this.ControlSetupButton.LocalizableTextKeyword = "Dalrafen_Apps_Controller_Control";
            this.ControlSetupButton.Location = new System.Drawing.Point(695, 0);
            this.ControlSetupButton.Name = "ControlSetupButton";
            this.ControlSetupButton.Size = new System.Drawing.Size(105, 72);
            this.ControlSetupButton.TabIndex = 131;
            this.ControlSetupButton.Click += new System.EventHandler(this.ControlSetupButton_Click);
            // 
            // tlbHART
            // 
            this.tlbHART.Alignment = System.Drawing.ContentAlignment.TopCenter;
            this.tlbHART.Background = ((System.Drawing.Image)(resources.GetObject("tlbHART.Background")));
            this.tlbHART.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.tlbHART.ForeColor = System.Drawing.Color.White;
            this.tlbHART.LocalizableTextKeyword = "Dalrafen_Apps_HART_Title";
            this.tlbHART.Location = new System.Drawing.Point(0, 0);
            this.tlbHART.Name = "tlbHART";
            this.tlbHART.Size = new System.Drawing.Size(800, 73);
            this.tlbHART.TabIndex = 129;
            this.tlbHART.Text = "HART";
            // 
            // ucPanel3
            // 
            this.ucPanel3.BackColor = System.Drawing.Color.Black;
            this.ucPanel3.Border = true;
            this.ucPanel3.Controls.Add(this.sourcePressure1);
            this.ucPanel3.Controls.Add(this.btnPressureZero);
            this.ucPanel3.Controls.Add(this.ucPanel1);
            this.ucPanel3.Controls.Add(this.btnPressureNavi);
            this.ucPanel3.Controls.Add(this.lblPressure);
            this.ucPanel3.Controls.Add(this.btnControl);
            this.ucPanel3.Controls.Add(this.lblPressureUnit);
            this.ucPanel3.Controls.Add(this.btnMeasure);
            this.ucPanel3.Controls.Add(this.btnVent);
            this.ucPanel3.Location = new System.Drawing.Point(0, 232);
            this.ucPanel3.Name = "ucPanel3";
            this.ucPanel3.Size = new System.Drawing.Size(800, 245);
            // 
            // sourcePressure1
            // 
            this.sourcePressure1.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.sourcePressure1.Location = new System.Drawing.Point(3, 44);
            this.sourcePressure1.Name = "sourcePressure1";
            this.sourcePressure1.Size = new System.Drawing.Size(287, 58);
            this.sourcePressure1.TabIndex = 37;
            // 
            // btnPressureZero
            // 
            this.btnPressureZero.ActiveImage = ((System.Drawing.Image)(resources.GetObject("btnPressureZero.ActiveImage")));
            this.btnPressureZero.Font = new System.Drawing.Font("Lucida Sans Unicode", 10F, System.Drawing.FontStyle.Regular);
            this.btnPressureZero.ForeColor = System.Drawing.Color.White;
            this.btnPressureZero.Image = ((System.Drawing.Image)(resources.GetObject("btnPressureZero.Image")));
            this.btnPressureZero.Location = new System.Drawing.Point(658, 192);
            this.btnPressureZero.Name = "btnPressureZero";
            this.btnPressureZero.Size = new System.Drawing.Size(125, 49);
            this.btnPressureZero.TabIndex = 19;
            this.btnPressureZero.Click += new System.EventHandler(this.btnPressureZero_Click);
            // 
            // ucPanel1
            // 
            this.ucPanel1.Background = ((System.Drawing.Image)(resources.GetObject("ucPanel1.Background")));
            this.ucPanel1.Controls.Add(this.btnSteppingDown);
            this.ucPanel1.Controls.Add(this.btnSteppingSize);
            this.ucPanel1.Controls.Add(this.btnSteppingUp);
            this.ucPanel1.Location = new System.Drawing.Point(653, 1);
            this.ucPanel1.Name = "ucPanel1";
            this.ucPanel1.Size = new System.Drawing.Size(135, 176);
            // 
            // btnSteppingDown
            // 
            this.btnSteppingDown.ActiveImage = ((System.Drawing.Image)(resources.GetObject("btnSteppingDown.ActiveImage")));
            this.btnSteppingDown.Image = ((System.Drawing.Image)(resources.GetObject("btnSteppingDown.Image")));
            this.btnSteppingDown.Location = new System.Drawing.Point(24, 119);
            this.btnSteppingDown.Name = "btnSteppingDown";
            this.btnSteppingDown.Size = new System.Drawing.Size(87, 50);
            this.btnSteppingDown.TabIndex = 0;
            this.btnSteppingDown.Click += new System.EventHandler(this.btnSteppingDown_Click);
            // 
            // btnSteppingSize
            // 
            this.btnSteppingSize.ActiveImage = ((System.Drawing.Image)(resources.GetObject("btnSteppingSize.ActiveImage")));
            this.btnSteppingSize.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.btnSteppingSize.ForeColor = System.Drawing.Color.White;
            this.btnSteppingSize.Image = ((System.Drawing.Image)(resources.GetObject("btnSteppingSize.Image")));
            this.btnSteppingSize.Location = new System.Drawing.Point(24, 62);
            this.btnSteppingSize.Name = "btnSteppingSize";
            this.btnSteppingSize.Size = new System.Drawing.Size(87, 50);
            this.btnSteppingSize.TabIndex = 0;
            this.btnSteppingSize.Tag = "1";
            this.btnSteppingSize.Text = "1MPa";
            this.btnSteppingSize.Click += new System.EventHandler(this.btnSteppingSize_Click);
            // 
            // btnSteppingUp
            // 
            this.btnSteppingUp.ActiveImage = ((System.Drawing.Image)(resources.GetObject("btnSteppingUp.ActiveImage")));
            this.btnSteppingUp.Image = ((System.Drawing.Image)(resources.GetObject("btnSteppingUp.Image")));
            this.btnSteppingUp.Location = new System.Drawing.Point(24, 6);
            this.btnSteppingUp.Name = "btnSteppingUp";
            this.btnSteppingUp.Size = new System.Drawing.Size(87, 50);
            this.btnSteppingUp.TabIndex = 0;
            this.btnSteppingUp.Click += new System.EventHandler(this.btnSteppingUp_Click);
            // 
            // btnPressureNavi
            // 
            this.btnPressureNavi.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.btnPressureNavi.ForeColor = System.Drawing.Color.White;
            this.btnPressureNavi.Image = ((System.Drawing.Image)(resources.GetObject("btnPressureNavi.Image")));
            this.btnPressureNavi.ImageLeft = ((System.Drawing.Image)(resources.GetObject("btnPressureNavi.ImageLeft")));
            this.btnPressureNavi.ImageRight = ((System.Drawing.Image)(resources.GetObject("btnPressureNavi.ImageRight")));
            this.btnPressureNavi.Location = new System.Drawing.Point(1, 1);
            this.btnPressureNavi.Name = "btnPressureNavi";
            this.btnPressureNavi.Size = new System.Drawing.Size(450, 42);
            this.btnPressureNavi.TabIndex = 21;
            this.btnPressureNavi.TextLeft = "(0 to 60)MPa";
            this.btnPressureNavi.TextRight = "Setpoint: 0";
            this.btnPressureNavi.OnRightClick += new BradaTia.Windows.Forms.OnDualButtonClickedEventHandler(this.btnPressureNavi_OnRightClick);
            this.btnPressureNavi.OnLeftClick += new BradaTia.Windows.Forms.OnDualButtonClickedEventHandler(this.btnPressureNavi_OnLeftClick);
            // 
            // lblPressure
            // 
            this.lblPressure.Alignment = System.Drawing.ContentAlignment.TopRight;
            this.lblPressure.BackColor = System.Drawing.Color.Black;
            this.lblPressure.Font = new System.Drawing.Font("Lucida Sans Unicode", 64F, System.Drawing.FontStyle.Regular);
            this.lblPressure.ForeColor = System.Drawing.Color.Chocolate;
            this.lblPressure.IsNumericTextAlign = true;
            this.lblPressure.Location = new System.Drawing.Point(56, 102);
            this.lblPressure.Name = "lblPressure";
            this.lblPressure.Size = new System.Drawing.Size(539, 80);
            this.lblPressure.TabIndex = 13;
            this.lblPressure.Text = "0000.00";
            this.lblPressure.Click += new System.EventHandler(this.lblPressure_Click);
            // 
            // btnControl
            // 
            this.btnControl.ActiveImage = ((System.Drawing.Image)(resources.GetObject("btnControl.ActiveImage")));
            this.btnControl.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F, System.Drawing.FontStyle.Regular);
            this.btnControl.ForeColor = System.Drawing.Color.White;
            this.btnControl.Image = ((System.Drawing.Image)(resources.GetObject("btnControl.Image")));
            this.btnControl.LocalizableTextKeyword = "Dalrafen_Apps_Controller_Control";
            this.btnControl.Location = new System.Drawing.Point(436, 192);
            this.btnControl.Name = "btnControl";
            this.btnControl.Size = new System.Drawing.Size(209, 49);
            this.btnControl.TabIndex = 11;
            this.btnControl.Text = "Control";
            this.btnControl.Click += new System.EventHandler(this.btnControl_Click);
            // 
            // lblPressureUnit
            // 
            this.lblPressureUnit.Alignment = System.Drawing.ContentAlignment.TopRight;
            this.lblPressureUnit.BackColor = System.Drawing.Color.Black;
            this.lblPressureUnit.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F, System.Drawing.FontStyle.Regular);
            this.lblPressureUnit.ForeColor = System.Drawing.Color.White;
            this.lblPressureUnit.Location = new System.Drawing.Point(435, 48);
            this.lblPressureUnit.Name = "lblPressureUnit";
            this.lblPressureUnit.Size = new System.Drawing.Size(200, 32);
            this.lblPressureUnit.TabIndex = 14;
            this.lblPressureUnit.Text = "MPa";
            this.lblPressureUnit.Click += new System.EventHandler(this.lblPressureUnit_Click);
            // 
            // btnMeasure
            // 
            this.btnMeasure.ActiveImage = ((System.Drawing.Image)(resources.GetObject("btnMeasure.ActiveImage")));
            this.btnMeasure.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F, System.Drawing.FontStyle.Regular);
            this.btnMeasure.ForeColor = System.Drawing.Color.White;
            this.btnMeasure.Image = ((System.Drawing.Image)(resources.GetObject("btnMeasure.Image")));
            this.btnMeasure.LocalizableTextKeyword = "Dalrafen_Apps_Controller_Measure";
            this.btnMeasure.Location = new System.Drawing.Point(221, 192);
            this.btnMeasure.Name = "btnMeasure";
            this.btnMeasure.Size = new System.Drawing.Size(209, 49);
            this.btnMeasure.TabIndex = 10;
            this.btnMeasure.Text = "Measure";
            this.btnMeasure.Click += new System.EventHandler(this.btnMeasure_Click);
            // 
            // btnVent
            // 
            this.btnVent.ActiveImage = ((System.Drawing.Image)(resources.GetObject("btnVent.ActiveImage")));
            this.btnVent.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F, System.Drawing.FontStyle.Regular);
            this.btnVent.ForeColor = System.Drawing.Color.White;
            this.btnVent.Image = ((System.Drawing.Image)(resources.GetObject("btnVent.Image")));
            this.btnVent.LocalizableTextKeyword = "Dalrafen_Apps_Controller_Vent";
            this.btnVent.Location = new System.Drawing.Point(6, 192);
            this.btnVent.Name = "btnVent";
            this.btnVent.Size = new System.Drawing.Size(209, 49);
            this.btnVent.TabIndex = 12;
            this.btnVent.Text = "Vent";
            this.btnVent.Click += new System.EventHandler(this.btnVent_Click);
            // 
            // ucPanel2
            // 
            this.ucPanel2.BackColor = System.Drawing.Color.Black;
            this.ucPanel2.Border = true;
            this.ucPanel2.Controls.Add(this.btnHartNavi);
            this.ucPanel2.Controls.Add(this.ucLabel1);
            this.ucPanel2.Controls.Add(this.lblProcess);
            this.ucPanel2.Controls.Add(this.lblLoopCurrent);
            this.ucPanel2.Controls.Add(this.lblUnit);
            this.ucPanel2.Controls.Add(this.lblLoopCurrentText);
            this.ucPanel2.Location = new System.Drawing.Point(0, 74);
            this.ucPanel2.Name = "ucPanel2";
            this.ucPanel2.Size = new System.Drawing.Size(800, 160);
            // 
            // btnHartNavi
            // 
            this.btnHartNavi.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.btnHartNavi.ForeColor = System.Drawing.Color.White;
            this.btnHartNavi.Image = ((System.Drawing.Image)(resources.GetObject("btnHartNavi.Image")));
            this.btnHartNavi.ImageLeft = ((System.Drawing.Image)(resources.GetObject("btnHartNavi.ImageLeft")));
            this.btnHartNavi.ImageRight = ((System.Drawing.Image)(resources.GetObject("btnHartNavi.ImageRight")));
            this.btnHartNavi.Location = new System.Drawing.Point(1, 1);
            this.btnHartNavi.Name = "btnHartNavi";
            this.btnHartNavi.Size = new System.Drawing.Size(381, 42);
            this.btnHartNavi.TabIndex = 25;
            this.btnHartNavi.TextLeft = "";
            this.btnHartNavi.TextRight = "";
            this.btnHartNavi.OnRightClick += new BradaTia.Windows.Forms.OnDualButtonClickedEventHandler(this.btnHartNavi_SetProcess_OnRightClick);
            this.btnHartNavi.OnLeftClick += new BradaTia.Windows.Forms.OnDualButtonClickedEventHandler(this.btnHartNavi_Polling_OnLeftClick);
            // 
            // ucLabel1
            // 
            this.ucLabel1.BackColor = System.Drawing.Color.Black;
            this.ucLabel1.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.ucLabel1.ForeColor = System.Drawing.Color.DimGray;
            this.ucLabel1.Location = new System.Drawing.Point(636, 2);
            this.ucLabel1.Name = "ucLabel1";
            this.ucLabel1.Size = new System.Drawing.Size(42, 32);
            this.ucLabel1.TabIndex = 28;
            this.ucLabel1.Text = "mA";
            // 
            // lblProcess
            // 
            this.lblProcess.Alignment = System.Drawing.ContentAlignment.TopRight;
            this.lblProcess.BackColor = System.Drawing.Color.Black;
            this.lblProcess.Font = new System.Drawing.Font("Lucida Sans Unicode", 64F, System.Drawing.FontStyle.Regular);
            this.lblProcess.ForeColor = System.Drawing.Color.Chocolate;
            this.lblProcess.IsNumericTextAlign = true;
            this.lblProcess.Location = new System.Drawing.Point(56, 74);
            this.lblProcess.Name = "lblProcess";
            this.lblProcess.Size = new System.Drawing.Size(539, 80);
            this.lblProcess.TabIndex = 8;
            this.lblProcess.Text = "-0000.00";
            // 
            // lblLoopCurrent
            // 
            this.lblLoopCurrent.BackColor = System.Drawing.Color.Black;
            this.lblLoopCurrent.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.lblLoopCurrent.ForeColor = System.Drawing.Color.Chocolate;
            this.lblLoopCurrent.Location = new System.Drawing.Point(545, 2);
            this.lblLoopCurrent.Name = "lblLoopCurrent";
            this.lblLoopCurrent.Size = new System.Drawing.Size(91, 32);
            this.lblLoopCurrent.TabIndex = 27;
            // 
            // lblUnit
            // 
            this.lblUnit.Alignment = System.Drawing.ContentAlignment.TopRight;
            this.lblUnit.BackColor = System.Drawing.Color.Black;
            this.lblUnit.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F, System.Drawing.FontStyle.Regular);
            this.lblUnit.ForeColor = System.Drawing.Color.White;
            this.lblUnit.Location = new System.Drawing.Point(435, 39);
            this.lblUnit.Name = "lblUnit";
            this.lblUnit.Size = new System.Drawing.Size(200, 32);
            this.lblUnit.TabIndex = 9;
            this.lblUnit.Click += new System.EventHandler(this.lblUnit_Click);
            // 
            // lblLoopCurrentText
            // 
            this.lblLoopCurrentText.Alignment = System.Drawing.ContentAlignment.TopRight;
            this.lblLoopCurrentText.BackColor = System.Drawing.Color.Black;
            this.lblLoopCurrentText.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.lblLoopCurrentText.ForeColor = System.Drawing.Color.DimGray;
            this.lblLoopCurrentText.LocalizableTextKeyword = "Dalrafen_Apps_HART_LoopCurrent";
            this.lblLoopCurrentText.Location = new System.Drawing.Point(385, 2);
            this.lblLoopCurrentText.Name = "lblLoopCurrentText";
            this.lblLoopCurrentText.Size = new System.Drawing.Size(160, 32);
            this.lblLoopCurrentText.TabIndex = 26;
            this.lblLoopCurrentText.Text = "Loop Current";
            // 
            // uHARTApp
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(800, 480);
            this.ControlBox = false;
            this.Controls.Add(this.HartSetupButton);
            this.Controls.Add(this.HartServiceButton);
            this.Controls.Add(this.ExitButton);
            this.Controls.Add(this.ControlSetupButton);
            this.Controls.Add(this.tlbHART);
            this.Controls.Add(this.ucPanel3);
            this.Controls.Add(this.ucPanel2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "uHARTApp";
            this.Text = "uHARTApp";
            this.ucPanel3.ResumeLayout(false);
            this.ucPanel1.ResumeLayout(false);
            this.ucPanel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }


        #endregion

        private ucLabel lblProcess;
        private ucLabel lblUnit;
        private ucDualButton btnHartNavi;
        private ucLabel lblLoopCurrent;
        private ucLabel lblLoopCurrentText;
        private ucLabel ucLabel1;
        private ucPanel ucPanel2;
        private ucPanel ucPanel3;
        private ucDualButton btnPressureNavi;
        private ucLabel lblPressure;
        private ucButton btnControl;
        private ucLabel lblPressureUnit;
        private ucButton btnMeasure;
        private ucButton btnVent;
        private ucLabel tlbHART;
        private ucButton ExitButton;
        private ucButton ControlSetupButton;
        private ucButton HartServiceButton;
        private ucButton HartSetupButton;
        private ucPanel ucPanel1;
        private ucButton btnSteppingDown;
        private ucButton btnSteppingSize;
        private ucButton btnSteppingUp;
        private ucButton btnPressureZero;
        private BradaTia.Instrument.Controllers.SourcePressure sourcePressure1;
    }
}
