namespace I0R700Link    {
    /// <summary>
    /// エラー情報を保持するクラス
    /// </summary>
    public class ErrorInfo
    {
        /// <summary>
        /// Error code, matched against the values in Error.
        /// </summary>
        public int errorNumber;
        /// <summary>
        /// データ取得/送信のエラーが発生したチャンネル(0～8)
        /// </summary>     
        public int chNumber;
        /// <summary>
        /// エラーが発生した計測器(DeviceScanner)の配列番号
        /// </summary>
        public int deviceNumber;
        /// <summary>
        /// エラーが発生したデータ取得・送信用インスタンスのリスト番号（DeviceInfoMng.getUserDevInfo(i)）、
        /// エラーが発生したデータ取得・送信用インスタンス配列[0～127]番号（DeviceInfoMng.setUserDevInfo(i)）
        /// </summary>
        public int deviceMngNum;
    }
}
