namespace I0R700Link {
    using System;
    
    
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resource_jp {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resource_jp() {
        }
        
        /// <summary>
        ///   このクラスで使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("I0R700Link.Resource.jp", typeof(Resource_jp).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、すべての検索リソースの
        ///   現在のスレッドの CurrentUICulture プロパティをオーバーライドします。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string AllDataToExcelFile {
            get {
                return ResourceManager.GetString("AllDataToExcelFile", resourceCulture);
            }
        }
        
        internal static string AreYouSureThisData {
            get {
                return ResourceManager.GetString("AreYouSureThisData", resourceCulture);
            }
        }
        
        internal static string AVG_Level0 {
            get {
                return ResourceManager.GetString("AVG_Level0", resourceCulture);
            }
        }
        
        internal static string AVG_Level1 {
            get {
                return ResourceManager.GetString("AVG_Level1", resourceCulture);
            }
        }
        
        internal static string AVG_Level2 {
            get {
                return ResourceManager.GetString("AVG_Level2", resourceCulture);
            }
        }
        
        internal static string AVG_Level3 {
            get {
                return ResourceManager.GetString("AVG_Level3", resourceCulture);
            }
        }
        
        internal static string AVG_Level4 {
            get {
                return ResourceManager.GetString("AVG_Level4", resourceCulture);
            }
        }
        
        internal static string AVGLevel {
            get {
                return ResourceManager.GetString("AVGLevel", resourceCulture);
            }
        }
        
        internal static string Avr {
            get {
                return ResourceManager.GetString("Avr", resourceCulture);
            }
        }
        
        internal static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        internal static string CompleteMakingFile {
            get {
                return ResourceManager.GetString("CompleteMakingFile", resourceCulture);
            }
        }
        
        internal static string Confirm {
            get {
                return ResourceManager.GetString("Confirm", resourceCulture);
            }
        }
        
        internal static string ConfirmMakingReport {
            get {
                return ResourceManager.GetString("ConfirmMakingReport", resourceCulture);
            }
        }
        
        internal static string Connecting {
            get {
                return ResourceManager.GetString("Connecting", resourceCulture);
            }
        }
        
        internal static string ContentsMenu {
            get {
                return ResourceManager.GetString("ContentsMenu", resourceCulture);
            }
        }
        
        internal static string Continue {
            get {
                return ResourceManager.GetString("Continue", resourceCulture);
            }
        }
        
        internal static string CTInf1 {
            get {
                return ResourceManager.GetString("CTInf1", resourceCulture);
            }
        }
        
        internal static string CTInf2 {
            get {
                return ResourceManager.GetString("CTInf2", resourceCulture);
            }
        }
        
        internal static string CTInf3 {
            get {
                return ResourceManager.GetString("CTInf3", resourceCulture);
            }
        }
        
        internal static string CTInformation {
            get {
                return ResourceManager.GetString("CTInformation", resourceCulture);
            }
        }
        
        internal static string CurrentDataIsClear {
            get {
                return ResourceManager.GetString("CurrentDataIsClear", resourceCulture);
            }
        }
        
        internal static string DailyGraph {
            get {
                return ResourceManager.GetString("DailyGraph", resourceCulture);
            }
        }
        
        internal static string DataCount {
            get {
                return ResourceManager.GetString("DataCount", resourceCulture);
            }
        }
        
        internal static string Date {
            get {
                return ResourceManager.GetString("Date", resourceCulture);
            }
        }
        
        internal static string DateMenu {
            get {
                return ResourceManager.GetString("DateMenu", resourceCulture);
            }
        }
        
        internal static string Department {
            get {
                return ResourceManager.GetString("Department", resourceCulture);
            }
        }
        
        internal static string DeviceName {
            get {
                return ResourceManager.GetString("DeviceName", resourceCulture);
            }
        }
        
        internal static string DisplayNoData {
            get {
                return ResourceManager.GetString("DisplayNoData", resourceCulture);
            }
        }
        
        internal static string DOYouExit {
            get {
                return ResourceManager.GetString("DOYouExit", resourceCulture);
            }
        }
        
