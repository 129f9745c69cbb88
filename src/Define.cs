/*
 * Holds the application's shared constants: name and version used as message-box titles, line-end
 * codes, session file name and number widths, and Win32 system-menu values. It also holds device
 * and ID limits, file and record limits, record mode and interval codes, and column positions for
 * memo lines, Excel output and file ends. None of the classes has state or methods; every member
 * is a compile-time constant.
 */
namespace I0R700Link
{
    /// <summary>
    /// アプリケーションで共通利用できる定数の定義ファイル
    /// </summary>
    class APP
    {
        public const string NAME = "I0R700 Link";
        public const string VERSION = "1.04";
    }

    class Define
    {
        /// <summary>
        /// ASCII codes of carriage return (13) and line feed (10); CODE.CRLF holds the same pair as
        /// a string.
        /// </summary>
        public const int CR = 13;
        public const int LF = 10;

        //  複数ファイルの名前、番号のサイズ
        public const int FILE_SES_NAME_LEN = 8;
        public const int FILE_SES_NUM_LEN = 4;
        public const int FILE_SES_NUM_LEN2 = 3;

        //  保存形式のファイル
        public const string EX_NA = "#N/A";
    }

    /// <summary>
    /// Values of the Win32 WM_SYSCOMMAND message and its SC_ command codes; MainForm.WndProc masks
    /// the command word with SC_MASK before it compares it with SC_CLOSE.
    /// </summary>
    class WINDOWS_DEF
    {
        public const int SC_CLOSE = 0xF060;
        public const int MF_BYCOMMAND = 0x00000000;
        public const int WM_SYSCOMMAND = 0x0112;
        public const int SC_MASK = 0x0FFF0;
        public const int SC_MINIMIZE = 0xF020;
        public const int SC_MAXIMIZE = 0xF030;
        public const int SC_RESTORE = 0xF120;
    }


    class SYS_DEF
    {
        /// <summary>
        /// DEV_MAX sets the length of every device array handled by DeviceScanner and
        /// MainForm.checkDevice, so at most nine devices are tracked at once.
        /// </summary>
        public const int DEV_MAX = 9;
        public const int ID_COUNT_MAX = 9;
        public const int RCV_TIME_OUT = 8;
    }


    class CHAR_CODE
    {
        public const string SHIFT_JIS = "Shift_JIS";
    }
    public class CODE
    {
        public const string CRLF = "\r\n";
    }

    public class FileDef
    {
        public const int MAX_LINE_NUM = 65000;
        public const int MAX_FILE_NUM = 1000;
        public const int RCV_COUNT_MAX = 50;
    }
    public class DEFS
    {
        public const int COMMA_CNT = 12;
        /// <summary>
        /// Four-digit year, two-digit month and day, 24-hour hour, minute and second, separated by
        /// slashes, one space and colons.
        /// </summary>
        public const string DATE_FORM = "yyyy/MM/dd HH:mm:ss";
    }

    //記録モード
    public class REC_MODE
    {
        public const int ONE_TIME = 0;
        public const int ENDLESS = 1;
    }

    //記録間隔
    public class REC_INTERVAL
    {
        /// <summary>
        /// These codes match the index layout of MainForm's interval tables: in intervalToSecArray,
        /// SEC_10 (2) gives 10 seconds and MIN_60 (7) gives 3600. setSessionInfo indexes its
        /// interval labels with the same code.
        /// </summary>
        public const int SEC_1 = 1;
        public const int SEC_10 = 2;
        public const int SEC_30 = 3;
        public const int MIN_1 = 4;
        public const int MIN_10 = 5;
        public const int MIN_30 = 6;
        public const int MIN_60 = 7;
    }

    //メモにセットする項目位置
    public class MEMO_INF
    {
        public const int COMMA_CNT = 12;

        //  エラー位置（index）
        public const int Err_COLUMN = 1;
        //  絶縁抵抗位置
        public const int Ior_COLUMN = 1;
        //  絶縁抵抗位置
        public const int Io_COLUMN = 2;
        //  交流電圧位置
        public const int Va_COLUMN = 3;
        //  絶縁抵抗値R位置
        public const int R_COLUMN = 4;
        //  絶縁抵抗値Rmin/Rmu位置
        public const int Rmin_COLUMN = 5;
        //  周波数位置
        public const int Freq_COLUMN = 12;
        //  単位
        public const int UNIT_COLUMN = 12;
    }

    //Excel形式で保存する場合の定義
    public class EXCEL_POS
    {
        public const int VALUE_ROW = 5;
        public const int ERR_COLUMN = 2;
        public const int ERR_TITLE_COLUMN = 14;
    }

    //ファイル末尾の項目位置
    public class FILE_END
    {
        public const int COMMA_CNT = 5;

        public const int COMMA_CNT_MEMO = 1;
    }

    public class DEF_STR
    {
        public const string LOW_BATTERY = "LB";
    }
}
