/*
 * Holds the HART master that all instances share, together with the settings that choose what the
 * screen watches. SupplyMode reads and sets the shared multimeter's 24 V supply and bus mode as a
 * single code. ProcessArray, ProcessProperty and UnitProperty hold the device properties that
 * StartToReadHartProcessInfo queues for reading.
 */
using System.Windows.Forms;
using System.Reflection;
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
        /// Reads the 24 V status and the bus mode together: 1 means on with external bus, 2 means
        /// off with internal bus, 3 means no control with normal bus, and any other pair reads as
        /// 0.
        /// </summary>
        public static byte SupplyMode
        {
            get
            {
                if (Multimeter.Entity.DC24VStatus == Multimeter.DC24V.On24V && Multimeter.Entity.BusConnectionMode == Multimeter.BusConnectMode.External)
                    return 1;
                else if (Multimeter.Entity.DC24VStatus == Multimeter.DC24V.Off24V && Multimeter.Entity.BusConnectionMode == Multimeter.BusConnectMode.Internal)
                    return 2;
                else if (Multimeter.Entity.DC24VStatus == Multimeter.DC24V.NoContral && Multimeter.Entity.BusConnectionMode == Multimeter.BusConnectMode.Normal)
                    return 3;
                else
                    return 0;
            }

            // Only 1, 2 or 3 send anything; the 24 V state is sent first and the bus mode second.
            // Writing 0 or another value leaves both as they are.
            set
            {
                if (value == 1)
                    Multimeter.Entity.Set24VStatus(Multimeter.DC24V.On24V);
                else if (value == 2)
                    Multimeter.Entity.Set24VStatus(Multimeter.DC24V.Off24V);
                else if (value == 3)
                    Multimeter.Entity.Set24VStatus(Multimeter.DC24V.NoContral);

                if (value == 1)
                    Multimeter.Entity.SetBusConnectionMode(Multimeter.BusConnectMode.External);
                else if (value == 2)
                    Multimeter.Entity.SetBusConnectionMode(Multimeter.BusConnectMode.Internal);
                else if (value == 3)
                    Multimeter.Entity.SetBusConnectionMode(Multimeter.BusConnectMode.Normal);
            }
        }


        /// <summary>
        /// Static, so every instance of the app uses the same master. Initialize assigns it only
        /// while it is still null.
        /// </summary>
        private static Hart hart = null;
        public static Hart HartEntity
        {
            get { return hart; }
        }

        /// <summary>
        /// Rebuilt by SetOnlineDeviceAndProcess from the online device's description; its first
        /// entry is the value shown at first.
        /// </summary>
        private FormProcess.HartProcess[] processArray = null;
        /// <summary>
        /// 設定成線上設備時,需要監視變化的數值設定
        /// </summary>
        public FormProcess.HartProcess[] ProcessArray
        {
            get { return processArray; }
        }

        /// <summary>
        /// Read by StartToReadHartProcessInfo; while this is null, no call is queued for the
        /// process label.
        /// </summary>
        private PropertyInfo processProperty = null;
        /// <summary>
        /// 監視變化的數值
        /// </summary>
        public PropertyInfo ProcessProperty
        {
            get { return processProperty; }
            
            set
            {
                processProperty = value;
            }
        }

        /// <summary>
        /// While this is null no unit call is queued, and lblUnit_Click does nothing.
        /// </summary>
        private PropertyInfo unitProperty = null;
        /// <summary>
        /// 監視變化的數值,單位部分
        /// </summary>
        public PropertyInfo UnitProperty
        {
            get { return unitProperty; }
            
            set
            {
                unitProperty = value;
            }
        }
    }
}
