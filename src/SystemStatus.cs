/*
 * Constants for the meter's USB traffic and its stored memory: HID report lengths and command
 * bytes, byte offsets and bit masks inside session headers and measurement records, and session
 * grid column indexes. They also cover the ranges of valid setting codes, file-output labels and
 * the markers used for missing and over-range values. The offsets only make sense together with
 * the record layouts they describe, so moving one offset means checking its neighbours.
 */
namespace I0R700Link
{
    /// <summary>
    /// 本ソフトで使用する定義ファイル
    /// </summary>
    public class SYS_STATUS
    {
        public const int IDLE	= 0;
        public const int IMPORT = 1;
    }


    public class Data
    {
        public const byte  CR = 0x0D;
        public const byte LF = 0x0A;
        /// <summary>
        /// One HID read is 65 bytes. I0R700MeasureGetter copies the bytes after the first into
        /// ValueInfo.rawData, whose length is HidRcvLength - DataOffset.KIND = 64, the same as
        /// RcvDataLength.
        /// </summary>
        public const int HidRcvLength = 65;
        public const int RcvDataLength = 64;
        /// <summary>
        /// 0x8000 × 24 = 786432 bytes, which is 3072 pages of ImportDef.PageSize (256) and so
        /// matches Session.MEMO_LAST_PAGE.
        /// </summary>
        public const int ImportTotalSize = 0x00008000 * 24;

        public const byte PC_TO_DEV_REQ_SEND = 0x01;                    //データ要求
        public const byte PC_TO_DEV_REV_END = 0x02;                     //データ要求終了
        public const byte PC_TO_DEV_REV_FAIL = 0x12;                    //データ取得失敗
        public const byte PC_TO_DEV_DATE_INF = 0x03;                    //日付情報通知
        public const byte PAR_TO_PC_ACK = 0x06;                          //返答アスキー文字コードのACKを意味する
        public const byte PAR_TO_PC_NACK = 0x15;                         //返答アスキー文字コードのNACKを意味する
    }

    public class DataOffset
    {
        //  データ種別
        public const int KIND = 1;
    }

    public class ImportDef
    {
        public const int PageSize		= 256;
        public const int ManageSize     = 8;
    }


    public class Session
    {
        public const int INFO_OFS		= 0x00;
        public const int NUM_OFS		= 0x01;

        /// <summary>
        /// Six consecutive header bytes, from DATE_OFS (0x02) to 0x07, carry the date and time,
        /// ending with month, day, hour, minute and second. The MEMO_ fields from 0x0A to 0x0F
        /// repeat the same order.
        /// </summary>
        public const int DATE_OFS		= 0x02;
        public const int DATE_MONTH_OFS = 0x03;
        public const int DATE_DAY_OFS   = 0x04;
        public const int DATE_HOUR_OFS  = 0x05;
        public const int DATE_MINUTE_OFS = 0x06;
        public const int DATE_SECOND_OFS = 0x07;


        //I0R700 対応
        public const int DATA_OFS       = 0x28;

        public const int MEAS_CMD_OFS   = 0x08;
        public const int DATA_INF_OFS   = 0x09;


        //I0R700 対応
        public const int MEMO_YEAR_OFS	= 0x0A;
        public const int MEMO_MONTH_OFS	= 0x0B;
        public const int MEMO_DAY_OFS	= 0x0C;
        public const int MEMO_HOUR_OFS	= 0x0D;
        public const int MEMO_MINUTE_OFS	= 0x0E;
        public const int MEMO_SECOND_OFS	= 0x0F;

        public const int MEMO_Io_OFS		= 0x10;
        public const int MEMO_Ior_OFS		= 0x13;
        public const int MEMO_Va_OFS		= 0x16;
        public const int MEMO_R_OFS		= 0x18;
        public const int MEMO_Rmin_OFS		= 0x1A;

        public const int MEMO_THETA_OFS   	= 0x1C;
        public const int MEMO_RSV_OFS		= 0x1E;
        public const int MEMO_FREQ_OFS		= 0x1E;

        /// <summary>
        /// The 8-byte name at 0x20 ends exactly at 0x28, where DATA_OFS starts.
        /// </summary>
        public const int MEMO_NAME_OFS		= 0x20;
        public const int MEMO_NAME_SIZE       = 8;

        public const int MEMO_OFS         = 0x00;

        /// <summary>
        /// LAST_PAGE (3067) is the page just before MEMO_PAGE (3068), and MEMO_LAST_PAGE (3072)
        /// equals ImportTotalSize / PageSize.
        /// </summary>
        public const int LAST_PAGE		= 3067;
        public const int MEMO_PAGE	    = 3068;
        public const int MEMO_LAST_PAGE	= 3072;

        public const int DATA_CNT       = 9;
        public const int MEMO_CNT       = 42;

        public const int MAX_CNT = 250;

