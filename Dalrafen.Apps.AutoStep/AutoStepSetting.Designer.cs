namespace Dalrafen.Apps.AutoStep
{
    partial class AutoStepSetting
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AutoStepSetting));
            this.btnMaxStepTime = new BradaTia.Windows.Forms.ucButton();
            this.lbRunMode = new BradaTia.Windows.Forms.ucLabel();
            this.btnEdit = new BradaTia.Windows.Forms.ucButton();
            this.tbnDelete = new BradaTia.Windows.Forms.ucButton();
            this.Customization = new BradaTia.Windows.Forms.ucButton();
            this.ucLabel2 = new BradaTia.Windows.Forms.ucLabel();
            this.btnCycleTimes = new BradaTia.Windows.Forms.ucButton();
            this.ucLabel1 = new BradaTia.Windows.Forms.ucLabel();
            this.cbLoop = new BradaTia.Windows.Forms.ucCheckBox();
            this.labMaxStepTime = new BradaTia.Windows.Forms.ucLabel();
            this.lbTimeUnit = new BradaTia.Windows.Forms.ucLabel();
            this.lbRateUnit = new BradaTia.Windows.Forms.ucLabel();
            this.lbEndUnit = new BradaTia.Windows.Forms.ucLabel();
            this.ucToolBar1 = new BradaTia.Windows.Forms.ucToolBar();
            this.btnRunMannual = new BradaTia.Windows.Forms.ucButton();
            this.btnTravelDouble = new BradaTia.Windows.Forms.ucButton();
            this.btnStepUnitM = new BradaTia.Windows.Forms.ucButton();
            this.btnStepPoint = new BradaTia.Windows.Forms.ucButton();
            this.btnStepPercent = new BradaTia.Windows.Forms.ucButton();
            this.btnTravelSingle = new BradaTia.Windows.Forms.ucButton();
            this.btnRunAtuto = new BradaTia.Windows.Forms.ucButton();
            this.lbStepMode = new BradaTia.Windows.Forms.ucLabel();
            this.lbTravelMode = new BradaTia.Windows.Forms.ucLabel();
            this.btnStepTime = new BradaTia.Windows.Forms.ucButton();
            this.btnStepRate = new BradaTia.Windows.Forms.ucButton();
            this.btnEndPoint = new BradaTia.Windows.Forms.ucButton();
            this.btnStartPoint = new BradaTia.Windows.Forms.ucButton();
            this.lbStepTime = new BradaTia.Windows.Forms.ucLabel();
            this.lbStepSize = new BradaTia.Windows.Forms.ucLabel();
            this.lbStartPoint = new BradaTia.Windows.Forms.ucLabel();
            this.lbCustomStepPoint = new BradaTia.Windows.Forms.ucLabel();
            this.btnCustomStepPoint = new BradaTia.Windows.Forms.ucButton();
            this.ucLabel3 = new BradaTia.Windows.Forms.ucLabel();
            this.SuspendLayout();
            // 
            // btnMaxStepTime
            // 
            this.btnMaxStepTime.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.btnMaxStepTime.ForeColor = System.Drawing.Color.White;
            this.btnMaxStepTime.Location = new System.Drawing.Point(142, 183);
            this.btnMaxStepTime.Name = "btnMaxStepTime";
            this.btnMaxStepTime.Size = new System.Drawing.Size(160, 45);
            this.btnMaxStepTime.TabIndex = 133;
            this.btnMaxStepTime.Tag = "1";
            this.btnMaxStepTime.Text = "1 s";
            this.btnMaxStepTime.Click += new System.EventHandler(this.btnMaxStepTime_Click);
            // 
            // lbRunMode
            // 
            this.lbRunMode.Alignment = System.Drawing.ContentAlignment.TopRight;
            this.lbRunMode.BackColor = System.Drawing.Color.Black;
            this.lbRunMode.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.lbRunMode.ForeColor = System.Drawing.Color.DimGray;
            this.lbRunMode.LocalizableTextKeyword = "Dalrafen_Apps_AutoStepSetting_lbRunMode";
            this.lbRunMode.Location = new System.Drawing.Point(9, 89);
            this.lbRunMode.Name = "lbRunMode";
            this.lbRunMode.Size = new System.Drawing.Size(130, 45);
            this.lbRunMode.TabIndex = 26;
            this.lbRunMode.Text = "Run Mode";
            // 
            // btnEdit
            // 
            this.btnEdit.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.btnEdit.ForeColor = System.Drawing.Color.White;
            this.btnEdit.LocalizableTextKeyword = "Dalrafen_Apps_AutoStepSetting_btnEdite";
            this.btnEdit.Location = new System.Drawing.Point(701, 371);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new System.Drawing.Size(84, 44);
            this.btnEdit.TabIndex = 126;
            this.btnEdit.Visible = false;
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // tbnDelete
            // 
            this.tbnDelete.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.tbnDelete.ForeColor = System.Drawing.Color.White;
            this.tbnDelete.LocalizableTextKeyword = "Dalrafen_Apps_AutoStepSetting_btnDelete";
            this.tbnDelete.Location = new System.Drawing.Point(701, 416);
            this.tbnDelete.Name = "tbnDelete";
            this.tbnDelete.Size = new System.Drawing.Size(84, 43);
            this.tbnDelete.TabIndex = 125;
            this.tbnDelete.Visible = false;
            this.tbnDelete.Click += new System.EventHandler(this.tbnDelete_Click);
            // 
            // Customization
            // 
            this.Customization.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.Customization.ForeColor = System.Drawing.Color.White;
            this.Customization.LocalizableTextKeyword = "Dalrafen_Apps_AutoStepSetting_Customization";
            this.Customization.Location = new System.Drawing.Point(625, 324);
            this.Customization.Name = "Customization";
            this.Customization.Size = new System.Drawing.Size(160, 45);
            this.Customization.TabIndex = 122;
            this.Customization.Click += new System.EventHandler(this.Customization_Click);
            // 
            // ucLabel2
            // 
            this.ucLabel2.Alignment = System.Drawing.ContentAlignment.TopLeft;
            this.ucLabel2.BackColor = System.Drawing.Color.Black;
            this.ucLabel2.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.ucLabel2.ForeColor = System.Drawing.Color.DimGray;
            this.ucLabel2.LocalizableTextKeyword = "Dalrafen_Apps_AutoStepSetting_Infinite";
            this.ucLabel2.Location = new System.Drawing.Point(352, 230);
            this.ucLabel2.Name = "ucLabel2";
            this.ucLabel2.Size = new System.Drawing.Size(111, 45);
            this.ucLabel2.TabIndex = 121;
            this.ucLabel2.Text = " ";
            // 
            // btnCycleTimes
            // 
            this.btnCycleTimes.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.btnCycleTimes.ForeColor = System.Drawing.Color.White;
            this.btnCycleTimes.Location = new System.Drawing.Point(142, 230);
            this.btnCycleTimes.Name = "btnCycleTimes";
            this.btnCycleTimes.Size = new System.Drawing.Size(160, 45);
            this.btnCycleTimes.TabIndex = 120;
            this.btnCycleTimes.Tag = "1";
            this.btnCycleTimes.Click += new System.EventHandler(this.btnCycleTimes_Click);
            // 
            // ucLabel1
            // 
            this.ucLabel1.Alignment = System.Drawing.ContentAlignment.TopRight;
            this.ucLabel1.BackColor = System.Drawing.Color.Black;
            this.ucLabel1.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.ucLabel1.ForeColor = System.Drawing.Color.DimGray;
            this.ucLabel1.LocalizableTextKeyword = "Dalrafen_Apps_AutoStepSetting_Repeats";
            this.ucLabel1.Location = new System.Drawing.Point(9, 230);
            this.ucLabel1.Name = "ucLabel1";
            this.ucLabel1.Size = new System.Drawing.Size(130, 45);
            this.ucLabel1.TabIndex = 117;
            this.ucLabel1.Text = "Repeats";
            // 
            // cbLoop
            // 
            this.cbLoop.ActiveImage = ((System.Drawing.Image)(resources.GetObject("cbLoop.ActiveImage")));
            this.cbLoop.Background = ((System.Drawing.Image)(resources.GetObject("cbLoop.Background")));
            this.cbLoop.Location = new System.Drawing.Point(302, 230);
            this.cbLoop.Name = "cbLoop";
            this.cbLoop.Size = new System.Drawing.Size(50, 46);
            this.cbLoop.TabIndex = 116;
            this.cbLoop.Text = "ucCheckBox1";
            this.cbLoop.CheckStateChanged += new System.EventHandler(this.cbLoop_CheckStateChanged);
            // 
            // labMaxStepTime
            // 
            this.labMaxStepTime.Alignment = System.Drawing.ContentAlignment.TopRight;
            this.labMaxStepTime.BackColor = System.Drawing.Color.Black;
            this.labMaxStepTime.Font = new System.Drawing.Font("Lucida Sans Unicode", 11F, System.Drawing.FontStyle.Regular);
            this.labMaxStepTime.ForeColor = System.Drawing.Color.DimGray;
            this.labMaxStepTime.LocalizableTextKeyword = "Dalrafen_Apps_AutoStepSetting_labMaxStepTime";
            this.labMaxStepTime.Location = new System.Drawing.Point(9, 183);
            this.labMaxStepTime.Name = "labMaxStepTime";
            this.labMaxStepTime.Size = new System.Drawing.Size(130, 45);
            this.labMaxStepTime.TabIndex = 44;
            this.labMaxStepTime.Text = " ";
            this.labMaxStepTime.Click += new System.EventHandler(this.labMaxStepTime_Click);
            // 
            // lbTimeUnit
            // 
            this.lbTimeUnit.Alignment = System.Drawing.ContentAlignment.TopLeft;
            this.lbTimeUnit.BackColor = System.Drawing.Color.Black;
            this.lbTimeUnit.Font = new System.Drawing.Font("Lucida Sans Unicode", 11F, System.Drawing.FontStyle.Regular);
            this.lbTimeUnit.ForeColor = System.Drawing.Color.DimGray;
            this.lbTimeUnit.LocalizableTextKeyword = "";
            this.lbTimeUnit.Location = new System.Drawing.Point(303, 137);
            this.lbTimeUnit.Name = "lbTimeUnit";
            this.lbTimeUnit.Size = new System.Drawing.Size(160, 45);
            this.lbTimeUnit.TabIndex = 44;
            this.lbTimeUnit.Text = " s";
            // 
            // lbRateUnit
            // 
            this.lbRateUnit.Alignment = System.Drawing.ContentAlignment.TopLeft;
            this.lbRateUnit.BackColor = System.Drawing.Color.Black;
            this.lbRateUnit.Font = new System.Drawing.Font("Lucida Sans Unicode", 11F, System.Drawing.FontStyle.Regular);
            this.lbRateUnit.ForeColor = System.Drawing.Color.DimGray;
            this.lbRateUnit.Location = new System.Drawing.Point(303, 417);
            this.lbRateUnit.Name = "lbRateUnit";
            this.lbRateUnit.Size = new System.Drawing.Size(160, 45);
            this.lbRateUnit.TabIndex = 43;
            this.lbRateUnit.Text = "Start  ";
            // 
            // lbEndUnit
            // 
            this.lbEndUnit.Alignment = System.Drawing.ContentAlignment.TopLeft;
            this.lbEndUnit.BackColor = System.Drawing.Color.Black;
            this.lbEndUnit.Font = new System.Drawing.Font("Lucida Sans Unicode", 11F, System.Drawing.FontStyle.Regular);
            this.lbEndUnit.ForeColor = System.Drawing.Color.DimGray;
            this.lbEndUnit.Location = new System.Drawing.Point(464, 370);
            this.lbEndUnit.Name = "lbEndUnit";
            this.lbEndUnit.Size = new System.Drawing.Size(160, 45);
            this.lbEndUnit.TabIndex = 42;
            // 
            // ucToolBar1
            // 
            this.ucToolBar1.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.ucToolBar1.ForeColor = System.Drawing.Color.White;
            this.ucToolBar1.LocalizableTextKeyword = "Dalrafen_Apps_AutoStepSetting_ToolBar";
            this.ucToolBar1.Location = new System.Drawing.Point(0, 0);
            this.ucToolBar1.Name = "ucToolBar1";
            this.ucToolBar1.Size = new System.Drawing.Size(800, 73);
            this.ucToolBar1.TabIndex = 40;
            this.ucToolBar1.Text = " ";
            this.ucToolBar1.OnDoneButtonClicked += new System.EventHandler(this.ucToolBar1_OnDoneButtonClicked);
            this.ucToolBar1.OnCloseButtonClicked += new System.EventHandler(this.ucToolBar1_OnCloseButtonClicked);
            // 
            // btnRunMannual
            // 
            this.btnRunMannual.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.btnRunMannual.ForeColor = System.Drawing.Color.White;
            this.btnRunMannual.LocalizableTextKeyword = "Dalrafen_Apps_AutoStepSetting_Mannual";
            this.btnRunMannual.Location = new System.Drawing.Point(303, 89);
            this.btnRunMannual.Name = "btnRunMannual";
            this.btnRunMannual.Size = new System.Drawing.Size(160, 45);
            this.btnRunMannual.TabIndex = 39;
            this.btnRunMannual.Text = "Mannual";
            this.btnRunMannual.Click += new System.EventHandler(this.btnRunMannual_Click);
            // 
            // btnTravelDouble
            // 
            this.btnTravelDouble.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.btnTravelDouble.ForeColor = System.Drawing.Color.White;
            this.btnTravelDouble.LocalizableTextKeyword = "Dalrafen_Apps_AutoStepSetting_RoundTrip";
            this.btnTravelDouble.Location = new System.Drawing.Point(303, 277);
            this.btnTravelDouble.Name = "btnTravelDouble";
            this.btnTravelDouble.Size = new System.Drawing.Size(160, 45);
            this.btnTravelDouble.TabIndex = 38;
            this.btnTravelDouble.Text = "Round trip";
            this.btnTravelDouble.Click += new System.EventHandler(this.btnTravelDouble_Click);
            // 
            // btnStepUnitM
            // 
            this.btnStepUnitM.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.btnStepUnitM.ForeColor = System.Drawing.Color.White;
            this.btnStepUnitM.LocalizableTextKeyword = "Dalrafen_Apps_AutoStepSetting_UnitM";
            this.btnStepUnitM.Location = new System.Drawing.Point(464, 324);
            this.btnStepUnitM.Name = "btnStepUnitM";
            this.btnStepUnitM.Size = new System.Drawing.Size(160, 45);
            this.btnStepUnitM.TabIndex = 37;
            this.btnStepUnitM.Text = "Engineer Unit";
            this.btnStepUnitM.Click += new System.EventHandler(this.btnStepUnitM_Click);
            // 
            // btnStepPoint
            // 
            this.btnStepPoint.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.btnStepPoint.ForeColor = System.Drawing.Color.White;
            this.btnStepPoint.LocalizableTextKeyword = "Dalrafen_Apps_AutoStepSetting_StepPoint";
            this.btnStepPoint.Location = new System.Drawing.Point(303, 324);
            this.btnStepPoint.Name = "btnStepPoint";
            this.btnStepPoint.Size = new System.Drawing.Size(160, 45);
            this.btnStepPoint.TabIndex = 36;
            this.btnStepPoint.Text = "Steps";
            this.btnStepPoint.Click += new System.EventHandler(this.btnStepPoint_Click);
            // 
            // btnStepPercent
            // 
            this.btnStepPercent.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.btnStepPercent.ForeColor = System.Drawing.Color.White;
            this.btnStepPercent.LocalizableTextKeyword = "Dalrafen_Apps_AutoStepSetting_StepPercent";
            this.btnStepPercent.Location = new System.Drawing.Point(142, 324);
            this.btnStepPercent.Name = "btnStepPercent";
            this.btnStepPercent.Size = new System.Drawing.Size(160, 45);
            this.btnStepPercent.TabIndex = 35;
            this.btnStepPercent.Text = "Scale";
            this.btnStepPercent.Click += new System.EventHandler(this.btnStepPercent_Click);
            // 
            // btnTravelSingle
            // 
            this.btnTravelSingle.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.btnTravelSingle.ForeColor = System.Drawing.Color.White;
            this.btnTravelSingle.LocalizableTextKeyword = "Dalrafen_Apps_AutoStepSetting_OneWay";
            this.btnTravelSingle.Location = new System.Drawing.Point(142, 277);
            this.btnTravelSingle.Name = "btnTravelSingle";
            this.btnTravelSingle.Size = new System.Drawing.Size(160, 45);
            this.btnTravelSingle.TabIndex = 34;
            this.btnTravelSingle.Text = "One way";
            this.btnTravelSingle.Click += new System.EventHandler(this.btnTravelSingle_Click);
            // 
            // btnRunAtuto
            // 
            this.btnRunAtuto.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.btnRunAtuto.ForeColor = System.Drawing.Color.White;
            this.btnRunAtuto.LocalizableTextKeyword = "Dalrafen_Apps_AutoStepSetting_Auto";
            this.btnRunAtuto.Location = new System.Drawing.Point(142, 89);
            this.btnRunAtuto.Name = "btnRunAtuto";
            this.btnRunAtuto.Size = new System.Drawing.Size(160, 45);
            this.btnRunAtuto.TabIndex = 33;
            this.btnRunAtuto.Text = "Auto";
            this.btnRunAtuto.Click += new System.EventHandler(this.btnRunAtuto_Click);
            // 
            // lbStepMode
            // 
            this.lbStepMode.Alignment = System.Drawing.ContentAlignment.TopRight;
            this.lbStepMode.BackColor = System.Drawing.Color.Black;
            this.lbStepMode.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.lbStepMode.ForeColor = System.Drawing.Color.DimGray;
            this.lbStepMode.LocalizableTextKeyword = "Dalrafen_Apps_AutoStepSetting_StepMode";
            this.lbStepMode.Location = new System.Drawing.Point(9, 324);
            this.lbStepMode.Name = "lbStepMode";
            this.lbStepMode.Size = new System.Drawing.Size(130, 45);
            this.lbStepMode.TabIndex = 32;
            this.lbStepMode.Text = "Step Mode";
            // 
            // lbTravelMode
            // 
            this.lbTravelMode.Alignment = System.Drawing.ContentAlignment.TopRight;
            this.lbTravelMode.BackColor = System.Drawing.Color.Black;
            this.lbTravelMode.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.lbTravelMode.ForeColor = System.Drawing.Color.DimGray;
            this.lbTravelMode.LocalizableTextKeyword = "Dalrafen_Apps_AutoStepSetting_lbTravelMode";
            this.lbTravelMode.Location = new System.Drawing.Point(9, 277);
            this.lbTravelMode.Name = "lbTravelMode";
            this.lbTravelMode.Size = new System.Drawing.Size(130, 45);
            this.lbTravelMode.TabIndex = 31;
            this.lbTravelMode.Text = "Stroke";
            // 
            // btnStepTime
            // 
            this.btnStepTime.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.btnStepTime.ForeColor = System.Drawing.Color.White;
            this.btnStepTime.Location = new System.Drawing.Point(142, 136);
            this.btnStepTime.Name = "btnStepTime";
            this.btnStepTime.Size = new System.Drawing.Size(160, 45);
            this.btnStepTime.TabIndex = 30;
            this.btnStepTime.Tag = "1";
            this.btnStepTime.Text = "1 s";
            this.btnStepTime.Click += new System.EventHandler(this.btnStepTime_Click);
            // 
            // btnStepRate
            // 
            this.btnStepRate.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.btnStepRate.ForeColor = System.Drawing.Color.White;
            this.btnStepRate.Location = new System.Drawing.Point(142, 417);
            this.btnStepRate.Name = "btnStepRate";
            this.btnStepRate.Size = new System.Drawing.Size(160, 45);
            this.btnStepRate.TabIndex = 29;
            this.btnStepRate.Tag = "5";
            this.btnStepRate.Text = "5 points";
            this.btnStepRate.Click += new System.EventHandler(this.btnStepRate_Click);
            // 
            // btnEndPoint
            // 
            this.btnEndPoint.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.btnEndPoint.ForeColor = System.Drawing.Color.White;
            this.btnEndPoint.Location = new System.Drawing.Point(303, 371);
            this.btnEndPoint.Name = "btnEndPoint";
            this.btnEndPoint.Size = new System.Drawing.Size(160, 45);
            this.btnEndPoint.TabIndex = 28;
            this.btnEndPoint.Tag = "10";
            this.btnEndPoint.Text = "10 kPa";
            this.btnEndPoint.Click += new System.EventHandler(this.btnEndPoint_Click);
            // 
            // btnStartPoint
            // 
            this.btnStartPoint.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.btnStartPoint.ForeColor = System.Drawing.Color.White;
            this.btnStartPoint.Location = new System.Drawing.Point(142, 371);
            this.btnStartPoint.Name = "btnStartPoint";
            this.btnStartPoint.Size = new System.Drawing.Size(160, 45);
            this.btnStartPoint.TabIndex = 27;
            this.btnStartPoint.Tag = "0";
            this.btnStartPoint.Text = "0 kPa";
            this.btnStartPoint.Click += new System.EventHandler(this.btnStartPoint_Click);
            // 
            // lbStepTime
            // 
            this.lbStepTime.Alignment = System.Drawing.ContentAlignment.TopRight;
            this.lbStepTime.BackColor = System.Drawing.Color.Black;
            this.lbStepTime.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.lbStepTime.ForeColor = System.Drawing.Color.DimGray;
            this.lbStepTime.LocalizableTextKeyword = "Dalrafen_Apps_AutoStepSetting_lbTime";
            this.lbStepTime.Location = new System.Drawing.Point(9, 136);
            this.lbStepTime.Name = "lbStepTime";
            this.lbStepTime.Size = new System.Drawing.Size(130, 45);
            this.lbStepTime.TabIndex = 25;
            this.lbStepTime.Text = "Wait Time";
            // 
            // lbStepSize
            // 
            this.lbStepSize.Alignment = System.Drawing.ContentAlignment.TopRight;
            this.lbStepSize.BackColor = System.Drawing.Color.Black;
            this.lbStepSize.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.lbStepSize.ForeColor = System.Drawing.Color.DimGray;
            this.lbStepSize.LocalizableTextKeyword = "Dalrafen_Apps_AutoStepSetting_lbSzie";
            this.lbStepSize.Location = new System.Drawing.Point(9, 417);
            this.lbStepSize.Name = "lbStepSize";
            this.lbStepSize.Size = new System.Drawing.Size(130, 45);
            this.lbStepSize.TabIndex = 24;
            this.lbStepSize.Text = "Steps";
            // 
            // lbStartPoint
            // 
            this.lbStartPoint.Alignment = System.Drawing.ContentAlignment.TopRight;
            this.lbStartPoint.BackColor = System.Drawing.Color.Black;
            this.lbStartPoint.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.lbStartPoint.ForeColor = System.Drawing.Color.DimGray;
            this.lbStartPoint.LocalizableTextKeyword = "Dalrafen_Apps_PressureRegulator_Range";
            this.lbStartPoint.Location = new System.Drawing.Point(9, 370);
            this.lbStartPoint.Name = "lbStartPoint";
            this.lbStartPoint.Size = new System.Drawing.Size(130, 45);
            this.lbStartPoint.TabIndex = 22;
            this.lbStartPoint.Text = "Start  ";
            // 
            // lbCustomStepPoint
            // 
            this.lbCustomStepPoint.Alignment = System.Drawing.ContentAlignment.TopRight;
            this.lbCustomStepPoint.BackColor = System.Drawing.Color.Black;
            this.lbCustomStepPoint.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.lbCustomStepPoint.ForeColor = System.Drawing.Color.DimGray;
            this.lbCustomStepPoint.LocalizableTextKeyword = "Dalrafen_Apps_PressureRegulator_Range";
            this.lbCustomStepPoint.Location = new System.Drawing.Point(9, 392);
            this.lbCustomStepPoint.Name = "lbCustomStepPoint";
            this.lbCustomStepPoint.Size = new System.Drawing.Size(130, 45);
            this.lbCustomStepPoint.TabIndex = 123;
            this.lbCustomStepPoint.Text = "Start  ";
            this.lbCustomStepPoint.Visible = false;
            // 
            // btnCustomStepPoint
            // 
            this.btnCustomStepPoint.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.btnCustomStepPoint.ForeColor = System.Drawing.Color.White;
            this.btnCustomStepPoint.Location = new System.Drawing.Point(142, 371);
            this.btnCustomStepPoint.Name = "btnCustomStepPoint";
            this.btnCustomStepPoint.Size = new System.Drawing.Size(558, 88);
            this.btnCustomStepPoint.TabIndex = 124;
            this.btnCustomStepPoint.Tag = "1";
            this.btnCustomStepPoint.Visible = false;
            this.btnCustomStepPoint.Click += new System.EventHandler(this.btnCustomStepPoint_Click);
            // 
            // ucLabel3
            // 
            this.ucLabel3.Alignment = System.Drawing.ContentAlignment.TopLeft;
            this.ucLabel3.BackColor = System.Drawing.Color.Black;
            this.ucLabel3.Font = new System.Drawing.Font("Lucida Sans Unicode", 11F, System.Drawing.FontStyle.Regular);
            this.ucLabel3.ForeColor = System.Drawing.Color.DimGray;
            this.ucLabel3.LocalizableTextKeyword = "";
            this.ucLabel3.Location = new System.Drawing.Point(302, 183);
            this.ucLabel3.Name = "ucLabel3";
            this.ucLabel3.Size = new System.Drawing.Size(160, 45);
            this.ucLabel3.TabIndex = 134;
            this.ucLabel3.Text = " s";
            // 
            // AutoStepSetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(800, 480);
            this.ControlBox = false;
            this.Controls.Add(this.ucLabel3);
            this.Controls.Add(this.btnMaxStepTime);
            this.Controls.Add(this.lbRunMode);
            this.Controls.Add(this.btnEdit);
            this.Controls.Add(this.tbnDelete);
            this.Controls.Add(this.Customization);
            this.Controls.Add(this.ucLabel2);
            this.Controls.Add(this.btnCycleTimes);
            this.Controls.Add(this.ucLabel1);
            this.Controls.Add(this.cbLoop);
            this.Controls.Add(this.labMaxStepTime);
            this.Controls.Add(this.lbTimeUnit);
            this.Controls.Add(this.lbRateUnit);
            this.Controls.Add(this.lbEndUnit);
            this.Controls.Add(this.ucToolBar1);
            this.Controls.Add(this.btnRunMannual);
            this.Controls.Add(this.btnTravelDouble);
            this.Controls.Add(this.btnStepUnitM);
            this.Controls.Add(this.btnStepPoint);
            this.Controls.Add(this.btnStepPercent);
            this.Controls.Add(this.btnTravelSingle);
            this.Controls.Add(this.btnRunAtuto);
            this.Controls.Add(this.lbStepMode);
            this.Controls.Add(this.lbTravelMode);
            this.Controls.Add(this.btnStepTime);
            this.Controls.Add(this.btnStepRate);
            this.Controls.Add(this.btnEndPoint);
            this.Controls.Add(this.btnStartPoint);
            this.Controls.Add(this.lbStepTime);
            this.Controls.Add(this.lbStartPoint);
            this.Controls.Add(this.btnCustomStepPoint);
            this.Controls.Add(this.lbStepSize);
            this.Controls.Add(this.lbCustomStepPoint);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "AutoStepSetting";
            this.Text = "Form1";
            this.Load += new System.EventHandler(this.AutoStepSetting_Load);
            this.ResumeLayout(false);

        }

        #endregion

        private BradaTia.Windows.Forms.ucButton btnRunMannual;
        private BradaTia.Windows.Forms.ucButton btnTravelDouble;
        private BradaTia.Windows.Forms.ucButton btnStepUnitM;
        private BradaTia.Windows.Forms.ucButton btnStepPoint;
        private BradaTia.Windows.Forms.ucButton btnStepPercent;
        private BradaTia.Windows.Forms.ucButton btnTravelSingle;
        private BradaTia.Windows.Forms.ucButton btnRunAtuto;
        private BradaTia.Windows.Forms.ucLabel lbStepMode;
        private BradaTia.Windows.Forms.ucLabel lbTravelMode;
        private BradaTia.Windows.Forms.ucButton btnStepTime;
        private BradaTia.Windows.Forms.ucButton btnStepRate;
        private BradaTia.Windows.Forms.ucButton btnEndPoint;
        private BradaTia.Windows.Forms.ucButton btnStartPoint;
        private BradaTia.Windows.Forms.ucLabel lbRunMode;
        private BradaTia.Windows.Forms.ucLabel lbStepTime;
        private BradaTia.Windows.Forms.ucLabel lbStepSize;
        private BradaTia.Windows.Forms.ucLabel lbStartPoint;
        private BradaTia.Windows.Forms.ucToolBar ucToolBar1;
        private BradaTia.Windows.Forms.ucLabel lbEndUnit;
        private BradaTia.Windows.Forms.ucLabel lbRateUnit;
        private BradaTia.Windows.Forms.ucLabel lbTimeUnit;
        private BradaTia.Windows.Forms.ucCheckBox cbLoop;
        private BradaTia.Windows.Forms.ucLabel ucLabel1;
        private BradaTia.Windows.Forms.ucButton btnCycleTimes;
        private BradaTia.Windows.Forms.ucLabel ucLabel2;
        private BradaTia.Windows.Forms.ucButton Customization;
        private BradaTia.Windows.Forms.ucLabel lbCustomStepPoint;
        private BradaTia.Windows.Forms.ucButton btnCustomStepPoint;
        private BradaTia.Windows.Forms.ucButton tbnDelete;
        private BradaTia.Windows.Forms.ucButton btnEdit;
        private BradaTia.Windows.Forms.ucButton btnMaxStepTime;
        private BradaTia.Windows.Forms.ucLabel labMaxStepTime;
        private BradaTia.Windows.Forms.ucLabel ucLabel3;
    }
}