        internal static string DoYouSetDataToDevice {
            get {
                return ResourceManager.GetString("DoYouSetDataToDevice", resourceCulture);
            }
        }
        
        internal static string DoYouSetReportItems {
            get {
                return ResourceManager.GetString("DoYouSetReportItems", resourceCulture);
            }
        }
        
        internal static string drawGraphCount {
            get {
                return ResourceManager.GetString("drawGraphCount", resourceCulture);
            }
        }
        
        internal static string DrawingDailyGraph {
            get {
                return ResourceManager.GetString("DrawingDailyGraph", resourceCulture);
            }
        }
        
        internal static string DrawingGraphOnExcel {
            get {
                return ResourceManager.GetString("DrawingGraphOnExcel", resourceCulture);
            }
        }
        
        internal static string DrawingWeeklyGraph {
            get {
                return ResourceManager.GetString("DrawingWeeklyGraph", resourceCulture);
            }
        }
        
        internal static string DrawingWholeGraph {
            get {
                return ResourceManager.GetString("DrawingWholeGraph", resourceCulture);
            }
        }
        
        internal static string End {
            get {
                return ResourceManager.GetString("End", resourceCulture);
            }
        }
        
        internal static string Endless {
            get {
                return ResourceManager.GetString("Endless", resourceCulture);
            }
        }
        
        internal static string Event {
            get {
                return ResourceManager.GetString("Event", resourceCulture);
            }
        }
        
        internal static string ExitMenu {
            get {
                return ResourceManager.GetString("ExitMenu", resourceCulture);
            }
        }
        
        internal static string FileFormatIsWrong {
            get {
                return ResourceManager.GetString("FileFormatIsWrong", resourceCulture);
            }
        }
        
        internal static string FileMenu {
            get {
                return ResourceManager.GetString("FileMenu", resourceCulture);
            }
        }
        
        internal static string FileName {
            get {
                return ResourceManager.GetString("FileName", resourceCulture);
            }
        }
        
        internal static string Folder {
            get {
                return ResourceManager.GetString("Folder", resourceCulture);
            }
        }
        
        internal static string Frequency {
            get {
                return ResourceManager.GetString("Frequency", resourceCulture);
            }
        }
        
        internal static string HelpMenu {
            get {
                return ResourceManager.GetString("HelpMenu", resourceCulture);
            }
        }
        
        internal static string IfYouStartToImportClearData {
            get {
                return ResourceManager.GetString("IfYouStartToImportClearData", resourceCulture);
            }
        }
        
        internal static string ImportDataConverting {
            get {
                return ResourceManager.GetString("ImportDataConverting", resourceCulture);
            }
        }
        
        internal static string ImportDataDecPoint1 {
            get {
                return ResourceManager.GetString("ImportDataDecPoint1", resourceCulture);
            }
        }
        
        internal static string ImportDataDecPoint2 {
            get {
                return ResourceManager.GetString("ImportDataDecPoint2", resourceCulture);
            }
        }
        
        internal static string ImportDataIsNothing {
            get {
                return ResourceManager.GetString("ImportDataIsNothing", resourceCulture);
            }
        }
        
        internal static string ImportDateErr {
            get {
                return ResourceManager.GetString("ImportDateErr", resourceCulture);
            }
        }
        
        internal static string ImportFailure1 {
            get {
                return ResourceManager.GetString("ImportFailure1", resourceCulture);
            }
        }
        
        internal static string ImportFailure2 {
            get {
                return ResourceManager.GetString("ImportFailure2", resourceCulture);
            }
        }
        
        internal static string ImportFile {
            get {
                return ResourceManager.GetString("ImportFile", resourceCulture);
            }
        }
        
        internal static string ImportingData {
            get {
                return ResourceManager.GetString("ImportingData", resourceCulture);
            }
        }
        
        internal static string ImportIntervalErr {
            get {
                return ResourceManager.GetString("ImportIntervalErr", resourceCulture);
            }
        }
        
