using System;
using System.IO;

namespace DRABEVIK.Param
{
    /// <summary>
    /// 程序用到的文件夹与文件路径
    /// </summary>
    public static class FilePath
    {
        /// <summary>
        /// 程序所在文件夹，末尾不带分隔符
        /// </summary>
        public static string binPath = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');
        /// <summary>
        /// 缓存文件夹：复制、采样和切割后的音频
        /// </summary>
        public static string TempPath = binPath + "\\temp";
        /// <summary>
        /// 识别结果与合成语音的文件夹，末尾带分隔符
        /// </summary>
        public static string TextPath = binPath + "\\text\\";
        /// <summary>
        /// 当前使用的录音文件，初始为程序所在文件夹（绝对路径）
        /// </summary>
        public static string RecordFile = binPath;
        /// <summary>
        /// ffmpeg 程序路径，由 MainWindow 设置
        /// </summary>
        public static string FfmpegPath = string.Empty;

        /// <summary>
        /// 首次使用时建好缓存与结果文件夹
        /// </summary>
        static FilePath()
        {
            Directory.CreateDirectory(TempPath);
            Directory.CreateDirectory(TextPath);
        }

        /// <summary>
        /// 当前进程是否为 64 位
        /// </summary>
        public static bool Is64Bit()
        {
            return Environment.Is64BitProcess;
        }
    }
}
