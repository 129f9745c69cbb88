/*
 * Finds connected HID meters through the native HidApi library and reports when the device
 * selected in the UI is no longer among them. A subclass's detectDevice passes its vendor, product
 * and serial-format tables to detectDeviceCommon. That method calls openHidApi, copies the
 * returned native records into fresh DeviceInfo objects and tags each one with a meter model read
 * from its path. If the selected device's path is missing, the new list goes back through the ref
 * argument and the main form is flagged. If the path is present, the other handles found are
 * closed and the caller's array is left as it was.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;

namespace I0R700Link
{ 
    /// <summary>
    /// デバイス名やハンドルの検出する抽象クラス
    /// </summary>
    public abstract class DeviceScanner
    {
        //  機能: デバイスの変化を検出する最大回数
        //  注意: 
        //  備考:
        private const int CHANGE_MAX_COUNT = 3;

        /// <summary>
        /// 検出したデバイスの配列
        /// </summary>
        private DeviceInfo[] detectedHidDeviceArray = new DeviceInfo[SYS_DEF.DEV_MAX];
        /// <summary>
        /// Number of entries openHidApi reported at the last scan that counted as a change.
        /// </summary>
        private int devCount = 0;
        private int changeCount = 0;

        /// <summary>
        /// HidApiのデバイス検出関数
        /// </summary>
        /// <returns>検出デバイス数</returns>
        [DllImport("HidApi.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int openHidApi([MarshalAs(UnmanagedType.LPArray, SizeConst = 9)]int[] vid,
                                       [MarshalAs(UnmanagedType.LPArray, SizeConst = 9)]int[] pid,
                                       [MarshalAs(UnmanagedType.LPArray, SizeConst = 9)]byte[] serialFormats,
                                       out IntPtr lst_p);
                
        /// <summary>
        /// デバイス情報の取得
        /// </summary>
        /// <param name="device">デバイス情報の配列</param>
        /// <returns>true(デバイスを検出できる)、false(デバイスを検出できない)</returns>
		public abstract bool detectDevice(ref DeviceInfo[] device);

        /// <summary>
        /// 接続するデバイスの初期設定する
        /// </summary>
        public void initialize()
        {
            // Fills the instance array with empty records; detectDeviceCommon writes into this
            // array, through CopyTo, only when it reports a change.
            for (int i = 0; i < SYS_DEF.DEV_MAX; i++)
            {
                detectedHidDeviceArray[i] = new DeviceInfo();
            }
        }

        /// <summary>
        /// 関数：		detectDeviceCommon
        /// 機能：		検出用の共通処理関数
        /// 入力情報：	ref device：デバイス情報
        ///				int[] vendorId：VID
        ///				int[] productId：PID
        ///				byte[] serialFormats：フォーマット
        /// 返答情報：	true(変化あり)、false(変化無し)
        /// </summary>
        public bool detectDeviceCommon(ref DeviceInfo[] device, int[] vendorId, int[] productId, byte[] serialFormats)
        {
            IntPtr lst_p;                               //HidApiで確保したバッファへのポインタ
            // The native side returns the number of devices found and, through lst_p, a pointer to
            // that many contiguous deviceInfoUnmanage records in memory it owns.
            int count = openHidApi(vendorId, productId, serialFormats, out lst_p);

            //
            // 構造体配列、構造体の初期化:構造体の宣言側には、配列数は記述不要
            //
            deviceInfoUnmanage[] infoUnmanaged = new deviceInfoUnmanage[count];
            // Marshalled size of one record, used as the stride between records in the native
            // block.
            int size = Marshal.SizeOf(typeof(deviceInfoUnmanage));

            // This local array shadows the field of the same name. Each scan starts from empty
            // records, so entries past count stay in the empty state.
            DeviceInfo[] detectedHidDeviceArray = new DeviceInfo[SYS_DEF.DEV_MAX];

            for ( int i = 0; i < SYS_DEF.DEV_MAX ; i++ ){
                detectedHidDeviceArray[i] = new DeviceInfo();
            }
            
            //
            // アンマネージから構造体ポインタに変換してメモリコピー
            //
            for (int i = 0; i < count; i++)
            {
                // Record i starts at the base address plus i times the record size; for example,
                // the third record (i = 2) begins 2 × size bytes in. ToInt64 keeps the sum correct
                // in a 64-bit process.
                IntPtr ptr = new IntPtr(lst_p.ToInt64() + size * i);
                infoUnmanaged[i] = (deviceInfoUnmanage)Marshal.PtrToStructure(ptr, typeof(deviceInfoUnmanage));

                //
                // キャストとタイプ変換	byte => char => string
                //
                detectedHidDeviceArray[i].devicePathname = System.Text.Encoding.ASCII.GetString(infoUnmanaged[i].devicePathname);
            	detectedHidDeviceArray[i].handle = infoUnmanaged[i].handle;
                detectedHidDeviceArray[i].serialNumber = infoUnmanaged[i].serialNumber;

                // Only entries with a positive serial count as real devices and get a model; the
                // others keep a null dmmModel.
                if (detectedHidDeviceArray[i].serialNumber > 0)
                {
                    //デバイスの情報からDMM型式を判定
                    detectedHidDeviceArray[i].dmmModel = getDmmModelFromDeviceInfo(detectedHidDeviceArray[i].devicePathname);
                }
            }

            DeviceInfo[] retDevInfo = new DeviceInfo[SYS_DEF.DEV_MAX];

            for (int i = 0; i < SYS_DEF.DEV_MAX; i++)
            {
                retDevInfo[i] = new DeviceInfo();
            }

            // From here, retDevInfo and detectedHidDeviceArray refer to the same array, so a write
            // through either name shows through the other.
            retDevInfo = detectedHidDeviceArray;

            //
            // 	重複チェック
            //
            for (int i = 0; i < SYS_DEF.DEV_MAX; i++)
            {
                long checkSerial = detectedHidDeviceArray[i].serialNumber;
                if (checkSerial > 0)
                {
                    // 重複チェック
                    bool isSame = false;
                    for (int j = 0; j < SYS_DEF.DEV_MAX; j++)
                    {
                        if (checkSerial == retDevInfo[j].serialNumber)
                        {
                            isSame = true;
                            break;
                        }
                    }
                    // 重複していない場合には、格納領域を確保
                    if (!isSame)
                    {
                        for (int j = 0; j < SYS_DEF.DEV_MAX; j++)
                        {
                            if (retDevInfo[j].serialNumber <= 0)
                            {
                                retDevInfo[j] = detectedHidDeviceArray[i];
                                break;
                            }
                        }
                    }
                }
            }


            //
            // デバイスリストに保持しているデバイスがなくなった場合にtrue
            //
            bool isChanged = true;
            // isChanged stays true unless some entry has a non-null path equal to the selected
            // device's path. With no device selected, the stored path is null and no entry can
            // match it, so every scan reports a change, including a scan that finds nothing.
            for (int i = 0; i < SYS_DEF.DEV_MAX; i++)
            {
                if (	(retDevInfo[i].devicePathname != null)
                     && (retDevInfo[i].devicePathname == DeviceInfoMng.Instance.UiDevInfo.devicePathname))
                {
                    isChanged = false;
                    break;
                }
            }

            //
            //	デバイス　変化検出
            //
            if(isChanged)
            {
                changeCount++;      // 変化回数をカウント
                // 変化があった場合には、すぐに通知する
                changeCount = 0;
                // CopyTo copies the DeviceInfo references into the field array, not the objects,
                // so the caller's array and the scanner share the same records.
                retDevInfo.CopyTo(this.detectedHidDeviceArray, 0);
                device = retDevInfo;
                this.devCount = count;      // 検出したデバイス数を保存

                // Sets the main form's flag, which MainForm.notifyDeviceChanged clears after
                // checkDevice has run.
                FormsInfo.Instance.MainForm.BIsUpdateChangeInfo = true;

                return true;
            }
            else
            {
                changeCount = 0;
                // The selected device is still present. Each other entry whose handle is valid and
                // differs from the selected one has it closed, so only the selected device's
                // handle stays open between scans.
                for (int i = 0; i < SYS_DEF.DEV_MAX; i++)
                {
                    if ((retDevInfo[i].handle != (IntPtr)InvalidCode.INVALID_HANDLE_VALUE)
                        && (retDevInfo[i].handle != DeviceInfoMng.Instance.UiDevInfo.handle))
                    {
                        DeviceInfoMng.closeHandle(retDevInfo[i]);
                        retDevInfo[i].devicePathname = null;
                        retDevInfo[i].handle = (IntPtr)InvalidCode.INVALID_HANDLE_VALUE;
                    }
                }
                return false;       // 変化なし
            }
        }

        /// <summary>
        /// デバイスの情報からDMM型式を判定する
        /// </summary>
        /// <param name="deviceName"></param>
        /// <returns></returns>
        private string getDmmModelFromDeviceInfo(string deviceName)
        {
            // Returns MODEL.I0R700 only when the path contains both "vid_11bd" and "pid_0627",
            // which are built from the constants with the lowercase four-digit hex format "x4".
            // The search is case-sensitive, and any other path gives null.
            string model = null;

            //VID
            if (deviceName.IndexOf("vid_" + VID.I0R700.ToString("x4")) >= 0)
            {
                //PID
                if (deviceName.IndexOf("pid_" + PID.I0R700.ToString("x4")) >= 0)
                {
                    model = MODEL.I0R700;
                }
            }
            return model;
        }

        //  機能: HidApi.dllから帰ってくるデバイス情報の構造体
        //  注意: 解析プログラムから呼び出される
        //  備考:
        public struct deviceInfoUnmanage
        {
            /// <summary>
            /// PCに接続されているデバイスの認識番号から発行されたアドレスが含まれる。
            /// </summary>
            public System.IntPtr handle;             //デバイスのハンドル

            /// <summary>
            /// デバイスの情報（パス）が含まれる。
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            public byte[] devicePathname;

            /// <summary>
            /// デバイスを一意に識別できる８バイトの数値。
            /// </summary>
            public System.Int64 serialNumber;
        }
    }
}
