/*
 * Builds a one-byte address request and checks its reply. One shared instance is reused, so each
 * GetInstance call overwrites the request bytes and the target device of the previous call, then
 * returns the same object.
 */
using System;
using System.Runtime;
using System.Net.Sockets;

using BradaTia.Protocols.Cppi;

using BradaTia.FieldBus.Profibus.Common;
using BradaTia.FieldBus.Profibus.Devices;
using BradaTia.FieldBus.Profibus.Devices.Params;

namespace BradaTia.FieldBus.Profibus.Commands
{
    class AddressPACommand : PACommand
    {
        private static AddressPACommand entity = null;

        private AddressPACommand(byte[] datas, Object sender)
            : base(0xA0D, datas, sender)
        { }

        public static AddressPACommand GetInstance(Byte address, Device device)
        {
            byte[] datas = new byte[] { address };
            if (entity == null)
            {
                entity = new AddressPACommand(datas, null);
            }

            entity.ReqData = datas;
            entity.Sender = device;

            return entity;
        }

        public override PAError Parse(byte[] resDatas, int startIndex, int length)
        {
            if (this.ReqData == null)
                return PAError.NotRequestError;

            // The reply slice must lie inside resDatas: for example, startIndex 3 with length 1
            // needs at least 4 bytes.
            if (this.Sender == null || resDatas == null || resDatas.Length < startIndex + length)
                return PAError.CommandParseError;

            Device device = this.Sender as Device;
            if (device == null)
                return PAError.CommandParseError;

            // Success depends only on lengths: a one-byte request and a one-byte reply. The
            // reply's content is not read.
            if (this.ReqData.Length == 1 && length == 1)
            {
                return PAError.NoError;
            }
            else
                return PAError.CommandParseError;

        }
    }
}
