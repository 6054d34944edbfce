/*
 * Reads a method XML element into parameters looked up on the online PROFIBUS PA device, then
 * writes configured values to that device before and after the method runs. The constructor
 * resolves the Node, Submit and Control children and the repeated Entry and Exit children, each
 * through uProfibusApp.PAEntity.OnlineDevice.FindParam. DoEntryProcess writes entry values that
 * differ from what the device holds. For exit items flagged isreset, it first records the
 * parameter's current value, so a later DoExitProcess puts the value back; the reset only works if
 * entry runs before exit. Both paths go through one helper that shows the writing dialog and
 * reports a PAError or exception.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

using BradaTia.Windows.Forms;
using BradaTia.FieldBus.Profibus;
using BradaTia.FieldBus.Profibus.Devices.Params;

namespace Dalrafen.Apps.Profibus
{
    /// <summary>
    /// Holds the parameters and target values of one method element; entry, exit and reset lists
    /// are parallel, so the same index refers to the same XML child.
    /// </summary>
    public class MethodNodeInfo : IDisposable
    {
        private bool isDisposed = false;
        private XmlNode methodNode = null;

        /// <summary>
        /// Stays 255 when the element has no type attribute or parsing fails, which matches none of
        /// the MethodType constants.
        /// </summary>
        private byte methodType = 255;

        private Param showParam = null;
        private List<Param> entryParams = null;
        /// <summary>
        /// Values are the raw strings from the value attributes; conversion happens only when
        /// compared or written.
        /// </summary>
        private List<object> entryValues = null;
        private List<Param> exitParams = null;
        private List<object> exitValues = null;
        /// <summary>
        /// Filled together with exitParams and exitValues by GetParams, which adds to all three
        /// lists or to none, so their counts stay equal.
        /// </summary>
        private List<bool> exitValueIsResets = null;

        private Param submitParam = null;
        private object submitValue = null;

        private Param controlParam = null;
        private Param controlURVParam = null;
        private Param controlLRVParam = null;


        public byte MethodType
        {
            get { return methodType; }
        }

        public Param ShowParam
        {
            get { return showParam; }
        }

        public Param SubmitParam
        {
            get { return submitParam; }
        }

        /// <summary>
        /// The unconverted string of the Submit element's value attribute, or null if it has no
        /// value attribute.
        /// </summary>
        public object SubmitValue
        {
            get { return submitValue; }
        }

        public Param ControlParam
        {
            get { return controlParam; }
        }
        public Param ControlURVParam
        {
            get { return controlURVParam; }
        }
        public Param ControlLRVParam
        {
            get { return controlLRVParam; }
        }


        public MethodNodeInfo(XmlNode methodNode)
        {
            this.methodNode = methodNode;
            // Any exception, such as byte.Parse failing or no online device, is swallowed; steps
            // after the failing one leave their fields at their defaults.
            try
            {
                // The value attribute of the Node element is read but discarded.
                object mObject = null;
                GetParam(this.methodNode, "Node", out showParam, out mObject);
                GetParam(this.methodNode, "Submit", out submitParam, out submitValue);
                GetControlParam(this.methodNode, out controlParam, out controlURVParam, out controlLRVParam);

                // Reset flags on Entry elements are read but not kept; only Exit elements use
                // isreset.
                List<bool> outValueIsResets = null;
                GetParams(this.methodNode, "Entry", out entryParams, out entryValues, out outValueIsResets);
                GetParams(this.methodNode, "Exit", out exitParams, out exitValues, out exitValueIsResets);

                // For example type="2" gives Submit, while "300" overflows a byte, throws, and
                // leaves 255.
                XmlAttribute xmlAttribute = this.methodNode.Attributes["type"];
                if (xmlAttribute != null)
                    methodType = byte.Parse(xmlAttribute.Value.Trim());
            }
            catch
            { }
        }

        ~MethodNodeInfo()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Repeat calls return at once; the finalizer path, with disposing false, only sets the
        /// flag.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (isDisposed)
                return;

            if (disposing)
            {
                methodNode = null;

                if (entryParams != null)
                {
                    entryParams.Clear();
                    entryParams = null;
                }
                if (entryValues != null)
                {
                    entryValues.Clear();
                    entryValues = null;
                }

                if (exitParams != null)
                {
                    exitParams.Clear();
                    exitParams = null;
                }
                if (exitValues != null)
                {
                    exitValues.Clear();
                    exitValues = null;
                }
                if (exitValueIsResets != null)
                {
                    exitValueIsResets.Clear();
                    exitValueIsResets = null;
                }

                showParam = null;
                submitParam = null;
                submitValue = null;
                controlParam = null;
            }

            isDisposed = true;
        }

        /// <summary>
        /// Builds the list of entry parameters that need writing and sends it as one batch; a null,
        /// empty or mismatched pair of lists writes nothing.
        /// </summary>
        public void DoEntryProcess()
        {
            if (entryParams == null || entryValues == null)
                return;
            if (entryParams.Count == 0 || entryValues.Count == 0 || entryParams.Count != entryValues.Count)
                return;

            List<Param> pParams = new List<Param>();
            List<object> pObjects = new List<object>();

            for (int m = 0; m < entryParams.Count; m++)
            {
                Param pParam = entryParams[m];
                if (pParam == null)
                    continue;

                // A parameter whose IsGood is false is written without comparing, and it gets no
                // exit reset capture.
                if (!pParam.IsGood)
                {
                    pParams.Add(pParam);
                    pObjects.Add(entryValues[m]);
                }
                else
                {
                    // Compares the big-endian bytes of the device's current value with those of
                    // the target; equal bytes mean the write is skipped.
                    byte[] oByteData = pParam.ToBigEndianBytes();
                    byte[] nByteData = pParam.ToBigEndianBytes(entryValues[m]);

                    if (!isEqual(oByteData, nByteData))
                    {
                        pParams.Add(pParam);
                        pObjects.Add(entryValues[m]);
                    }

                    //重置Exit参数
                    if (exitParams != null
                        && exitValues != null
                        && exitValueIsResets != null
                        && exitParams.Count == exitValueIsResets.Count)
                    {
                        // Exit items are matched to this entry parameter by reference, since both
                        // came from the same FindParam lookup.
                        for (int i = 0; i < exitValueIsResets.Count; i++)
                        {
                            if (exitValueIsResets[i]
                                && pParam == exitParams[i])
                            {
                                // Runs before the batch write at the end of the method, so the
                                // stored exit value is the device value from before the entry
                                // write; DoExitProcess later writes it back.
                                exitValues[i] = pParam.GetValue();
                            }
                        }
                    }
                }
            }

            // With an empty list no dialog is shown.
            DoWrittingParamsProcess(pParams, pObjects);
        }

        /// <summary>
        /// Mirrors DoEntryProcess for exit items: parameters that are not good, or whose bytes
        /// differ from the stored exit value, are written in one batch.
        /// </summary>
        public void DoExitProcess()
        {
            if (exitParams == null || exitValues == null)
                return;
            if (exitParams.Count == 0 || exitValues.Count == 0 || exitParams.Count != exitValues.Count)
                return;

            List<Param> toWrittingParams = new List<Param>();
            List<object> toWrittingValues = new List<object>();

            for (int m = 0; m < exitParams.Count; m++)
            {
                Param pParam = exitParams[m];
                if (pParam == null)
                    continue;

                if (!pParam.IsGood)
                {
                    toWrittingParams.Add(pParam);
                    toWrittingValues.Add(exitValues[m]);
                }
                else
                {
                    byte[] oldByteData = pParam.ToBigEndianBytes();
                    byte[] newByteData = pParam.ToBigEndianBytes(exitValues[m]);

                    if (!isEqual(oldByteData, newByteData))
                    {
                        toWrittingParams.Add(pParam);
                        toWrittingValues.Add(exitValues[m]);
                    }
                }
            }
            DoWrittingParamsProcess(toWrittingParams, toWrittingValues);
        }

        /// <summary>
        /// Only a non-empty batch opens the dialog. OK and any result other than Abort are ignored.
        /// On Abort, a PAError result is shown as an information message, any other exception as a
        /// warning. Nothing is retried.
        /// </summary>
        private void DoWrittingParamsProcess(List<Param> toWrittingParams, List<object> toWrittingValues)
        {
            if (toWrittingParams.Count > 0)
            {
                DialogResult mResult = FormWaiting.Entity.ShowWritingDialog(toWrittingParams, toWrittingValues);
                if (mResult == DialogResult.OK)
                { }
                else if (mResult == DialogResult.Abort && FormWaiting.Result != null)
                {
                    PAError pPAError = FormWaiting.Result as PAError;
                    if (pPAError != null)
                    {
                        IMessageBox.Show(uProfibusApp.GetProfibusErrorMessage(pPAError), "PROFIBUS PA",
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }

                    Exception mEx = FormWaiting.Result as Exception;
                    if (mEx != null)
                    {
                        IMessageBox.Show(mEx.Message, "PROFIBUS PA",
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
            }
        }

        /// <summary>
        /// Null arrays count as unequal, so if either byte conversion returns null the parameter is
        /// written.
        /// </summary>
        private bool isEqual(byte[] firstBytes, byte[] secondBytes)
        {
            if (firstBytes == null || secondBytes == null)
                return false;

            if (firstBytes.Length != secondBytes.Length)
                return false;

            for (int i = 0; i < firstBytes.Length; i++)
            {
                if (firstBytes[i] != secondBytes[i])
                    return false;
            }

            return true;
        }

        /// <summary>
        /// The value is kept even when the name attribute is missing or names no parameter, so
        /// refValue can be set while refParam is null.
        /// </summary>
        private static void GetParam(XmlNode mNode, string elementStr, out Param refParam, out object refValue)
        {
            refParam = null;
            refValue = null;

            if (mNode == null || string.IsNullOrEmpty(elementStr))
                return;

            XmlNode refNode = null;
            // An invalid path throws, which is caught and handled as if no element matched.
            try { refNode = mNode.SelectSingleNode(elementStr); }
            catch { }

            if (refNode != null)
            {
                XmlAttribute nameAttr = refNode.Attributes["name"];
                XmlAttribute valueAttr = refNode.Attributes["value"];

                if (valueAttr != null)
                    refValue = valueAttr.Value;

                if (nameAttr != null)
                {
                    Param pParam = uProfibusApp.PAEntity.OnlineDevice.FindParam(nameAttr.Value);
                    if (pParam != null)
                    {
                        refParam = pParam;
                    }
                }
            }
        }

        /// <summary>
        /// Returns null lists when no child matches, but non-null lists that may be empty when
        /// children exist and none resolve; callers treat both as nothing to do.
        /// </summary>
        private static void GetParams(XmlNode mNode, string elementStr, out List<Param> paramList, out List<object> valueList, out List<bool> isValueResetList)
        {
            paramList = null;
            valueList = null;
            isValueResetList = null;

            if (mNode == null || string.IsNullOrEmpty(elementStr))
                return;

            XmlNodeList refNodeList = null;
            bool outIsValueReset = false;
            try { refNodeList = mNode.SelectNodes(elementStr); }
            catch { }

            if (refNodeList == null || refNodeList.Count == 0)
                return;

            paramList = new List<Param>();
            valueList = new List<object>();
            isValueResetList = new List<bool>();
            foreach (XmlNode refNode in refNodeList)
            {
                if (refNode != null)
                {
                    XmlAttribute nameAttr = refNode.Attributes["name"];
                    XmlAttribute valueAttr = refNode.Attributes["value"];
                    XmlAttribute isresetAttr = refNode.Attributes["isreset"];

                    if (nameAttr != null)
                    {
                        Param pParam = uProfibusApp.PAEntity.OnlineDevice.FindParam(nameAttr.Value);
                        if (pParam != null)
                        {
                            // A child is kept only when its parameter is found and it has a value
                            // attribute; otherwise it is dropped from all three lists.
                            if (valueAttr != null)
                            {
                                paramList.Add(pParam);
                                valueList.Add(valueAttr.Value);

                                // Reset defaults to false for each child, and is reset here
                                // because the variable is shared across iterations.
                                outIsValueReset = false;
                                try
                                {
                                    // Convert.ToBoolean accepts "true" or "false" in any case;
                                    // text such as "1" throws and leaves false.
                                    if (isresetAttr != null)
                                        outIsValueReset = Convert.ToBoolean(isresetAttr.Value);
                                }
                                catch
                                { }
                                isValueResetList.Add(outIsValueReset);
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Resolves up to three parameters from the Control element's name, urv and lrv attributes;
        /// each is looked up separately, and a missing or unknown one stays null.
        /// </summary>
        private static void GetControlParam(XmlNode mNode, out Param refParam, out Param refURVParam, out Param refLRVParam)
        {
            refParam = null;
            refURVParam = null;
            refLRVParam = null;

            if (mNode == null)
                return;

            XmlNode refNode = null;
            try { refNode = mNode.SelectSingleNode("Control"); }
            catch { }

            if (refNode != null)
            {
                XmlAttribute nameAttr = refNode.Attributes["name"];
                XmlAttribute urvAttr = refNode.Attributes["urv"];
                XmlAttribute lrvAttr = refNode.Attributes["lrv"];

                if (nameAttr != null)
                {
                    Param pControlParam = uProfibusApp.PAEntity.OnlineDevice.FindParam(nameAttr.Value);
                    if (pControlParam != null)
                    {
                        refParam = pControlParam;
                    }
                }
                if (urvAttr != null)
                {
                    Param pControlParam = uProfibusApp.PAEntity.OnlineDevice.FindParam(urvAttr.Value);
                    if (pControlParam != null)
                    {
                        refURVParam = pControlParam;
                    }
                }

                if (lrvAttr != null)
                {
                    Param pControlParam = uProfibusApp.PAEntity.OnlineDevice.FindParam(lrvAttr.Value);
                    if (pControlParam != null)
                    {
                        refLRVParam = pControlParam;
                    }
                }
            }
        }
    }

    /// <summary>
    /// The values of a DD Method node's type attribute (MethodNodeInfo.MethodType).
    /// </summary>
    public static class MethodType
    {
        public const byte PressureZero = 0;
        public const byte SensorTrim = 1;
        public const byte Submit = 2;
    }
}
