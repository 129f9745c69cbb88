/*
 * Holds the user's settings in one process-wide instance and persists them with XmlSerializer,
 * either to files in an "I0R700" folder under the Personal folder or to a registry value. Each
 * load replaces Instance with a freshly deserialized object, and each save serializes whatever
 * Instance holds at that moment. LoadFromXmlFile tries the _config file, then the _default file,
 * and otherwise writes defaults, reporting errors in a message box. The Binary-named pair uses the
 * same XML format at the _config path but lets exceptions reach the caller. The registry pair
 * stores the same XML bytes as the default value of a per-user key.
 */
using I0R700Link;
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using Microsoft.Win32;

namespace I0R700Link
{
    [Serializable]
    public partial class SettingData
    {
        /// <summary>
        /// XmlSerializer reads and writes these only through the public properties below, so a new
        /// field is persisted only if it also gets a public get/set property.
        /// </summary>
        private int _language;
        private string _managementNum;
        private string _department;
        private string _chargeName;
        private bool _bIsDailyGraph;
        private bool _bIsWeeklyGraph;
        private string _sel3rdAxisStr;

        [NonSerialized]
        private static SettingData _instance;
        /// <summary>
        /// Holds a LANGUAGE value. ResourceMng maps any other value to
        /// English.
        /// </summary>
        public int Language
        {
            get { return _language; }
            set { _language = value; }
        }
        public string ManagementNum
        {
            get { return _managementNum; }
            set { _managementNum = value; }
        }
        public string Department
        {
            get { return _department; }
            set { _department = value; }
        }
        public string ChargeName
        {
            get { return _chargeName; }
            set { _chargeName = value; }
        }
        public bool BIsDailyGraph
        {
            get { return _bIsDailyGraph; }
            set { _bIsDailyGraph = value; }
        }
        public bool BIsWeeklyGraph
        {
            get { return _bIsWeeklyGraph; }
            set { _bIsWeeklyGraph = value; }
        }
        public string Sel3rdAxisStr
        {
            get { return _sel3rdAxisStr; }
            set { _sel3rdAxisStr = value; }
        }