        /// <summary>
        /// Masks for one settings byte. For example, 0x9D = 0x80 | 0x10 | 0x08 | 0x05 has the
        /// START, REC_MODE and EVENT bits set and an interval field of 5, which is
        /// REC_INTERVAL.MIN_10.
        /// </summary>
        public const byte START_BIT     = 0x80;
        public const byte REC_MODE_BIT  = 0x10;
        public const byte EVENT_BIT     = 0x08;
        public const byte INTERVAL_BIT  = 0x07;

        /// <summary>
        /// Column indexes of the session grid. MainForm_Load and setTexts address the columns
        /// through them, so they must follow the grid's column order.
        /// </summary>
        public const int SESS_COL = 0;
        public const int NAME_COL   = 1;
        public const int DATE_COL   = 2;
        public const int Ior_COL    = 3;
        public const int Io_COL     = 4;
        public const int Va_COL     = 5;
        public const int R_COL      = 6;
        public const int FREQ_COL = 7;
        //I0R700 対応
        public const int NUM_COL    = 8;

        //メモ書き込み設定番号
        public const int INTERVAL_COLUMN = 1;
        public const int EVENT_COLUMN    = 2;
        public const int ENDLESS_COLUMN  = 3;
        public const int RANGE_COLUMN    = 4;
        public const int AVG_COLUMN      = 5;
        public const int CT_COLUMN       = 6;
        public const int MEAS_MODE_COLUMN = 7;


        //dbControl用
        public const int ERR_COLUMN = 0x01;
        public const int DATE_COLUMN = 0x00;
    }


    public class MeasValue
    {
        /// <summary>
        /// Byte positions inside one value: three-byte values use HI, MID and LO at 0-2, and
        /// two-byte values use HI and LO at 0-1.
        /// </summary>
        public const int VALHI_OFS   = 0x00;
        public const int VALMID_OFS  = 0x01;
        public const int VALLO_OFS   = 0x02;
        public const int VAL2HI_OFS  = 0x00;
        public const int VAL2LO_OFS  = 0x01;

        /// <summary>
        /// Flag masks for one status byte. For example, 0x4A has OL_BIT (0x40) and SIGN_BIT (0x08)
        /// set and a DECP_BIT field of 2.
        /// </summary>
        public const byte OL_BIT     = 0x40;
        public const byte BAT_BIT    = 0x10;
        public const byte SIGN_BIT   = 0x08;
        public const byte DECP_BIT   = 0x07;

        public const byte NOT_DATA   = 0xFF;

        public const int INF_OFS  = 0x00;
        public const int VALH_OFS = 0x01;
        public const int VALL_OFS = 0x02;

        /// <summary>
        /// Record layout within SIZE (24 bytes): Io at 0 and Ior at 3 take three bytes each, and R
        /// at 6 through Freq/Va at 0x16 take two bytes each. The last field therefore ends at 0x18
        /// = 24.
        /// </summary>
        public const int SIZE        = 24;
        public const int VrS_OFS	     = 0x08;
        public const int VrT_OFS	     = 0x0A;
        public const int VrR_OFS	     = 0x0C;


        // I0R700 対応
        public const int Io_OFS	     = 0x00;
        public const int Ior_OFS      = 0x03;
        public const int R_OFS	     = 0x06;
        public const int Rmu_OFS	     = 0x08;
        public const int Rmv_OFS	     = 0x0A;
        public const int Rmw_OFS	     = 0x0C;

        public const int Vr_OFS       = 0x0E;
        public const int Vs_OFS       = 0x10;
        public const int Vt_OFS       = 0x12;
        public const int Theta_OFS    = 0x14;
        public const int Freq_OFS    = 0x16;
        public const int Va_OFS	     = 0x16;

        public const int ERR_CODE_OFS = 0x03;
        public const int ERR_DETAIL_OFS = 0x04;

        //周波数
        public const int FreqOther = 0x00;
        public const int Freq50Hz = 0x01;
        public const int Freq60Hz = 0x02;
        public const int Freq150Hz = 0x03;
        public const int Freq180Hz = 0x04;

        //  単位
        public const string OL			= "OL";
        public const string MINUS		= "-";
        public const string MINUS_OL	= "-OL";
        //  計測データを受信して、表示できない場合
        public const byte OL_VALUE      = 0xDD;
        public const byte ERR_VALUE     = 0xEE;
    }

    public class Scale
    {
        public const double MAX_MARGIN  = 3.0;
        public const double MIN_MARGIN  = 0.0;
    }


    class LANGUAGE
    {
        /// <summary>
        /// MainForm_Load checks only for JAPANESE, so DEFAULT and ENGLISH both leave the English
        /// menu item checked.
        /// </summary>
        public const int DEFAULT    = 0;
        public const int JAPANESE   = 1;
        public const int ENGLISH    = 2;
    }

	class SD_FILE
    {
        public const string start = "START:";
        public const string interval = "Interval:";
        public const string Event = "Event:";
        public const string endless = "Endless:";
        public const string DirectSD = "DirectSD";
    }

