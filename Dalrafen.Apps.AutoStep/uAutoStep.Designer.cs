using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

using BradaTia.Resources;
using BradaTia.Pressure;
using BradaTia.Windows.Forms;
using BradaTia.Advantech;

using BradaTia.Instrument.Controllers;
using BradaTia.Instrument.Multimeters;
using BradaTia.Instrument.PressureModules;

namespace Dalrafen.Apps.AutoStep
{
    public partial class uAutoStep : Appbase
    {
        #region 控件
        private BradaTia.Windows.Forms.ucPanel ucPanel1;
        private BradaTia.Windows.Forms.ucLabel lblPressure;
        private BradaTia.Windows.Forms.ucLabel lblPressureUnit;
        private BradaTia.Windows.Forms.ucDualButton btnPressureNavi;
        private BradaTia.Windows.Forms.ucLabel lbStepMode;
        private BradaTia.Windows.Forms.ucLabel lbstepRange;
        private BradaTia.Windows.Forms.ucLabel tlbAutoStep;
        private BradaTia.Windows.Forms.ucButton ExitButton;
        private BradaTia.Windows.Forms.ucButton AppSetupButton;
        private BradaTia.Windows.Forms.ucButton btnStart;
        private BradaTia.Windows.Forms.ucButton btnStop;
        private BradaTia.Windows.Forms.ucButton btnLast;
        private BradaTia.Instrument.Controllers.SourcePressure sourcePressure1;
        private BradaTia.Windows.Forms.ucLabel lbLoop;
        private BradaTia.Windows.Forms.ucLabel lbLoopCount;
        private BradaTia.Windows.Forms.ucLabel lblEle;
        private BradaTia.Windows.Forms.ucLabel lblEleItem;
        #endregion

        #region 变量
        System.ComponentModel.IContainer components = null;

        //用来做事件触发判断
        private bool entryFlag = false;

        /// <summary>
        /// Completed passes of the current auto run; setDefalt resets it.
        /// </summary>
        int loopCount = 0;

        Controller _Controller = Controller.Entity;

        StepParameter stepParameters = StepParameter.Entity;

        /// <summary>
        /// Non-null only from an auto Start until setDefalt, including while paused.
        /// </summary>
        System.Windows.Forms.Timer timer = null;

        private List<float> targetPoints = new List<float>();
        /// <summary>
        /// Number of setpoints sent in the current pass; it indexes the up/down sequence built from
        /// targetPoints.
        /// </summary>
        private int targetIndex = 0;