        internal static string ImportMeasCmdErr {
            get {
                return ResourceManager.GetString("ImportMeasCmdErr", resourceCulture);
            }
        }
        
        internal static string ImportMenu {
            get {
                return ResourceManager.GetString("ImportMenu", resourceCulture);
            }
        }
        
        internal static string ImportOtherErr {
            get {
                return ResourceManager.GetString("ImportOtherErr", resourceCulture);
            }
        }
        
        internal static string ImportProgress {
            get {
                return ResourceManager.GetString("ImportProgress", resourceCulture);
            }
        }
        
        internal static string IninialWindowMenu {
            get {
                return ResourceManager.GetString("IninialWindowMenu", resourceCulture);
            }
        }
        
        internal static string IntervalIsZero {
            get {
                return ResourceManager.GetString("IntervalIsZero", resourceCulture);
            }
        }
        
        internal static string InvalidLastRowInfoInFile {
            get {
                return ResourceManager.GetString("InvalidLastRowInfoInFile", resourceCulture);
            }
        }
        
        internal static string InvalidSessionNum {
            get {
                return ResourceManager.GetString("InvalidSessionNum", resourceCulture);
            }
        }
        
        internal static string Io {
            get {
                return ResourceManager.GetString("Io", resourceCulture);
            }
        }
        
        internal static string Io_mA {
            get {
                return ResourceManager.GetString("Io_mA", resourceCulture);
            }
        }
        
        internal static string Ior {
            get {
                return ResourceManager.GetString("Ior", resourceCulture);
            }
        }
        
        internal static string Ior_mA {
            get {
                return ResourceManager.GetString("Ior_mA", resourceCulture);
            }
        }
        
        internal static string IsAlreadyStarted {
            get {
                return ResourceManager.GetString("IsAlreadyStarted", resourceCulture);
            }
        }
        
        internal static string LangageMenu {
            get {
                return ResourceManager.GetString("LangageMenu", resourceCulture);
            }
        }
        
        internal static string LangEnglish {
            get {
                return ResourceManager.GetString("LangEnglish", resourceCulture);
            }
        }
        
        internal static string LangJapanese {
            get {
                return ResourceManager.GetString("LangJapanese", resourceCulture);
            }
        }
        
        internal static string LoadingDataFromCSV {
            get {
                return ResourceManager.GetString("LoadingDataFromCSV", resourceCulture);
            }
        }
        
        internal static string mA {
            get {
                return ResourceManager.GetString("mA", resourceCulture);
            }
        }
        
        internal static string MakeDataListl {
            get {
                return ResourceManager.GetString("MakeDataListl", resourceCulture);
            }
        }
        
        internal static string MakeExcelFile {
            get {
                return ResourceManager.GetString("MakeExcelFile", resourceCulture);
            }
        }
        
        internal static string MakeGraphOnADailyBasis {
            get {
                return ResourceManager.GetString("MakeGraphOnADailyBasis", resourceCulture);
            }
        }
        
        internal static string MakeGraphOnAWeeklyBasis {
            get {
                return ResourceManager.GetString("MakeGraphOnAWeeklyBasis", resourceCulture);
            }
        }
        
        internal static string MakeReport {
            get {
                return ResourceManager.GetString("MakeReport", resourceCulture);
            }
        }
        
        internal static string ManagementNumber {
            get {
                return ResourceManager.GetString("ManagementNumber", resourceCulture);
            }
        }
        
        internal static string Max {
            get {
                return ResourceManager.GetString("Max", resourceCulture);
            }
        }
        
        internal static string MaxG {
            get {
                return ResourceManager.GetString("MaxG", resourceCulture);
            }
        }
        
        internal static string MaxVal {
            get {
                return ResourceManager.GetString("MaxVal", resourceCulture);
            }
        }
        
        internal static string Meas1P {
            get {
                return ResourceManager.GetString("Meas1P", resourceCulture);
            }
        }
        
        internal static string Meas3P3W_P {
            get {
                return ResourceManager.GetString("Meas3P3W_P", resourceCulture);
            }
        }
        
