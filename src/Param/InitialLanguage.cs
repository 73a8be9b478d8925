namespace DRABEVIK.Param
{
    /// <summary>
    /// 识别语言，初始为普通话
    /// </summary>
    public static class InitialLanguage
    {
        /// <summary>
        /// 百度识别模型编号
        /// </summary>
        public static string Dev_pid = "1537";
        /// <summary>
        /// 识别语言名称
        /// </summary>
        public static string RecognitionLanguage = "普通话";
        /// <summary>
        /// 识别语言代码，后两位用作保存文件名的后缀
        /// </summary>
        public static string GoogleTrans = "cmn-Hans-CN";
    }
}
