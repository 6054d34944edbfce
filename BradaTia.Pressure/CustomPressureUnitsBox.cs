/*
 * Shows a dialog for editing the custom pressure units, one row per unit with a factor, a name and
 * a reference unit. The constructor loads PressureUnits.Customs into three parallel button arrays.
 * Each click handler opens an input dialog and, on OK, updates the clicked button's Tag and Text.
 * Done writes the Tags of every loaded row to the profile and returns OK, and Close returns
 * Cancel. The reference and factor handlers share one minimum factor, derived from the row's
 * reference unit.
 */
using System;
using System.Windows.Forms;
using BradaTia.Windows.Forms;
using BradaTia.Profile;

namespace BradaTia.Pressure
{
	public class CustomPressureUnitsBox : Form
	{
		/// <summary>
		/// Only the Done handler writes to this profile, with one section per row.
		/// </summary>
		private iProfile profile = new iProfile(string.Format(@"{0}\Profile\Pressure.config", ApplicationEx.StartupPath));
		private ucLabel ucLabel6;
		private ucLabel ucLabel5;
		private ucLabel ucLabel4;
		private ucLabel ucLabel3;
		private ucLabel ucLabel2;
		private ucLabel lblReference;
		private ucLabel lblName;
		private ucLabel lblFactor;
		private ucLabel ucLabel1;
		private ucButton btnName6;
		private ucButton btnName5;
		private ucButton btnReference6;
		private ucButton btnReference5;
		private ucButton btnName4;
		private ucButton btnReference4;
		private ucButton btnName3;
		private ucButton btnFactor6;
		private ucButton btnReference3;
		private ucButton btnFactor5;
		private ucButton btnName2;
		private ucButton btnFactor4;
		private ucButton btnReference2;
		private ucButton btnFactor3;
		private ucButton btnName1;
		private ucButton btnFactor2;
		private ucButton btnReference1;
		private ucButton btnFactor1;
		private ucToolBar tlbCustomPressureUnits;

		/// <summary>
		/// The three arrays are null until the constructor fills them after InitializeComponent, so
		/// handlers must not run before then.
		/// </summary>
		private ucButton[] _Factors = null;
		private ucButton[] _Names = null;
		private ucButton[] _ReferencesGuid = null;

		public CustomPressureUnitsBox()
		{
			InitializeComponent();

			// Array position is the row index and the section key used when saving.
			this._Factors = new ucButton[] {
				this.btnFactor1, this.btnFactor2, this.btnFactor3, 
				this.btnFactor4, this.btnFactor5, this.btnFactor6
			};

			this._Names = new ucButton[] {
				this.btnName1, this.btnName2, this.btnName3,
				this.btnName4, this.btnName5, this.btnName6
			};

			this._ReferencesGuid = new ucButton[] {
				this.btnReference1, this.btnReference2, this.btnReference3,
				this.btnReference4, this.btnReference5, this.btnReference6
			};

			// Rows past Customs.Length keep the designer text ("1", "User1", "1 * PSI") and get no
			// Tag.
			PressureUnit[] usrUnits = PressureUnits.Customs;
            
			// Rows are filled in the order given by Customs. More than six units would overrun the
			// six-button arrays.
			for (int i = 0; i < usrUnits.Length; i++)
			{
				// The format shows up to eight decimals and drops trailing zeros, so 0.5 shows as
				// "0.5" and 2 as "2".
				this._Factors[i].Text = string.Format("{0:0.########}", usrUnits[i].Factor);
				this._Names[i].Text = usrUnits[i].Name;
				this._ReferencesGuid[i].Text = string.Format("1 * {0}", usrUnits[i].Reference.Name);

				// Tag holds the real value and Text only its display. Saving reads Tag, so both
				// must change together.
				this._Factors[i].Tag = usrUnits[i].Factor;
				this._Names[i].Tag = usrUnits[i].Name;
				this._ReferencesGuid[i].Tag = usrUnits[i].Reference.Guid; 
			}
		}

		private void tlbCustomPressureUnits_OnCloseButtonClicked(object sender, EventArgs e)
		{
			// Cancel writes nothing, so edits made in this dialog are dropped.
			DialogResult = DialogResult.Cancel;
		}

