/*
 * Shared device identifiers: the invalid handle -1, which equals Win32 INVALID_HANDLE_VALUE once
 * cast to IntPtr, the vendor and product IDs that DeviceScanner matches, the model name, and the
 * serial format codes passed to HidApi.
 */
namespace I0R700Link
{
    class InvalidCode
    {
        public const int INVALID_HANDLE_VALUE = -1;        //無効デバイスハンドル
    }

    class VID
    {
        public const int I0R700 = 0x11BD;
    }

	class PID
    {
        public const int I0R700 = 0x0627;
    }

    //型式データ用定数定義
    class MODEL
    {
        public const string DEFAULT = "";
        public const string I0R700 = "I0R700";
    }

    public class SERIAL_NO_FORMAT
    {
        public const int SERIAL_UNICODE_STRING = 0x00; // wchar_t 16-bit unicode character
        public const int SERIAL_64BIT_NUMERIC = 0x01;
        public const int SERIAL_HEX_STRING = 0x02; // wchar_t 16-bit unicode character
    }
}
