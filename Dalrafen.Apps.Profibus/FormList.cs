/*
 * Shows one level of a device-description menu tree as a paged list of buttons, and fetches values
 * for the page being shown in the background. Forms are cached per XPath in a static list, so
 * GetInstance hands back the same form, with its buttons already built, each time a path is
 * reopened. On load the form selects XML nodes with its XPath from the online device description
 * and makes one button per node. Menu buttons open a child FormList, parameter buttons open an
 * editor for the parameter's type, and method buttons open a method dialog. Page changes, returns
 * from dialogs and edits clear the shared AsyncWorker queue and queue reads for the current page;
 * the read callback writes results back to the buttons on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

using BradaTia.FieldBus.Profibus;
using BradaTia.FieldBus.Profibus.Devices.Params;
using BradaTia.Windows.Forms;

namespace Dalrafen.Apps.Profibus
{
    public partial class FormList : Form
    {
        // 窗体缓冲区
        //--------------------------------------
        private static List<FormList> FormListBuffer = new List<FormList>();

        /// <summary>
        /// Calls the protected Dispose(true) on every cached form, which is allowed from inside the
        /// class. It then empties the cache so that later GetInstance calls build fresh forms.
        /// </summary>
        public static void FreeMemory()
        {
            foreach (FormList frm in FormListBuffer)
                frm.Dispose(true);
            FormListBuffer.Clear();
        }

        // Form Construct && Initialize Functions
        //--------------------------------------------------
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is released here; the cache entry for this form is not
            // removed.
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            global::System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormList));
            this.pnlTitle = new BradaTia.Windows.Forms.ucPanel();
            this.lblTitle = new BradaTia.Windows.Forms.ucLabel();
            this.btnClose = new BradaTia.Windows.Forms.ucButton();
            this.pnlPageList = new BradaTia.Windows.Forms.ucPagePanel();
            this.pnlPageIndicators = new BradaTia.Windows.Forms.ucPanel();
            this.btnPre = new BradaTia.Windows.Forms.ucButton();
            this.lblPages = new BradaTia.Windows.Forms.ucLabel();
            this.btnNext = new BradaTia.Windows.Forms.ucButton();
            this.pnlTitle.SuspendLayout();
            this.pnlPageIndicators.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlTitle
            // 
            this.pnlTitle.Background = ((System.Drawing.Image)(resources.GetObject("pnlTitle.Background")));
            this.pnlTitle.Controls.Add(this.lblTitle);
            this.pnlTitle.Controls.Add(this.btnClose);
            this.pnlTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTitle.Location = new System.Drawing.Point(0, 0);
            this.pnlTitle.Name = "pnlTitle";
            this.pnlTitle.Size = new System.Drawing.Size(800, 73);
            this.pnlTitle.TextFont = new System.Drawing.Font("Microsoft YaHei", 12F);
            // 
            // lblTitle
            // 
            this.lblTitle.Alignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblTitle.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
            this.lblTitle.ForeColor = System.Drawing.Color.White;
            this.lblTitle.LocalizableTextKeyword = "";
            this.lblTitle.Location = new System.Drawing.Point(200, 6);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(400, 60);
            this.lblTitle.TabIndex = 44;
            this.lblTitle.Transparent = true;
            // 
            // btnClose
            // 
            this.btnClose.ActiveImage = ((System.Drawing.Image)(resources.GetObject("btnClose.ActiveImage")));
            this.btnClose.Image = ((System.Drawing.Image)(resources.GetObject("btnClose.Image")));
            this.btnClose.Location = new System.Drawing.Point(0, 0);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(89, 73);
            this.btnClose.TabIndex = 0;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // pnlPageList
            // 
            this.pnlPageList.ItemsPerPage = 7;
            this.pnlPageList.Location = new System.Drawing.Point(60, 77);
            this.pnlPageList.Name = "pnlPageList";
            this.pnlPageList.Size = new System.Drawing.Size(550, 396);
            // 
            // pnlPageIndicators
            // 
            this.pnlPageIndicators.BackColor = System.Drawing.Color.Black;
            this.pnlPageIndicators.Controls.Add(this.btnPre);
            this.pnlPageIndicators.Controls.Add(this.lblPages);
            this.pnlPageIndicators.Controls.Add(this.btnNext);
            this.pnlPageIndicators.Location = new System.Drawing.Point(648, 291);
            this.pnlPageIndicators.Name = "pnlPageIndicators";
            this.pnlPageIndicators.Size = new System.Drawing.Size(102, 160);
            // 
            // btnPre
            // 
            this.btnPre.ActiveImage = ((System.Drawing.Image)(resources.GetObject("btnPre.ActiveImage")));
            this.btnPre.Font = new System.Drawing.Font("Lucida Sans Unicode", 14F);
            this.btnPre.ForeColor = System.Drawing.Color.White;
            this.btnPre.Image = ((System.Drawing.Image)(resources.GetObject("btnPre.Image")));
            this.btnPre.Location = new System.Drawing.Point(4, 4);
            this.btnPre.Name = "btnPre";
            this.btnPre.Size = new System.Drawing.Size(95, 50);
            this.btnPre.TabIndex = 2;
            this.btnPre.Click += new System.EventHandler(this.btnPre_Click);
            // 
            // lblPages
            // 
            this.lblPages.Alignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblPages.BackColor = System.Drawing.Color.Black;
            this.lblPages.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
            this.lblPages.ForeColor = System.Drawing.Color.White;
            this.lblPages.Location = new System.Drawing.Point(4, 56);
            this.lblPages.Name = "lblPages";
            this.lblPages.Size = new System.Drawing.Size(95, 50);
            this.lblPages.TabIndex = 6;
            this.lblPages.Text = "ucLabel1";
            // 
            // btnNext
            // 
            this.btnNext.ActiveImage = ((System.Drawing.Image)(resources.GetObject("btnNext.ActiveImage")));
            this.btnNext.Font = new System.Drawing.Font("Lucida Sans Unicode", 14F);
            this.btnNext.ForeColor = System.Drawing.Color.White;
            this.btnNext.Image = ((System.Drawing.Image)(resources.GetObject("btnNext.Image")));
            this.btnNext.Location = new System.Drawing.Point(4, 107);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(95, 50);
            this.btnNext.TabIndex = 3;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // FormList
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(800, 480);
            this.ControlBox = false;
            this.Controls.Add(this.pnlPageIndicators);
            this.Controls.Add(this.pnlPageList);
            this.Controls.Add(this.pnlTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormList";
            this.Text = "FormList";
            this.Load += new System.EventHandler(this.FormList_Load);
            this.pnlTitle.ResumeLayout(false);
            this.pnlPageIndicators.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private IContainer components = null;
        private ucPanel pnlTitle;
        private ucLabel lblTitle;
        private ucButton btnClose;
        private ucPagePanel pnlPageList;
        private ucPanel pnlPageIndicators;
        private ucButton btnPre;
        private ucLabel lblPages;
        private ucButton btnNext;

        /// <summary>
        /// Path that selected this form's nodes and the key GetInstance matches on. The value is
        /// stored exactly as passed to the constructor.
        /// </summary>
        private string xPath = null;
        public string XPath { get { return xPath; } }

        /// <summary>
        /// Stays false until the buttons have been built. This keeps a later Load on a cached
        /// instance from adding them again, and lets a failed XPath selection try again next time.
        /// </summary>
        private bool bInitialized = false;

        public FormList(string xpath)
        {
            InitializeComponent();
            // The page controls stay hidden until FormList_Load finds more than one page.
            this.pnlPageIndicators.Visible = false;
            xPath = xpath;
            bInitialized = false;

            // Every constructed form joins the static cache, including ones built directly rather
            // than through GetInstance. Only FreeMemory removes them.
            FormListBuffer.Add(this);
        }

        /// <summary>
        /// Returns null for a null or empty path. Otherwise the path is trimmed before matching, so
        /// " /a" and "/a" share one form.
        /// </summary>
        public static FormList GetInstance(string xpath)
        {
            if (string.IsNullOrEmpty(xpath))
                return null;

            foreach (FormList f in FormListBuffer)
            {
                if (string.Equals(f.XPath, xpath.Trim()))
                {
                    // A reused form is sent back to its first page, but lblPages is not rewritten
                    // here; FormList_Load writes it when it runs.
                    f.pnlPageList.PageIndex = 0;
                    return f;
                }
            }

            // Nothing in the cache matched, so a new form is built; its constructor adds it to the
            // cache.
            return new FormList(xpath.Trim());
        }

        public string Title { set { this.lblTitle.Text = value; } }


        //----------------------------------
        // 用户操作
        //----------------------------------
        // 关闭窗体
        private void btnClose_Click(object sender, EventArgs e)
        {
            // Drops reads still queued for this page so they stop after the dialog closes. The
            // opening form re-queues its own page when it sees the Cancel result.
            AsyncWorker.Entity.Clear();
            this.DialogResult = DialogResult.Cancel;
        }

        // 切换前一页
        private void btnPre_Click(object sender, EventArgs e)
        {
            // On the first page the index is clamped and the device beeps instead of moving.
            if (this.pnlPageList.PageIndex <= 0)
            {
                this.pnlPageList.PageIndex = 0;
                BradaTia.Advantech.ISusi.Beep();
                return;
            }

            this.pnlPageList.PageIndex--;
            // The label is one-based: page index 0 of 3 shows "1/3".
            this.lblPages.Text = string.Format("{0}/{1}", (this.pnlPageList.PageIndex + 1), this.pnlPageList.Pages);
            // Requeue reads for the newly shown items before repainting.
            InitPageAsyncCalls();
            this.pnlPageList.Refresh();
        }

        // 切换后一页
        private void btnNext_Click(object sender, EventArgs e)
        {
            // Same clamp on the last page, where PageIndex equals Pages - 1.
            if (this.pnlPageList.PageIndex >= this.pnlPageList.Pages - 1)
            {
                this.pnlPageList.PageIndex = this.pnlPageList.Pages - 1;
                BradaTia.Advantech.ISusi.Beep();
                return;
            }

            this.pnlPageList.PageIndex++;
            this.lblPages.Text = string.Format("{0}/{1}", (this.pnlPageList.PageIndex + 1), this.pnlPageList.Pages);
            InitPageAsyncCalls();
            this.pnlPageList.Refresh();
        }

        //-------------------------------------
        // 加载窗体数据
        //-------------------------------------

        private void FormList_Load(object sender, EventArgs e)
        {
            // With no online device or no description, the list is emptied and no reads are
            // queued.
            if (uProfibusApp.PAEntity.OnlineDevice == null || uProfibusApp.PAEntity.OnlineDevice.DeviceDescription == null)
            {
                this.pnlPageList.Clear();
                return;
            }

            if (string.IsNullOrEmpty(this.xPath)) return;

            if (!this.bInitialized)
            {
                XmlNodeList nodes = null;
                // A malformed XPath throws from SelectNodes. Returning here leaves bInitialized
                // false, so the next Load tries again.
                try
                {
                    nodes = uProfibusApp.PAEntity.OnlineDevice.DeviceDescription.SelectNodes(this.xPath);
                }
                catch
                {
                    return;
                }

                this.SuspendLayout();
                foreach (XmlNode node in nodes)
                {
                    ucParamItemButton btn = new ucParamItemButton();
                    // Buttons fill the panel width less 20 pixels and are 50 pixels high, with
                    // seven to a page as set in the designer.
                    btn.Size = new Size(pnlPageList.Width - 20, 50);
                    pnlPageList.Add(btn);

                    // A node whose usage matches none of the three cases still gets a button, but
                    // no text and no click handler.
                    XmlAttribute attr = node.Attributes["usage"];
                    if (attr != null) btn.SetUsage(attr.Value);

                    if (btn.Usage == ucParamItemButton.NodeUsage.Menu)
                    {
                        btn.ForeColor = Color.DarkGray;
                        btn.Click += new EventHandler(ItemBtn_Open_Click);
                        attr = node.Attributes["label"];
                        if (attr != null)
                        {
                            btn.Text = uProfibusApp.GetProfibusDDLabel(attr.Value);
                            // The child path narrows this form's path to the menu node with this
                            // label. ItemBtn_Open_Click later appends "/Node" to list that node's
                            // children.
                            btn.XPath = this.xPath + "[@usage='Menu' and @label=" + BradaTia.Text.Formatter.XPathLiteral(attr.Value) + "]";
                        }
                    }
                    else if (btn.Usage == ucParamItemButton.NodeUsage.Param)
                    {
                        attr = node.Attributes["name"];
                        if (attr != null)
                        {
                            // If no parameter has this name, Parameter is null and the button
                            // stays blank. InitPageAsyncCalls then skips it.
                            Param param = uProfibusApp.PAEntity.OnlineDevice.FindParam(attr.Value);
                            btn.Parameter = param;
                            if (param != null)
                            {
                                btn.Text = uProfibusApp.GetProfibusDDLabel(param.Label);
                                btn.XPath = null;
                                btn.UserData = param;

                                // An empty unit keeps a parameter without a unit parameter from
                                // showing a unit, since the async path never fills one in for it.
                                if (param.UnitParam == null)
                                    btn.Unit = string.Empty;
                                // Only writable parameters are enabled and wired to the editor;
                                // read-only ones are disabled.
                                if (param.IsCanWrite)
                                {
                                    btn.ForeColor = Color.DarkGray;
                                    btn.ValueColor = Color.White;
                                    btn.Enabled = true;
                                    btn.Click += new EventHandler(ItemBtn_Edit_Click);
                                }
                                else
                                    btn.Enabled = false;

                                // Storage class D parameters get a distinct value colour. They are
                                // also re-read on every page visit in InitPageAsyncCalls and
                                // GetValuesCallBack.
                                if (param.Storeage == StoreClass.D)
                                    btn.ValueColor = Color.Chocolate;
                            }
                        }
                    }
                    else if (btn.Usage == ucParamItemButton.NodeUsage.Method)
                    {
                        attr = node.Attributes["label"];
                        if (attr != null)
                        {
                            btn.ForeColor = Color.DarkGray;
                            btn.Text = uProfibusApp.GetProfibusDDLabel(attr.Value);
                            // The node itself is kept in UserData, because ItemBtn_Method_Click
                            // reads the method definition from it.
                            btn.XPath = this.xPath + "[@usage='Method' and @label='" + attr.Value + "']";
                            btn.Click += new EventHandler(ItemBtn_Method_Click);
                            btn.UserData = node;
                        }
                    }
                }
                this.ResumeLayout(false);
                // Start on the first page once the list is built.
                this.pnlPageList.PageIndex = 0;
                this.bInitialized = true;
            }

            // The page controls are shown only when paging is needed. The prev and next handlers
            // are therefore reachable only when there are at least two pages.
            if (this.pnlPageList.Pages > 1)
            {
                this.pnlPageIndicators.Visible = true;
                this.lblPages.Text = string.Format("{0}/{1}", (pnlPageList.PageIndex + 1), this.pnlPageList.Pages);
            }

            if (this.pnlPageList.Count > 0)
                InitPageAsyncCalls();
        }

        // 提交异步数值索取指令
        // ----------------------------------------
        private void InitPageAsyncCalls()
        {
            // Works out which items lie on the current page. For example, with 7 per page and 17
            // items, page index 2 starts at 14 with 3 items, while page index 1 starts at 7 and 10
            // remaining is clamped to 7.
            int startIndex = this.pnlPageList.PageIndex * this.pnlPageList.ItemsPerPage;
            int ItemsCurrentPage = this.pnlPageList.Count - startIndex;
            if (ItemsCurrentPage >= this.pnlPageList.ItemsPerPage)
                ItemsCurrentPage = this.pnlPageList.ItemsPerPage;
            else if (ItemsCurrentPage <= 0)
                ItemsCurrentPage = 0;

            // Any work still queued from an earlier page or form is discarded, so only the visible
            // buttons get reads.
            AsyncWorker.Entity.Clear();
            for (int i = 0; i < ItemsCurrentPage; i++)
            {
                ucParamItemButton btn = (ucParamItemButton)this.pnlPageList.Item(startIndex + i);
                if (btn.Parameter != null)
                {
                    // A value and unit already held as good are shown at once without a device
                    // read. Otherwise a read is queued and the callback fills the button in later.
                    if (btn.Parameter.IsGood && (btn.Parameter.UnitParam == null || btn.Parameter.UnitParam.IsGood))
                    {
                        btn.Value = btn.Parameter.ToString();
                        if (btn.Parameter.UnitParam != null)
                            btn.Unit = btn.Parameter.UnitParam.ToString();
                    }
                    else
                    {
                        AsyncWork work = new AsyncWork(btn.Parameter, GetValuesCallBack, 1, btn);
                        AsyncWorker.Entity.AddAsyncWork(work);
                    }
                    // Storage class D parameters get a second queued work item with -1 as its
                    // third argument, even when the value was just shown from the good state.
                    if (btn.Parameter.Storeage == StoreClass.D)
                    {
                        AsyncWork work = new AsyncWork(btn.Parameter, GetValuesCallBack, -1, btn);
                        AsyncWorker.Entity.AddAsyncWork(work);
                    }
                }
            }
        }


        //-----------------------------------------
        // 设置 Item 的查询值
        //-----------------------------------------

        //声明一个支持Control.Invoke方法调用的委托函数原形
        delegate void SetItemButtonValueTextCallback(ucParamItemButton btn, string valueText, string unitText);

        //用户自定义的取值方法
        private void SetItemButtonValueText(ucParamItemButton btn, string valueText, string unitText)
        {
            // Called from GetValuesCallBack, which may run off the UI thread.
            if (btn == null) return;

            //判断控件的InvokeRequired属性值，来判断是否需要进行控件Invoke，并完成相应的调用过程
            if (btn.InvokeRequired)
            {
                SetItemButtonValueTextCallback d = new SetItemButtonValueTextCallback(SetItemButtonValueText);
                this.Invoke(d, new object[] { btn, valueText, unitText });
            }
            else
            {
                btn.Unit = unitText;
                btn.Value = valueText;
            }
        }

        // 异步取值回调方法
        //------------------------------
        private void GetValuesCallBack(AsyncWork work, out AsyncWorkResult workResult)
        {
            // The result starts as Uncertain. It becomes Failure only if reading throws, and is
            // never set to anything else here.
            workResult = AsyncWorkResult.Uncertain;

            if (work == null) return;

            Param param = work.Parameter;
            if (param == null) return;

            ucParamItemButton itemBtn = work.UserData as ucParamItemButton;
            // If the early returns are taken, the button is not updated at all.
            if (itemBtn == null || itemBtn.Usage == ucParamItemButton.NodeUsage.Menu) return;

            // Placeholders are used when a read fails. The finally block always pushes them to the
            // button, so a failed read shows the default value and an empty unit.
            string paramValue = ucParamItemButton.defaultValue;
            string unitValue = string.Empty;

            try
            {
                // A good value is reused, except for storage class D parameters, which are always
                // read from the device again.
                if (param.IsGood && param.Storeage != StoreClass.D)
                    paramValue = param.ToString();
                else
                {
                    PAError error = uProfibusApp.PAEntity.OnlineDevice.ReadParam(param);
                    if (PAError.IsNullOrNoError(error))
                    {
                        paramValue = param.ToString();
                    }
                }

                // 获取单位
                //------------------------
                if (param.UnitParam != null)
                {
                    // The unit parameter is read the same way, reusing its value when good and
                    // otherwise reading it from the device.
                    if (param.UnitParam.IsGood)
                    {
                        unitValue = param.UnitParam.ToString();
                    }
                    else
                    {
                        PAError error = uProfibusApp.PAEntity.OnlineDevice.ReadParam(param.UnitParam);
                        if (PAError.IsNullOrNoError(error))
                        {
                            unitValue = param.UnitParam.ToString();
                        }
                    }
                }

            }
            catch
            {
                workResult = AsyncWorkResult.Failure;
            }
            finally
            {
                // 更新界面
                //-----------------------
                SetItemButtonValueText(itemBtn, paramValue, unitValue);
            }
        }


        //-------------------------------
        // 进入子菜单
        //-------------------------------
        private void ItemBtn_Open_Click(object sender, EventArgs e)
        {
            ucParamItemButton itemBtn = sender as ucParamItemButton;
            if (itemBtn == null) return;
            if (string.IsNullOrEmpty(itemBtn.XPath)) return;

            // Selects the children of the clicked menu node; the child form is opened only if
            // there are any.
            string subPagePath = itemBtn.XPath + "/Node";
            XmlNodeList nodes = uProfibusApp.PAEntity.OnlineDevice.DeviceDescription.SelectNodes(subPagePath);
            if (nodes.Count > 0)
            {
                // May return a cached child form, which keeps its buttons from earlier visits and
                // is sent back to page 0. The title is set again on each visit.
                FormList subForm = GetInstance(subPagePath);
                subForm.Title = itemBtn.Text;
                // The child's close button cleared the shared queue and returned Cancel, so this
                // form queues reads for its own page again.
                if (subForm.ShowDialog() == DialogResult.Cancel)
                {
                    InitPageAsyncCalls();
                }
            }
        }

        // 参数编辑
        // ---------------------------
        private void ItemBtn_Edit_Click(object sender, EventArgs e)
        {
            ucParamItemButton itemBtn = sender as ucParamItemButton;
            if (itemBtn == null || itemBtn.Parameter == null) return;

            Form editForm = null;

            // 根据类型生成编辑窗体
            //------------------------
            switch (itemBtn.Parameter.GetParamTypeCode())
            {
                // All integer widths and Float share the numeric editor, which starts with the
                // text the button currently shows.
                case ParamTypeCode.Int8:
                case ParamTypeCode.Int16:
                case ParamTypeCode.Int32:
                case ParamTypeCode.UInt8:
                case ParamTypeCode.UInt16:
                case ParamTypeCode.UInt32:
                case ParamTypeCode.Float:
                    FormEditForNumeric formEditForNumeric = new FormEditForNumeric(itemBtn.Text, itemBtn.Parameter);
                    formEditForNumeric.ValueText = itemBtn.Value;
                    editForm = formEditForNumeric;
                    break;

                // The string editor starts with the shown text minus trailing blanks and limits
                // input to the parameter's Size.
                case ParamTypeCode.String:
                    FormEditForCharacter formEditForCharacter = new FormEditForCharacter(itemBtn.Text, itemBtn.Parameter);
                    if (itemBtn.Value != null)
                        formEditForCharacter.KeyboardText = itemBtn.Value.TrimEnd();
                    editForm = formEditForCharacter;
                    formEditForCharacter.KeyboardTextMaxLength = itemBtn.Parameter.Size;
                    break;

                case ParamTypeCode.Enumerator:
                    FormEditForEnumerator formEditForEnumerator = new FormEditForEnumerator(itemBtn.Text, (EnumeratorParam)itemBtn.Parameter, true);
                    editForm = formEditForEnumerator;
                    break;

                case ParamTypeCode.Struct:
                    editForm = new FormEditForStructor(itemBtn.Text, (StructParam)itemBtn.Parameter);
                    break;

                // OctetString, like any type code not listed, gets no editor, so clicking the
                // button does nothing.
                case ParamTypeCode.OctetString:
                    break;
            }

            if (editForm != null)
            {
                // Only an OK result re-queues reads, which refreshes the edited value.
                if (editForm.ShowDialog() == DialogResult.OK)
                {
                    InitPageAsyncCalls();
                }
                // Editor forms are built per click and disposed here, unlike the cached FormList
                // instances.
                editForm.Dispose();
            }
        }

        // 进入校准方法项目
        private void ItemBtn_Method_Click(object sender, EventArgs e)
        {
            ucParamItemButton itemBtn = sender as ucParamItemButton;
            if (itemBtn == null) return;

            // UserData holds the XML node set when the Method button was built.
            XmlNode methodNode = itemBtn.UserData as XmlNode;
            if (methodNode == null) return;

            MethodNodeInfo info = new MethodNodeInfo(methodNode);
            if (info == null) return;

            // The entry step runs before any dialog is shown, and runs even when the method type
            // matches none of the three cases below.
            info.DoEntryProcess();

            // PressureZero and SensorTrim forms come from their own GetInstance and are not
            // disposed here; the Submit form is disposed by its using block.
            if (info.MethodType == MethodType.PressureZero)
            {
                FormServiceForPressureZero form = FormServiceForPressureZero.GetInstance(itemBtn.Text, info);
                form.ShowDialog();
            }
            else if (info.MethodType == MethodType.SensorTrim)
            {
                FormServiceForSensorTrim form = FormServiceForSensorTrim.GetInstance(itemBtn.Text, info);
                form.ShowDialog();
            }
            else if (info.MethodType == MethodType.Submit)
            {
                using (FormMethodSubmit form = new FormMethodSubmit(itemBtn.Text, info))
                {
                    form.ShowDialog();
                }
            }

            // The method info is disposed only after whichever dialog was shown has closed.
            info.Dispose();
            // Values are queued for the current page again once the method dialog has closed.
            this.InitPageAsyncCalls();
        }
    }

}
