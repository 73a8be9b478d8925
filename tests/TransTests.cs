/*
 * Checks Trans.GetTransText against the static TransLanguage settings: a set language code yields
 * that code in brackets before the text, and an unreachable URL yields the error text.
 */
using DRABEVIK.Param;
using DRABEVIK.Tool;
using Xunit;

namespace DRABEVIK.Tests
{
    /// <summary>
    /// 翻译，目标语言如 STTWindow 的下拉框所设
    /// </summary>
    public class TransTests
    {
        [Fact]
        public void TextIsTranslatedIntoChosenLanguage()
        {
            StandIn.Point();
            TransLanguage.TraLanguage = "zh-CN";
            TransLanguage.TraLanguageName = "中文";
            // The result carries the code zh-CN, not the display name 中文.
            Assert.Equal("[zh-CN] good morning", Trans.GetTransText("good morning"));
        }

        [Fact]
        public void NoServerGivesErrorText()
        {
            StandIn.Point();
            TransLanguage.TransUrl = StandIn.Nowhere + "/language/translate/v2";
            // A failed request comes back as this fixed text, not as an exception.
            Assert.Equal("翻译失败", Trans.GetTransText("good morning"));
        }
    }
}
