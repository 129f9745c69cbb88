using System;
using System.Runtime.InteropServices;

namespace I0R700Link
{
    /// <summary>
    /// 計測機器のデータを取得するクラス
    /// </summary>
    class I0R700MeasureGetter : MeasureGetter
    {
        //
        // 機能: 計測データを要求する
        //
        [DllImport("HidApi.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int requestDmmData(IntPtr hHIDDev, int modelId, int typeId);
        //
        // 機能: 計測データを取得する
        //
        [DllImport("HidApi.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int getDmmData(IntPtr hHIDDev, int rcvLen, out IntPtr byInBytes);

        /// <summary>
        /// 計測機器からデータを取得する
        /// </summary>
        /// <param name="value">受信データを格納する配列</param>
        /// <returns>0 : 取得成功、0以外 : エラー情報</returns>
        public override int getMeasureValue(out ValueInfo value)
        {
            //
            // 計測データ取得
            //
            value = new ValueInfo();
            int touchState = 0;
            // Returns -1 without any native call when no device handle is set.
            if (Handle == (IntPtr)InvalidCode.INVALID_HANDLE_VALUE)
            {
                touchState = -1;      // データ取得失敗
                return touchState;
            }

            // A 65-byte buffer: one leading byte followed by the 64-byte payload.
            IntPtr byInBytes = Marshal.AllocHGlobal(Data.HidRcvLength);
            IntPtr allocatedBytes = byInBytes;
            // getDmmData writes into byInBytes through out, so the address read next comes from
            // the native side; that buffer is the library's, and only the one allocated here is
            // freed.
            int ret = getDmmData(Handle, (Data.HidRcvLength), out byInBytes);

            //マーシャリング（Data.HidRcvLengthサイズのmanaged配列（rawData）に受取データ変数（byInBytes）をコピーして受け取る）
            byte[] rawData = new byte[Data.HidRcvLength];
            Marshal.Copy(byInBytes, rawData, 0, Data.HidRcvLength);
            Marshal.FreeHGlobal(allocatedBytes);


            // A nonzero result from the native read is handed to the caller unchanged, e.g.
            // Error.REPORT1_LOSS.
            if (ret != 0)
            {
                //NG
                return ret;
            }

            //パケットの最初からkindDataバイトはコマンドと種類を意味する。現在のHIDは64バイトから使う(8)
            //packetの最初からnLenバイトは受信長さを意味する。現在のHIDは64バイトから使う(7)
            for (int i = 0; i < (rawData.Length - 1); i++)
            {
                // Skips the first byte: i runs 0..63 and reads bytes 1..64 into the 64-byte
                // payload.
                value.rawData[i] = rawData[i + DataOffset.KIND];
            }

            //種類を格納
            //packetの最初は受信長さ、次いでSYS_DEF.KIND
            value.kindData = rawData[DataOffset.KIND];
            // Always the fixed 64, not a length read from the packet.
            value.length = Data.RcvDataLength;
            

            return touchState;      // データ取得成功
        }
    }
}
