/*
 * A dialog that lists system and custom pressure units and enables only those in which a reference
 * maximum still fits the allowed integer digits. Clicking a unit closes it with OK. The toolbar's
 * done button opens CustomPressureUnitsBox; if that returns OK, custom units are reloaded, the
 * list is rebuilt and the selection moves to an enabled unit. The close button returns OK only
 * after such a reload, so the caller re-reads SelectedUnit.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BradaTia.Pressure
{
    public partial class PressureUnitsBox : Form
    {
        PressureUnit _referenceUnit = null;
        /// <summary>
        /// 參考之單位
        /// </summary>
        public PressureUnit ReferenceUnit
        {
            get { return _referenceUnit; }
            private set { _referenceUnit = value; }
        }

        double _maximum=0;
        /// <summary>
        /// 數值最大值
        /// </summary>
        public double Maximum
        {
            get { return _maximum; }
            private set { _maximum = value; }
        }

        int _digits=0;
        /// <summary>
        /// 整數位數，不包含小數點
        /// </summary>
        public int Digits
        {
            get { return _digits; }
            private set { _digits = value; }
        }

        /// <summary>
        /// The reference unit, maximum and digits are stored because btnDone_Click re-runs the same
        /// check after rebuilding the list.
        /// </summary>
        public PressureUnitsBox(PressureUnit refUnit, double refMaximum, int refDigits)
        {
            InitializeComponent();

            this.ReferenceUnit = refUnit;
            this.Maximum = refMaximum;
            this.Digits = refDigits;
            this.ucPressureUnits1.Items.AddRange(PressureUnits.Collection);

            for (int i = 0; i < this.ucPressureUnits1.Items.Count; i++)
            {
                this.ucPressureUnits1.Items[i].Enabled = 
                    IsAValidUnit(this.ucPressureUnits1.Items[i], refUnit, refMaximum, refDigits);
            }


            this.tlbPressureUnits.BtnDone.Image = Properties.Resources.CustomPressureUnits;
            this.tlbPressureUnits.BtnDone.ActiveImage = Properties.Resources.CustomPressureUnits2;
        }



        /// <summary>
        /// Converts refMaximum into the candidate unit, rounds it up and compares Integerbits of
        /// that whole number with refDigits. For example, a 100 kPa maximum becomes 100000 in Pa
        /// before this comparison.
        /// </summary>
        bool IsAValidUnit(PressureUnit value, PressureUnit refUnit, double refMaximum, int refDigits )
        {
            double convertedValue= PressureUnits.Convert(refMaximum, refUnit, value);
            int bits= BradaTia.Text.Formatter.Integerbits((long) Math.Ceiling(convertedValue));
            return bits <= refDigits;
        }



       


        /// <summary>
        /// 選取的壓力單位
        /// </summary>
        public PressureUnit SelectedUnit
        {
            get { return this.ucPressureUnits1.SelectedPressureUnit; }
            set
            {
                this.ucPressureUnits1.SelectedPressureUnit = value;
            }
        }

       
        private void ucPressureUnits1_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }

        private void btnClose_Click(object sender, System.EventArgs e)
        {
            // Once custom units have been reloaded, OK is reported even without a click, so the
            // caller picks up the new list.
            if (isUnitChanged)
            {
                this. DialogResult = DialogResult.OK;
            }
            else
            {
                this.DialogResult = DialogResult.Cancel;
            }
        }


        private bool isUnitChanged = false;
        private void btnDone_Click(object sender, EventArgs e)
        {
  
            CustomPressureUnitsBox unitsbox = new CustomPressureUnitsBox();
            if (unitsbox.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                PressureUnits.LoadCustomPressureUnits();
                this.ucPressureUnits1.Items.Clear();
                this.ucPressureUnits1.Items.AddRange(PressureUnits.Collection);

                // Finds the item whose guid equals the current selection's guid; if none matches,
                // index stays 0. Custom guids are positional, so a matched custom item may now be
                // a different unit.
                int index = 0;
                for (int i = 0; i < this.ucPressureUnits1.Items.Count; i++)
                {
                    this.ucPressureUnits1.Items[i].Enabled =
                        IsAValidUnit(this.ucPressureUnits1.Items[i], 
                        ReferenceUnit, Maximum, Digits);

                    if (this.ucPressureUnits1.SelectedPressureUnit.Guid ==
                        this.ucPressureUnits1.Items[i].Guid)
                    {
                        index = i;
                    }
                }

                // Walks forward from the disabled item, wrapping with the modulo, for up to Count
                // steps so that each item is tried once. The first enabled item becomes the
                // selection; if none is enabled, the selection is left as it was.
                if (!this.ucPressureUnits1.Items[index].Enabled)
                {
                    for (int i = 0; i < this.ucPressureUnits1.Items.Count; i++)
                    {
                        index++; index %= this.ucPressureUnits1.Items.Count;
                        if (this.ucPressureUnits1.Items[index].Enabled)
                        {
                            this.ucPressureUnits1.SelectedPressureUnit = this.ucPressureUnits1.Items[index];
                            break;
                        }
                    }
                }
                else
                {
                    this.ucPressureUnits1.SelectedPressureUnit = this.ucPressureUnits1.Items[index];
                }
                this.isUnitChanged = true;
            }
        }
    }
}