        /// <summary>
        /// Loads assign a new object here, so any reference to the old instance taken earlier will
        /// not see the loaded values.
        /// </summary>
        [XmlIgnore]
        public static SettingData Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new SettingData();

                }
                return _instance;
            }
            set
            {
                _instance = value;
            }
        }


        private static string GetSettingPath()
        {
            // The file has no extension. For a product named P, the path is
            // "<Personal>\I0R700\P_config".
            string path = MyDocument + "\\" + Application.ProductName + "_config";
            return path;
        }

        private static string GetDefaultSettingPath()
        {
            string path = MyDocument + "\\" + Application.ProductName + "_default";
            return path;
        }

        private static RegistryKey GetSettingRegistry()
        {
            // CreateSubKey opens the key if it exists and creates it otherwise, returning it
            // writable. Callers close it themselves.
            RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\" + Application.CompanyName + "\\" + Application.ProductName);
            return key;
        }
        static string MyDocument = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\I0R700";

        /// <summary>
        /// If neither file exists, path already holds the _default path when the else branch runs.
        /// The defaults are written there and then copied to _config.
        /// </summary>
        public static void LoadFromXmlFile()
        {
            FileStream fs = null;
            string path = GetSettingPath();
            bool exists = false;
            if (File.Exists(path))
            {
                exists = true;
            }
            else
            {
                path = GetDefaultSettingPath();
                exists = File.Exists(path);
            }
            if (exists)
            {
                try
                {
                    fs = new FileStream(path, FileMode.Open, FileAccess.Read);
                    XmlSerializer formatter = new XmlSerializer(typeof(SettingData));
                    // If deserialization throws, the message box is shown and Instance keeps its
                    // previous object.
                    object obj = formatter.Deserialize(fs);
                    // The stream is closed here and again in finally; closing a closed FileStream
                    // does nothing.
                    fs.Close();
                    Instance = (SettingData)obj;
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message, "I0R700 Link", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                finally
                {
                    if (fs != null) fs.Close();
                }
            }
            else
            {
                try
                {
                    // File.Exists returns false for a directory, so CreateDirectory is called each
                    // time; it does nothing when the folder already exists.
                    if (!File.Exists(MyDocument))
                    {
                        Directory.CreateDirectory(MyDocument);
                    }
                    // Resets the current instance in place rather than creating a new one.
                    Instance.setDefault();
                    fs = new FileStream(path, FileMode.Create, FileAccess.ReadWrite);
                    XmlSerializer formatter = new XmlSerializer(typeof(SettingData));
                    formatter.Serialize(fs, Instance);
                    fs.Close();
                    // Copying the new defaults to the _config path lets the next load find them
                    // there. It runs only once the defaults were written.
                    File.Copy(path, GetSettingPath());
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message, "I0R700 Link", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                finally
                {
                    if (fs != null) fs.Close();
                }
            }
        }

        /// <summary>
        /// FileMode.Create truncates an existing file. The folder is not created here, so a missing
        /// folder ends in the warning box.
        /// </summary>
        public static void SaveToXmlFile()
        {
            String path = GetSettingPath();

            FileStream fs = null;
            try
            {
                fs = new FileStream(path, FileMode.Create, FileAccess.Write);
                XmlSerializer formatter = new XmlSerializer(typeof(SettingData));
                formatter.Serialize(fs, Instance);
                fs.Close();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "I0R700 Link", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally
            {
                if (fs != null) fs.Close();
            }
        }


        /// <summary>
        /// Reads XML despite the name, and only from _config, with no _default fallback and no
        /// catch. A missing file is replaced by the current instance after setDefault.
        /// </summary>
        public static void LoadFromBinaryFile()
        {
            String path = GetSettingPath();
            if (File.Exists(path))
            {

                FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read);
                try
                {
                    XmlSerializer formatter = new XmlSerializer(typeof(SettingData));
                    object obj = formatter.Deserialize(fs);
                    Instance = (SettingData)obj;
                }
                finally
                {
                    fs.Close();
                }
            }
            else
            {
                Directory.CreateDirectory(MyDocument);
                Instance.setDefault();
                FileStream fs = new FileStream(path, FileMode.Create, FileAccess.ReadWrite);
                XmlSerializer formatter = new XmlSerializer(typeof(SettingData));
                formatter.Serialize(fs, SettingData.Instance);
                fs.Close();
            }
        }

        /// <summary>
        /// Writes the same XML as SaveToXmlFile, but any I/O or serialization error propagates.
        /// </summary>
        public static void SaveToBinaryFile()
        {
            String path = GetSettingPath();
            FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write);
            XmlSerializer formatter = new XmlSerializer(typeof(SettingData));
            formatter.Serialize(fs, Instance);
            fs.Close();
        }

        public static void LoadFromRegistry()
        {
            XmlSerializer formatter = new XmlSerializer(typeof(SettingData));
            RegistryKey key = GetSettingRegistry();
            // An empty name reads the key's default value, which SaveToRegistry writes as a byte
            // array.
            byte[] bData = (Byte[])key.GetValue("");

            // Nothing is stored before the first SaveToRegistry: the settings stay as they are.
            if (bData != null)
            {
                MemoryStream ms = new MemoryStream(bData, false);
                Instance = (SettingData)formatter.Deserialize(ms);
                ms.Close();
            }

            key.Close();
        }

        public static void SaveToRegistry()
        {
            MemoryStream ms = new MemoryStream();
            XmlSerializer formatter = new XmlSerializer(typeof(SettingData));
            // ToArray below copies only the bytes written, not the stream's whole buffer.
            formatter.Serialize(ms, Instance);

            RegistryKey key = GetSettingRegistry();
            key.SetValue("", ms.ToArray());

            ms.Close();
            key.Close();
        }
        /// <summary>
        /// Only these four are reset. The graph flags and Sel3rdAxisStr keep whatever the instance
        /// already holds.
        /// </summary>
        public void setDefault()
        {
            Language = LANGUAGE.JAPANESE;
            ManagementNum = "";
            Department = "";
            ChargeName = "";

        }
    }
}
