/*
 * Resolves a communication factory by its full type name at run time. GetFactory loads
 * I0R700Link.exe from the main form's ExecuteDir, looks the type up in it and creates it with its
 * parameterless constructor. Any failure is shown in a message box titled APP.NAME and becomes a
 * null return, so callers must test for null. Concrete factories such as UsbFactory then build
 * DeviceScanner and MeasureGetter objects, again from type names.
 */
using System;

namespace I0R700Link
{
    /// <summary>
    /// 通信デバイスを生成するクラスのインターフェース
    /// </summary>
    public abstract class CommunicationFactory
    {
        public static CommunicationFactory GetFactory(string typeName)
        {
            CommunicationFactory factory = null;

            try
            {
                //コンパイル済みアセンブリを実行ファイルから動的に読み込む
                System.Reflection.Assembly asm = System.Reflection.Assembly.LoadFrom(FormsInfo.Instance.MainForm.ExecuteDir + "\\I0R700Link.exe");

                //使用クラス名を文字列で受け取る
                System.Type type = asm.GetType(typeName);

                // An unknown name makes GetType return null and CreateInstance throw, and a type
                // that is not a CommunicationFactory fails the cast; both end in the catch.
                factory = (CommunicationFactory)System.Activator.CreateInstance(type);

            }
            catch (Exception ex)
            {
                //デバイスがみつからない場合、エラーメッセージ表示
                System.Windows.Forms.MessageBox.Show(ex.Message,
                                                     APP.NAME,
                                                     System.Windows.Forms.MessageBoxButtons.OK,
                                                     System.Windows.Forms.MessageBoxIcon.Exclamation);
                //factoryはnull値として、呼び出し側のチェックに対応
            }
            return factory;
        }

        /// <summary>
        /// DeviceScannerの生成
        /// </summary>
        /// <returns>DeviceScannerオブジェクト</returns>
        public abstract DeviceScanner createDeviceScanner(string typeName);

        /// <summary>
        /// MeasureGetterの生成
        /// </summary>
        /// <returns>MeasureGetterオブジェクト</returns>
        public abstract MeasureGetter createMeasureGetter(string typeName);

    }
}
