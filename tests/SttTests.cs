/*
 * Runs the recording pipeline end to end against the local server. The first test has espeak-ng
 * speak English, loops the speech to 75 seconds, and checks the audio probe, copy, resample and
 * cut into two 60-second pieces. It then fetches a token and recognizes one piece through each of
 * the two STT entry points. The second test covers the error paths: a text file with no audio
 * stream, a token never issued, and a URL with no listener.
 */
using DRABEVIK.Param;
using DRABEVIK.Tool;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace DRABEVIK.Tests
{
    /// <summary>
    /// 语音转文字：复制、采样、切割与识别，如 STTWindow 所调用
    /// </summary>
    public class SttTests
    {
        [Fact]
        public void RecordingIsCutIntoPiecesAndRecognized()
        {
            StandIn.Point();
            // espeak-ng 说几句话，ffmpeg 循环到 75 秒，得到两段以上
            StandIn.Run("espeak-ng", "-v en -w speech.wav \"Please open the window. The weather is nice today. I will call you tomorrow.\"");
            StandIn.Run("ffmpeg", "-y -loglevel error -stream_loop -1 -i speech.wav -t 75 recording.mp3");
            // Leftover temp.* copies from earlier runs could be picked up by ConvertVideo, so the
            // temp folder is emptied first.
            foreach (string file in Directory.GetFiles(FilePath.TempPath))
            {
                File.Delete(file);
            }

            Assert.True(AudioData.GetAudioInfo("recording.mp3"));
            Audiodeal.CopyFile("recording.mp3");
            Audiodeal.ConvertVideo(FilePath.TempPath + "\\tempt.mp3");
            Audiodeal.CutFile();
            Assert.True(File.Exists(FilePath.TempPath + "\\audio000.wav"));
            Assert.True(File.Exists(FilePath.TempPath + "\\audio001.wav"));

            BaiduParam.APIAccessToken = Token.GetStrAccess();
            BaiduParam.APIRecord = FilePath.TempPath + "\\audio000.wav";
            AssertWords(STT.GetStrText());
            AssertWords(SttCN.GetStrText(FilePath.TempPath + "\\audio001.wav"));
        }

        static void AssertWords(string result)
        {
            // Success text is the indented JArray output, so it starts with "[" and a newline;
            // Single asserts that exactly one string was recognized.
            Assert.StartsWith("[" + Environment.NewLine, result);
            Assert.NotEmpty((string)JArray.Parse(result).Single());
        }

        [Fact]
        public void NoAudioUnknownTokenAndNoServerGiveTheirErrors()
        {
            StandIn.Point();
            File.WriteAllText("notaudio.mp3", "这不是音频");
            Assert.False(AudioData.GetAudioInfo("notaudio.mp3"));

            BaiduParam.APIAccessToken = "never-issued";
            BaiduParam.APIRecord = "notaudio.mp3";
            // The token check comes first on the server, so the non-audio file is never examined;
            // the server answers 3302, and Recognize puts that number before the message.
            Assert.Equal("3302识别错误！", STT.GetStrText());

            BaiduParam.AsrUrl = StandIn.Nowhere + "/server_api";
            // With no listener the upload throws WebException, which SttCN turns into its own
            // failure text.
            Assert.Equal("网络异常，请重试", SttCN.GetStrText("notaudio.mp3"));
        }
    }
}
