/*
 * Keeps the device the UI works with as one process-wide DeviceInfo and guards its replacement
 * with a lock. The Instance created on first access starts with an empty DeviceInfo.
 * updateDeviceInfo takes the lock from getDeviceAccessObject, releases the old device's native
 * handle and stores the new record. closeHandle frees a handle through kernel32 CloseHandle and
 * resets the record. getHandle and isValidDevice read the stored record without taking the lock.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace I0R700Link
{
    /// <summary>
    /// 選択されたデバイスに情報を管理するクラス
    /// </summary>
    class DeviceInfoMng
    {
        //
        // デバイス情報の更新を排他制御するためのロックオブジェクト
        static readonly object syncDeviceUpdateObject = new object();

        private static DeviceInfoMng _instance;
        private DeviceInfo devInfo;
        /*
		複数計測器のデバイス情報を保持するのに使用
        */
        private int settingArrayNum;

        public static DeviceInfoMng Instance
        {
            get
            {
                // First access creates the instance with an empty DeviceInfo, so UiDevInfo is not
                // null unless a caller assigns null.
                if (_instance == null)
                {
                    _instance = new DeviceInfoMng();
                    _instance.UiDevInfo = new DeviceInfo();
                }
                return _instance;
            }
            set
            {
                _instance = value;
            }
        }

        /// <summary>
        /// 選択中のデバイス情報
        /// </summary>
        public DeviceInfo UiDevInfo
        {
            get { return this.devInfo; }
            set { this.devInfo = value; }
        }

        /// <summary>
        /// リストから「計測器」項目でユーザが選択したデバイスの通し番号を格納
        /// </summary>
        public int SettingArrayNum
        {
            get { return this.settingArrayNum; }
            set { this.settingArrayNum = value; }
        }

        /// <summary>
        /// PCに接続されているデバイス情報を取得する
        /// </summary>
        /// <returns></returns>
        public DeviceInfo getDevInfo()
        {
            return devInfo;
        }
        public IntPtr getHandle(long serialNumber)
        {
            // The handle is returned only for the stored device's serial, and any other serial
            // gets the invalid value. When both serials are 0, the stored handle is returned, and
            // in the empty state it is itself the invalid value.
            if (serialNumber == devInfo.serialNumber)
            {
                return devInfo.handle;
            }
            return (IntPtr)InvalidCode.INVALID_HANDLE_VALUE;
        }

        /// <summary>
        /// デバイスの有効性を判断する。
        /// 返り値 ：　シリアル番号が有効なときtrue
        /// 返り値 ：　シリアル番号が無効なときfalse
        /// </summary>
        /// <returns></returns>
        public bool isValidDevice()
        {
            return (devInfo.serialNumber > 0);
        }

        /// <summary>
        /// Exposes the same static lock that updateDeviceInfo uses, so other code that reads or
        /// replaces the device can lock on it too.
        /// </summary>
        public object getDeviceAccessObject()
        {
            return DeviceInfoMng.syncDeviceUpdateObject;
        }
        
		//
        // 排他制御してデバイス情報を更新する
		//
        public void updateDeviceInfo(DeviceInfo device)
        {
            bool lockTaken = false;
            try
            {
                // Enter with ref lockTaken sets the flag only once the lock is held, so the
                // finally block releases only a lock that was taken.
                Monitor.Enter(getDeviceAccessObject(), ref lockTaken);
                // closeHandle also resets the old DeviceInfo object itself, and any other code
                // holding that same object sees the reset.
                if (devInfo.handle != (IntPtr)InvalidCode.INVALID_HANDLE_VALUE)
                {
                    //ここでUiDevInfoを上書きするため、先に現在のハンドルを破棄する
                    closeHandle(devInfo);
                }

                devInfo = device;
            }
            finally
            {
                if (lockTaken) Monitor.Exit(getDeviceAccessObject());
            }
        }

		/// <summary>
        /// デバイスのハンドルを閉じて情報を初期化する
        /// </summary>
        /// <param name="device"></param>
        /// <returns></returns>
        public static bool closeHandle(DeviceInfo device)
        {
            // Returns false without any call when the handle is already invalid. Otherwise it
            // returns CloseHandle's result and empties the record even if that call failed.
            if (device.handle != (IntPtr)InvalidCode.INVALID_HANDLE_VALUE)
            {
                bool ret = CloseHandle(device.handle);
                device.handle = (IntPtr)InvalidCode.INVALID_HANDLE_VALUE;
                device.devicePathname = null;
                device.serialNumber = 0;
                return ret;
            }
            return false;
        }
            
        /// <summary>
        /// kernel32 CloseHandle; the Bool marshalling turns the Win32 BOOL result into a C# bool.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, BestFitMapping = false)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool CloseHandle(IntPtr hObject);
    }
}
