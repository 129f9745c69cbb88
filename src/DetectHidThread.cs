/*
 * Polls for HID device changes on a background thread and passes each change it finds to the
 * form's thread. setDeviceScanner builds the scanner through a named factory, and start launches
 * the loop. The loop scans once a second until the form reports that it is closing. While the form
 * is still applying the last change, the loop does not scan.
 */
using System;
using System.Threading;

namespace I0R700Link
{
    /// <summary>
    /// デバイスの抜き挿しを画面スレッドへ通知するデリゲート
    /// </summary>
    public delegate void NotifyDeviceChangedDelegate(DeviceInfo[] devInfo);

    /// <summary>
    /// HIDデバイスの接続状態を監視するスレッド
    /// </summary>
    class DetectHidThread
    {
        /// <summary>
        /// Pause in milliseconds between scans, so a change is picked up about one second late at
        /// most.
        /// </summary>
        private const int SCAN_INTERVAL = 1000;

        private NotifyDeviceChangedDelegate notifyDeviceChanged;
        private MainForm mainForm;
        private DeviceScanner devScanner;
        private Thread thread;

        public DetectHidThread(NotifyDeviceChangedDelegate notify, MainForm frm)
        {
            notifyDeviceChanged = notify;
            mainForm = frm;
        }

        /// <summary>
        /// デバイス検出クラスを生成する
        /// </summary>
        public void setDeviceScanner(string factoryName, string scannerName)
        {
            CommunicationFactory factory = CommunicationFactory.GetFactory(factoryName);
            // An unknown factory name returns early and leaves any earlier scanner in place.
            if (factory == null)
            {
                return;
            }
            // A null scanner is stored as it is; the loop then skips scanning until a later call
            // sets one.
            devScanner = factory.createDeviceScanner(scannerName);
            if (devScanner != null)
            {
                devScanner.initialize();
            }
        }

        public void start()
        {
            thread = new Thread(run);
            // Background, so this thread does not keep the process alive once the form has exited.
            thread.IsBackground = true;
            thread.Start();
        }

        private void run()
        {
            while (!mainForm.BIsClosing)
            {
                // A change is only looked for once the form has handled the previous one.
                if (devScanner != null && !mainForm.BIsUpdateChangeInfo)
                {
                    DeviceInfo[] devices = null;
                    // The form gets the array that detectDevice filled only when the call returns
                    // true.
                    if (devScanner.detectDevice(ref devices))
                    {
                        try
                        {
                            // Invoke blocks until the form's handler has run on its own thread, so
                            // the next scan waits for it.
                            mainForm.Invoke(notifyDeviceChanged, new object[] { devices });
                        }
                        catch (InvalidOperationException)
                        {
                            // The form has gone away while closing.
                            return;
                        }
                    }
                }
                Thread.Sleep(SCAN_INTERVAL);
            }
        }
    }
}
