using System;
using System.Windows.Forms;

namespace I0R700Link
{
    static class Program
    {
        /// <summary>
        /// アプリケーションのエントリ ポイント
        /// </summary>
        [STAThread]
        static void Main()
        {
            // The settings come first: the resource manager reads the saved language.
            SettingData.LoadFromXmlFile();
            ResourceMng.Instance.setResourceManager();
            Application.Run(new MainForm());
        }
    }
}