        internal static string Meas3P3W_P_REL {
            get {
                return ResourceManager.GetString("Meas3P3W_P_REL", resourceCulture);
            }
        }
        
        internal static string Meas3P3W_P_TR {
            get {
                return ResourceManager.GetString("Meas3P3W_P_TR", resourceCulture);
            }
        }
        
        internal static string Meas3P3W_S {
            get {
                return ResourceManager.GetString("Meas3P3W_S", resourceCulture);
            }
        }
        
        internal static string Meas3P3W_S_EP {
            get {
                return ResourceManager.GetString("Meas3P3W_S_EP", resourceCulture);
            }
        }
        
        internal static string Meas3P4W_P {
            get {
                return ResourceManager.GetString("Meas3P4W_P", resourceCulture);
            }
        }
        
        internal static string Meas3P4W_P_REL {
            get {
                return ResourceManager.GetString("Meas3P4W_P_REL", resourceCulture);
            }
        }
        
        internal static string Meas3P4W_P_TR {
            get {
                return ResourceManager.GetString("Meas3P4W_P_TR", resourceCulture);
            }
        }
        
        internal static string Meas3P4W_S {
            get {
                return ResourceManager.GetString("Meas3P4W_S", resourceCulture);
            }
        }
        
        internal static string Meas3P4W_S_EP {
            get {
                return ResourceManager.GetString("Meas3P4W_S_EP", resourceCulture);
            }
        }
        
        internal static string MeasDataList {
            get {
                return ResourceManager.GetString("MeasDataList", resourceCulture);
            }
        }
        
        internal static string MeasMode {
            get {
                return ResourceManager.GetString("MeasMode", resourceCulture);
            }
        }
        
        internal static string MemoDate {
            get {
                return ResourceManager.GetString("MemoDate", resourceCulture);
            }
        }
        
        internal static string MemoInf {
            get {
                return ResourceManager.GetString("MemoInf", resourceCulture);
            }
        }
        
        internal static string MemoryMode {
            get {
                return ResourceManager.GetString("MemoryMode", resourceCulture);
            }
        }
        
        internal static string Min {
            get {
                return ResourceManager.GetString("Min", resourceCulture);
            }
        }
        
        internal static string MinG {
            get {
                return ResourceManager.GetString("MinG", resourceCulture);
            }
        }
        
        internal static string Minute {
            get {
                return ResourceManager.GetString("Minute", resourceCulture);
            }
        }
        
        internal static string MonthlyGraph {
            get {
                return ResourceManager.GetString("MonthlyGraph", resourceCulture);
            }
        }
        
        internal static string No {
            get {
                return ResourceManager.GetString("No", resourceCulture);
            }
        }
        
        internal static string NotResponseForDateInfo {
            get {
                return ResourceManager.GetString("NotResponseForDateInfo", resourceCulture);
            }
        }
        
        internal static string OneTime {
            get {
                return ResourceManager.GetString("OneTime", resourceCulture);
            }
        }
        
        internal static string OpenImportFolderMenu {
            get {
                return ResourceManager.GetString("OpenImportFolderMenu", resourceCulture);
            }
        }
        
        internal static string OpenMenu {
            get {
                return ResourceManager.GetString("OpenMenu", resourceCulture);
            }
        }
        
        internal static string PersonInCharge {
            get {
                return ResourceManager.GetString("PersonInCharge", resourceCulture);
            }
        }
        
        internal static string Progress {
            get {
                return ResourceManager.GetString("Progress", resourceCulture);
            }
        }
        
        internal static string R {
            get {
                return ResourceManager.GetString("R", resourceCulture);
            }
        }
        
        internal static string R_MOhm {
            get {
                return ResourceManager.GetString("R_MOhm", resourceCulture);
            }
        }
        
        internal static string Range {
            get {
                return ResourceManager.GetString("Range", resourceCulture);
            }
        }
        
        internal static string Range0 {
            get {
                return ResourceManager.GetString("Range0", resourceCulture);
            }
        }
        
        internal static string Range1 {
            get {
                return ResourceManager.GetString("Range1", resourceCulture);
            }
        }
        
