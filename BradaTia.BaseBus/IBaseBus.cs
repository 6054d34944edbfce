using System.IO.Ports;
using BradaTia.Instrument;
using BradaTia.Protocols.Cppi;

namespace BradaTia.BaseBus
{
    /// <summary>
    /// 基础总线类
    /// 主要用来管理仪表层次
    /// </summary>
    public class IBaseBus
    {
        /////////////////////////////
        // static member            //
        /////////////////////////////
        #region static member
        static ISerialInstrument _iBaseEntity = null;
        /// <summary>
        /// 基础总线通讯层 属性
        /// </summary>
        public static ISerialInstrument IBaseEntity
        {
            get
            {
                // The port is created on first use with fixed settings (COM1, 115200 baud, 8 data
                // bits, no parity, one stop bit) and then shared by every IBaseBus and FieldBus
                // instance, since the field is static.
                if (_iBaseEntity == null)
                {
                    _iBaseEntity = new ISerialInstrument("COM1", 115200, Parity.None, 8, StopBits.One);
                }

                return IBaseBus._iBaseEntity;
            }
        }
        #endregion
        /////////////////////////////
        // public member    //
        /////////////////////////////
        #region public member
        /// <summary>
        /// 打开通讯接口
        /// </summary>
        /// <returns>成功返回True</returns>
        public bool Open()
        {
            // Open and Close act on the shared static port, so closing through any instance closes
            // it for all others.
            return IBaseEntity.Open();
        }

        /// <summary>
        /// 关闭所有连接
        /// </summary>
        /// <remarks>在不再使用时一定要调用该函数释放通讯接口对象</remarks>
        public void Close()
        {
            IBaseEntity.Close();
        }

        /// <summary>
        /// Telegram通讯
        /// </summary>
        /// <param name="message">Telegram实例</param>
        /// <param name="emptyOutCount">清空发送缓冲区数据的字节数 当发送数据时首先清空显示缓冲区中对应个数的数据 设置该变量为 0 时为不清空缓冲区</param>
        /// <returns>本次Telegram传输的数据</returns>
        public CDatagram SendTelegram(CTelegram message, uint emptyOutCount)
        {
            // This base overload returns the raw reply with no acknowledge query; FieldBus hides
            // it with a version that adds the 0x0A04 follow-up.
            return IBaseEntity.SendTelegram(message, emptyOutCount);
        }

        /// <summary>
        /// Telegram通讯
        /// </summary>
        /// <param name="bytes">此次所发送的所有数据</param>
        /// <param name="emptyOutCount">清空发送缓冲区数据的字节数 当发送数据时首先清空显示缓冲区中对应个数的数据 设置该变量为 0 时为不清空缓冲区</param>
        /// <returns>本次Telegram传输的数据</returns>
        /// <remarks>用来处理一些特殊的情况</remarks>
        public CDatagram SendTelegram(byte[] bytes, uint emptyOutCount)
        {
            return IBaseEntity.SendTelegram(bytes, emptyOutCount);
        }

        #endregion
    }
}
