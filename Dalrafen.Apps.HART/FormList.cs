/*
 * Shows one level of a device-description menu as a paged list of buttons, one per XML node
 * matched by an XPath against the online HART device's description. Instances are cached in a
 * static list keyed by that path, so GetInstance hands back the same form on reopen with its
 * buttons already built. On Load each matched node becomes a button whose usage attribute decides
 * whether it opens a child list, runs a device method, or edits a plain or enumerated property
 * found by reflection on the online device. For the visible page, value reads are queued on the
 * shared AsyncHartWorker, and GetValuesCallBack writes the results back onto the buttons through
 * the UI thread. Paging, closing child dialogs and finishing an edit all re-queue the current
 * page's reads.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BradaTia.Advantech;
using BradaTia.Windows.Forms;

namespace Dalrafen.Apps.HART
{
    public partial class FormList : Form
    {
        /// <summary>
        /// Every constructed FormList is added here, so each path string maps to at most one live
        /// form as long as callers go through GetInstance; entries stay until ClearFormListBuffer
        /// runs.
        /// </summary>
        private static List<FormList> FormListBuffer = new List<FormList>();

        private string xPath = null;
        /// <summary>
        /// Set once the buttons have been built, so a reused form skips rebuilding on later loads
        /// and only refreshes paging and value reads.
        /// </summary>
        private bool bInitialized = false;

        /// <summary>
        /// Private, so new forms come only from GetInstance, which passes an already trimmed path
        /// and relies on the registration below for later lookups.
        /// </summary>
        private FormList(string xpath)
        {
            InitializeComponent();
            // Hidden until Load finds more than one page.
            pnlPageIndicators.Visible = false;
            this.xPath = xpath;
            this.bInitialized = false;
            FormListBuffer.Add(this);
        }

        /// <summary>
        /// Disposes every cached form and empties the cache; after this GetInstance builds fresh
        /// forms, which rebuild their buttons from the device description on their next load.
        /// </summary>
        public static void ClearFormListBuffer()
        {
            foreach (FormList form in FormListBuffer)
            {
                form.Dispose(true);
            }
            FormListBuffer.Clear();
        }

        public static FormList GetInstance(string xpath)
        {
            // A null or empty path yields null instead of a form, so callers must check before
            // using the result.
            if (string.IsNullOrEmpty(xpath))
                return null;
            foreach (FormList form in FormListBuffer)
            {
                // Cached paths were trimmed when stored, so " /a " and "/a" find the same form;
                // the comparison is ordinal and case-sensitive.
                if (string.Equals(form.XPath,xpath.Trim()))
                {
                    // A reused form always reopens on its first page, whatever page it was left
                    // on.
                    form.pnlPageList.PageIndex = 0; // 重置状态
                    return form;
                }
            }
            return new FormList(xpath.Trim());
        }

        public string XPath
        {
            get
            {
                return this.xPath;
            }
        }

        /// <summary>
        /// Write-only; Load never sets it, so callers assign it after GetInstance and before
        /// showing the form.
        /// </summary>
        public string Title
        {
            set
            {
                this.lblTitle.Text = value;
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // Drops this page's pending value reads before closing, so the worker does not keep
            // calling back into a hidden form; a parent list re-queues its own reads once this
            // dialog returns.
            AsyncHartWorker.Entity.ClearList();
            // Setting DialogResult on a modal form closes it; the form is hidden rather than
            // disposed, which keeps it usable from the cache.
            base.DialogResult = DialogResult.Cancel;
        }

        private void btnDone_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Only byte and int are converted; any other type, or a string that Convert rejects (bad
        /// format or out of range), yields null because the exception is swallowed.
        /// </summary>
        public static object ConvertFromString(Type type,string objStr)
        {
            object value = null;
            try
            {
                if (type == typeof(byte))
                {
                    value = Convert.ToByte(objStr);
                }
                else if (type == typeof(int))
                {
                    value = Convert.ToInt32(objStr);
                }

            }
            catch { }
            return value;
        }

        #region Event handles
        private void FormList_Load(object sender, EventArgs e)
        {
            // With no device or no description there is nothing to list, so any buttons from a
            // previous build are cleared and no reads are queued.
            if (uHARTApp.HartEntity.OnlineDevice == null ||
                uHARTApp.HartEntity.OnlineDevice.DeviceDescription == null)
            {
                pnlPageList.Clear();
                return;
            }
            if (string.IsNullOrEmpty(xPath))
                return;

            if (!bInitialized)
            {
                // 创建菜单条目
                System.Xml.XmlNodeList nodeList = null;
                // SelectNodes throws on a malformed XPath; the form is then left empty and
                // uninitialized, so the next load tries again.
                try
                {
                    nodeList = uHARTApp.HartEntity.OnlineDevice.DeviceDescription.SelectNodes(xPath);
                }
                catch
                {
                    return;
                }
                // Layout is suspended while every button is added so the panel is laid out once at
                // the end.
                this.SuspendLayout();
                foreach (System.Xml.XmlNode node in nodeList)
                {
                    ucPropertyItemButton btn = new ucPropertyItemButton();
                    btn.Size = new Size(600,50);
                    pnlPageList.Add(btn);

                    System.Xml.XmlAttribute attrUsage = node.Attributes["usage"];
                    if (attrUsage != null)
                    {
                        btn.SetUsage(attrUsage.Value);
                    }
                    System.Xml.XmlAttribute attrLabel = node.Attributes["label"];
                    if (attrLabel != null)
                    {
                        btn.Text = uHARTApp.GetHartDDLabel(attrLabel.Value);
                        // The button's own path narrows this list's path to the node with the same
                        // label, with the label passed through Formatter.XPathLiteral; child
                        // lookups and enum lookups append to it.
                        btn.XPath = this.xPath + "[@label=" + BradaTia.Text.Formatter.XPathLiteral(attrLabel.Value) + "]";
                    }


                    System.Xml.XmlAttribute attrProperty = node.Attributes["property"];
                    System.Xml.XmlAttribute attrAppendixProperty = node.Attributes["appendix"];
                    // The property attribute names a property of the online device, optionally
                    // with a fixed value after '=': "X = 3" splits into "X " and " 3", giving
                    // property X and, for a byte or int property, value 3.
                    if (attrProperty != null)
                    {
                        try
                        {
                            string[] propertyDefs = attrProperty.Value.Split('=');
                            btn.Property = uHARTApp.HartEntity.OnlineDevice.GetType().GetProperty(propertyDefs[0].Trim());
                            if (propertyDefs.Length >= 2)
                                btn.PropertyValue = ConvertFromString(btn.Property.PropertyType,propertyDefs[1].Trim());
                            if (attrAppendixProperty != null)
                                btn.AppendixProperty = uHARTApp.HartEntity.OnlineDevice.GetType().GetProperty(attrAppendixProperty.Value.Trim());
                        }
                        catch
                        {
                            // Any failure while resolving (for example converting a value for a
                            // name that resolved to no property) leaves the button without a
                            // property, which disables Method, Editable and Enumerable buttons
                            // below.
                            btn.Property = null;
                        }
                    }
                    // The usage set from the attribute picks the click behaviour; a button whose
                    // usage matches none of these four branches gets no click handler.
                    if (btn.Usage == ucPropertyItemButton.NodeUsage.Node)
                    {
                        btn.Click += this.deviceBtn_Open_Click;
                    }
                    else if (btn.Usage == ucPropertyItemButton.NodeUsage.Method)
                    {
                        // The XML node is kept on Method buttons because deviceBtn_Method_Click
                        // reads its type, entry and exit attributes on click.
                        btn.UserData = node;
                        if (btn.Property != null)
                            btn.Click += this.deviceBtn_Method_Click;
                        else
                            btn.Enabled = false;
                    }
                    else if (btn.Usage == ucPropertyItemButton.NodeUsage.Editable)
                    {
                        if (btn.Property != null && btn.Property.CanWrite)
                            btn.Click += this.deviceBtn_Edit_Click;
                        else
                            btn.Enabled = false;
                    }
                    else if (btn.Usage == ucPropertyItemButton.NodeUsage.Enumerable)
                    {
                        // Only Value children that carry both a key and a label are used as the
                        // choices of an enumerated property.
                        string xpath_Enum = btn.XPath + "/Values/Value[@key and @label]";
                        System.Xml.XmlNodeList enumNodeList = uHARTApp.HartEntity.OnlineDevice.DeviceDescription.SelectNodes(xpath_Enum);
                        if (enumNodeList.Count > 0)
                        {
                            Dictionary<byte,string> dict = new Dictionary<byte,string>(enumNodeList.Count);
                            foreach (System.Xml.XmlNode enumNode in enumNodeList)
                            {
                                System.Xml.XmlAttribute attr_Key = enumNode.Attributes["key"];
                                System.Xml.XmlAttribute attr_Label = enumNode.Attributes["label"];
                                if (attr_Key != null && attr_Label != null)
                                {
                                    try
                                    {
                                        // Keys must parse as 0–255; a bad or out-of-range key is
                                        // skipped, and a repeated key keeps the last label seen.
                                        byte key = byte.Parse(attr_Key.Value);
                                        dict[key] = attr_Label.Value;
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                            // The dictionary stays in UserData for both display (mapping the read
                            // byte to a label) and the enum edit dialog; with no matching values
                            // UserData stays null and clicks do nothing.
                            btn.UserData = dict;
                        }
                        if (btn.Property != null && btn.Property.CanWrite)
                            btn.Click += this.deviceBtn_Enum_Edit_Click;
                        else
                            btn.Enabled = false;
                    }
                }
                this.ResumeLayout(false);

                pnlPageList.PageIndex = 0;
                bInitialized = true;

            }
            // Shows the page indicator only for lists longer than one page, e.g. "1/3" for the
            // first of three pages.
            if (pnlPageList.Pages > 1)
            {
                pnlPageIndicators.Visible = true;
                lblPages.Text = string.Format("{0}/{1}",pnlPageList.PageIndex+1,pnlPageList.Pages);
            }
            // Value reads are queued only for the page that is showing.
            if (pnlPageList.Count > 0)
                this.InitPageAsyncHartCalls();
        }

        private delegate void SetRichBtnValueTextCallback(ucPropertyItemButton btn,int type, string text);
        /// <summary>
        /// Reads may complete off the UI thread; in that case the call is re-run through Invoke on
        /// this form so the button is only touched on its own thread. Type 1 writes the appendix
        /// text, anything else the main value text.
        /// </summary>
        private void SetRichBtnValueText(ucPropertyItemButton btn,int type, string text)
        {
            if (btn == null) return;
            if (btn.InvokeRequired)
            {
                SetRichBtnValueTextCallback d = new SetRichBtnValueTextCallback(SetRichBtnValueText);
                this.Invoke(d,new object[] {btn,type,text});
            }
            else
            {
                if (type == 1)
                    btn.AppendixText = text;
                else
                    btn.ValueText = text;
            }
        }

        /// <summary>
        /// Runs once per queued call; it works out which of the button's two properties was read,
        /// formats the value and shows it. The result is left Uncertain unless the read or
        /// formatting throws, which marks it Failure and paints the text red.
        /// </summary>
        private void GetValuesCallBack(AsyncHartCall call, out AsyncHartCallResult callResult)
        {
            callResult = AsyncHartCallResult.Uncertain;
            if (call == null) return;
            System.Reflection.PropertyInfo pi = call.Property;
            if (pi == null)  return;
            ucPropertyItemButton btn = call.UserData as ucPropertyItemButton;
            // Method buttons show no value, so their reads are ignored here.
            if (btn == null || btn.Usage == ucPropertyItemButton.NodeUsage.Method)
                return;
            int type = 0;
            // This placeholder is what the button shows if reading or formatting fails.
            string strMessage = ucPropertyItemButton.NoValueText;
            System.Drawing.Color message_Color = System.Drawing.Color.White;
            try
            {
                // 获取值成功
                if (pi == btn.Property)
                {
                    type = 0;
                    object objValue = pi.GetValue(uHARTApp.HartEntity.OnlineDevice, null);
                    if (btn.Usage == ucPropertyItemButton.NodeUsage.Enumerable && btn.UserData != null)
                    {
                        // switch to hart label
                        Dictionary<byte, string> dictEnums = (Dictionary<byte, string>)btn.UserData;
                        // The property value must be a boxed byte and present as a key; otherwise
                        // the cast or lookup throws and the button shows the placeholder in red.
                        byte key = (byte)objValue;
                        strMessage = uHARTApp.GetHartDDLabel(dictEnums[key]);
                    }
                    else if (pi.PropertyType == typeof(DateTime))
                    {
                        DateTime dateValue = (DateTime)objValue;
                        // The date is kept on the button so deviceBtn_Edit_Click can open the date
                        // editor only after a value has been read.
                        btn.UserData = dateValue;
                        strMessage = dateValue.ToShortDateString();
                    }
                    else
                        strMessage = objValue.ToString();
                    
                }
                 
                else if (pi == btn.AppendixProperty)
                {
                    // Type 1 routes the text to the appendix area of the same button.
                    type = 1;
                    strMessage = pi.GetValue(uHARTApp.HartEntity.OnlineDevice, null).ToString();
                }
            }
            catch
            {
                callResult = AsyncHartCallResult.Failure;
                message_Color = System.Drawing.Color.Red;
            }
            finally
            {
                // Colour is only set for writable properties: white on success, red on failure.
                if ((type == 0) && pi.CanWrite)
                    btn.ValueColor = message_Color;
                else if ((type == 1) && pi.CanWrite)
                    btn.AppendixColor = message_Color;
                SetRichBtnValueText(btn, type, strMessage);
            }
        }


        /// <summary>
        /// Queues reads for the buttons on the current page only. With 7 items per page, 17 items
        /// and PageIndex 2, the start is 14 and the count is 17 − 14 = 3; a start past the end
        /// gives a count of 0.
        /// </summary>
        private void InitPageAsyncHartCalls()
        {
            int indexStart = pnlPageList.PageIndex * pnlPageList.ItemsPerPage;
            int indexCount = pnlPageList.Count - indexStart;
            if (indexCount >= pnlPageList.ItemsPerPage)
                indexCount = pnlPageList.ItemsPerPage;
            else if (indexCount <= 0)
                indexCount = 0;
            // Pending calls from the previous page or another list are dropped first, so only what
            // is now visible is read.
            AsyncHartWorker.Entity.ClearList();
            for (int i = 0; i < indexCount; i++)
            {
                ucPropertyItemButton btn = (ucPropertyItemButton)pnlPageList.Item(indexStart + i);

                // Two calls per button, one for the value and one for the appendix; a button with
                // no appendix property still queues a call, and GetValuesCallBack returns at once
                // for a null property.
                AsyncHartCall callValue = new AsyncHartCall(btn.Property,
                    new AsyncHartCallBack(GetValuesCallBack), 1, btn);
                AsyncHartWorker.Entity.AddAsyncHartCall(callValue);

                AsyncHartCall callAppendix = new AsyncHartCall(btn.AppendixProperty,
                    new AsyncHartCallBack(GetValuesCallBack), 1, btn);
                AsyncHartWorker.Entity.AddAsyncHartCall(callAppendix);
            }
        }

        private void deviceBtn_Open_Click(object sender, EventArgs e)
        {
            ucPropertyItemButton btn = sender as ucPropertyItemButton;
            if (btn == null) return;
            if (string.IsNullOrEmpty(btn.XPath)) return;
            
            // A child list exists only if this node has Node children; clicking a node without
            // them does nothing.
            string xpath_Node = btn.XPath + "/Node";
            System.Xml.XmlNodeList nodeList = uHARTApp.HartEntity.OnlineDevice.DeviceDescription.SelectNodes(xpath_Node);
            if (nodeList.Count > 0)
            {
                // The child comes from the cache, so opening the same node twice reuses its form
                // and built buttons.
                FormList frm = FormList.GetInstance(xpath_Node);
                frm.Title = btn.Text;
                DialogResult result = frm.ShowDialog();
                // The child's close button cleared the worker's list, so this page's reads are
                // queued again.
                this.InitPageAsyncHartCalls();
            }
        }

        private void btnPre_Click(object sender, EventArgs e)
        {
            // On the first page the button only beeps; otherwise it steps back, updates the "n/m"
            // label and re-queues reads for the new page.
            if (pnlPageList.PageIndex > 0)
            {
                pnlPageList.PageIndex -= 1;
                lblPages.Text = string.Format("{0}/{1}",pnlPageList.PageIndex + 1,pnlPageList.Pages);
                InitPageAsyncHartCalls();
                pnlPageList.Refresh();
            }
            else
            {
                pnlPageList.PageIndex = 0;
                ISusi.Beep();
            }
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            // On the last page the button only beeps; otherwise it steps forward, updates the
            // label and re-queues reads.
            if (pnlPageList.PageIndex < pnlPageList.Pages - 1)
            {
                pnlPageList.PageIndex += 1;
                lblPages.Text = string.Format("{0}/{1}",pnlPageList.PageIndex + 1,pnlPageList.Pages);
                InitPageAsyncHartCalls();
                pnlPageList.Refresh();
            }
            else
            {
                pnlPageList.PageIndex = pnlPageList.Pages - 1;
                ISusi.Beep();
            }

        }

        private void deviceBtn_Edit_Click(object sender, EventArgs e)
        {
            ucPropertyItemButton btn = sender as ucPropertyItemButton;
            if (btn == null) return;
            Form frm = null;
            // The editor depends on the property type; byte, float and UInt32 share the numeric
            // editor, and other types open nothing.
            if (btn.Property.PropertyType == typeof(Byte) ||
                btn.Property.PropertyType == typeof(float) ||
                btn.Property.PropertyType == typeof(UInt32))
            {
                FormEditForNumeric frmNumeric = new FormEditForNumeric(btn.Text, btn.Property);
                if (btn.Property.PropertyType == typeof(Byte))
                {
                    // Byte limits are 0 to 255.
                    frmNumeric.Lower = 0x00;
                    frmNumeric.Upper = 0xFF;
                }
                else if (btn.Property.PropertyType == typeof(UInt32))
                {

                    // UInt32 values are limited to 0 through 0xFFFFFF (16777215).
                    frmNumeric.Lower = 0x000000;
                    frmNumeric.Upper = 0xFFFFFF;
                }
                frmNumeric.ValueText = btn.ValueText;
                frm = frmNumeric;
            }
            else if (btn.Property.PropertyType == typeof(string))
            {
                FormEditForCharacter frmString = new FormEditForCharacter(btn.Text, btn.Property);
                if (btn.ValueText != null)
                    frmString.KeyboardText = btn.ValueText.TrimEnd(null);
                frmString.KeyboardTextMaxLength = btn.ValueText.Length;
                frm = frmString;
            }
            else if (btn.Property.PropertyType == typeof(DateTime) && btn.UserData is DateTime)
            {
                FormEditForDate frmDate = new FormEditForDate(btn.Text, btn.Property, (DateTime)btn.UserData);
                frm = frmDate;
            }

            if (frm != null)
            {
                // Values are re-read only when the edit was confirmed; the editor is disposed
                // either way.
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    this.InitPageAsyncHartCalls();
                }
                frm.Dispose();
            }

        }

        private void deviceBtn_Enum_Edit_Click(object sender, EventArgs e)
        {
            ucPropertyItemButton btn = sender as ucPropertyItemButton;
            // Needs the value dictionary built during Load; enum buttons without one do nothing.
            if (btn == null || btn.UserData == null) return;
            using (FormEditForEnumerator frm = new FormEditForEnumerator(btn.Text, btn.Property, (Dictionary<byte, string>)btn.UserData))
            {
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    this.InitPageAsyncHartCalls();
                }
            }
        }

        private void deviceBtn_Method_Click(object sender, EventArgs e)
        {
            ucPropertyItemButton btn = sender as ucPropertyItemButton;
            if (btn == null || btn.UserData == null) return;
            System.Xml.XmlNode node = btn.UserData as System.Xml.XmlNode;
            if (node == null) return;
            System.Xml.XmlAttribute attrType = node.Attributes["type"];
            System.Xml.XmlAttribute attrEntry = node.Attributes["entry"];
            System.Xml.XmlAttribute attrExit = node.Attributes["exit"];
            // The method type comes from the node's type attribute; without it the type stays 0,
            // which matches no branch, so the click does nothing.
            byte methodType = 0;
            System.Reflection.PropertyInfo piEntry = null;
            System.Reflection.PropertyInfo piExit = null;
            if (attrType != null)
                methodType = byte.Parse(attrType.Value.Trim());
            if (attrEntry != null)
                piEntry = uHARTApp.HartEntity.OnlineDevice.GetType().GetProperty(attrEntry.Value.Trim());
            if (attrExit != null)
                piExit = uHARTApp.HartEntity.OnlineDevice.GetType().GetProperty(attrExit.Value.Trim());
            // Types 1, 21 and 22 share the same dialog, with daType 0, 2 and 3 respectively.
            if (methodType == 1 ||
                methodType == 21 ||
                methodType == 22)
            {
                int daType = 0;
                if (methodType == 1)
                    daType = 0;
                else if (methodType == 21)
                    daType = 2;
                else if (methodType == 22)
                    daType = 3;
                // For daType 2 and 3 the entry property is set to true before the dialog opens; if
                // setting it throws, the dialog is not shown.
                if ((daType == 2 || daType == 3) && piEntry != null)
                {
                    try
                    {
                        piEntry.SetValue(uHARTApp.HartEntity.OnlineDevice, (object)true, null);
                    }
                    catch
                    {
                        return;
                    }
                }
                // The exit property, if named, is passed on to the dialog with the button's
                // property.
                FormServiceForDA frmDA_4_20 = FormServiceForDA.GetInstance(daType, btn.Text, btn.Property, piExit);
                frmDA_4_20.ShowDialog();
            }
            else if (methodType == 3)
            {
                FormServiceForPressureZero frmZero = FormServiceForPressureZero.GetInstance(btn.Text, btn.Property);
                frmZero.ShowDialog();
            }
            else if (methodType == 4)
            {
                // If the property cannot be read as a float, the trim dialog starts from 0.
                float value = 0;
                try
                {
                    value = (float)btn.Property.GetValue(uHARTApp.HartEntity.OnlineDevice, null);
                }
                catch { }
                FormServiceForSensorTrim frmTrim = FormServiceForSensorTrim.GetInstance(btn.Text,btn.Property,value);
                frmTrim.ShowDialog();
            }
            else if (methodType == 5 && btn.Property != null)
            {
                // The fixed value parsed from the property attribute during Load is handed to the
                // confirm dialog, which is disposed when it closes.
                using (FormConfirm frmConfirm = new FormConfirm(btn.Text,btn.Property, btn.PropertyValue))
                {
                    frmConfirm.ShowDialog();
                }
            }
            else if (methodType == 6 && btn.Property != null)
            {
                // As for type 4, a failed float read leaves the starting value at 0.
                float value = 0;
                try
                {
                    value = (float)btn.Property.GetValue(uHARTApp.HartEntity.OnlineDevice, null);
                }
                catch { }
                FormServiceForReRange frmReRange = FormServiceForReRange.GetInstance(btn.Text, btn.Property,value);
                frmReRange.ShowDialog();
            }
        }
        #endregion
    }
}
