using System.Configuration;

namespace DRABEVIK.Param
{
    /// <summary>
    /// 翻译目标语言与翻译接口参数
    /// </summary>
    public static class TransLanguage
    {
        /// <summary>
        /// 目标语言代码
        /// </summary>
        public static string TraLanguage = string.Empty;
        /// <summary>
        /// 目标语言名称
        /// </summary>
        public static string TraLanguageName = string.Empty;
        /// <summary>
        /// 翻译接口地址
        /// </summary>
        public static string TransUrl = ConfigurationManager.AppSettings["TransUrl"];
        /// <summary>
        /// 翻译接口 Key
        /// </summary>
        public static string TransKey = ConfigurationManager.AppSettings["TransKey"];
    }
}
