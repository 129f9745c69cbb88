/*
 * Holds one integer for the communication state with the instrument, shared by every caller
 * through the Instance property, which creates the object on first read.
 */
namespace I0R700Link
{
    /// <summary>
    /// 計測器との通信状態（1:待機、2,3:測定中、4:インポート完了、5:インポート中、6:日時設定の応答待ち）
    /// </summary>
    class MeasureState
    {
        private static MeasureState _instance;

        private int state;

        public static MeasureState Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new MeasureState();
                }
                return _instance;
            }
            // Assigning null makes the next read create a new object whose State is 0.
            set
            {
                _instance = value;
            }
        }

        public int State
        {
            get
            {
                return state;
            }
            set
            {
                state = value;
            }
        }
    }
}
