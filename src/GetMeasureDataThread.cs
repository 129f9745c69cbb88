/*
 * Reads measurement values from a device on a background thread. Each value is stamped with the
 * local time and passed to the form's thread; a failed read is passed on as an error record
 * instead. setMeasGetter chooses the reader through a named factory and pauses reading.
 * startMeasure gives the reader the device handle and resumes reading, and start launches the
 * loop, which runs until the form reports that it is closing.
 */
using System;
using System.Threading;

namespace I0R700Link
{
    /// <summary>
    /// 計測器から受信したデータを画面スレッドへ渡すデリゲート
    /// </summary>
    public delegate int GetDataUiDelegate(ValueInfo value, int devNo);

    /// <summary>
    /// 通信エラーを画面スレッドへ通知するデリゲート
    /// </summary>
    public delegate void NotifyErrorDelegate(ErrorInfo error);

    /// <summary>
    /// 計測器からデータを受信し続けるスレッド
    /// </summary>
    class GetMeasureDataThread
    {
        /// <summary>
        /// Milliseconds to wait when idle or after an error, so the loop does not spin.
        /// </summary>
        private const int ERROR_WAIT = 100;

        private GetDataUiDelegate getDataUi;
        private NotifyErrorDelegate notifyError;
        private MainForm mainForm;
        private MeasureGetter measGetter;
        /// <summary>
        /// Written by setMeasGetter and startMeasure and read by the loop on another thread;
        /// volatile makes each write visible there.
        /// </summary>
        private volatile bool bIsMeasuring;
        private Thread thread;
        /// <summary>
        /// Number sent with each value and put into the error's channel and device fields. It is
        /// set only through DevNum and is separate from the getter's own DevNum.
        /// </summary>
        private int devNum;

        public GetMeasureDataThread(GetDataUiDelegate getData, NotifyErrorDelegate notify, MainForm frm)
        {
            getDataUi = getData;
            notifyError = notify;
            mainForm = frm;
        }

        public int DevNum
        {
            get { return devNum; }
            set { devNum = value; }
        }

        /// <summary>
        /// データ取得クラスを生成する
        /// </summary>
        public void setMeasGetter(string factoryName, string getterName, int devNo)
        {
            // Reading stops first, so the loop idles while the getter is replaced; startMeasure
            // must be called again to resume.
            bIsMeasuring = false;
            MeasureGetter getter = null;
            CommunicationFactory factory = CommunicationFactory.GetFactory(factoryName);
            if (factory != null)
            {
                getter = factory.createMeasureGetter(getterName);
            }
            if (getter != null)
            {
                // The device number goes to the getter here, not to this class's devNum.
                getter.DevNum = devNo;
            }
            // Unlike setDeviceScanner, an unknown factory or getter name stores null here, and
            // startMeasure then does nothing.
            measGetter = getter;
        }

        /// <summary>
        /// デバイスのハンドルを渡して受信を開始する
        /// </summary>
        public void startMeasure(IntPtr handle)
        {
            if (measGetter == null)
            {
                return;
            }
            // The handle is assigned before bIsMeasuring turns true, so by the time the loop sees
            // the flag the getter already holds it.
            measGetter.Handle = handle;
            bIsMeasuring = true;
        }

        public void start()
        {
            thread = new Thread(run);
            thread.IsBackground = true;
            thread.Start();
        }

        private void run()
        {
            while (!mainForm.BIsClosing)
            {
                // A local copy keeps one getter for the whole pass even if setMeasGetter replaces
                // the field meanwhile.
                MeasureGetter getter = measGetter;
                if (!bIsMeasuring || getter == null)
                {
                    Thread.Sleep(ERROR_WAIT);
                    continue;
                }

                ValueInfo value;
                int ret = getter.getMeasureValue(out value);
                try
                {
                    // On success, continue skips the wait, so reads follow one another directly.
                    if (ret == Error.OK)
                    {
                        value.date = DateTime.Now;
                        mainForm.Invoke(getDataUi, new object[] { value, devNum });
                        continue;
                    }

                    // Any other return code is wrapped with devNum as both channel and device
                    // number and with the getter's own number as the managed device number.
                    ErrorInfo error = new ErrorInfo();
                    error.errorNumber = ret;
                    error.chNumber = devNum;
                    error.deviceNumber = devNum;
                    error.deviceMngNum = getter.DevNum;
                    mainForm.Invoke(notifyError, new object[] { error });
                }
                catch (InvalidOperationException)
                {
                    // The form has gone away while closing.
                    return;
                }
                // No device or nothing to read: wait so that this is no busy loop.
                Thread.Sleep(ERROR_WAIT);
            }
        }
    }
}
