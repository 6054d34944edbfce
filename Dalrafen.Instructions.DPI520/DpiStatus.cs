/*
 * Holds the DPI520 mode codes and builds the text reply to a status query from them and from live
 * readings. One shared instance is reached through Entity. GetResponse picks fields by
 * OutputFormat, appends the pending error and clears it, then adds "|" and a checksum unless
 * CheckSumSelection is None. The computed properties each render one prefixed field from
 * Controller.Entity, ScreenLocker.Entity or the controlling module, mostly at a fixed width.
 */
using System;
using System.Text;
using BradaTia.Pressure;
using Dalrafen.Libs;
using BradaTia.Instrument.Controllers;
using Controller = BradaTia.Instrument.Controllers.Controller;

using BradaTia.Text;
namespace Dalrafen.Instructions.DPI520
{
    public class DpiStatus
    {
        
        private string tareStatus = "T1";

        #region DpiStatus Properties

        /// <summary>
        /// Each mode field stores the whole code with its letter prefix, so GetResponse joins them
        /// unchanged.
        /// </summary>
        public string Scale = "S0";
        public string OutputFormat = "N0";
        /// <summary>
        /// Pending error text; GetResponse reads this field directly, so ShowError does not hide it
        /// there.
        /// </summary>
        private string error = string.Empty;
        private string controlStatus = string.Empty;
        public string ValueSource = "D0";
        public bool isolateValveOpend = false;
        public string InterruptCode = "I0";
        public string RateMode = "J0";        
        private string mode = string.Empty;  
        public string WaitLimitTime = "W000"; 
        public string Ratio = "\\0";
        public string Preset = "*0";

        
        public bool ShowError = false;
      

        public DpiStatus()
        {           
        }

        /// <summary>
        /// 单一实体单元操作。
        /// </summary>        
        private static volatile DpiStatus _entity = null;
        private static object sycnObj = new object(); // 定义一个标识确保线程同步   

        /// <summary>
        /// The lock is taken on every get, and the instance is created on first access; OutValue
        /// reads ValueSource through this shared instance rather than through the current object.
        /// </summary>
        public static DpiStatus Entity
        {
            get
            {
                lock (sycnObj)
                {
                    if (_entity == null)
                    {
                        _entity = new DpiStatus();
                    }
                    return _entity;
                }
            }
        }


        /// <summary>
        /// Sent alone by format N3, followed by any pending error.
        /// </summary>
        public string Limit = "1";
        public string terminator ="";
        #endregion
        #region DPI Properties

        #region Pressure Status
        public string Accuracy = " A1";
        public string VariableRate
        {
            get
            {
                // If reading the first rate or formatting it throws, the fixed zero field below is
                // returned instead.
                try
                {
                    string var = Formatter.Format(Controller.Entity.Rates[0], 7);

                    // Seven decimals with no group separator, so the text is cut to seven characters;
                    // a short string is left-padded so the field is always "V" plus seven characters.
                    if (var.Length > 7)
                    {
                        return "V" + var.Substring(0, 7);
                    }
                    else
                        return "V" + var.PadLeft(7, ' ');


                }
                catch (Exception)
                {

                    return "V    0.0";
                }
            }

        }
        public string TareValue
        {
            get
            {

                // Same width rule as VariableRate, using the head-correction pressure, but with no
                // catch, so an exception reaches GetResponse's handler.
                string tareValue = Formatter.Format(Controller.Entity.HeadCorrection.Pressure, 7);
                if (tareValue.Length > 7)
                {
                    return "B" + tareValue.Substring(0, 7);
                }
                else
                    return "B" + tareValue.PadLeft(7, ' ');


            }
        }
        public string TareStatus
        {
            get
            {
                // Reflects whether head correction is enabled on the controller; the tareStatus
                // field is not read.
                return Controller.Entity.HeadCorrection.Enabled ? "T1" : "T0";

            }
        }



        public string ErrorStatus
        {
            get
            {
                if (ShowError == true)
                {
                    return "@1";
                }
                else
                {
                    return "@0";
                }
            }
        }
        public string Error
        {
            get
            {
                if (ShowError == false)
                {
                    return string.Empty;
                }

                return error;
            }
            set { error = value; }
        }

        public string ControlerStatus
        {
            // "C1" only while the status is Controling; every other status gives "C0".
            get { return Controller.Entity.Status == ControlStatus.Controling ? "C1" : "C0"; }
        }


        public string IsolateStatus
        {
            get { return isolateValveOpend == true ? "F21" : "F20"; }
        }

