using System;
using System.Windows.Forms;
using BradaTia.Instrument.Controllers;
using BradaTia.Instrument.Multimeters;
using BradaTia.Pressure;
using BradaTia.Profile;
using BradaTia.Windows.Forms;
using Dalrafen.Extensions.ZeroReturner;
using Dalrafen.Instructions.Base;
using Dalrafen.Sockets;

namespace Dalrafen
{
    public static class Program
    {
        private static IEthernetTcpServer tcpServer;
        private static IEthernetUdpSocket udpSocket;

        [STAThread]
        private static void Main()
        {
            Application.Run(Start());
            Stop();
        }

        /// <summary>
        /// The start order: the controller (probed on COM4, initialized, polling started; the
        /// polling also drives the digital outputs, dos), the pressure unit, resolution and
        /// set-point limits last saved (limits in kPa), the
        /// multimeter with its mission, the helpers on the controller's events, the remote control
        /// (the instruction chosen in host.config, else "SCPI", behind the TCP server and the UDP
        /// socket on port 8000), then the pages.
        /// </summary>
        public static MainForm Start()
        {
            Controller controller = Controller.Entity;
            if (controller.Initialize(false))
                controller.Start();
            iProfile profile = new iProfile(string.Format("{0}\\Profile\\Controller.config", ApplicationEx.StartupPath));
            string unitId = profile.GetValue("Pressure", "UnitID");
            if (unitId != string.Empty)
                controller.PressureUnit = PressureUnits.GetUnitByGuid(int.Parse(unitId));
            string digits = profile.GetValue("Pressure", "Digits");
            if (digits != string.Empty)
                controller.Digits = int.Parse(digits);
            string limitsEnabled = profile.GetValue("SetpointLimits", "Enabled");
            if (limitsEnabled != string.Empty)
            {
                SetpointLimits limits = controller.SetpointLimits;
                limits.Enabled = bool.Parse(limitsEnabled);
                limits.LowerkPa = float.Parse(profile.GetValue("SetpointLimits", "Lower"));
                limits.UpperkPa = float.Parse(profile.GetValue("SetpointLimits", "Upper"));
                controller.SetpointLimits = limits;
            }

            Multimeter multimeter = Multimeter.Entity;
            if (multimeter.Enabled)
                multimeter.SetMeasurement(MeasuringMode.mA);

            LiquidVaporSeperator.Entity.Load();
            ZeroReturner.Entity.Load();

            ApplicationEx.InstructionName = new iProfile(string.Format("{0}\\Profile\\host.config", ApplicationEx.StartupPath)).GetValue("Host", "Instruction");
            InstructionManager.LoadInstruction(ApplicationEx.InstructionName, new ScpiInstruction());
            tcpServer = new IEthernetTcpServer(8000);
            tcpServer.OnTcpServerReceived += Received;
            tcpServer.Start();
            udpSocket = new IEthernetUdpSocket(8000);
            udpSocket.OnUdpCommandReceived += Received;
            udpSocket.Start();

            return new MainForm();
        }

        /// <summary>Each message goes to the instruction in use, with the socket to answer on.</summary>
        private static void Received(byte[] buffer, ISocket socket)
        {
            InstructionManager.Instruction.HandleMessage(buffer, socket);
        }

        /// <summary>At exit: the instruction lets go of the engine, the sockets close.</summary>
        public static void Stop()
        {
            InstructionManager.Instruction.Uninitialize();
            tcpServer.Stop();
            udpSocket.Stop();
        }
    }
}
