/*
 * Checks TTS.GetAudio with the static BaiduParam.APIAccessToken set before each call: an issued
 * token yields an .mp3 path under FilePath.TextPath that AudioData.GetAudioInfo accepts, while an
 * unknown token yields an empty string and writes no file.
 */
using DRABEVIK.Param;
using DRABEVIK.Tool;
using System.IO;
using Xunit;

namespace DRABEVIK.Tests
{
    /// <summary>
    /// 文字转语音，如 TTSWindow 所调用
    /// </summary>
    public class TtsTests
    {
        [Fact]
        public void TextIsSavedAsMp3InTextPath()
        {
            StandIn.Point();
            BaiduParam.APIAccessToken = Token.GetStrAccess();
            string path = TTS.GetAudio("你好，世界");
            Assert.StartsWith(FilePath.TextPath, path);
            Assert.EndsWith(".mp3", path);
            Assert.True(AudioData.GetAudioInfo(path));
        }

        [Fact]
        public void UnknownTokenGivesEmptyPathAndNoFile()
        {
            StandIn.Point();
            BaiduParam.APIAccessToken = "never-issued";
            // Counting the .mp3 files before the call lets the test prove the failed request left
            // no file behind.
            int before = Directory.GetFiles(FilePath.TextPath, "*.mp3").Length;
            Assert.Equal(string.Empty, TTS.GetAudio("你好"));
            Assert.Equal(before, Directory.GetFiles(FilePath.TextPath, "*.mp3").Length);
        }
    }
}