        public string OutValue
        {
            get
            {
                // D0 and D2 report measured pressure and D1 the target pressure; any other code
                // falls through to measured pressure.
                switch (Entity.ValueSource)
                {
                    case "D0":
                        return SetFixedLength(7, Controller.Entity.Pressure);
                    case "D2":
                        return SetFixedLength(7, Controller.Entity.Pressure);
                    case "D1":
                        return SetFixedLength(7, Controller.Entity.TargetPressure);

                }
                return SetFixedLength(7, Controller.Entity.Pressure);
            }
        }

        public string Mode // Local or Remote 
        {
            // REM while the screen is locked, LOC otherwise; Range applies the same test to give
            // R1 or R0.
            get { return ScreenLocker.Entity.Lcoked ? "REM" : "LOC"; }
        }

        public string Range
        {
            get { return ScreenLocker.Entity.Lcoked ? "R1" : "R0"; }
        }

        public string Unit
        {
            // The display unit, in which OutValue is given, right-aligned in six characters; a
            // longer name is not truncated and widens the field.
            get { return "U" + Controller.Entity.PressureUnit.Name.PadLeft(6, ' '); }
        }
        public string FullScale
        {
            get { 
                // Span is URV minus LRV, converted from the module's unit to bar, then
                // right-padded with '0' to at least eight characters.
                float fullScale = Controller.Entity.ControllingModule.URV-Controller.Entity.ControllingModule.LRV;
                // Example: URV 2.5 and LRV 0 in bar give 2.5, rendered "2.500000bar" followed by
                // the module type in lower case.
                return PressureUnits.Convert(fullScale, Controller.Entity.ControllingModule.PressureUnit, PressureUnits.GetUnitByName("Bar")).ToString().PadRight(8,'0') + "bar" + Controller.Entity.ControllingModule.Type.ToString().ToLower();
                }
         }

        public string SerialNum
        {
            // Seven spaces are prepended and the last seven characters kept, so "1234" becomes "
            // 1234", a longer number keeps only its last seven characters, and a null serial gives
            // seven spaces.
            get { string srnum = "       " + Controller.Entity.ControllingModule.SerialNumber;
            return srnum.Substring(srnum.Length - 7, 7); }
        }
        #endregion

        public string GetResponse()
        {
            try
            {
                string ret = string.Empty;
                // N6 and any unlisted code leave ret empty; the error is still cleared and, with a
                // checksum enabled, only "|" and the checksum of the empty string is sent.
                switch (OutputFormat)
                {

                    case "N0":
                        ret = OutValue + Mode + Range + Scale + ValueSource + error;
                        break;
                    case "N1":
                        ret = OutValue + error;
                        break;
                    case "N2":
                        ret = Mode + Range + Scale + ValueSource + ControlerStatus + InterruptCode + IsolateStatus;
                        break;
                    case "N3":
                        ret = Limit + error;
                        break;
                    case "N4":
                        ret = ErrorStatus + RateMode + VariableRate + Unit;
                        break;
                    case "N5":
                        ret = "DPI520" + Accuracy + FullScale + SerialNum;
                        break;
                    case "N7":
                        ret = Mode + Range + Scale + ValueSource + ControlerStatus + InterruptCode + OutputFormat + WaitLimitTime;
                        break;
                    case "N8":
                        // N8 carries a literal "E1" before the rate and a comma before the tare
                        // value.
                        ret = Mode + Range + Scale + ValueSource + ControlerStatus + InterruptCode + OutputFormat + WaitLimitTime + ErrorStatus + RateMode + "E1" + VariableRate + Unit + TareStatus + "," + TareValue;

                        break;
                }
                // Cleared after every successful build, so an error is sent at most once, and one
                // pending under a format that omits it is dropped.
                error = string.Empty;


                if (DpiCommandFactory.CheckSumSelection != CheckSumMode.None)
                {
                    // The "00" format pads a checksum below 10 to two digits, so 7 becomes "07";
                    // values of 100 or more give three digits.
                    ret = ret + "|" + DpiCommandFactory.GetCheckSum(ret).ToString("00");
                }

                return ret;
            }
            catch (Exception ex)
            {
                // The reply becomes this text plus the stack trace, with no checksum, and the
                // pending error stays set because the clear was skipped.
                return "something went wrong" + ex.StackTrace;
            }
        }

        public string SetFixedLength(int length, float value)
        {
            // For length 7, max is 999999 and min is -999999; a value above max returns " 999999"
            // and one below min returns "-999999", both seven characters.
            double max = Math.Pow(10, length-1) - 1;
            double min = 1 - Math.Pow(10, length-1);

            if (value > max)
            {
                return " " + max.ToString();
            }
            else if (value < min)
                return min.ToString();
            string var = Formatter.Format(value, 7);


            // Within range, the formatted text is cut to length or left-padded with spaces to it.
            if (var.Length > length)
            {
                return var.Substring(0, length);
            }
            else
                return var.PadLeft(length, ' ');

        }
        #endregion



    }

}
