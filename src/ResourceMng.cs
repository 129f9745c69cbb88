/*
 * Keeps one shared holder for the localized string table. setResourceManager reads
 * SettingData.Instance.Language and points resMgr at the matching resource set embedded in the
 * running assembly. Callers must run it before using resMgr, and again after the language changes,
 * because resMgr is not updated on its own.
 */
using I0R700Link;
using System.Threading;
using System.Globalization;

namespace I0R700Link
{
    class ResourceMng
    {
        /// <summary>
        /// Backing field for Instance; it stays null until the first get or an explicit set.
        /// </summary>
        private static ResourceMng _instance;

        /// <summary>
        /// Stays null until setResourceManager runs, so reading it earlier gives null.
        /// </summary>
        public System.Resources.ResourceManager resMgr;
        /// <summary>
        /// The getter creates the instance on first use. The setter can replace it, and setting
        /// null makes the next get build a fresh instance with resMgr unset.
        /// </summary>
        public static ResourceMng Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ResourceMng();
                }
                return _instance;
            }
            set
            {
                _instance = value;
            }
        }

        /// <summary>
        /// The base name is the assembly name plus ".Resource.jp" or ".Resource.us". For an
        /// assembly named X with Japanese selected, that gives "X.Resource.jp".
        /// </summary>
        public void setResourceManager()
        {
            switch (SettingData.Instance.Language)
            {
                case LANGUAGE.JAPANESE:
                    System.Reflection.Assembly asmJP = System.Reflection.Assembly.GetExecutingAssembly();
                    resMgr = new System.Resources.ResourceManager(asmJP.GetName().Name + ".Resource.jp", asmJP);
                    break;
                case LANGUAGE.ENGLISH:
                    System.Reflection.Assembly asmUS = System.Reflection.Assembly.GetExecutingAssembly();
                    resMgr = new System.Resources.ResourceManager(asmUS.GetName().Name + ".Resource.us", asmUS);
                    break;
                // Any Language value other than the two LANGUAGE constants falls back to the
                // English table.
                default:
                    System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
                    resMgr = new System.Resources.ResourceManager(asm.GetName().Name + ".Resource.us", asm);
                    break;
            }
        }
        /// <summary>
        /// Changes only the current thread's UI culture, and resMgr is left as it is. Values other
        /// than the two constants leave the culture untouched.
        /// </summary>
        private void SettingLanguage(int language)
        {
            switch (language)
            {
                case LANGUAGE.JAPANESE:
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo("ja-JP");
                    break;
                case LANGUAGE.ENGLISH:
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
                    break;
            }
        }
    }
}
