namespace I0R700Link
{
    /// <summary>
    /// 共通デバイスのデバイス名やハンドルを取得するクラス
    /// </summary>
    public class CommonDeviceScanner : DeviceScanner
    {
        // V2対応  VIDの最大数[9]→[10] PIDの最大数[9]→[10]
        //  機能: 通信対象のビットコードＬＳＢ→ＭＳＢベンダーＩＤ
        //  注意: DLL連携
        //  備考:
        private static int[] vids = { VID.I0R700, -1, -1, -1, -1,
			                          -1, -1, -1, -1, -1 };

        //  機能: 通信対象のビットコードＬＳＢ→ＭＳＢプロダクトＩＤ				                          
        //  注意: DLL連携
        //  備考:
        private static int[] pids = { PID.I0R700, -1, -1, -1, -1,
			                          -1, -1, -1, -1, -1 };

        //  機能: デバイスシリアルのフォーマット
        //  注意: DLL連携
        //  備考:
        private static byte[] serialFormats = { SERIAL_NO_FORMAT.SERIAL_HEX_STRING, 0, 0, 0, 0, 0, 0, 0, 0, 0 };

        /// <summary>
        /// デバイスの情報を取得する
        /// </summary>
        /// <param name="device">デバイス情報</param>
        /// <returns>true(デバイスを検出できた) / false(デバイスが検出できない)</returns>
        public override bool detectDevice(ref DeviceInfo[] device)
        {
            // The three tables go to the native scanner side by side; a -1 VID/PID and a 0 format
            // fill the unused slots of the ten.
            return this.detectDeviceCommon(ref device, vids, pids, serialFormats);
        }
    }
}