		private void tlbCustomPressureUnits_OnDoneButtonClicked(object sender, EventArgs e)
		{
			// Every row filled from Customs is written, with sections named "0", "1", and so on,
			// whether or not it was edited.
			for (int i = 0; i < PressureUnits.Customs.Length; i++)
			{
				profile.SetValue(i.ToString(), "Factor", this._Factors[i].Tag);
				profile.SetValue(i.ToString(), "Name", this._Names[i].Tag);
				profile.SetValue(i.ToString(), "ReferenceGuid", this._ReferencesGuid[i].Tag);
			}

			DialogResult = DialogResult.OK;
		}
    
		/// <summary>
		/// Opens the system unit list with the row's current reference preselected. Pressing Cancel
		/// there leaves the row unchanged.
		/// </summary>
		private void btnRefercnce_Click(object sender, EventArgs e)
		{
			// Tag holds the reference unit's Guid as an int, stored by the constructor or a
			// previous pick.
			int tagValue = (int)((Control)sender).Tag;

			SystemPressureUnitsBox unitsBox = new SystemPressureUnitsBox();
			unitsBox.SelectedUnit = PressureUnits.GetUnitByGuid(tagValue);

			if (unitsBox.ShowDialog() == DialogResult.OK)
			{
				((Control)sender).Tag = unitsBox.SelectedUnit.Guid;
				((Control)sender).Text = string.Format("1 * {0}", unitsBox.SelectedUnit.Name);

				// 현재 입력된 단위와 기준 단위간의 Convert 를 통해 Factor 의 적정여부를 체크한다.
				double calculedValue = (1 / PressureUnits.ConvertFromKPa(100000, unitsBox.SelectedUnit));
            
				// TabIndex doubles as the row number, so the designer TabIndex of each reference
				// and factor button must equal its row (0 to 5). Renumbering the tab order would
				// move the factor check to the wrong row.
				if ((double)this._Factors[((Control)sender).TabIndex].Tag < calculedValue)
				{
					// The factor is only raised, never lowered. For example, if ConvertFromKPa
					// returned 1450, the minimum is 1/1450, about 0.00069. Text here uses
					// ToString, not the eight-decimal format.
					this._Factors[((Control)sender).TabIndex].Tag = calculedValue;
					this._Factors[((Control)sender).TabIndex].Text = calculedValue.ToString();
				}
			}
		}

		private void btnFactor_Click(object sender, EventArgs e)
		{
			// The row's reference Guid is read from Tag, so the lower bound follows any reference
			// picked earlier in this dialog.
			INumericBox box = new INumericBox();

			PressureUnit unit = PressureUnits.GetUnitByGuid((int)this._ReferencesGuid[((Control)sender).TabIndex].Tag);

			// Same minimum as the reference check, rounded to 8 decimals to match the displayed
			// format.
			box.Lower = Math.Round((1 / PressureUnits.ConvertFromKPa(100000, unit)), 8);
			box.Upper = 9999999;
			// With a Lower of 0.00001, the title reads "Factor(0.00001 ~ 9999999)".
			box.Title = string.Format(@"{0}({1:0.########} ~ {2})", this.lblFactor.Text, box.Lower, box.Upper);

			if (box.ShowDialog() == DialogResult.OK)
			{
				((Control)sender).Tag = box.Value;
				((Control)sender).Text = string.Format("{0:0.########}", box.Value);
			}
		}

		/// <summary>
		/// Empty or duplicate names are accepted as typed, and the name handler does not depend on
		/// TabIndex.
		/// </summary>
		private void btnName_Click(object sender, EventArgs e)
		{
			IKeypadBox pad = new IKeypadBox();

			// Names are limited to 10 characters.
			pad.MaxLength = 10;
			pad.Title = this.lblName.Text;

			if (pad.ShowDialog() == DialogResult.OK)
			{
				((Control)sender).Tag = pad.PadText;
				((Control)sender).Text = pad.PadText;
			}
		}

		/// <summary>
		/// InitializeComponent never assigns components, so here only base.Dispose does work.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
	
		private System.ComponentModel.IContainer components = null;