        /// <summary>
        /// True while an auto run is paused.
        /// </summary>
        private bool pauseFlag = false;
        #endregion

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(uAutoStep));
            this.ExitButton = new BradaTia.Windows.Forms.ucButton();
            this.ucPanel1 = new BradaTia.Windows.Forms.ucPanel();
            this.lblEleItem = new BradaTia.Windows.Forms.ucLabel();
            this.lblEle = new BradaTia.Windows.Forms.ucLabel();
            this.lbLoopCount = new BradaTia.Windows.Forms.ucLabel();
            this.lbLoop = new BradaTia.Windows.Forms.ucLabel();
            this.sourcePressure1 = new BradaTia.Instrument.Controllers.SourcePressure();
            this.btnLast = new BradaTia.Windows.Forms.ucButton();
            this.btnStart = new BradaTia.Windows.Forms.ucButton();
            this.btnStop = new BradaTia.Windows.Forms.ucButton();
            this.lbstepRange = new BradaTia.Windows.Forms.ucLabel();
            this.lbStepMode = new BradaTia.Windows.Forms.ucLabel();
            this.btnPressureNavi = new BradaTia.Windows.Forms.ucDualButton();
            this.lblPressure = new BradaTia.Windows.Forms.ucLabel();
            this.lblPressureUnit = new BradaTia.Windows.Forms.ucLabel();
            this.AppSetupButton = new BradaTia.Windows.Forms.ucButton();
            this.tlbAutoStep = new BradaTia.Windows.Forms.ucLabel();
            this.ucPanel1.SuspendLayout();
            this.SuspendLayout();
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
            this.ExitButton.Click += new System.EventHandler(this.ExitButton_Click_1);
            // 
            // ucPanel1
            // 
            this.ucPanel1.BackColor = System.Drawing.Color.Black;
            this.ucPanel1.Border = true;
            this.ucPanel1.Controls.Add(this.lblEleItem);
            this.ucPanel1.Controls.Add(this.lblEle);
            this.ucPanel1.Controls.Add(this.lbLoopCount);
            this.ucPanel1.Controls.Add(this.lbLoop);
            this.ucPanel1.Controls.Add(this.sourcePressure1);
            this.ucPanel1.Controls.Add(this.btnLast);
            this.ucPanel1.Controls.Add(this.btnStart);
            this.ucPanel1.Controls.Add(this.btnStop);
            this.ucPanel1.Controls.Add(this.lbstepRange);
            this.ucPanel1.Controls.Add(this.lbStepMode);
            this.ucPanel1.Controls.Add(this.btnPressureNavi);
            this.ucPanel1.Controls.Add(this.lblPressure);
            this.ucPanel1.Controls.Add(this.lblPressureUnit);
            this.ucPanel1.Location = new System.Drawing.Point(0, 75);
            this.ucPanel1.Name = "ucPanel1";
            this.ucPanel1.Size = new System.Drawing.Size(800, 405);
            // 
            // lblEleItem
            // 
            this.lblEleItem.Alignment = System.Drawing.ContentAlignment.TopLeft;
            this.lblEleItem.BackColor = System.Drawing.Color.Black;
            this.lblEleItem.Font = new System.Drawing.Font("Lucida Sans Unicode", 14F, System.Drawing.FontStyle.Regular);
            this.lblEleItem.ForeColor = System.Drawing.Color.White;
            this.lblEleItem.Location = new System.Drawing.Point(7, 277);
            this.lblEleItem.Name = "lblEleItem";
            this.lblEleItem.Size = new System.Drawing.Size(145, 50);
            this.lblEleItem.TabIndex = 41;
            // 
            // lblEle
            // 
            this.lblEle.Alignment = System.Drawing.ContentAlignment.TopLeft;
            this.lblEle.BackColor = System.Drawing.Color.Black;
            this.lblEle.Font = new System.Drawing.Font("Lucida Sans Unicode", 18F, System.Drawing.FontStyle.Bold);
            this.lblEle.ForeColor = System.Drawing.Color.Chocolate;
            this.lblEle.Location = new System.Drawing.Point(153, 277);
            this.lblEle.Name = "lblEle";
            this.lblEle.Size = new System.Drawing.Size(280, 50);
            this.lblEle.TabIndex = 40;
            // 
            // lbLoopCount
            // 
            this.lbLoopCount.Alignment = System.Drawing.ContentAlignment.TopLeft;
            this.lbLoopCount.BackColor = System.Drawing.Color.Black;
            this.lbLoopCount.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.lbLoopCount.ForeColor = System.Drawing.Color.White;
            this.lbLoopCount.Location = new System.Drawing.Point(540, 1);
            this.lbLoopCount.Name = "lbLoopCount";
            this.lbLoopCount.Size = new System.Drawing.Size(60, 50);
            this.lbLoopCount.TabIndex = 39;
            this.lbLoopCount.Tag = "1";
            this.lbLoopCount.Text = "0";
            // 
            // lbLoop
            // 
            this.lbLoop.Alignment = System.Drawing.ContentAlignment.TopCenter;
            this.lbLoop.BackColor = System.Drawing.Color.Black;
            this.lbLoop.Background = ((System.Drawing.Image)(resources.GetObject("lbLoop.Background")));
            this.lbLoop.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.lbLoop.ForeColor = System.Drawing.Color.White;
            this.lbLoop.Location = new System.Drawing.Point(506, 11);
            this.lbLoop.Name = "lbLoop";
            this.lbLoop.Size = new System.Drawing.Size(30, 30);
            this.lbLoop.TabIndex = 38;
            this.lbLoop.Tag = "1";
            // 
            // sourcePressure1
            // 
            this.sourcePressure1.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.sourcePressure1.Location = new System.Drawing.Point(5, 58);
            this.sourcePressure1.Name = "sourcePressure1";
            this.sourcePressure1.Size = new System.Drawing.Size(287, 60);
            this.sourcePressure1.TabIndex = 37;
            // 
            // btnLast
            // 
            this.btnLast.ActiveImage = ((System.Drawing.Image)(resources.GetObject("btnLast.ActiveImage")));
            this.btnLast.Enabled = false;
            this.btnLast.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F, System.Drawing.FontStyle.Regular);
            this.btnLast.ForeColor = System.Drawing.Color.White;
            this.btnLast.Image = ((System.Drawing.Image)(resources.GetObject("btnLast.Image")));
            this.btnLast.LocalizableTextKeyword = "Dalrafen_Apps_AutoStep_Previous";
            this.btnLast.Location = new System.Drawing.Point(290, 331);
            this.btnLast.Name = "btnLast";
            this.btnLast.Size = new System.Drawing.Size(220, 55);
            this.btnLast.TabIndex = 36;
            this.btnLast.Text = "Stop";
            this.btnLast.Visible = false;
            this.btnLast.Click += new System.EventHandler(this.btnLast_Click);
            // 
            // btnStart
            // 
            this.btnStart.ActiveImage = ((System.Drawing.Image)(resources.GetObject("btnStart.ActiveImage")));
            this.btnStart.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F, System.Drawing.FontStyle.Regular);
            this.btnStart.ForeColor = System.Drawing.Color.White;
            this.btnStart.Image = ((System.Drawing.Image)(resources.GetObject("btnStart.Image")));
            this.btnStart.LocalizableTextKeyword = "Dalrafen_Apps_AutoStep_Start";
            this.btnStart.Location = new System.Drawing.Point(520, 331);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new System.Drawing.Size(220, 55);
            this.btnStart.TabIndex = 35;
            this.btnStart.Text = "Control";
            this.btnStart.Click += new System.EventHandler(this.btnStartControl_Click);
            // 
            // btnStop
            // 
            this.btnStop.ActiveImage = ((System.Drawing.Image)(resources.GetObject("btnStop.ActiveImage")));
            this.btnStop.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F, System.Drawing.FontStyle.Regular);
            this.btnStop.ForeColor = System.Drawing.Color.White;
            this.btnStop.Image = ((System.Drawing.Image)(resources.GetObject("btnStop.Image")));
            this.btnStop.LocalizableTextKeyword = "Dalrafen_Apps_AutoStep_Stop";
            this.btnStop.Location = new System.Drawing.Point(60, 331);
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new System.Drawing.Size(220, 55);
            this.btnStop.TabIndex = 34;
            this.btnStop.Text = "Stop";
            this.btnStop.Visible = false;
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            // 
            // lbstepRange
            // 
            this.lbstepRange.Alignment = System.Drawing.ContentAlignment.TopRight;
            this.lbstepRange.BackColor = System.Drawing.Color.Black;
            this.lbstepRange.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.lbstepRange.ForeColor = System.Drawing.Color.White;
            this.lbstepRange.Location = new System.Drawing.Point(603, 1);
            this.lbstepRange.Name = "lbstepRange";
            this.lbstepRange.Size = new System.Drawing.Size(190, 50);
            this.lbstepRange.TabIndex = 27;
            // 
            // lbStepMode
            // 
            this.lbStepMode.Alignment = System.Drawing.ContentAlignment.TopCenter;
            this.lbStepMode.BackColor = System.Drawing.Color.Black;
            this.lbStepMode.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.lbStepMode.ForeColor = System.Drawing.Color.White;
            this.lbStepMode.Location = new System.Drawing.Point(406, 1);
            this.lbStepMode.Name = "lbStepMode";
            this.lbStepMode.Size = new System.Drawing.Size(100, 50);
            this.lbStepMode.TabIndex = 25;
            this.lbStepMode.Tag = "1";
            this.lbStepMode.Text = "0s";
            // 
            // btnPressureNavi
            // 
            this.btnPressureNavi.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.btnPressureNavi.ForeColor = System.Drawing.Color.White;
            this.btnPressureNavi.Image = ((System.Drawing.Image)(resources.GetObject("btnPressureNavi.Image")));
            this.btnPressureNavi.ImageLeft = ((System.Drawing.Image)(resources.GetObject("btnPressureNavi.ImageLeft")));
            this.btnPressureNavi.ImageRight = ((System.Drawing.Image)(resources.GetObject("btnPressureNavi.ImageRight")));
            this.btnPressureNavi.Location = new System.Drawing.Point(3, 1);
            this.btnPressureNavi.Name = "btnPressureNavi";
            this.btnPressureNavi.Size = new System.Drawing.Size(400, 50);
            this.btnPressureNavi.TabIndex = 22;
            this.btnPressureNavi.TextLeft = "(0 ~ 60)MPa";
            this.btnPressureNavi.TextRight = "Setpoint: 0";
            this.btnPressureNavi.OnLeftClick += new BradaTia.Windows.Forms.OnDualButtonClickedEventHandler(this.ucDualButton1_OnLeftClick);
            this.btnPressureNavi.OnRightClick += new BradaTia.Windows.Forms.OnDualButtonClickedEventHandler(this.ucDualButton1_OnRightClick);
            // 
            // lblPressure
            // 
            this.lblPressure.Alignment = System.Drawing.ContentAlignment.TopRight;
            this.lblPressure.BackColor = System.Drawing.Color.Black;
            this.lblPressure.Font = new System.Drawing.Font("Lucida Sans Unicode", 80F, System.Drawing.FontStyle.Regular);
            this.lblPressure.ForeColor = System.Drawing.Color.Chocolate;
            this.lblPressure.IsNumericTextAlign = true;
            this.lblPressure.Location = new System.Drawing.Point(5, 136);
            this.lblPressure.Name = "lblPressure";
            this.lblPressure.Size = new System.Drawing.Size(603, 135);
            this.lblPressure.TabIndex = 8;
            this.lblPressure.Text = "-0000.00";
            // 
            // lblPressureUnit
            // 
            this.lblPressureUnit.Alignment = System.Drawing.ContentAlignment.TopRight;
            this.lblPressureUnit.BackColor = System.Drawing.Color.Black;
            this.lblPressureUnit.Font = new System.Drawing.Font("Lucida Sans Unicode", 20F, System.Drawing.FontStyle.Regular);
            this.lblPressureUnit.ForeColor = System.Drawing.Color.White;
            this.lblPressureUnit.Location = new System.Drawing.Point(300, 85);
            this.lblPressureUnit.Name = "lblPressureUnit";
            this.lblPressureUnit.Size = new System.Drawing.Size(308, 50);
            this.lblPressureUnit.TabIndex = 9;
            this.lblPressureUnit.Text = "MPa";
            this.lblPressureUnit.Click += new System.EventHandler(this.lblPressureUnit_Click);
            // 
            // AppSetupButton
            // 
            this.AppSetupButton.ActiveImage = ((System.Drawing.Image)(resources.GetObject("AppSetupButton.ActiveImage")));
            this.AppSetupButton.BackColor = System.Drawing.Color.Black;
            this.AppSetupButton.BottomSpace = 2;
            this.AppSetupButton.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.AppSetupButton.ForeColor = System.Drawing.Color.White;
            this.AppSetupButton.Image = ((System.Drawing.Image)(resources.GetObject("AppSetupButton.Image")));
            this.AppSetupButton.IsBottomCenterAlignment = true;
            this.AppSetupButton.LocalizableTextKeyword = "Dalrafen_Apps_LeakTest_Setup";
            this.AppSetupButton.Location = new System.Drawing.Point(695, 0);
            this.AppSetupButton.Name = "AppSetupButton";
            this.AppSetupButton.Size = new System.Drawing.Size(105, 72);
            this.AppSetupButton.TabIndex = 131;
            this.AppSetupButton.Click += new System.EventHandler(this.AppSetupButton_Click);
            // 
            // tlbAutoStep
            // 
            this.tlbAutoStep.Alignment = System.Drawing.ContentAlignment.TopCenter;
            this.tlbAutoStep.Background = ((System.Drawing.Image)(resources.GetObject("tlbAutoStep.Background")));
            this.tlbAutoStep.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.tlbAutoStep.ForeColor = System.Drawing.Color.White;
            this.tlbAutoStep.LocalizableTextKeyword = "Dalrafen_Apps_AutoStep_AppName";
            this.tlbAutoStep.Location = new System.Drawing.Point(0, 0);
            this.tlbAutoStep.Name = "tlbAutoStep";
            this.tlbAutoStep.Size = new System.Drawing.Size(800, 73);
            this.tlbAutoStep.TabIndex = 129;
            // 
            // uAutoStep
            // 
            this.ActiveImage = ((System.Drawing.Image)(resources.GetObject("$this.ActiveImage")));
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(800, 480);
            this.ControlBox = false;
            this.Controls.Add(this.ExitButton);
            this.Controls.Add(this.ucPanel1);
            this.Controls.Add(this.AppSetupButton);
            this.Controls.Add(this.tlbAutoStep);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Image = ((System.Drawing.Image)(resources.GetObject("$this.Image")));
            this.Name = "uAutoStep";
            this.Load += new System.EventHandler(this.uAutoStep_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.uAutoStep_Closing);
            this.ucPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        public override bool DMMRequired
        {
            get { return false; }
        }
    }
}
