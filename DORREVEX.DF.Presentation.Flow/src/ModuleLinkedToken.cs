/*
 * Holds the display titles of the flow modules as localized strings, each looked up from the
 * localization table by its key when the class's static initializers run. The properties are
 * publicly settable, so any caller can replace a title at runtime, and every later reader in the
 * process sees the new value.
 */
using DORREVEX.DF.FoundationService.Localization;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// Static auto-property initializers run once, no later than the first access to the class, so
    /// the titles reflect the language active at that moment; a later language change is not picked
    /// up unless a property is reassigned.
    /// </summary>
    public static class ModuleLinkedToken
    {
        public static string CaseProfile { get; set; } = Language.Get("LANGKEY_AnJianGaiKuang_1");   //案件概况
        public static string CaseInfo { get; set; } = Language.Get("LANGKEY_AnLiXinXi_02799");   //案例信息
        public static string Log { get; set; } = (string)Language.Get("LANGKEY_RiZhi_02800"); //日志
        public static string BookMark { get; set; } = Language.Get("LANGKEY_ShuQian_02801"); //书签
        public static string BookMarkReport { get; set; } = Language.Get("LANGKEY_DaoChuShuQian_02807");   //报告
        public static string Keywords { get; set; } = (string)Language.Get("LANGKEY_GuanJianZi_02802"); //关键字
        public static string Device { get; set; } = (string)Language.Get("LANGKEY_SheBei_02803");  //设备
        public static string ForensicsResults { get; set; } = (string)Language.Get("LANGKEY_QuZhengJieGuo_02804");   //取证结果
        public static string Search { get; set; } = Language.Get("LANGKEY_WenJianSouSuo_02805");    //搜索
        public static string FileFilter { get; set; } = Language.Get("LANGKEY_WenJianGuoLv_02806"); //文件过滤
        public static string Timeline { get; set; } = (string)Language.Get("LANGKEY_ShiJianZhou_02808"); //时间轴
        public static string FileAnalysis { get; set; } = Language.Get("LANGKEY_WenJianFenXi_02809");   //文件分析
        public static string FileClassification { get; set; } = Language.Get("LANGKEY_WenJianFenLei_02810");   //文件分类
        public static string FileEncryptFileAnalysis { get; set; } = Language.Get("LANGKEY_JiaMiWenJianFenXi_02811");    //加密文件分析
        public static string ImageDeepAnalysis { get; set; } = Language.Get("LANGKEY_ImageDeepAnalys_03914");   //图片深度分析
        public static string Registry { get; set; } = Language.Get("LANGKEY_ZhuCeBiao_02812"); //注册表
        public static string FileSuspicious { get; set; } = Language.Get("LANGKEY_KeYiWenJianFenXi_02813");    //可疑文件分析
        /// <summary>
        /// DepthSearch and Search read different localization keys, so their titles can differ even
        /// though both carry the same trailing comment.
        /// </summary>
        public static string DepthSearch { get; set; } = (string)Language.Get("LANGKEY_SouSuo_02814");  //搜索
        public static string DeviceSearch { get; set; } = Language.Get("LANGKEY_SheBeiSouSuo_02821");  //设备搜索
        /// <summary>
        /// KeyWords differs from Keywords only by letter case; C# treats them as two separate
        /// properties, and each reads its own key.
        /// </summary>
        public static string KeyWords { get; set; } = (string)Language.Get("LANGKEY_GuanJianZiGuanLi_02815"); //关键字管理
        public static string RawScan { get; set; } = (string)Language.Get("LANGKEY_QianMingHuiFu_02816"); //签名恢复
        public static string SecretDocumentAnalysis { get; set; } = (string)Language.Get("LANGKEY_SheMiWenJianFenXi_02817"); //涉密文件分析
        public static string FileAccessAnalysis { get; set; } = (string)Language.Get("LANGKEY_MFTWenDangFenXi_02818"); //MFT文档分析
        public static string TimeLineEx { get; set; } = Language.Get("LANGKEY_ShiJianFenXi_02820");    //时间分析
        /// <summary>
        /// DynamicForensics has no initializer, so it stays null until some caller assigns it, and
        /// code that reads it must handle null.
        /// </summary>
        public static string DynamicForensics { get; set; }
        public static string ThumbFilesAnalysis { get; set; } = (string)Language.Get("LANGKEY_ThumbWenJianFenXi_02819"); //Thumb 文件                
        public static string VideoSection { get; set; } = Language.Get("LANGKEY_ShiPinFenZheng_02822");  //视频分证
        public static string VideoTimeAnalysis { get; set; } = (string)Language.Get("LANGKEY_VideoTimeAnalysis");  //视频时间分析            
    }
}
