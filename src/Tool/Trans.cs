/*
 * Posts text to the translation endpoint as the form fields key, q, target and format=text, then
 * reads data.translations[0].translatedText from the JSON reply. When that path is missing or the
 * request fails, it returns the fixed text 翻译失败 instead.
 */
using DRABEVIK.Param;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Specialized;
using System.Net;
using System.Text;

namespace DRABEVIK.Tool
{
    /// <summary>
    /// 文本翻译
    /// </summary>
    public static class Trans
    {
        /// <summary>
        /// 把 text 译为 TransLanguage.TraLanguage；失败返回"翻译失败"
        /// </summary>
        public static string GetTransText(string text)
        {
            NameValueCollection form = new NameValueCollection
            {
                { "key", TransLanguage.TransKey },
                { "q", text },
                { "target", TransLanguage.TraLanguage },
                { "format", "text" }
            };
            try
            {
                using (WebClient client = new WebClient())
                {
                    JObject answer = JObject.Parse(Encoding.UTF8.GetString(client.UploadValues(TransLanguage.TransUrl, form)));
                    // SelectToken returns null rather than throwing when any step of the path is
                    // absent, such as an empty translations array.
                    JToken translated = answer.SelectToken("data.translations[0].translatedText");
                    return translated == null ? "翻译失败" : (string)translated;
                }
            }
            catch (WebException e)
            {
                Console.WriteLine("翻译请求失败：{0}", e.Message);
                return "翻译失败";
            }
        }
    }
}
