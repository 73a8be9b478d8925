/*
 * Posts text as a form to Baidu speech synthesis with the shared token, asking for Mandarin MP3
 * (aue 3). A successful reply is saved under TextPath, named by the local time to the second, and
 * its path is returned; any failure gives an empty string.
 */
using DRABEVIK.Param;
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;

namespace DRABEVIK.Tool
{
    /// <summary>
    /// 百度语音合成
    /// </summary>
    public static class TTS
    {
        /// <summary>
        /// 把 text 合成为 MP3，存入 TextPath 并返回其路径；失败返回空串，不写文件
        /// </summary>
        public static string GetAudio(string text)
        {
            NameValueCollection form = new NameValueCollection
            {
                { "tex", text },
                { "tok", BaiduParam.APIAccessToken },
                { "cuid", Environment.MachineName },
                { "ctp", "1" },
                { "lan", "zh" },
                { "aue", "3" }
            };
            try
            {
                using (WebClient client = new WebClient())
                {
                    byte[] audio = client.UploadValues(BaiduParam.TtsUrl, form);
                    string type = client.ResponseHeaders[HttpResponseHeader.ContentType];
                    // Success is judged by a Content-Type starting with audio. Any other type, or
                    // none, is logged as UTF-8 text and gives an empty string.
                    if (type == null || !type.StartsWith("audio"))
                    {
                        Console.WriteLine("合成失败：{0}", Encoding.UTF8.GetString(audio));
                        return string.Empty;
                    }
                    // The yyyyMMddHHmmss pattern gives 14 digits. Two syntheses within the same
                    // second map to the same path, and the later one overwrites the earlier.
                    string path = FilePath.TextPath + DateTime.Now.ToString("yyyyMMddHHmmss") + ".mp3";
                    File.WriteAllBytes(path, audio);
                    return path;
                }
            }
            catch (WebException e)
            {
                Console.WriteLine("合成请求失败：{0}", e.Message);
                return string.Empty;
            }
        }
    }
}
