/*
 * A picker limited to the built-in system units. Clicking a unit closes it with OK, while the
 * toolbar's close button and its hidden done button both close it with Cancel.
 */
using System.Windows.Forms;

namespace BradaTia.Pressure
{
    /// <summary>
    /// 壓力單位選擇Box
    /// </summary>
    public partial class SystemPressureUnitsBox : Form 
    {
        public SystemPressureUnitsBox()
        {
            InitializeComponent();
            this.ucPressureUnits.Items.AddRange(PressureUnits.Systems);
            // Items[0] is Pa because Systems starts with it; setting SelectedUnit after
            // construction preselects a different unit.
            this.ucPressureUnits.SelectedPressureUnit = this.ucPressureUnits.Items[0];
        }

        /// <summary>
        /// 選取的壓力單位
        /// </summary>
        public PressureUnit SelectedUnit
        {
            get { return this.ucPressureUnits.SelectedPressureUnit; }
            set
            {
               
                this.ucPressureUnits.SelectedPressureUnit= value;
            }
        }

        private void ucPressureUnits_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }

        private void btnClose_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }
    }
}
