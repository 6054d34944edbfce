/*
 * Keeps the profile where the stepping size is stored in kPa, and the current step converted to
 * the controller's unit.
 */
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
        iProfile profile = new iProfile(ApplicationEx.StartupPath + "\\Profile\\Calibrator.config");
        /// <summary>
        /// The amount that the stepping buttons add to or subtract from the target, in the
        /// controller's current unit.
        /// </summary>
        float stepSize;
    }
}
