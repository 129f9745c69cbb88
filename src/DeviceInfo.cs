/*
 * Holds one detected HID device: its native handle, device path, serial number and meter model. A
 * new or cleared object is the empty state, with handle -1, a null path and serial 0.
 * DeviceInfoMng.isValidDevice treats that state as invalid because it needs a serial above 0.
 */
using System;

namespace I0R700Link
{
    /// <summary>
    /// 選択されたデバイス情報を保持するクラス
    /// </summary>
    public class DeviceInfo
    {
        /// <summary>
        /// 無効なデバイス情報で初期化する
        /// </summary>
        public DeviceInfo()
        {
            this._handle = (IntPtr)InvalidCode.INVALID_HANDLE_VALUE;
            this._devicePathname = null;
            this._serialNumber = 0;
        }

        /// <summary>
        /// Copies handle, path and serial into dest, and dmmModel in dest keeps its old value. Only
        /// the handle value is copied, so both objects then name the same native handle.
        /// </summary>
        public void copy(DeviceInfo dest)
        {
            dest.handle = handle;
            dest.devicePathname = devicePathname;
            dest.serialNumber = serialNumber;
        }

        /// <summary>
        /// デバイスのハンドル
        /// </summary>
        private IntPtr _handle;
        public IntPtr handle
        {
            get { return _handle; }
            set { _handle = value; }
        }

        /// <summary>
        /// デバイス名
        /// </summary>
        private string _devicePathname;
        public string devicePathname
        {
            get { return _devicePathname; }
            set { _devicePathname = value; }
        }

        /// <summary>
        /// デバイスシリアル番号
        /// </summary>
        private long _serialNumber;
        public long serialNumber
        {
            get { return _serialNumber; }
            set { _serialNumber = value; }
        }

        /// <summary>
        /// 計測器の型式
        /// </summary>
        private string _dmmModel;
        public string dmmModel
        {
            get { return _dmmModel; }
            set { _dmmModel = value; }
        }

        /// <summary>
        /// Returns the object to the constructor's empty state without closing the handle;
        /// DeviceInfoMng.closeHandle is what releases it. dmmModel keeps its value.
        /// </summary>
        public void clear()
        {
            _handle = (IntPtr)InvalidCode.INVALID_HANDLE_VALUE;
            _devicePathname = null;
            _serialNumber = 0;
        }
    }
}
