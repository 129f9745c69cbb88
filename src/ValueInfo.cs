/*
 * Carries one received measurement: its time, length, kind byte and a 64-byte payload.
 * I0R700MeasureGetter fills a new object from each HID read. copyTo and clear refresh an existing
 * object in place and keep its payload array.
 */
using System;

namespace I0R700Link
{
    /// <summary>
    /// 計測データを保持するクラス
    /// </summary>
    public class ValueInfo
    {
        /// <summary>
        /// 受信時刻
        /// </summary>
        private DateTime _date;
        public DateTime date
        {
            get { return _date; }
            set { _date = value; }
        }

        /// <summary>
        /// 受信したデータの長さ
        /// </summary>
        private int _length;
        public int length
        {
            get { return _length; }
            set { _length = value; }
        }

        /// <summary>
        /// 受信したデータの種類
        /// </summary>
        private int _kindData;
        public int kindData
        {
            get { return _kindData; }
            set { _kindData = value; }
        }

        /// <summary>
        /// 受信データ本体
        /// </summary>
        private byte[] _rawData = new byte[Data.HidRcvLength - DataOffset.KIND];
        public byte[] rawData
        {
            get { return _rawData; }
            set { _rawData = value; }
        }

        /// <summary>
        /// Copies only date from src; length and kindData stay 0 and the payload stays all zeros.
        /// </summary>
        public ValueInfo(ValueInfo src)
        {
            if (src != null)
            {
                this.date = src.date;
            }
        }

        public ValueInfo()
        {
        }

        /// <summary>
        /// Copies from src into this object, byte by byte over this object's payload length, so
        /// src's payload must be at least that long. A null src clears this object instead.
        /// </summary>
        public void copyTo(ValueInfo src)
        {
            if (src != null)
            {
                this.date = src.date;
                this.length = src.length;
                this.kindData = src.kindData;
                for (int i = 0; i < this.rawData.Length; i++)
                {
                    this.rawData[i] = src.rawData[i];
                }
            }
            else
            {
                this.clear();
            }
        }

        /// <summary>
        /// Zeroes length and the payload; date and kindData keep their values.
        /// </summary>
        public void clear()
        {
            this.length = 0;
            for (int i = 0; i < this.rawData.Length; i++)
            {
                this.rawData[i] = 0;
            }
        }
    }
}
