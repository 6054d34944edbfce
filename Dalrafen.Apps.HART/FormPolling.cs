/*
 * Runs a HART slave search and shows the devices it finds in a paged list. The search button
 * toggles a scan that queues one asynchronous call per polling address, and each call runs
 * PollingCallBack, which shows the address being polled and adds any device found. The shared
 * IsPollingStart flag holds the scan state and also acts as the stop signal: SearchAction flips it
 * and swaps the button images, and queued calls that run after it turns false return without
 * polling. Choosing a listed device connects to it, loads its device description or the default
 * one, and closes the form with OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using BradaTia;
using BradaTia.Advantech;
using BradaTia.FieldBus.HART;
using BradaTia.FieldBus.HART.Device;
using BradaTia.Windows.Forms;
using BradaTia.Pressure;

namespace Dalrafen.Apps.HART
{
    public partial class FormPolling : Form
    {
        /// <summary>
        /// Delegates that let SearchAction, SetAddressText and AddDevice re-enter themselves on the
        /// UI thread through Invoke.
        /// </summary>
        private delegate void SearchActionCallBack();
        private delegate void SetAddressTextCallback(string text);
        private delegate void AddDeviceCallback(HartUniversalDevice device);

        /// <summary>
        /// True while a scan runs; PollingCallBack checks it before each address, so setting it
        /// false makes the remaining queued calls do nothing.
        /// </summary>
        private bool IsPollingStart = false;
        /// <summary>
        /// Public and assigned from outside; deviceBtn_Click calls SetOnlineDeviceAndProcess on it,
        /// so it must be set before a device is chosen.
        /// </summary>
        public uHARTApp hartApp = null;

        #region ISingleFormObject

        /// <summary>
        /// Single shared instance, created lazily by Entity and released by ClearMemory.
        /// </summary>
        private static FormPolling entity = null;
        public static FormPolling Entity
        {
            get
            {
                if (entity == null)
                {
                    entity = new FormPolling();
                }
                return entity;
            }
        }

        /// <summary>
        /// Disposing the form and nulling the field makes the next Entity read build a fresh form
        /// with an empty list and no scan running.
        /// </summary>
        public static void ClearMemory()
        {
            if (entity != null)
            {
                entity.Dispose(true);
                entity = null;
            }
        }
        #endregion

        /// <summary>
        /// Private, so instances come only through Entity; the animation, the address label and the
        /// page indicator start hidden, and a scan or a multi-page list shows them.
        /// </summary>
        private FormPolling()
        {
            InitializeComponent();
            iAnimationBox.Visible = false;
            lblPollingAddress.Visible = false;
            pnlPageIndicators.Visible = false;
        }

        /// <summary>
        /// Opened from FormPollSetting, the form starts a new scan at once; otherwise it rebuilds
        /// the list from the devices already known and focuses the one matching the online device.
        /// </summary>
        private void FormPolling_Load(object sender, EventArgs e)
        {
            if (Owner is FormPollSetting)
            {
                lblPollingAddress.Text = "0";
                SearchAction();
            }
            else
            {
                pnlDeviceList.Clear();

                foreach (HartUniversalDevice device in uHARTApp.HartEntity.Devices)
                {
                    AddDevice(device);
                    if (uHARTApp.HartEntity.OnlineDevice != null && device.IdentifierInfo.IsEqual(uHARTApp.HartEntity.OnlineDevice.IdentifierInfo))
                    {
                        ((ucPropertyItemButton)pnlDeviceList[pnlDeviceList.Count - 1]).Focused = true;
                    }
                }
            }
        }

        /// <summary>
        /// A running scan is stopped first through the same toggle, so the flag and the button
        /// images are reset before the form closes with Cancel.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            if (IsPollingStart)
            {
                SearchAction();
            }

            this.DialogResult = DialogResult.Cancel;
            // From FormPollSetting, closing drops every connection found by the scan; otherwise it
            // reconnects to the device that was online.
            if (Owner is FormPollSetting)
            {
                uHARTApp.HartEntity.ClearAllConnectedDevices();
                
                pnlDeviceList.Clear();
                pnlPageIndicators.Visible = false;
            }
            else if (uHARTApp.HartEntity.OnlineDevice != null)
            {
                uHARTApp.HartEntity.ConnectToDevice(uHARTApp.HartEntity.OnlineDevice);
            }
        }

        /// <summary>
        /// 以非同步呼叫的方式請求搜尋從機
        /// </summary>
        private void SearchAction()
        {
            // Changes control state, so a call from another thread is rerun on the UI thread, and
            // Invoke waits for it to finish.
            if (btnSearch.InvokeRequired)
            {
                SearchActionCallBack d = new SearchActionCallBack(SearchAction);
                this.Invoke(d);
            }
            else
            {
                // Pending calls are dropped both on start and on stop; on stop this abandons the
                // addresses not yet polled.
                AsyncHartWorker.Entity.ClearList();
                // Reloads the button images; the stop-state images are stored under the StopSearch
                // and StopSearchF keys.
                System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormPolling));

                if (IsPollingStart)
                {
                    IsPollingStart = false;
                    iAnimationBox.Visible = false;
                    lblPollingAddress.Visible = false;
                    btnSearch.ActiveImage = ((Image)(resources.GetObject("btnSearch.ActiveImage")));
                    btnSearch.Image = ((Image)(resources.GetObject("btnSearch.Image")));                    
                }
                else
                {
                    // Starting resets the address display to 0, drops previous connections and
                    // empties the list before any call is queued, so only this scan's results fill
                    // the list.
                    IsPollingStart = true;
                    iAnimationBox.Visible = true;
                    lblPollingAddress.Text = "0";
                    lblPollingAddress.Visible = true;
                    btnSearch.ActiveImage = ((Image)(resources.GetObject("StopSearchF")));
                    btnSearch.Image = ((Image)(resources.GetObject("StopSearch")));
                    uHARTApp.HartEntity.ClearAllConnectedDevices();                    

                    pnlDeviceList.Clear();
                    pnlPageIndicators.Visible = false;

                    AsyncHartWorker.Entity.Start();

                    // One call per address from min to max inclusive, each carrying its address as
                    // user data; with a range of 0 to 3, calls for 0, 1, 2, 3 are queued in that
                    // order and only the call for 3 ends the scan.
                    for (byte pollingAddress = Hart.POLLING_ADDRESS_MIN; pollingAddress <= Hart.POLLING_ADDRESS_MAX; pollingAddress++)
                    {
                        AsyncHartCall call = new AsyncHartCall(null, new AsyncHartCallBack(PollingCallBack), 1, pollingAddress);
                        AsyncHartWorker.Entity.AddAsyncHartCall(call);
                    }
                }
            }
        }

        private void btnSearch_Click(object sender, EventArgs e)
        {
            // Starting a scan clears all connected devices, so when not scanning, not opened from
            // FormPollSetting and a device is online, the user is asked first; No leaves
            // everything as it was.
            if (!IsPollingStart && !(Owner is FormPollSetting) && uHARTApp.HartEntity.OnlineDevice != null)
            {
                if (DialogResult.No == IMessageBox.Show(BradaTia.Resources.Manager.GetString("Dalrafen_Apps_HART_DisconOnlineDeviceAndResearch"), "HART", MessageBoxButtons.YesNo, MessageBoxIcon.Warning))
                {
                    return;
                }
            }

            SearchAction();
        }

        /// <summary>
        /// 刷新Polling Address顯示內容
        /// </summary>
        /// <param name="text"></param>
        private void SetAddressText(string text)
        {
            // Reached from PollingCallBack, which may run off the UI thread, so the label update
            // is marshalled with Invoke.
            if (lblPollingAddress.InvokeRequired)
            {
                SetAddressTextCallback d = new SetAddressTextCallback(SetAddressText);
                this.Invoke(d, new object[] { text });
            }
            else
            {
                lblPollingAddress.Text = text;
            }
        }

        /// <summary>
        /// 刷新從機清單
        /// </summary>
        /// <param name="device"></param>
        private void AddDevice(HartUniversalDevice device)
        {
            // Marshals to the UI thread like SetAddressText; a null device is ignored.
            if (pnlDeviceList.InvokeRequired)
            {
                AddDeviceCallback d = new AddDeviceCallback(AddDevice);
                this.Invoke(d, new object[] { device });
            }
            else
            {
                if(device != null)
                {
                    ucPropertyItemButton button = null;
                    // Buttons are matched by polling address, so a device seen again at the same
                    // address updates its existing button instead of adding a second one.
                    foreach (ucPropertyItemButton itemButton in pnlDeviceList.Items)
                    {
                        HartUniversalDevice currentDevice = itemButton.UserData as HartUniversalDevice;
                        if (currentDevice != null && currentDevice.IdentifierInfo != null && currentDevice.IdentifierInfo.Polling_Address == device.IdentifierInfo.Polling_Address)
                        {
                            button = itemButton;
                            break;
                        }
                    }
                        
                    if (button == null)
                    {
                        // A new button shows address, tag and device type, and keeps the device in
                        // UserData for deviceBtn_Click.
                        button = new ucPropertyItemButton(device.IdentifierInfo.Polling_Address.ToString(), device.Tag, device.DeviceType);
                        button.ForeColor = Color.White;
                        button.UserData = device;
                        button.Size = new Size(360, 50);
                        button.Click += new EventHandler(deviceBtn_Click);
                        pnlDeviceList.Add(button);
                    }
                    else
                    {
                        button.UserData = device;
                        button.ValueText = device.Tag;
                        button.AppendixText = device.DeviceType;                     
                    }

                    // Shows a one-based page number over the page count, for example PageIndex 0
                    // of 2 pages reads "1/2"; the indicator is not hidden again here.
                    if(pnlDeviceList.Pages>1)
                    {
                        lblPages.Text = string.Format("{0}/{1}", pnlDeviceList.PageIndex + 1, pnlDeviceList.Pages);
                        pnlPageIndicators.Visible = true;
                    }

                }
                
            }
        }

        /// <summary>
        /// 點選搜尋的從機
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void deviceBtn_Click(object sender, EventArgs e)
        {
            // Picking a device stops a running scan first.
            if (IsPollingStart) SearchAction();

            ucPropertyItemButton itemButton = sender as ucPropertyItemButton;
            HartUniversalDevice itemDevice = itemButton.UserData as HartUniversalDevice;

            if (itemButton == null || itemDevice == null) return;

            // Loads the description for the device's polling address; null means none was found,
            // and after the user acknowledges with OK the default description is used instead.
            HartUniversalDevice newDevice = uHARTApp.HartEntity.ConnectToDeviceDescription(itemDevice.IdentifierInfo.Polling_Address);

            if (newDevice != null)
            {
                // In both branches the form list buffer is cleared before the app is told the
                // online device changed, and OK closes this dialog.
                FormList.ClearFormListBuffer();
                itemDevice = newDevice;
                hartApp.SetOnlineDeviceAndProcess();
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                if (DialogResult.OK == IMessageBox.Show(BradaTia.Resources.Manager.GetString("Dalrafen_Apps_HART_DDNotFound"), "HART", MessageBoxButtons.OK, MessageBoxIcon.Warning))
                {
                    FormList.ClearFormListBuffer();
                    itemDevice = uHARTApp.HartEntity.ConnectToDefaultDeviceDescription(itemDevice.IdentifierInfo.Polling_Address);
                    hartApp.SetOnlineDeviceAndProcess();
                    this.DialogResult = DialogResult.OK;
                }
            }
        }

        /// <summary>
        /// Polling從機CallBack
        /// </summary>
        /// <param name="call"></param>
        /// <param name="callResult"></param>
        public void PollingCallBack(AsyncHartCall call, out AsyncHartCallResult callResult)
        {
            // Stays Uncertain unless polling throws, which makes it Failure; the early return for
            // a stopped scan also skips the end-of-scan check below.
            callResult = AsyncHartCallResult.Uncertain;

            // SearchAction stores the address as a byte in the call's user data.
            byte address = (byte)call.UserData;
            try
            {
                if (!IsPollingStart) return;

                SetAddressText(address.ToString());
                // A non-null result is added to the list, or updates the button already shown for
                // that address.
                HartUniversalDevice device = uHARTApp.HartEntity.StartPolling(address);

                if (device != null)
                {
                    string tag = device.Tag;
                    AddDevice(device);
                }
            }
            catch
            {
                callResult = AsyncHartCallResult.Failure;
            }

            // The last address ends the scan through the same toggle, even after an exception,
            // but only if the scan is still running when the UI thread gets to it.
            if (address == Hart.POLLING_ADDRESS_MAX)
            {
                // Invoke blocks this callback until the UI thread has run the check.
                this.Invoke(new SearchActionCallBack(EndSearchIfRunning));
            }
        }

        /// <summary>
        /// The guard keeps a stop pressed by the user just before the last call from being turned
        /// back into a new scan, since SearchAction toggles.
        /// </summary>
        private void EndSearchIfRunning()
        {
            if (IsPollingStart) SearchAction();
        }

        /// <summary>
        /// 切換到上一個page
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnPre_Click(object sender, EventArgs e)
        {
            // On the first page the index is clamped to 0 and a beep signals there is no earlier
            // page.
            if (pnlDeviceList.PageIndex > 0)
            {
                pnlDeviceList.PageIndex -= 1;
                lblPages.Text = string.Format("{0}/{1}", pnlDeviceList.PageIndex + 1, pnlDeviceList.Pages);
                pnlDeviceList.Refresh();
            }
            else
            {
                pnlDeviceList.PageIndex = 0;
                ISusi.Beep();
            }
        }

        /// <summary>
        /// 切換到下一個page
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnNext_Click(object sender, EventArgs e)
        {
            // On the last page the index is clamped to Pages - 1 with a beep; with 3 pages, index
            // 2 stays 2.
            if (pnlDeviceList.PageIndex < pnlDeviceList.Pages - 1)
            {
                pnlDeviceList.PageIndex += 1;
                lblPages.Text = string.Format("{0}/{1}", pnlDeviceList.PageIndex + 1, pnlDeviceList.Pages);
                pnlDeviceList.Refresh();
            }
            else
            {
                pnlDeviceList.PageIndex = pnlDeviceList.Pages - 1;
                ISusi.Beep();
            }
        }
    }
}
