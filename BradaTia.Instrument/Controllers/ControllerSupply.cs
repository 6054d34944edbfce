/*
 * Creates a controller on the given serial port settings by passing them unchanged to the
 * Controller base.
 */
using BradaTia.Instrument;
using System.IO.Ports;
namespace BradaTia.Instrument.Controllers
{
    public class ControllerSupply : Controller 
    {
        public ControllerSupply(string portName, int baudRate, Parity parity, int dataBits, StopBits stopBits)
            : base(portName, baudRate, parity, dataBits, stopBits)
        {

        }
    }
}
