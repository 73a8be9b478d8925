namespace DRABEVIK.Tool
{
    /// <summary>
    /// 百度普通话识别，供分段并行转写
    /// </summary>
    public static class SttCN
    {
        /// <summary>
        /// 以普通话（1537）识别 path 的 WAV；请求失败返回"网络异常，请重试"
        /// </summary>
        public static string GetStrText(string path)
        {
            return STT.Recognize(path, 1537, "网络异常，请重试");
        }
    }
}
