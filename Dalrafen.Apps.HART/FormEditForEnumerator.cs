/*
 * Offers each entry of a byte-to-label table as a button and writes the chosen byte to a device
 * property. On load it sizes a grid from the entry count and fills it column by column below the
 * title panel. Each button carries its key in Tag. A click passes that key to the shared
 * FormWaiting dialog. The form closes with OK on success or on a warning-level HART error; on
 * other errors, or when the wait is cancelled, it stays open for another choice.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using BradaTia.FieldBus.HART;
using BradaTia.Windows.Forms;

namespace Dalrafen.Apps.HART
{
    public partial class FormEditForEnumerator : Form
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 表示當前編輯的屬性
        /// </summary>
        private PropertyInfo property = null;

        /// <summary>
        /// 表示當前提供編輯的所有值
        /// </summary>
        private Dictionary<Byte, string> enumData = null;    

        /// <summary>
        /// data maps each value to write onto its label; each label passes through
        /// uHARTApp.GetHartDDLabel when the buttons are built.
        /// </summary>
        public FormEditForEnumerator(string title, PropertyInfo prop, Dictionary<Byte, string> data)
        {
            InitializeComponent();
            lblTitle.Text = title;

            property = prop;
            enumData = data;
        }

        /// <summary>
        /// This reads and writes the title panel's own text, not the header label that the
        /// constructor fills.
        /// </summary>
        public string Title
        {
            get { return pnlTitle.Text; }
            set { pnlTitle.Text = value; }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }
     
        private void FormEditForEnumerator_Load(object sender, EventArgs e)
        {
            int padding = 30;
            int margin = 10;

            int startX;
            int startY;

            int btnLength = 7;
            int btnRow = btnLength;
            int btnWidth = 160;
            int btnHeight = 45;

            // The layout starts from at most 7 rows, takes the columns needed, then spreads the
            // items evenly. For 10 items: (10+6)/7 = 2 columns, then (10+1)/2 = 5 rows, instead of
            // 7 and 3.
            int totalCount = enumData.Count;
            int btnCol = (totalCount + btnRow - 1) / btnRow;
            btnRow = (totalCount + btnCol - 1) / btnCol;
            if (totalCount < btnRow) btnRow = totalCount;

            if (btnCol == 1)
            {
                btnWidth = 200;
                btnHeight = 50;

                // With one column, the rows and their gaps share about 400 pixels, capped at 50.
                // For 3 items, (400-150)/4 = 62, which is cut to 50.
                if (btnRow == 1) margin = 0;
                else margin = (400 - btnHeight * btnRow) / (btnRow + 1);

                if (margin > 50) margin = 50;
            }
            else
            {
                if (btnCol <= 3)
                {
                    btnWidth = 200;
                    btnHeight = 50;
                }
                else if (btnCol == 4)
                {
                    btnWidth = 160;
                    btnHeight = 50;
                }
                else if (btnCol == 5)
                {
                    btnWidth = 140;
                    btnHeight = 50;
                }
                else if (btnCol == 6)
                {
                    btnWidth = 120;
                    btnHeight = 45;

                    // Six or more columns are recomputed with up to 8 rows each. For 40 items:
                    // first 6 columns, then (40+7)/8 = 5 columns of (40+4)/5 = 8 rows, with
                    // 120-pixel buttons.
                    btnRow = 8;
                    btnCol = (totalCount + btnRow - 1) / btnRow;
                    btnRow = (totalCount + btnCol - 1) / btnCol;
                }
                else
                {
                    btnWidth = 110;
                    btnHeight = 45;

                    btnRow = 8;
                    btnCol = (totalCount + btnRow - 1) / btnRow;
                    btnRow = (totalCount + btnCol - 1) / btnCol;
                }

                // Leftover space in about 400 by 800 pixels is split evenly into gaps. For 10
                // items in 2 columns of 5: margin = (400-250)/6 = 25 and padding = (800-400)/3 =
                // 133.
                margin = (400 - btnHeight * btnRow) / (btnRow + 1);
                padding = (800 - btnWidth * btnCol) / (btnCol + 1);
            }

            // Centers the grid, counting one padding per column. On the 800-by-480 client area,
            // the 10-item example gives startX = (800-400-266)/2 = 67 and startY = 73 +
            // (407-250-125)/2 = 89.
            startX = (this.ClientRectangle.Width - btnWidth * btnCol - padding * btnCol) / 2;

            startY = pnlTitle.Location.Y + pnlTitle.Height + (this.ClientRectangle.Height - pnlTitle.Location.Y - pnlTitle.Height - btnHeight * btnRow - margin * btnRow) / 2;

            int x, y;
            int rowIndex = 0, colIndex = 0;

            this.SuspendLayout();

            ucButton btn;
            foreach (KeyValuePair<Byte,string> item in enumData)
            {
                btn = new ucButton();

                btn.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
                btn.ForeColor = System.Drawing.Color.White;

                btn.Width = btnWidth;
                btn.Height = btnHeight;

                btn.Text = uHARTApp.GetHartDDLabel(item.Value);

                btn.Click += new EventHandler(ItemBtn_Click);
                // The key stays with its button, so the click handler knows which value to write.
                btn.Tag = item.Key; 
                 
                x = startX + colIndex * btnWidth + padding * colIndex;
                y = startY + rowIndex * btnHeight + margin * rowIndex;

                btn.Location = new Point(x, y);

                // Buttons fill column by column: after btnRow buttons the row index wraps to 0 and
                // the next column starts.
                rowIndex++;
                if (rowIndex >= btnRow)
                {
                    rowIndex = 0;
                    colIndex++;
                }

                // Setting Parent adds the button to this form's controls while layout is
                // suspended.
                btn.Parent = this;
            }

            this.ResumeLayout(false);
        }

        private void ItemBtn_Click(object sender, EventArgs e)
        {
            ucButton btn = sender as ucButton;
            if (btn != null)
            {
                // This blocks while the write runs; the boxed byte key is the value handed to the
                // property.
                DialogResult result = FormWaiting.Entity.ShowWritingDialog(property, btn.Tag);

                if (result == DialogResult.OK)
                    this.DialogResult = DialogResult.OK;
                else if(result == DialogResult.Abort)
                {
                    Exception ex = FormWaiting.Result as Exception;
                    if (ex != null)
                    {
                        if (ex is HartException)
                        {
                            HartException hartEx = (HartException)ex;

                            // A warning-level error still counts as accepted, so the form closes
                            // with OK after an information message. Other errors only show a
                            // warning and leave the buttons available.
                            if (hartEx.Error.IsWarning)
                            {
                                IMessageBox.Show(uHARTApp.GetHartErrorMessage(hartEx.Error), "HART", MessageBoxButtons.OK, MessageBoxIcon.Information);

                                this.DialogResult = DialogResult.OK;
                            }
                            else
                                IMessageBox.Show(uHARTApp.GetHartErrorMessage(hartEx.Error), "HART", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                        else
                            IMessageBox.Show(ex.Message, "HART", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
            }
        }
    }
}