	   #region Windows Form Designer generated code
		/// <summary>
		/// The factor and reference buttons carry TabIndex 0 to 5 by row, which the handlers use as
		/// the row number. The name buttons do not follow this. Row six is hidden, and the
		/// toolbar's Done and Close events are wired at the end.
		/// </summary>
		private void InitializeComponent()
		{
            this.ucLabel6 = new BradaTia.Windows.Forms.ucLabel();
            this.ucLabel5 = new BradaTia.Windows.Forms.ucLabel();
            this.ucLabel4 = new BradaTia.Windows.Forms.ucLabel();
            this.ucLabel3 = new BradaTia.Windows.Forms.ucLabel();
            this.ucLabel2 = new BradaTia.Windows.Forms.ucLabel();
            this.lblReference = new BradaTia.Windows.Forms.ucLabel();
            this.lblName = new BradaTia.Windows.Forms.ucLabel();
            this.lblFactor = new BradaTia.Windows.Forms.ucLabel();
            this.ucLabel1 = new BradaTia.Windows.Forms.ucLabel();
            this.btnName6 = new BradaTia.Windows.Forms.ucButton();
            this.btnName5 = new BradaTia.Windows.Forms.ucButton();
            this.btnReference6 = new BradaTia.Windows.Forms.ucButton();
            this.btnReference5 = new BradaTia.Windows.Forms.ucButton();
            this.btnName4 = new BradaTia.Windows.Forms.ucButton();
            this.btnReference4 = new BradaTia.Windows.Forms.ucButton();
            this.btnName3 = new BradaTia.Windows.Forms.ucButton();
            this.btnFactor6 = new BradaTia.Windows.Forms.ucButton();
            this.btnReference3 = new BradaTia.Windows.Forms.ucButton();
            this.btnFactor5 = new BradaTia.Windows.Forms.ucButton();
            this.btnName2 = new BradaTia.Windows.Forms.ucButton();
            this.btnFactor4 = new BradaTia.Windows.Forms.ucButton();
            this.btnReference2 = new BradaTia.Windows.Forms.ucButton();
            this.btnFactor3 = new BradaTia.Windows.Forms.ucButton();
            this.btnName1 = new BradaTia.Windows.Forms.ucButton();
            this.btnFactor2 = new BradaTia.Windows.Forms.ucButton();
            this.btnReference1 = new BradaTia.Windows.Forms.ucButton();
            this.btnFactor1 = new BradaTia.Windows.Forms.ucButton();
            this.tlbCustomPressureUnits = new BradaTia.Windows.Forms.ucToolBar();
            this.SuspendLayout();
            //
            // ucLabel6
            //
            this.ucLabel6.Alignment = System.Drawing.ContentAlignment.TopCenter;
            this.ucLabel6.BackColor = System.Drawing.Color.Black;
            this.ucLabel6.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.ucLabel6.ForeColor = System.Drawing.Color.DimGray;
            this.ucLabel6.Location = new System.Drawing.Point(426, 410);
            this.ucLabel6.Name = "ucLabel6";
            this.ucLabel6.Size = new System.Drawing.Size(92, 50);
            this.ucLabel6.TabIndex = 2;
            this.ucLabel6.Text = "=";
            this.ucLabel6.Visible = false;
            //
            // ucLabel5
            //
            this.ucLabel5.Alignment = System.Drawing.ContentAlignment.TopCenter;
            this.ucLabel5.BackColor = System.Drawing.Color.Black;
            this.ucLabel5.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.ucLabel5.ForeColor = System.Drawing.Color.DimGray;
            this.ucLabel5.Location = new System.Drawing.Point(426, 356);
            this.ucLabel5.Name = "ucLabel5";
            this.ucLabel5.Size = new System.Drawing.Size(92, 50);
            this.ucLabel5.TabIndex = 2;
            this.ucLabel5.Text = "=";
            //
            // ucLabel4
            //
            this.ucLabel4.Alignment = System.Drawing.ContentAlignment.TopCenter;
            this.ucLabel4.BackColor = System.Drawing.Color.Black;
            this.ucLabel4.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.ucLabel4.ForeColor = System.Drawing.Color.DimGray;
            this.ucLabel4.Location = new System.Drawing.Point(426, 302);
            this.ucLabel4.Name = "ucLabel4";
            this.ucLabel4.Size = new System.Drawing.Size(92, 50);
            this.ucLabel4.TabIndex = 2;
            this.ucLabel4.Text = "=";
            //
            // ucLabel3
            //
            this.ucLabel3.Alignment = System.Drawing.ContentAlignment.TopCenter;
            this.ucLabel3.BackColor = System.Drawing.Color.Black;
            this.ucLabel3.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.ucLabel3.ForeColor = System.Drawing.Color.DimGray;
            this.ucLabel3.Location = new System.Drawing.Point(426, 248);
            this.ucLabel3.Name = "ucLabel3";
            this.ucLabel3.Size = new System.Drawing.Size(92, 50);
            this.ucLabel3.TabIndex = 2;
            this.ucLabel3.Text = "=";
            //
            // ucLabel2
            //
            this.ucLabel2.Alignment = System.Drawing.ContentAlignment.TopCenter;
            this.ucLabel2.BackColor = System.Drawing.Color.Black;
            this.ucLabel2.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.ucLabel2.ForeColor = System.Drawing.Color.DimGray;
            this.ucLabel2.Location = new System.Drawing.Point(426, 194);
            this.ucLabel2.Name = "ucLabel2";
            this.ucLabel2.Size = new System.Drawing.Size(92, 50);
            this.ucLabel2.TabIndex = 2;
            this.ucLabel2.Text = "=";
            //
            // lblReference
            //
            this.lblReference.Alignment = System.Drawing.ContentAlignment.TopCenter;
            this.lblReference.BackColor = System.Drawing.Color.Black;
            this.lblReference.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.lblReference.ForeColor = System.Drawing.Color.DimGray;
            this.lblReference.LocalizableTextKeyword = "CustomUnit_Reference";
            this.lblReference.Location = new System.Drawing.Point(524, 86);
            this.lblReference.Name = "lblReference";
            this.lblReference.Size = new System.Drawing.Size(214, 50);
            this.lblReference.TabIndex = 2;
            this.lblReference.Text = "Reference";
            //
            // lblName
            //
            this.lblName.Alignment = System.Drawing.ContentAlignment.TopCenter;
            this.lblName.BackColor = System.Drawing.Color.Black;
            this.lblName.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.lblName.ForeColor = System.Drawing.Color.DimGray;
            this.lblName.LocalizableTextKeyword = "CustomUnit_Name";
            this.lblName.Location = new System.Drawing.Point(276, 88);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(144, 50);
            this.lblName.TabIndex = 2;
            this.lblName.Text = "Name";
            //
            // lblFactor
            //
            this.lblFactor.Alignment = System.Drawing.ContentAlignment.TopCenter;
            this.lblFactor.BackColor = System.Drawing.Color.Black;
            this.lblFactor.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.lblFactor.ForeColor = System.Drawing.Color.DimGray;
            this.lblFactor.LocalizableTextKeyword = "CustomUnit_Factor";
            this.lblFactor.Location = new System.Drawing.Point(56, 88);
            this.lblFactor.Name = "lblFactor";
            this.lblFactor.Size = new System.Drawing.Size(214, 50);
            this.lblFactor.TabIndex = 2;
            this.lblFactor.Text = "Factor";
            //
            // ucLabel1
            //
            this.ucLabel1.Alignment = System.Drawing.ContentAlignment.TopCenter;
            this.ucLabel1.BackColor = System.Drawing.Color.Black;
            this.ucLabel1.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.ucLabel1.ForeColor = System.Drawing.Color.DimGray;
            this.ucLabel1.Location = new System.Drawing.Point(426, 140);
            this.ucLabel1.Name = "ucLabel1";
            this.ucLabel1.Size = new System.Drawing.Size(92, 50);
            this.ucLabel1.TabIndex = 2;
            this.ucLabel1.Text = "=";
            //
            // btnName6
            //
            this.btnName6.BackColor = System.Drawing.Color.Black;
            this.btnName6.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.btnName6.ForeColor = System.Drawing.Color.White;
            this.btnName6.Location = new System.Drawing.Point(276, 410);
            this.btnName6.Name = "btnName6";
            this.btnName6.Size = new System.Drawing.Size(144, 50);
            this.btnName6.TabIndex = 1;
            this.btnName6.Text = "User1";
            this.btnName6.Visible = false;
            this.btnName6.Click += new System.EventHandler(this.btnName_Click);
            //
            // btnName5
            //
            this.btnName5.BackColor = System.Drawing.Color.Black;
            this.btnName5.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.btnName5.ForeColor = System.Drawing.Color.White;
            this.btnName5.Location = new System.Drawing.Point(276, 356);
            this.btnName5.Name = "btnName5";
            this.btnName5.Size = new System.Drawing.Size(144, 50);
            this.btnName5.TabIndex = 1;
            this.btnName5.Text = "User1";
            this.btnName5.Click += new System.EventHandler(this.btnName_Click);
            //
            // btnReference6
            //
            this.btnReference6.BackColor = System.Drawing.Color.Black;
            this.btnReference6.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.btnReference6.ForeColor = System.Drawing.Color.White;
            this.btnReference6.Location = new System.Drawing.Point(524, 410);
            this.btnReference6.Name = "btnReference6";
            this.btnReference6.Size = new System.Drawing.Size(214, 50);
            this.btnReference6.TabIndex = 5;
            this.btnReference6.Text = "1 * PSI";
            this.btnReference6.Visible = false;
            this.btnReference6.Click += new System.EventHandler(this.btnRefercnce_Click);
            //
            // btnReference5
            //
            this.btnReference5.BackColor = System.Drawing.Color.Black;
            this.btnReference5.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.btnReference5.ForeColor = System.Drawing.Color.White;
            this.btnReference5.Location = new System.Drawing.Point(524, 356);
            this.btnReference5.Name = "btnReference5";
            this.btnReference5.Size = new System.Drawing.Size(214, 50);
            this.btnReference5.TabIndex = 4;
            this.btnReference5.Text = "1 * PSI";
            this.btnReference5.Click += new System.EventHandler(this.btnRefercnce_Click);
            //
            // btnName4
            //
            this.btnName4.BackColor = System.Drawing.Color.Black;
            this.btnName4.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.btnName4.ForeColor = System.Drawing.Color.White;
            this.btnName4.Location = new System.Drawing.Point(276, 302);
            this.btnName4.Name = "btnName4";
            this.btnName4.Size = new System.Drawing.Size(144, 50);
            this.btnName4.TabIndex = 1;
            this.btnName4.Text = "User1";
            this.btnName4.Click += new System.EventHandler(this.btnName_Click);
            //
            // btnReference4
            //
            this.btnReference4.BackColor = System.Drawing.Color.Black;
            this.btnReference4.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.btnReference4.ForeColor = System.Drawing.Color.White;
            this.btnReference4.Location = new System.Drawing.Point(524, 302);
            this.btnReference4.Name = "btnReference4";
            this.btnReference4.Size = new System.Drawing.Size(214, 50);
            this.btnReference4.TabIndex = 3;
            this.btnReference4.Text = "1 * PSI";
            this.btnReference4.Click += new System.EventHandler(this.btnRefercnce_Click);
            //
            // btnName3
            //
            this.btnName3.BackColor = System.Drawing.Color.Black;
            this.btnName3.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.btnName3.ForeColor = System.Drawing.Color.White;
            this.btnName3.Location = new System.Drawing.Point(276, 248);
            this.btnName3.Name = "btnName3";
            this.btnName3.Size = new System.Drawing.Size(144, 50);
            this.btnName3.TabIndex = 2;
            this.btnName3.Text = "User1";
            this.btnName3.Click += new System.EventHandler(this.btnName_Click);
            //
            // btnFactor6
            //
            this.btnFactor6.BackColor = System.Drawing.Color.Black;
            this.btnFactor6.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.btnFactor6.ForeColor = System.Drawing.Color.White;
            this.btnFactor6.Location = new System.Drawing.Point(56, 410);
            this.btnFactor6.Name = "btnFactor6";
            this.btnFactor6.Size = new System.Drawing.Size(214, 50);
            this.btnFactor6.TabIndex = 5;
            this.btnFactor6.Text = "1";
            this.btnFactor6.Visible = false;
            this.btnFactor6.Click += new System.EventHandler(this.btnFactor_Click);
            //
            // btnReference3
            //
            this.btnReference3.BackColor = System.Drawing.Color.Black;
            this.btnReference3.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.btnReference3.ForeColor = System.Drawing.Color.White;
            this.btnReference3.Location = new System.Drawing.Point(524, 248);
            this.btnReference3.Name = "btnReference3";
            this.btnReference3.Size = new System.Drawing.Size(214, 50);
            this.btnReference3.TabIndex = 2;
            this.btnReference3.Text = "1 * PSI";
            this.btnReference3.Click += new System.EventHandler(this.btnRefercnce_Click);
            //
            // btnFactor5
            //
            this.btnFactor5.BackColor = System.Drawing.Color.Black;
            this.btnFactor5.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.btnFactor5.ForeColor = System.Drawing.Color.White;
            this.btnFactor5.Location = new System.Drawing.Point(56, 356);
            this.btnFactor5.Name = "btnFactor5";
            this.btnFactor5.Size = new System.Drawing.Size(214, 50);
            this.btnFactor5.TabIndex = 4;
            this.btnFactor5.Text = "1";
            this.btnFactor5.Click += new System.EventHandler(this.btnFactor_Click);
            //
            // btnName2
            //
            this.btnName2.BackColor = System.Drawing.Color.Black;
            this.btnName2.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.btnName2.ForeColor = System.Drawing.Color.White;
            this.btnName2.Location = new System.Drawing.Point(276, 194);
            this.btnName2.Name = "btnName2";
            this.btnName2.Size = new System.Drawing.Size(144, 50);
            this.btnName2.TabIndex = 1;
            this.btnName2.Text = "User1";
            this.btnName2.Click += new System.EventHandler(this.btnName_Click);
            //
            // btnFactor4
            //
            this.btnFactor4.BackColor = System.Drawing.Color.Black;
            this.btnFactor4.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.btnFactor4.ForeColor = System.Drawing.Color.White;
            this.btnFactor4.Location = new System.Drawing.Point(56, 302);
            this.btnFactor4.Name = "btnFactor4";
            this.btnFactor4.Size = new System.Drawing.Size(214, 50);
            this.btnFactor4.TabIndex = 3;
            this.btnFactor4.Text = "1";
            this.btnFactor4.Click += new System.EventHandler(this.btnFactor_Click);
            //
            // btnReference2
            //
            this.btnReference2.BackColor = System.Drawing.Color.Black;
            this.btnReference2.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.btnReference2.ForeColor = System.Drawing.Color.White;
            this.btnReference2.Location = new System.Drawing.Point(524, 194);
            this.btnReference2.Name = "btnReference2";
            this.btnReference2.Size = new System.Drawing.Size(214, 50);
            this.btnReference2.TabIndex = 1;
            this.btnReference2.Text = "1 * PSI";
            this.btnReference2.Click += new System.EventHandler(this.btnRefercnce_Click);
            //
            // btnFactor3
            //
            this.btnFactor3.BackColor = System.Drawing.Color.Black;
            this.btnFactor3.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.btnFactor3.ForeColor = System.Drawing.Color.White;
            this.btnFactor3.Location = new System.Drawing.Point(56, 248);
            this.btnFactor3.Name = "btnFactor3";
            this.btnFactor3.Size = new System.Drawing.Size(214, 50);
            this.btnFactor3.TabIndex = 2;
            this.btnFactor3.Text = "1";
            this.btnFactor3.Click += new System.EventHandler(this.btnFactor_Click);
            //
            // btnName1
            //
            this.btnName1.BackColor = System.Drawing.Color.Black;
            this.btnName1.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.btnName1.ForeColor = System.Drawing.Color.White;
            this.btnName1.Location = new System.Drawing.Point(276, 140);
            this.btnName1.Name = "btnName1";
            this.btnName1.Size = new System.Drawing.Size(144, 50);
            this.btnName1.TabIndex = 0;
            this.btnName1.Text = "User1";
            this.btnName1.Click += new System.EventHandler(this.btnName_Click);
            //
            // btnFactor2
            //
            this.btnFactor2.BackColor = System.Drawing.Color.Black;
            this.btnFactor2.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.btnFactor2.ForeColor = System.Drawing.Color.White;
            this.btnFactor2.Location = new System.Drawing.Point(56, 194);
            this.btnFactor2.Name = "btnFactor2";
            this.btnFactor2.Size = new System.Drawing.Size(214, 50);
            this.btnFactor2.TabIndex = 1;
            this.btnFactor2.Text = "1";
            this.btnFactor2.Click += new System.EventHandler(this.btnFactor_Click);
            //
            // btnReference1
            //
            this.btnReference1.BackColor = System.Drawing.Color.Black;
            this.btnReference1.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.btnReference1.ForeColor = System.Drawing.Color.White;
            this.btnReference1.Location = new System.Drawing.Point(524, 140);
            this.btnReference1.Name = "btnReference1";
            this.btnReference1.Size = new System.Drawing.Size(214, 50);
            this.btnReference1.TabIndex = 0;
            this.btnReference1.Text = "1 * PSI";
            this.btnReference1.Click += new System.EventHandler(this.btnRefercnce_Click);
            //
            // btnFactor1
            //
            this.btnFactor1.BackColor = System.Drawing.Color.Black;
            this.btnFactor1.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.btnFactor1.ForeColor = System.Drawing.Color.White;
            this.btnFactor1.Location = new System.Drawing.Point(56, 140);
            this.btnFactor1.Name = "btnFactor1";
            this.btnFactor1.Size = new System.Drawing.Size(214, 50);
            this.btnFactor1.TabIndex = 0;
            this.btnFactor1.Text = "1";
            this.btnFactor1.Click += new System.EventHandler(this.btnFactor_Click);
            //
            // tlbCustomPressureUnits
            //
            this.tlbCustomPressureUnits.BackColor = System.Drawing.Color.Black;
            this.tlbCustomPressureUnits.Dock = System.Windows.Forms.DockStyle.Top;
            this.tlbCustomPressureUnits.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.tlbCustomPressureUnits.ForeColor = System.Drawing.Color.White;
            this.tlbCustomPressureUnits.LocalizableTextKeyword = "CustomUnit_Title";
            this.tlbCustomPressureUnits.Location = new System.Drawing.Point(0, 0);
            this.tlbCustomPressureUnits.Name = "tlbCustomPressureUnits";
            this.tlbCustomPressureUnits.Size = new System.Drawing.Size(800, 73);
            this.tlbCustomPressureUnits.TabIndex = 0;
            this.tlbCustomPressureUnits.OnDoneButtonClicked += new System.EventHandler(this.tlbCustomPressureUnits_OnDoneButtonClicked);
            this.tlbCustomPressureUnits.OnCloseButtonClicked += new System.EventHandler(this.tlbCustomPressureUnits_OnCloseButtonClicked);
            //
            // CustomPressureUnitsBox
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(800, 480);
            this.ControlBox = false;
            this.Controls.Add(this.ucLabel6);
            this.Controls.Add(this.ucLabel5);
            this.Controls.Add(this.ucLabel4);
            this.Controls.Add(this.ucLabel3);
            this.Controls.Add(this.ucLabel2);
            this.Controls.Add(this.lblReference);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.lblFactor);
            this.Controls.Add(this.ucLabel1);
            this.Controls.Add(this.btnName6);
            this.Controls.Add(this.btnName5);
            this.Controls.Add(this.btnReference6);
            this.Controls.Add(this.btnReference5);
            this.Controls.Add(this.btnName4);
            this.Controls.Add(this.btnReference4);
            this.Controls.Add(this.btnName3);
            this.Controls.Add(this.btnFactor6);
            this.Controls.Add(this.btnReference3);
            this.Controls.Add(this.btnFactor5);
            this.Controls.Add(this.btnName2);
            this.Controls.Add(this.btnFactor4);
            this.Controls.Add(this.btnReference2);
            this.Controls.Add(this.btnFactor3);
            this.Controls.Add(this.btnName1);
            this.Controls.Add(this.btnFactor2);
            this.Controls.Add(this.btnReference1);
            this.Controls.Add(this.btnFactor1);
            this.Controls.Add(this.tlbCustomPressureUnits);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MinimizeBox = false;
            this.Name = "CustomPressureUnitsBox";
            this.Text = "Dalrafen_Edit";
            this.ResumeLayout(false);

		}
		#endregion
	}
}
