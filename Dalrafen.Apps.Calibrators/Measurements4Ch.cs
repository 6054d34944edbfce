using System;
using System.Windows.Forms;
using BradaTia;
using BradaTia.Instrument.Multimeters;
using BradaTia.Windows.Forms;

namespace Dalrafen.Apps.Calibrators {
    internal partial class Measurements4Ch : Form {
        private ucButton[] items = null;

        /// <summary>
        /// Gets the entity.
        /// </summary>
        /// <value>
        /// The entity.
        /// </value>
        public static Measurements4Ch Entity {
            // Creates the shared menu lazily on first use; Initialize replaces it with a fresh
            // one.
            get {
                if (_entity == null)
                    _entity = new Measurements4Ch();

                return _entity;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Measurements4Ch"/> class.
        /// </summary>
        public Measurements4Ch() {
            InitializeComponent();

            this.items = new ucButton[] {
        this.btnSetmA,
        this.btnSetV,
        this.btnSetmV,
        this.btnSetSwitch,
        this.btnSetHart,
      };
            // Fixed screen position and size, matching the designer's client size of 204 by 207.
            this.Left = 2;
            this.Top = 76;
            this.Width = 204;
            this.Height = 207;
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public static void Initialize() {
            _entity = new Measurements4Ch();
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.ContainerControl.Deactivate" /> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs" /> that contains the event data.</param>
        protected override void OnDeactivate(EventArgs e) {
            // Closing on deactivate dismisses the pop-up when focus moves elsewhere on the screen.
            Close();
        }

        /// <summary>
        /// Handles the Click event of the btnSetMeasurement control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void btnSetMeasurement_Click(object sender, EventArgs e) {
            // Each button's Tag holds the numeric MeasuringMode value; a Tag that is missing or
            // not an integer throws here, in the click handler.
            int mode = int.Parse(((ucButton)sender).Tag.ToString());
            // The mode is logged and the menu closed only when the multimeter accepts it; on
            // refusal a short beep is given and the menu stays open for another choice.
            if (Multimeter.Entity.SetMeasurement4Ch((MeasuringMode)mode)) {
                LogHelper.WriteInfo(GetType(), string.Format("Local: Set Measurement:{0}", (MeasuringMode)mode));
                Close();
            } else {
                BradaTia.Advantech.ISusi.Beep(100, 3);
            }
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Form.Activated" /> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.EventArgs" /> that contains the event data.</param>
        protected override void OnActivated(EventArgs e) {
            for (int i = 0; i < this.items.Length; i++) {
                // The same Tag values drive the highlight, so the button matching the current
                // mission mode is shown as focused; if no Tag matches, none is.
                int modeValue = int.Parse(this.items[i].Tag.ToString());
                if ((int)Multimeter.Entity.Mission.Mode == modeValue) {
                    this.items[i].Focused = true;
                } else {
                    this.items[i].Focused = false;
                }
            }
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.PaintBackground" /> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.PaintEventArgs" /> that contains the event data.</param>
        protected override void OnPaintBackground(PaintEventArgs e) {
        }

        private static Measurements4Ch _entity = null;
    }
}
