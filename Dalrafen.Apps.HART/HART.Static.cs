/*
 * Holds the click guard of the pressure buttons and the controller the screen drives.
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
        /// <summary>
        /// Set while a Control, Measure, Vent or stepping click runs; a click handled while it is
        /// set does nothing.
        /// </summary>
        private bool entryFlag = false;
        Controller _Controller = Controller.Entity;
    }
}
