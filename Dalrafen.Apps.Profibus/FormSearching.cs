/*
 * Lists PROFIBUS PA devices found by a bus search and connects to the one the user taps. GetEntity
 * hands out one shared form and FreeMemory disposes it. Pressing search clears old results and
 * queues SearchDevicesCallBack on AsyncWorker.Entity. When devices are found, NotifyConfigDevices
 * queues one ConfigDevicesCallBack per address in ConnectingDevices, then a 0xFF end item that
 * stops the search. Each configured device reaches the list through AddDevice. These callbacks may
 * run off the UI thread, hence the InvokeRequired checks; the isSearching flag is shared between
 * UI handlers and callbacks, and clearing it makes pending callbacks return without bus work.
 */
namespace Dalrafen.Apps.Profibus
{
    using System;
    using System.Windows.Forms;
    using System.Drawing;

    using CD = BradaTia.FieldBus.Profibus.Devices;
    using DP = BradaTia.FieldBus.Profibus.Devices.Params;
    using BradaTia;
    using BradaTia.Advantech;
    using BradaTia.Windows.Forms;
    using SR = BradaTia.Resources.Manager;

    public partial class FormSearching : Form
    {
        #region Public Method
        /// <summary>
        /// Creates the form only on the first call; app and the close flag are overwritten on every
        /// call, so the latest caller's values apply, while the device list survives between
        /// showings.
        /// </summary>
        public static FormSearching GetEntity(uProfibusApp app, bool isClosedToExitApp)
        {
            if (null == entity)
            {
                entity = new FormSearching();
            }
            entity.profibusApp = app;
            entity.isClosedToExitApp = isClosedToExitApp;
            return entity;
        }

        /// <summary>
        /// Does nothing when no form exists; otherwise the list is emptied, the form disposed and
        /// the field nulled so the next GetEntity builds a fresh one.
        /// </summary>
        public static void FreeMemory()
        {
            if (null != entity)
            {
                entity.pnlDeviceList.Clear();
                entity.Dispose(true);
                entity = null;
            }
        }
        #endregion

        #region Private Properties

        private static FormSearching entity = null;

        private uProfibusApp profibusApp = null;
        /// <summary>
        /// When false and a device is online, Load focuses that device's row and Close reconnects
        /// to it.
        /// </summary>
        private bool isClosedToExitApp = true;
        private bool isSearching = false;

        private System.ComponentModel.IContainer components = null;
        #endregion

        #region Ctor

        private FormSearching()
        {
            this.InitializeComponent();
            // isSearching is still false here, so the spinner starts hidden.
            this.iAnimationBox.Visible = this.isSearching;
            this.lblTip.Text = SR.GetString("Dalrafen_Apps_Profibus_Search_Tip");
        }
        #endregion

