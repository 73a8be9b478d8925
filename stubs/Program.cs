// 替身服务器（stand-in），不是真实服务：在 127.0.0.1 上按真实服务的路径提供
//   /oauth/2.0/token         百度的登录服务的替身：任何 client_id 与 secret 都得到新的随机 token
//   /server_api              百度语音识别：交给 Debian 的 pocketsphinx（en-us 模型）识别
//   /text2audio              百度语音合成：交给 espeak-ng 与 ffmpeg 合成 MP3
//   /language/translate/v2   翻译服务的替身：译文为 "[目标语言] " + 原文
// 用法：mono Stubs.exe 8090；测试在进程内调用 Program.Start(端口)。
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;

namespace DRABEVIK.Stubs
{
    /// <summary>
    /// 百度语音与翻译服务的本机替身
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// 已发放的 token
        /// </summary>
        static readonly ConcurrentDictionary<string, bool> tokens = new ConcurrentDictionary<string, bool>();

        public static void Main(string[] args)
        {
            Start(int.Parse(args[0]));
            Console.WriteLine("stand-in on http://127.0.0.1:{0}/", args[0]);
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// 在 127.0.0.1 的 port 端口开始服务，每个请求在线程池中处理
        /// </summary>
        public static HttpListener Start(int port)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Thread accept = new Thread(delegate ()
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context = listener.GetContext();
                    ThreadPool.QueueUserWorkItem(delegate { Serve(context); });
                }
            }) { IsBackground = true };
            accept.Start();
            return listener;
        }

        static void Serve(HttpListenerContext context)
        {
            string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
            string path = context.Request.Url.AbsolutePath;
            Console.WriteLine("stand-in {0} {1}", context.Request.HttpMethod, path);
            if (path == "/oauth/2.0/token")
            {
                // Any client_id and client_secret get a fresh token here, whereas the real Baidu
                // token endpoint rejects a wrong key or secret.
                string token = Guid.NewGuid().ToString("N");
                tokens[token] = true;
                Json(context, 200, new JObject { { "access_token", token }, { "expires_in", 2592000 } });
            }
            else if (path == "/server_api")
            {
                Recognize(context, JObject.Parse(body));
            }
            else if (path == "/text2audio")
            {
                Synthesize(context, HttpUtility.ParseQueryString(body));
            }
            else if (path == "/language/translate/v2")
            {
                var form = HttpUtility.ParseQueryString(body);
                if (string.IsNullOrEmpty(form["q"]))
                {
                    Json(context, 400, JObject.Parse("{\"error\":{\"code\":400,\"message\":\"Required Text\"}}"));
                    return;
                }
                // The key is never checked and the text is not translated, only prefixed with the
                // target code; the real translation service requires a valid key.
                JObject translation = new JObject { { "translatedText", "[" + form["target"] + "] " + form["q"] } };
                Json(context, 200, new JObject { { "data", new JObject { { "translations", new JArray(translation) } } } });
            }
            else
            {
                Answer(context, 404, "text/plain", Encoding.UTF8.GetBytes("not found"));
            }
        }

        /// <summary>
        /// 语音识别：WAV 交给 pocketsphinx_continuous，听到的词作为 result
        /// </summary>
        static void Recognize(HttpListenerContext context, JObject request)
        {
            if (!tokens.ContainsKey((string)request["token"] ?? string.Empty))
            {
                Json(context, 200, Error(3302, "authentication failed."));
                return;
            }
            string wav = Path.GetTempFileName();
            File.WriteAllBytes(wav, Convert.FromBase64String((string)request["speech"]));
            // dev_pid, format and rate are ignored, and English is always what gets recognized,
            // unlike Baidu, which picks the language model by dev_pid.
            string heard = Run("pocketsphinx_continuous", "-infile \"" + wav + "\" -logfn /dev/null");
            File.Delete(wav);
            string words = string.Join(" ", heard.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)).Trim();
            if (words.Length == 0)
            {
                Json(context, 200, Error(3301, "speech quality error."));
                return;
            }
            Json(context, 200, new JObject { { "err_no", 0 }, { "err_msg", "success." }, { "result", new JArray(words) } });
        }

        /// <summary>
        /// 语音合成：tex 交给 espeak-ng 合成 WAV，再由 ffmpeg 转为 MP3
        /// </summary>
        static void Synthesize(HttpListenerContext context, System.Collections.Specialized.NameValueCollection form)
        {
            if (!tokens.ContainsKey(form["tok"] ?? string.Empty))
            {
                Json(context, 200, Error(502, "access token invalid or no longer valid"));
                return;
            }
            if (string.IsNullOrEmpty(form["tex"]))
            {
                Json(context, 200, Error(500, "notsupport."));
                return;
            }
            string work = Path.GetTempFileName();
            File.WriteAllText(work, form["tex"]);
            Run("espeak-ng", "-v cmn -f \"" + work + "\" -w \"" + work + ".wav\"");
            Run("ffmpeg", "-y -loglevel error -i \"" + work + ".wav\" \"" + work + ".mp3\"");
            byte[] mp3 = File.ReadAllBytes(work + ".mp3");
            foreach (string file in new[] { work, work + ".wav", work + ".mp3" })
            {
                File.Delete(file);
            }
            Answer(context, 200, "audio/mp3", mp3);
        }

        static JObject Error(int number, string message)
        {
            return new JObject { { "err_no", number }, { "err_msg", message } };
        }

        /// <summary>
        /// 运行程序并等它结束，返回其标准输出
        /// </summary>
        static string Run(string program, string arguments)
        {
            ProcessStartInfo info = new ProcessStartInfo(program, arguments) { UseShellExecute = false, RedirectStandardOutput = true };
            using (Process process = Process.Start(info))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }

        static void Json(HttpListenerContext context, int status, JObject answer)
        {
            Answer(context, status, "application/json", Encoding.UTF8.GetBytes(answer.ToString(Newtonsoft.Json.Formatting.None)));
        }

        static void Answer(HttpListenerContext context, int status, string type, byte[] data)
        {
            context.Response.StatusCode = status;
            context.Response.ContentType = type;
            context.Response.ContentLength64 = data.Length;
            context.Response.OutputStream.Write(data, 0, data.Length);
            context.Response.Close();
        }
    }
}
