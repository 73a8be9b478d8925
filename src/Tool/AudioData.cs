namespace DRABEVIK.Tool
{
    /// <summary>
    /// 音频信息
    /// </summary>
    public static class AudioData
    {
        /// <summary>
        /// 用 ffmpeg 读取文件信息，含音频流时为 true
        /// </summary>
        public static bool GetAudioInfo(string path)
        {
            return Audiodeal.RunFfmpeg("-hide_banner " + Audiodeal.InputArgs(path)).Contains("Audio:");
        }
    }
}
