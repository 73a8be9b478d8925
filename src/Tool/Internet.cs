/*
 * Reports whether any network interface is up, which does not prove the speech or translation
 * services can be reached.
 */
using System.Net.NetworkInformation;

namespace DRABEVIK.Tool
{
    /// <summary>
    /// 网络状态
    /// </summary>
    public static class Internet
    {
        /// <summary>
        /// 本机是否有网络连接
        /// </summary>
        public static bool IsConnectInternet()
        {
            return NetworkInterface.GetIsNetworkAvailable();
        }
    }
}
