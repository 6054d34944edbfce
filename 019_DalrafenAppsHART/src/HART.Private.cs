using System.Windows.Forms;
using SystemEx;
using BradaTia.Drawing;
using SystemEx.Text;
using BradaTia.Resources;
using BradaTia.Windows;
using BradaTia.Windows.Forms;
using SystemEx.Barcodes;
using BradaTia.Windows.Forms.DataVisualization;
using SystemEx.DigitalIO;
using BradaTia.Instrument;
using BradaTia.Instrument.Multimeters;
using BradaTia.Pressure;
using BradaTia.Protocols;
using BradaTia.Protocols.SCPI;
using SystemEx.Charting;
using SystemEx.Byte;
using BradaTia.Instrument.PowerSupply;
using BradaTia.Instrument.Controllers;
using BradaTia.Instrument.Controller;
using BradaTia.Advantech;
using Dalrafen.Module.Pressure.Advantech;
using Dalrafen.Module.Pressure;
using SystemEx.Database;
using SystemEx.IO.Ports;
using BradaTia.FieldBus.HART;
using BradaTia.FieldBus.HART.DataLink;
using BradaTia.FieldBus.HART.Command;
using BradaTia.FieldBus.HART.Device;
using BradaTia.FieldBus.HART.Universal;
using SystemEx.Math;
using BradaTia.Profile;
using BradaTia.OS;
namespace Dalrafen.Apps.HART
{
    partial class uHARTApp
    {
        /// <summary>
        /// Holds the stepping size in kPa under Pressure/SteppingSize. The pressure unit is kept
        /// separately in Controller.config.
        /// </summary>
        iProfile profile = new iProfile(ApplicationEx.StartupPath + "\\Profile\\Calibrator.config");
        /// <summary>
        /// In the controller's unit, converted from kPa only at construction.
        /// </summary>
        float stepSize;
    }
}
