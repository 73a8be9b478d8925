/*
 * Requests a Baidu access token with the client-credentials grant, escaping the key and secret
 * into the query string. It then writes token.dat, relative to the current working directory,
 * whether or not the request succeeded, and returns the token or an empty string.
 */
using DRABEVIK.Param;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Net;

namespace DRABEVIK.Tool
{
    /// <summary>
    /// 获取百度 AccessToken
    /// </summary>
    public static class Token
    {
        /// <summary>
        /// 请求 AccessToken，写入 token.dat（第一行 token，第二行过期时间秒数）并返回；
        /// 请求失败时写入空 token 与 0，返回空串
        /// </summary>
        public static string GetStrAccess()
        {
            string token = string.Empty;
            int expiry = 0;
            string url = BaiduParam.TokenUrl + "?grant_type=client_credentials&client_id=" + Uri.EscapeDataString(BaiduParam.APIKey)
                + "&client_secret=" + Uri.EscapeDataString(BaiduParam.SecretKey);
            try
            {
                using (WebClient client = new WebClient())
                {
                    JObject answer = JObject.Parse(client.UploadString(url, string.Empty));
                    token = (string)answer["access_token"];
                    // expires_in is a count of seconds from now. Adding the current Unix time
                    // stores an absolute expiry, e.g. now 1000 plus 2592000 gives 2593000.
                    expiry = Audiodeal.CurrentTimeToSecond() + (int)answer["expires_in"];
                }
            }
            catch (WebException e)
            {
                Console.WriteLine("获取Token失败：{0}", e.Message);
            }
            // Runs after success and after a WebException alike. On failure the expiry stays 0,
            // which is always in the past, so a reader of the file sees an expired empty token.
            File.WriteAllLines("token.dat", new string[] { token, expiry.ToString() });
            return token;
        }
    }
}
