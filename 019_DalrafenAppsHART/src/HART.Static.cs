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
        /// Re-entry guard shared by the controller buttons. Each handler sets it while issuing
        /// commands and clears it at the end.
        /// </summary>
        private bool entryFlag = false;
        /// <summary>
        /// Taken from Controller.Entity when the form is created. lblPressureUnit_Click reads
        /// Controller.Entity directly.
        /// </summary>
        Controller _Controller = Controller.Entity;
    }
}
