/*
 * Prepares a recording for recognition through ffmpeg. CopyFile puts the recording into the temp
 * folder as temp plus its extension, ConvertVideo resamples that copy into the given MP3 path, and
 * CutFile splits TempPath\tempt.mp3 into numbered 60-second WAV pieces. Callers must therefore run
 * the three in that order and pass tempt.mp3 to ConvertVideo. RunFfmpeg launches
 * FilePath.FfmpegPath and returns its stderr, which AudioData also reads to detect an audio
 * stream.
 */
using DRABEVIK.Param;
using System;
using System.Diagnostics;
using System.IO;

namespace DRABEVIK.Tool
{
    /// <summary>
    /// 音频处理：复制、采样、切割录音，以及时间换算
    /// </summary>
    public static class Audiodeal
    {
        /// <summary>
        /// 当前时间距 1970-01-01（UTC）的整秒数
        /// </summary>
        public static int CurrentTimeToSecond()
        {
            // Example: 100 seconds after midnight UTC on the epoch day gives 100; the int cast
            // keeps the value valid only until early 2038.
            return (int)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
        }

        /// <summary>
        /// 把录音复制到缓存文件夹，名为 temp 加原扩展名（覆盖）
        /// </summary>
        public static void CopyFile(string path)
        {
            // Example: a\b\rec.WAV becomes TempPath\temp.WAV. The overwrite replaces a copy with
            // the same extension, but a copy with another extension stays in the folder.
            string target = FilePath.TempPath + "\\temp" + Path.GetExtension(path);
            File.Copy(path, target, true);
            Console.WriteLine("copy {0} >> {1}", path, target);
        }

        /// <summary>
        /// 把复制的录音采样为 16k 单声道 MP3
        /// </summary>
        public static void ConvertVideo(string outPath)
        {
            // Takes the first file matching temp.*, so the folder should hold exactly one copy; an
            // empty folder makes the index throw IndexOutOfRangeException.
            string source = Directory.GetFiles(FilePath.TempPath, "temp.*")[0];
            RunFfmpeg("-y " + InputArgs(source) + " -ar 16000 -ac 1 \"" + outPath + "\"");
        }

        /// <summary>
        /// 把 tempt.mp3 切成 60 秒一段的 16k 单声道 16 位 WAV：audio000.wav、audio001.wav……
        /// </summary>
        public static void CutFile()
        {
            // Example: a 75-second input yields audio000.wav covering 0–60 s and audio001.wav
            // covering 60–75 s; %03d gives the three-digit numbering.
            RunFfmpeg("-y -i \"" + FilePath.TempPath + "\\tempt.mp3\" -f segment -segment_time 60 -ar 16000 -ac 1 -acodec pcm_s16le \""
                + FilePath.TempPath + "\\audio%03d.wav\"");
        }

        /// <summary>
        /// ffmpeg 的输入参数；.pcm 按 16k 16 位小端单声道裸数据读取
        /// </summary>
        internal static string InputArgs(string path)
        {
            // Raw PCM has no header, so ffmpeg must be given the format, rate and channels before
            // -i; ffmpeg probes any other extension itself.
            string format = path.EndsWith(".pcm", StringComparison.OrdinalIgnoreCase) ? "-f s16le -ar 16000 -ac 1 " : string.Empty;
            return format + "-i \"" + path + "\"";
        }

        /// <summary>
        /// 无窗口运行 ffmpeg，等它结束，返回它的输出信息
        /// </summary>
        internal static string RunFfmpeg(string arguments)
        {
            Console.WriteLine("ffmpeg {0}", arguments);
            ProcessStartInfo info = new ProcessStartInfo(FilePath.FfmpegPath, arguments)
            {
                UseShellExecute = false,
                CreateNoWindow = true,
                RedirectStandardError = true
            };
            using (Process process = Process.Start(info))
            {
                // ffmpeg writes its banner and stream info to stderr; reading it to the end before
                // WaitForExit keeps the child from blocking on a full pipe.
                string output = process.StandardError.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }
    }
}
