/*
 * Concrete factory for USB meters. Each create method loads I0R700Link.exe from the main form's
 * ExecuteDir, looks up the class named by its argument and creates it with the parameterless
 * constructor. On any exception the message is shown in a box titled APP.NAME and null is
 * returned, so the caller must check the result.
 */
using System;

namespace I0R700Link
{
    /// <summary>
    /// Usb用計測器のデータ取得デバイスを生成するクラス
    /// </summary>
    public class UsbFactory : CommunicationFactory
    {
        /// <summary>
        /// DeviceScannerオブジェクトの生成
        /// </summary>
        /// <returns>DeviceScannerオブジェクト</returns>
        public override DeviceScanner createDeviceScanner(string modelName)
        {
            DeviceScanner devScanner = null;

            try
            {
                //コンパイル済みアセンブリを実行ファイルから動的に読み込む
                System.Reflection.Assembly asm = System.Reflection.Assembly.LoadFrom(FormsInfo.Instance.MainForm.ExecuteDir + "\\I0R700Link.exe");

                //使用クラス名を文字列で受け取る
                System.Type type = asm.GetType(modelName);

                devScanner = (DeviceScanner)System.Activator.CreateInstance(type);

            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message,
                                                     APP.NAME,
                                                     System.Windows.Forms.MessageBoxButtons.OK,
                                                     System.Windows.Forms.MessageBoxIcon.Exclamation);
            }
            return devScanner;
        }

        /// <summary>
        /// MeasureGetterオブジェクトの生成
        /// </summary>
        /// <returns>MeasureGetterオブジェクト</returns>
        public override MeasureGetter createMeasureGetter(string modelName)
        {
            MeasureGetter dataGetter = null;

            try
            {
                //コンパイル済みアセンブリを実行ファイルから動的に読み込む
                System.Reflection.Assembly asm = System.Reflection.Assembly.LoadFrom(FormsInfo.Instance.MainForm.ExecuteDir + "\\I0R700Link.exe");

                //使用クラス名を文字列変化で受け取る
                System.Type type = asm.GetType(modelName);

                // Same lookup as createDeviceScanner. getMeasGetterName gives a null name for an
                // unknown model, and Assembly.GetType(null) throws, which also ends in a null
                // getter.
                dataGetter = (MeasureGetter)System.Activator.CreateInstance(type);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message,
                                                     APP.NAME,
                                                     System.Windows.Forms.MessageBoxButtons.OK,
                                                     System.Windows.Forms.MessageBoxIcon.Exclamation);
            }
            return dataGetter;
        }
    }
}
