// Stand-in device program, not part of the calibrator: answers as the hardware behind the serial
// ports the program opens (stubs/start.sh runs it). Usage, in bin/: mono Devices.exe COM4
using System;
using System.Collections.Generic;
using System.Threading;

namespace Devices
{
    /// <summary>
    /// For each port name given, the device behind that port answers on the far end NAME.peer of
    /// the pty pair that stubs/ptys.sh made in the current folder.
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            List<Thread> served = new List<Thread>();
            foreach (string name in args)
            {
                CppiDevice device = Create(name);
                if (device == null)
                {
                    Console.Error.WriteLine("Devices: no stand-in device for " + name);
                    return 1;
                }
                served.Add(device.Serve(name + ".peer"));
            }
            // stubs/start.sh starts the program once this line tells that the ports are open.
            Console.WriteLine("Devices: listening on " + string.Join(" ", args));
            // Runs until the ports go away.
            foreach (Thread thread in served)
                thread.Join();
            return 0;
        }

        /// <summary>
        /// The device behind each port name, or null for a name no stand-in serves.
        /// </summary>
        public static CppiDevice Create(string name)
        {
            switch (name)
            {
                case "COM4":
                    // CONTROLLER_LEAK: a leak in kPa/s while measuring (ControllerDevice.Leak).
                    return new ControllerDevice { Leak = double.Parse(Environment.GetEnvironmentVariable("CONTROLLER_LEAK") ?? "0", System.Globalization.CultureInfo.InvariantCulture) };
                case "COM1":
                    return new BoardDevice();
                default:
                    return null;
            }
        }
    }
}
