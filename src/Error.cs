/*
 * Maps error numbers to the Japanese messages shown to the user and decides which errors are
 * grave. Both report-loss codes share one text, device-not-connected has its own, and every other
 * number gets a general communication text. isGraveError is true only for the two report-loss
 * codes, device-not-connected and WAIT_FAILED.
 */
namespace I0R700Link
{
    class Error
    {
		//エラー（IRデータ送信失敗）
		public const int REPORT1_LOSS = 386;
		public const int REPORT23_LOSS = 387;
		/// <summary>
		/// 0x48F (1167) is the Win32 ERROR_DEVICE_NOT_CONNECTED code, and the WAIT_ values below
		/// are Win32 wait results.
		/// </summary>
		public const int ERROR_DEVICE_NOT_CONNECTED = 0x48F;

		//待機失敗
		public const int WAIT_ABANDONED = 0x00000080;
        public const int WAIT_TIMEOUT = 0x00000102;
        public const int WAIT_FAILED = -1;

		public const int OK 		         = 0x00;			// エラーなし
		public const int ERR_CNT_MAX         = 0x02;            // エラーカウントの最大値


		//
		// 機　能：エラーから文字列への変換処理
		// 引　数：error	エラー番号
		//
		public string getErrorString(int error)
        {
		
			string errorString = null;
		    switch (error)
			{
				case REPORT1_LOSS:
				case REPORT23_LOSS:
					errorString = "データが取得できません。";
					break;

                case ERROR_DEVICE_NOT_CONNECTED:
					errorString = "デバイスが検出できません。";
					break;
				default:
					errorString = "通信ができません。";
					break;
			}
			

			return errorString;
            
		}


		//
		// 機　能：重大エラーかどうか判定
		// 引　数：error	エラー番号
		//
		public bool isGraveError(int error)
		{
			if (	error == REPORT1_LOSS
				||	error == REPORT23_LOSS
				||	error == Error.ERROR_DEVICE_NOT_CONNECTED 
				||	error == WAIT_FAILED )
			{
				return true;
			}
			return false;
		}
    }
}