    //出力ファイル情報
    class FILE_HEADER
    {
        public const string date    = "Date";
        public const string Io      = "Io (mA)";
        public const string Ior     = "Ior (mA)";
        public const string Va      = "Va (V)";
        public const string R       = "R (Mohm)";
        public const string Rmin    = "Rmin/Rmu (Mohm)";

        //追加　I0R
        public const string Rmv = "Rmv (Mohm)";
        public const string Rmw = "Rmw (Mohm)";
        public const string Vr = "Vr (V)";
        public const string Vs = "Vs (V)";
        public const string Vt = "Vt (V)";
        public const string theta = "theta";
        public const string Freq = "Freq (Hz)";

        public const int ROW_LENGTH = 0x04;
    }

    //ファイル行設定
    class INF_LINE_NUM
    {
        public const int TITLE      = 0;
        public const int MEMO       = 1;
        public const int MEMO_DATA  = 2;
        public const int START      = 3;
        public const int DATA       = 4;
    }


    class VAL_3RD
    {
        /// <summary>
        /// NONE_DATA and OL_DATA are the marker values stored in SUB_DATA fields, and indexes 0 to
        /// 8 follow SUB_DATA's field order from R to Va.
        /// </summary>
        public const int NONE_DATA = -1;
        public const int OL_DATA = -2;

        //追加　I0R
        public const int R = 0;
        public const int Rmu = 1;
        public const int Rmv = 2;
        public const int Rmw = 3;
        public const int Vr = 4;
        public const int Vs = 5;
        public const int Vt = 6;
        public const int Theta = 7;
        public const int Va = 8;
    }

    class COMB_3RD_MENU
    {
        public const string R       = "R/MOhm";

        //追加　I0R
        public const string Ru = "Ru/MOhm";
        public const string Rv = "Rv/MOhm";
        public const string Rw = "Rw/MOhm";
        public const string VrS       = "VrS /V";
        public const string VsT       = "VsT /V";
        public const string VtR       = "VtR /V";
        public const string Vr = "Vr/V";
        public const string Vs = "Vs/V";
        public const string Vt = "Vt/V";
        public const string Va = "Va";
        public const string Theta   = "Theta";
        public const string Freq    = "Freq/Hz";
    }

    class COMB_3RD_UNIT
    {
        public const string R       = "MOhm";

        //追加　I0R
        public const string Ru = "MOhm";
        public const string Rv = "MOhm";
        public const string Rw = "MOhm";
        public const string Vr = "V";
        public const string Vs = "V";
        public const string Vt = "V";
        public const string Theta = "Theta/°";
        public const string Freq = "Hz";
    }

    class RANGE
    {
        /// <summary>
        /// The range is 0-5 inclusive, which matches the six range labels setSessionInfo shows,
        /// from AUTO to 1A.
        /// </summary>
        public const int MIN_VALUE = 0x00;
        public const int MAX_VALUE = 0x05;
    }

    class AVG
    {
        public const int MIN_VALUE = 0x00;
        public const int MAX_VALUE = 0x04;
    }

    class CT_INF
    {
        /// <summary>
        /// The range is 0-3 inclusive, which matches the four CT labels in setSessionInfo.
        /// </summary>
        public const int MIN_VALUE = 0x00;
        public const int MAX_VALUE = 0x03;
    }

    class MEAS_MODE_UNIT
    {
        public const int NONE   = 0x00;
        public const int VOLT   = 0x01;
        public const int OHM    = 0x02;
    }

	class MEAS_CMD
    {
		//Pタイプ測定コマンド
        public const string CMD_1P_P = "1P-I0R";		//単相測定
        public const string CMD_3P3W_P = "3D-I0R";		//三相3線式
        public const string CMD_3P3W_P_REL = "3D-I0R-VFD";	//三相3線式 リレー出力あり
        public const string CMD_3P4W_P = "3Y-I0R";		//三相4線式
        public const string CMD_3P4W_P_REL = "3Y-I0R-VFD";	//三相4線式 リレー出力あり

		//Sタイプ測定コマンド
        public const string CMD_3P3W_S = "3D-MOT";		//三相3線式冷却油コマンド
        public const string CMD_3P3W_S_EP = "3D-MOT-UVW";		//三相3線式冷却油コマンド EP
        public const string CMD_3P4W_S = "3Y-MOT";           //三相4線式冷却油コマンド
        public const string CMD_3P4W_S_EP = "3Y-MOT-UVW";      //三相4線式冷却油コマンド EP

		//TRタイプ測定コマンド
        public const string CMD_3P3W_P_TR = "3D-I0R-TR";		//三相3線式
        public const string CMD_3P4W_P_TR = "3Y-I0R-TR";            //三相4線式

        //I0R700デフォルト定義
        public const int MIN_VALUE = 0x40;
        public const int MAX_VALUE = 0x4A;
    }

    class IMPORT_ERR
    {
		public const int OK =       0x00;
        public const int INTERVAL = 0x01;
        public const int MEAS_CMD =	0x02;
        public const int DATE =     0x03;
    }
}
