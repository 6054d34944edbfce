/*
 * Declares the app's error codes and the delegate types its handlers use to call themselves again
 * on the form's thread.
 */
using System;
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
        #region 錯誤代碼

        /// <summary>
        /// Every member has an explicit value from 1001 to 1006, so reordering the members keeps
        /// their numbers, and a new code has to take a number that is still free.
        /// </summary>
        public enum CustomError
        {
            /// <summary>
            /// 沒執行初始化
            /// </summary>
            HART_NoInitialize = 1001,
            /// <summary>
            /// 沒有線上設備
            /// </summary>
            HART_NoOnlineDevice = 1002,
            /// <summary>
            /// 執行初始化失敗
            /// </summary>
            HART_Initialize_error = 1003,
            /// <summary>
            /// 沒有找到DD
            /// </summary>
            HART_NotFoundDD = 1004,
            /// <summary>
            /// 與HART設備通訊時出現故障
            /// </summary>
            HART_Communication_error = 1005,
            /// <summary>
            /// HART設備不支援執行該命令
            /// </summary>
            HART_Device_NotSupport = 1006
        }
        #endregion

        #region Delegate

        /// <summary>
        /// Matches SetLabelValueText. A call made from a worker thread wraps that method in this
        /// delegate and hands it to the form's Invoke.
        /// </summary>
        private delegate void SetLabelValueTextCallback(ucLabel lbl, string valueText);
        /// <summary>
        /// Matches ExitHartApp, which uses it the same way when it is called off the form's thread.
        /// </summary>
        private delegate void ExitHartAppCallback(bool bExitAppUI);
        private delegate bool IsActiveCallback(Form form);
        private delegate bool FindWindowCallback(Form form);
        private delegate bool IsVisibleCallback(Control control);

        #endregion
    }
}
