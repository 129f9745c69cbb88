using System;

namespace I0R700Link
{
    /// <summary>
    /// 計測機器のデータを取得する抽象クラス
    /// </summary>
    public abstract class MeasureGetter
    {
        /// <summary>
        /// デバイスのハンドル
        /// </summary>
        private IntPtr _handle;
        /// <summary>
        /// Handle that getMeasureValue reads from; INVALID_HANDLE_VALUE means no device.
        /// </summary>
        public IntPtr Handle
        {
            get { return _handle; }
            set { _handle = value; }
        }

        /// <summary>
        /// 計測器の台数
        /// </summary>
        private int _chNum;
        public int DevNum
        {
            get { return _chNum; }
            set { _chNum = value; }
        }

        //
        // 機　能：　データ取得の抽象メソッド
        // 返答値：　0 : 正常終了、0以外 : エラー情報(エラー番号を意味する) 
        public abstract int getMeasureValue(out ValueInfo value);
    }
}