        #region Event Handler
        private void FormSearching_Load(object sender, EventArgs e)
        {
            // Rows are matched on IdentNumber, not address, and each match is refreshed and
            // focused. Example: address 5 shows as "005", ident 0x1A2 as "(01A2)".
            if (!this.isClosedToExitApp && null != uProfibusApp.PAEntity.OnlineDevice)
            {
                foreach (ucItemButton btn in this.pnlDeviceList.Items)
                {
                    ucParamItemButton pb = btn as ucParamItemButton;
                    if (null != pb)
                    {
                        CD.Device device = pb.UserData as CD.Device;
                        if (null != device && device.IdentNumber == uProfibusApp.PAEntity.OnlineDevice.IdentNumber)
                        {
                            pb.Text = device.Address.ToString("d3");
                            pb.Value = device.DeviceIdParam.ToString().Trim();
                            pb.Unit = device.ManIdParam.ToString() + " (" + device.IdentNumber.ToString("X4") + ")";
                            pb.Focused = true;
                        }
                    }
                }
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // The result is Cancel whether or not the reconnect below succeeds; a failure only
            // adds a warning.
            this.DialogResult = DialogResult.Cancel;
            if (!this.isClosedToExitApp && null != uProfibusApp.PAEntity.OnlineDevice)
            {
                if (!uProfibusApp.PAEntity.ConnectToDevice(uProfibusApp.PAEntity.OnlineDevice.Address))
                {
                    IMessageBox.Show(SR.GetString("Dalrafen_Apps_Profibus_ConnectFail"), "PROFIBUS PA", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        private void btnSearch_Click(object sender, EventArgs e)
        {
            // The button toggles: a press while searching stops the search instead of starting
            // another.
            if (this.isSearching)
            {
                this.isSearching = false;
                this.StopSearch();
            }
            else
            {
                this.isSearching = true;
                // Drops work left queued by an earlier run before the new search is queued.
                AsyncWorker.Entity.Clear();
                this.lblTip.Visible = false;
                this.iAnimationBox.Visible = true;
                System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSearching));
                // The button shows stop images while searching; StopSearch restores the designer
                // images.
                this.btnSearch.ActiveImage = ((System.Drawing.Image)(resources.GetObject("StopSearchF")));
                this.btnSearch.Image = ((System.Drawing.Image)(resources.GetObject("StopSearch")));

                // Both the app's pending device map and the visible list are cleared, so results
                // from an earlier search never mix with this one.
                uProfibusApp.PAEntity.ConnectingDevices.Clear();
                this.pnlDeviceList.Clear();
                this.pnlPageIndicators.Visible = false;

                AsyncWorker.Entity.Start();
                AsyncWork work = new AsyncWork(null, new AsyncWorkCallBack(this.SearchDevicesCallBack), 1, null);
                AsyncWorker.Entity.AddAsyncWork(work);
            }
        }

        private void StopSearch()
        {
            // Invoke runs this method again on the UI thread and waits for it. isSearching is not
            // changed here; each caller resets it.
            if (this.btnSearch.InvokeRequired)
            {
                StopSearchCallBack d = new StopSearchCallBack(this.StopSearch);
                this.Invoke(d);
            }
            else
            {
                // Clearing the queue also discards any ConfigDevicesCallBack items still waiting,
                // the 0xFF end item included.
                AsyncWorker.Entity.Clear();
                this.iAnimationBox.Visible = false;
                System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSearching));
                this.btnSearch.ActiveImage = ((System.Drawing.Image)(resources.GetObject("btnSearch.ActiveImage")));
                this.btnSearch.Image = ((System.Drawing.Image)(resources.GetObject("btnSearch.Image")));
            }
        }

        private void AddDevice(CD.Device device)
        {
            // Called from ConfigDevicesCallBack, so the list is touched only after marshalling to
            // the UI thread.
            if (this.pnlDeviceList.InvokeRequired)
            {
                AddDeviceCallback d = new AddDeviceCallback(this.AddDevice);
                this.Invoke(d, new object[] { device });
            }
            else
            {
                if (null != device)
                {
                    ucParamItemButton item = null;
                    // Rows are keyed by bus address: a device at an address already listed updates
                    // that row instead of adding a duplicate.
                    if (this.pnlDeviceList.Count > 0)
                    {
                        foreach (ucParamItemButton i in this.pnlDeviceList.Items)
                        {
                            CD.Device d = i.UserData as CD.Device;
                            if (null != d && d.Address == device.Address)
                            {
                                item = i;
                                break;
                            }
                        }
                    }

                    if (null == item)
                    {
                        // New row text: address as three digits (7 gives "007"), the trimmed
                        // device id as value, and the manufacturer id plus the ident in four hex
                        // digits as unit.
                        ucParamItemButton btn = new ucParamItemButton(
                            device.Address.ToString("d3"),
                            device.DeviceIdParam.ToString().Trim(),
                            device.ManIdParam.ToString() + " (" + device.IdentNumber.ToString("X4") + ")"
                            );
                        btn.ForeColor = Color.White;
                        btn.ValueColor = Color.White;
                        btn.UserData = device;
                        btn.Size = new Size(360, 50);
                        btn.Click += new EventHandler(this.deviceBtn_Click);
                        this.pnlDeviceList.Add(btn);
                    }
                    else
                    {
                        item.UserData = device;
                        item.Value = device.DeviceIdParam.ToString().Trim();
                        item.Unit = device.ManIdParam.ToString() + " (" + device.IdentNumber.ToString("X4") + ")";
                    }

                    // The page indicator appears only when there is more than one page and shows
                    // PageIndex + 1 over Pages, e.g. "1/2". Only a new search hides it again.
                    if (this.pnlDeviceList.Pages > 1)
                    {
                        this.lblPages.Text = string.Format("{0}/{1}", this.pnlDeviceList.PageIndex + 1, this.pnlDeviceList.Pages);
                        this.pnlPageIndicators.Visible = true;
                    }
                }
            }
        }

        private void deviceBtn_Click(object sender, EventArgs e)
        {
            // Any running search is stopped before connecting to the chosen device.
            if (this.isSearching)
            {
                this.StopSearch();
                this.isSearching = false;
            }

            ucParamItemButton btn = sender as ucParamItemButton;
            CD.Device device = btn.UserData as CD.Device;
            // Returns quietly if the row carries no device.
            if (null == btn || null == device) return;
            ISplashingBox.ShowBox(this, SR.GetString("Dalrafen_Apps_Profibus_Connecting"));
            // DoEvents lets the splash box paint before the blocking connect call.
            Application.DoEvents();
            // Connecting must succeed and leave an OnlineDevice before its device description can
            // be loaded.
            if (uProfibusApp.PAEntity.ConnectToDevice(device.Address) && null != uProfibusApp.PAEntity.OnlineDevice)
            {
                bool isLoaded = uProfibusApp.PAEntity.OnlineDevice.LoadDeviceDescription();
                ISplashingBox.CloseBox();
                if (isLoaded)
                {
                    // On success FormList's shared instance is freed and OK closes this dialog.
                    FormList.FreeMemory();
                    this.DialogResult = DialogResult.OK;
                }
                else
                {
                    // With no description found, the user may fall back to the default one; Cancel
                    // leaves this form open with the device still connected.
                    if (DialogResult.OK == IMessageBox.Show(SR.GetString("Dalrafen_Apps_Profibus_DDNotFound"), "PROFIBUS PA", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning))
                    {
                        isLoaded = uProfibusApp.PAEntity.OnlineDevice.LoadDefaultDeviceDescription();
                        if (isLoaded)
                        {
                            FormList.FreeMemory();
                            this.DialogResult = DialogResult.OK;
                        }
                        else
                        {
                            IMessageBox.Show(SR.GetString("Dalrafen_Apps_Profibus_DefaultDDLoadFail"), "PROFIBUS PA", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }
                }
            }
            else
            {
                ISplashingBox.CloseBox();
                IMessageBox.Show(SR.GetString("Dalrafen_Apps_Profibus_ConnectFail"), "PROFIBUS PA", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        public void NotifyConfigDevices(int count)
        {
            if (this.InvokeRequired)
            {
                NotifyConfigDevicesCallback d = new NotifyConfigDevicesCallback(this.NotifyConfigDevices);
                this.Invoke(d, count);
            }
            else
            {
                // With devices found, the queue is rebuilt: one configuration item per address in
                // ConnectingDevices, then the 0xFF end item, which stops the search when
                // ConfigDevicesCallBack receives it.
                if (count > 0)
                {
                    AsyncWorker.Entity.Clear();
                    foreach (byte i in uProfibusApp.PAEntity.ConnectingDevices.Keys)
                    {
                        AsyncWork work = new AsyncWork(null, new AsyncWorkCallBack(this.ConfigDevicesCallBack), 1, i);
                        AsyncWorker.Entity.AddAsyncWork(work);
                    }

                    AsyncWork endWork = new AsyncWork(null, new AsyncWorkCallBack(this.ConfigDevicesCallBack), 1, (byte)0xFF);
                    AsyncWorker.Entity.AddAsyncWork(endWork);
                }
                else
                {
                    // A count of zero ends the search at once.
                    if (this.isSearching)
                    {
                        this.StopSearch();
                        this.isSearching = false;
                    }
                }
            }
        }

        public void SearchDevicesCallBack(AsyncWork work, out AsyncWorkResult workResult)
        {
            // Result stays Uncertain unless an exception occurs, which reports Failure instead of
            // escaping the worker.
            workResult = AsyncWorkResult.Uncertain;
            try
            {
                // The search may have been stopped between queueing and running this item.
                if (!this.isSearching) return;
                int count = uProfibusApp.PAEntity.SearchDevices();
                if (count > 0)
                {
                    this.NotifyConfigDevices(count);
                }
                else
                {
                    if (this.isSearching)
                    {
                        this.StopSearch();
                        this.isSearching = false;
                    }
                }
            }
            catch
            {
                workResult = AsyncWorkResult.Failure;
            }
        }

        public void ConfigDevicesCallBack(AsyncWork work, out AsyncWorkResult workResult)
        {
            workResult = AsyncWorkResult.Uncertain;
            // The cast sits outside the try, so UserData must hold a boxed byte; both queueing
            // sites pass one.
            byte address = (byte)work.UserData;

            try
            {
                if (!this.isSearching) return;

                // The end item queued last by NotifyConfigDevices stops the search without
                // configuring any device.
                if (address == 0xFF)
                {
                    if (isSearching)
                    {
                        this.StopSearch();
                        isSearching = false;
                    }
                    return;
                }

                // The device is read from ConnectingDevices only after ConfigDevice succeeds for
                // that address; a null entry is skipped.
                if (uProfibusApp.PAEntity.ConfigDevice(address))
                {
                    CD.Device device = uProfibusApp.PAEntity.ConnectingDevices[address];
                    if (null != device) this.AddDevice(device);
                }
            }
            catch
            {
                workResult = AsyncWorkResult.Failure;
            }
        }

        private void btnPre_Click(object sender, EventArgs e)
        {
            // On the first page Prev clamps PageIndex to 0 and beeps instead of moving.
            if (this.pnlDeviceList.PageIndex <= 0)
            {
                this.pnlDeviceList.PageIndex = 0;
                ISusi.Beep();
            }
            else
            {
                this.pnlDeviceList.PageIndex--;
                this.lblPages.Text = string.Format("{0}/{1}", this.pnlDeviceList.PageIndex + 1, this.pnlDeviceList.Pages);
                // Refresh redraws the panel so the rows of the new page appear.
                this.pnlDeviceList.Refresh();
            }
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            // On the last page Next clamps PageIndex to Pages - 1 and beeps; e.g. with Pages 3,
            // PageIndex stays at 2.
            if (this.pnlDeviceList.PageIndex >= this.pnlDeviceList.Pages - 1)
            {
                this.pnlDeviceList.PageIndex = this.pnlDeviceList.Pages - 1;
                ISusi.Beep();
            }
            else
            {
                this.pnlDeviceList.PageIndex++;
                this.lblPages.Text = string.Format("{0}/{1}", this.pnlDeviceList.PageIndex + 1, this.pnlDeviceList.Pages);
                this.pnlDeviceList.Refresh();
            }
        }
        #endregion

        #region Private Delegate
        /// <summary>
        /// These delegates let AddDevice, NotifyConfigDevices and StopSearch call themselves
        /// through Invoke on the UI thread.
        /// </summary>
        private delegate void AddDeviceCallback(CD.Device device);

        private delegate void NotifyConfigDevicesCallback(int count);

        private delegate void StopSearchCallBack();
        #endregion
    }
}