        internal static string Range2 {
            get {
                return ResourceManager.GetString("Range2", resourceCulture);
            }
        }
        
        internal static string Range3 {
            get {
                return ResourceManager.GetString("Range3", resourceCulture);
            }
        }
        
        internal static string Range4 {
            get {
                return ResourceManager.GetString("Range4", resourceCulture);
            }
        }
        
        internal static string Range5 {
            get {
                return ResourceManager.GetString("Range5", resourceCulture);
            }
        }
        
        internal static string ReadingImportData {
            get {
                return ResourceManager.GetString("ReadingImportData", resourceCulture);
            }
        }
        
        internal static string RecInterval {
            get {
                return ResourceManager.GetString("RecInterval", resourceCulture);
            }
        }
        
        internal static string RecordeMode {
            get {
                return ResourceManager.GetString("RecordeMode", resourceCulture);
            }
        }
        
        internal static string RecordingDate {
            get {
                return ResourceManager.GetString("RecordingDate", resourceCulture);
            }
        }
        
        internal static string Report {
            get {
                return ResourceManager.GetString("Report", resourceCulture);
            }
        }
        
        internal static string BrivolorWebMenu {
            get {
                return ResourceManager.GetString("BrivolorWebMenu", resourceCulture);
            }
        }
        
        internal static string Second {
            get {
                return ResourceManager.GetString("Second", resourceCulture);
            }
        }
        
        internal static string SelectData {
            get {
                return ResourceManager.GetString("SelectData", resourceCulture);
            }
        }
        
        internal static string SelectNum {
            get {
                return ResourceManager.GetString("SelectNum", resourceCulture);
            }
        }
        
        internal static string SessionInfo {
            get {
                return ResourceManager.GetString("SessionInfo", resourceCulture);
            }
        }
        
        internal static string SessionNum {
            get {
                return ResourceManager.GetString("SessionNum", resourceCulture);
            }
        }
        
        internal static string SessionTitle {
            get {
                return ResourceManager.GetString("SessionTitle", resourceCulture);
            }
        }
        
        internal static string SetDateToDeviceNG {
            get {
                return ResourceManager.GetString("SetDateToDeviceNG", resourceCulture);
            }
        }
        
        internal static string SetDateToDeviceOK {
            get {
                return ResourceManager.GetString("SetDateToDeviceOK", resourceCulture);
            }
        }
        
        internal static string SettingMenu {
            get {
                return ResourceManager.GetString("SettingMenu", resourceCulture);
            }
        }
        
        internal static string SettingReport {
            get {
                return ResourceManager.GetString("SettingReport", resourceCulture);
            }
        }
        
        internal static string SettingReportMenu {
            get {
                return ResourceManager.GetString("SettingReportMenu", resourceCulture);
            }
        }
        
        internal static string Start {
            get {
                return ResourceManager.GetString("Start", resourceCulture);
            }
        }
        
        internal static string Suspend {
            get {
                return ResourceManager.GetString("Suspend", resourceCulture);
            }
        }
        
        internal static string ThirdGraphDisp {
            get {
                return ResourceManager.GetString("ThirdGraphDisp", resourceCulture);
            }
        }
        
        internal static string ThirdGraphNotDisp {
            get {
                return ResourceManager.GetString("ThirdGraphNotDisp", resourceCulture);
            }
        }
        
        internal static string TooMuchTime {
            get {
                return ResourceManager.GetString("TooMuchTime", resourceCulture);
            }
        }
        
        internal static string Va {
            get {
                return ResourceManager.GetString("Va", resourceCulture);
            }
        }
        
        internal static string VersionInfo {
            get {
                return ResourceManager.GetString("VersionInfo", resourceCulture);
            }
        }
        
        internal static string VersionMenu {
            get {
                return ResourceManager.GetString("VersionMenu", resourceCulture);
            }
        }
        
        internal static string WeeklyGraph {
            get {
                return ResourceManager.GetString("WeeklyGraph", resourceCulture);
            }
        }
    }
}
