using System.Configuration;

namespace DRABEVIK.Param
{
    /// <summary>
    /// 百度语音接口参数，地址与密钥读自 App.config
    /// </summary>
    public class BaiduParam
    {
        /// <summary>
        /// 当前使用的 AccessToken
        /// </summary>
        public static string APIAccessToken = string.Empty;
        /// <summary>
        /// 待识别的 WAV 分段路径
        /// </summary>
        public static string APIRecord = string.Empty;
        /// <summary>
        /// API Key
        /// </summary>
        public static string APIKey = ConfigurationManager.AppSettings["APIKey"];
        /// <summary>
        /// Secret Key
        /// </summary>
        public static string SecretKey = ConfigurationManager.AppSettings["SecretKey"];
        /// <summary>
        /// 获取 AccessToken 的地址
        /// </summary>
        public static string TokenUrl = ConfigurationManager.AppSettings["TokenUrl"];
        /// <summary>
        /// 语音识别地址
        /// </summary>
        public static string AsrUrl = ConfigurationManager.AppSettings["AsrUrl"];
        /// <summary>
        /// 语音合成地址
        /// </summary>
        public static string TtsUrl = ConfigurationManager.AppSettings["TtsUrl"];
    }
}
