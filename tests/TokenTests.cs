/*
 * Checks token.dat as written by Token.GetStrAccess. After a successful request, the file holds
 * the returned token and an expiry later than now. With no server, it holds exactly two lines: an
 * empty token and an expiry that is not in the future.
 */
using DRABEVIK.Param;
using DRABEVIK.Tool;
using System;
using System.IO;
using Xunit;

namespace DRABEVIK.Tests
{
    /// <summary>
    /// 启动时获取 token，如 MainWindow 所调用
    /// </summary>
    public class TokenTests
    {
        [Fact]
        public void GetStrAccessWritesIssuedTokenAndLaterExpiry()
        {
            StandIn.Point();
            string token = Token.GetStrAccess();
            string[] lines = File.ReadAllLines("token.dat");
            Assert.NotEqual(string.Empty, token);
            Assert.Equal(token, lines[0]);
            // The server grants 2592000 seconds, so the stored expiry lies well past the current
            // second.
            Assert.True(Convert.ToInt32(lines[1]) > Audiodeal.CurrentTimeToSecond());
        }

        [Fact]
        public void GetStrAccessWithNoServerWritesEmptyTokenThatIsExpired()
        {
            StandIn.Point();
            BaiduParam.TokenUrl = StandIn.Nowhere + "/oauth/2.0/token";
            Assert.Equal(string.Empty, Token.GetStrAccess());
            string[] lines = File.ReadAllLines("token.dat");
            Assert.Equal(2, lines.Length);
            Assert.Equal(string.Empty, lines[0]);
            // The fallback expiry of 0 is never later than the current Unix time.
            Assert.False(Convert.ToInt32(lines[1]) > Audiodeal.CurrentTimeToSecond());
        }
    }
}
