using System;
using System.Security;

namespace SeasideResearch.LibCurlNet
{
    /// <summary>
    /// Proxy settings can only be set through the constructor, while DebugOutputAction can be
    /// changed at any time and is read on every request.
    /// </summary>
    public class CurlHttpConfig
    {
        /// <summary>
        /// 대리인형식
        /// </summary>
        public CurlHttpProxyType ProxyType { get; private set; }

        /// <summary>
        /// 대리인주소
        /// </summary>
        public string ProxyAddress { get; private set; }

        /// <summary>
        /// 대리인접근단구
        /// </summary>
        public uint ProxyPort { get; private set; }

        /// <summary>
        /// 대리인아이디
        /// </summary>
        public string ProxyUsername { get; private set; }

        /// <summary>
        /// 대리인비밀번호
        /// </summary>
        public SecureString ProxyPwd { get; private set; }

        /// <summary>
        /// 사용debug결과callback
        /// </summary>
        public Action<string> DebugOutputAction { get; set; }

        /// <summary>
        /// 구조함수　
        /// </summary>
        public CurlHttpConfig()
        {
        }

        /// <summary>
        /// 구조함수　
        /// </summary>
        /// <param name="proxyType">대리인형식</param>
        /// <param name="proxyAddress">대리인주소</param>
        /// <param name="proxyPort">대리인접근단구</param>
        /// <param name="proxyUsername">대리인아이디</param>
        /// <param name="proxyPwd">대리인비밀번호</param>
        public CurlHttpConfig(CurlHttpProxyType proxyType, string proxyAddress, uint proxyPort, string proxyUsername, SecureString proxyPwd)
        {
            // A ProxyType other than None with a null address or port 0 is passed on to libcurl
            // unchecked.
            this.ProxyType = proxyType;
            this.ProxyAddress = proxyAddress;
            this.ProxyPort = proxyPort;
            this.ProxyUsername = proxyUsername;
            // The SecureString is kept by reference, so disposing it in the caller affects later
            // requests that use proxy authentication.
            this.ProxyPwd = proxyPwd;
        }
    }
}
