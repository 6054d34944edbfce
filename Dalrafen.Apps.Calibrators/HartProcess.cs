/*
 * Lets the user pick a HART process type from a small borderless popup. A click on any button
 * stores that button's TabIndex as HartInfo.Entity.ProcessType, starts a new Hart measuring
 * mission and closes the form. Activation highlights the button matching the stored type.
 */
using System;
using System.Windows.Forms;
using BradaTia.Instrument.Multimeters;
using BradaTia.Windows.Forms;

namespace Dalrafen.Apps.Calibrators
{
  internal partial class HartProcess : Form
  {
    private ucButton[] items = (ucButton[]) null;

    public HartProcess()
    {
      this.InitializeComponent();
      // Array order matches the buttons' TabIndex values 0 to 3, so an array index equals the
      // process type compared in OnActivated.
      this.items = new ucButton[] {
        this.btnSetPV,
        this.btnSetPVAO,
        this.btnSetPercent,
        this.btnSetLoopCurrent
      };
      this.Left = 238;
      this.Top = 76;
      this.Width = 204;
      this.Height = 166;
    }

    protected override void OnDeactivate(EventArgs e)
    {
      this.Close();
    }

    private void btnSetMeasurement_Click(object sender, EventArgs e)
    {
      // TabIndex doubles as the enum value, e.g. btnSetPercent with TabIndex 2 selects type 2.
      HartInfo.Entity.ProcessType = (HartProcessType) ((ucButton) sender).TabIndex;
      Multimeter.Entity.Mission = new MeasuringMission(MeasuringMode.Hart);
      this.Close();
    }

    protected override void OnActivated(EventArgs e)
    {
      for (int index = 0; index < this.items.Length; ++index)
      {
        if (index == (int) HartInfo.Entity.ProcessType)
          this.items[index].Focused = true;
        else
          this.items[index].Focused = false;
      }
    }

    protected override void OnPaintBackground(PaintEventArgs e)
    {
    }
  }
}
