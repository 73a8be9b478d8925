/*
 * Sends a 16 kHz mono WAV to Baidu speech recognition as JSON, with base64 audio and the shared
 * token, and turns the reply into a string. GetStrText reads the path, token and model from the
 * static parameters, while SttCN calls Recognize directly with a path for each piece. Callers tell
 * success from error only by the text: a JSON array means success, and a message means an error.
 */
using DRABEVIK.Param;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Net;
using System.Text;

namespace DRABEVIK.Tool
{
    /// <summary>
    /// 百度语音识别
    /// </summary>
    public static class STT
    {
        /// <summary>
        /// 识别 BaiduParam.APIRecord 的 WAV，语言为 InitialLanguage.Dev_pid
        /// </summary>
        public static string GetStrText()
        {
            // Dev_pid is stored as a string, so Convert.ToInt32 throws FormatException if it is
            // not numeric.
            return Recognize(BaiduParam.APIRecord, Convert.ToInt32(InitialLanguage.Dev_pid), "识别错误！");
        }

        /// <summary>
        /// 发送识别请求：成功返回 result 数组，识别出错返回 err_no + "识别错误！"，请求失败返回 failText
        /// </summary>
        internal static string Recognize(string path, int devPid, string failText)
        {
            // The whole file is read into memory; len is the raw byte count, not the length of the
            // base64 text.
            byte[] speech = File.ReadAllBytes(path);
            JObject body = new JObject
            {
                { "format", "wav" },
                { "rate", 16000 },
                { "channel", 1 },
                { "cuid", Environment.MachineName },
                { "token", BaiduParam.APIAccessToken },
                { "dev_pid", devPid },
                { "speech", Convert.ToBase64String(speech) },
                { "len", speech.Length }
            };
            try
            {
                using (WebClient client = new WebClient())
                {
                    client.Encoding = Encoding.UTF8;
                    client.Headers[HttpRequestHeader.ContentType] = "application/json";
                    JObject answer = JObject.Parse(client.UploadString(BaiduParam.AsrUrl, body.ToString(Formatting.None)));
                    // A reply without err_no makes this cast throw, and only WebException is
                    // caught below, so that error reaches the caller.
                    int errNo = (int)answer["err_no"];
                    // Example: err_no 3302 gives "3302识别错误！". On success, result is returned as
                    // indented JSON, so the text begins with "[" and a line break.
                    return errNo == 0 ? answer["result"].ToString() : errNo + "识别错误！";
                }
            }
            catch (WebException e)
            {
                Console.WriteLine("识别请求失败：{0}", e.Message);
                // Connection failures and HTTP error statuses both arrive here as WebException.
                return failText;
            }
        }
    }
}
