/*
 * Test helper that starts the local server from Stubs.Program once per test process, on a free
 * loopback port, through the static initializer of Address. It then redirects the keys, URLs and
 * ffmpeg path held in BaiduParam, TransLanguage and FilePath to that server. Because those values
 * are shared statics, each test calls Point first to undo changes an earlier test made, and
 * parallel test runs are disabled.
 */
using DRABEVIK.Param;
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

// 各类保存静态状态，测试逐个运行
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DRABEVIK.Tests
{
    /// <summary>
    /// 测试辅助：在进程内启动 stubs/ 的替身服务器，并把各地址指向它
    /// </summary>
    public static class StandIn
    {
        /// <summary>
        /// Static initializers run in textual order when StandIn is first used, so the server is
        /// listening before Point hands out its URLs.
        /// </summary>
        static readonly string Address = Start();
        /// <summary>
        /// 无人监听的地址
        /// </summary>
        public static readonly string Nowhere = "http://127.0.0.1:" + FreePort();

        static string Start()
        {
            int port = FreePort();
            Stubs.Program.Start(port);
            return "http://127.0.0.1:" + port;
        }

        static int FreePort()
        {
            // Port 0 lets the OS pick a free port, and the listener is stopped at once to release
            // it. Nowhere takes such a port and leaves it closed, so requests to it fail with a
            // connection error.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// 把密钥、地址与 ffmpeg 指向测试环境
        /// </summary>
        public static void Point()
        {
            BaiduParam.APIKey = "test-key";
            BaiduParam.SecretKey = "test-secret";
            BaiduParam.TokenUrl = Address + "/oauth/2.0/token";
            BaiduParam.AsrUrl = Address + "/server_api";
            BaiduParam.TtsUrl = Address + "/text2audio";
            TransLanguage.TransUrl = Address + "/language/translate/v2";
            TransLanguage.TransKey = "test-key";
            // ffmpeg.sh is looked up in the test output folder, not on the system path.
            FilePath.FfmpegPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ffmpeg.sh");
        }

        /// <summary>
        /// 运行程序并等它结束
        /// </summary>
        public static void Run(string program, string arguments)
        {
            using (Process process = Process.Start(new ProcessStartInfo(program, arguments) { UseShellExecute = false }))
            {
                process.WaitForExit();
                // A failing external tool fails the test here, before later steps run on missing
                // files.
                Assert.Equal(0, process.ExitCode);
            }
        }
    }
}
