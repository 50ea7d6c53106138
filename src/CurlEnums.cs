using System;

namespace SeasideResearch.LibCurlNet
{
    /// <summary>
    /// Information that Easy.GetInfo reads from libcurl (CURLINFO_LONG + 2).
    /// </summary>
    public enum CURLINFO
    {
        CURLINFO_RESPONSE_CODE = 0x200002,
    }

    /// <summary>
    /// The kind of data libcurl hands to a debug function (curl_infotype).
    /// </summary>
    public enum CURLINFOTYPE
    {
        CURLINFO_TEXT = 0,
        CURLINFO_HEADER_IN = 1,
        CURLINFO_HEADER_OUT = 2,
        CURLINFO_DATA_IN = 3,
        CURLINFO_DATA_OUT = 4,
        CURLINFO_SSL_DATA_IN = 5,
        CURLINFO_SSL_DATA_OUT = 6,
    }

    /// <summary>
    /// Values of CURLOPT_PROXYTYPE.
    /// </summary>
    public enum CURLproxyType
    {
        CURLPROXY_HTTP = 0,
        CURLPROXY_HTTP_1_0 = 1,
        CURLPROXY_HTTPS = 2,
        CURLPROXY_SOCKS4 = 4,
        CURLPROXY_SOCKS5 = 5,
        CURLPROXY_SOCKS4A = 6,
        CURLPROXY_SOCKS5_HOSTNAME = 7,
    }

    /// <summary>
    /// Bits of CURLOPT_HTTPAUTH and CURLOPT_PROXYAUTH; libcurl takes them as an unsigned long.
    /// </summary>
    [Flags]
    public enum CURLhttpAuth : long
    {
        CURLAUTH_NONE = 0,
        CURLAUTH_BASIC = 1,
        CURLAUTH_DIGEST = 1 << 1,
        CURLAUTH_NEGOTIATE = 1 << 2,
        CURLAUTH_NTLM = 1 << 3,
        CURLAUTH_DIGEST_IE = 1 << 4,
        CURLAUTH_NTLM_WB = 1 << 5,
        CURLAUTH_BEARER = 1 << 6,
        CURLAUTH_AWS_SIGV4 = 1 << 7,
        CURLAUTH_ONLY = 1L << 31,
        CURLAUTH_ANY = ~CURLAUTH_DIGEST_IE,
        CURLAUTH_ANYSAFE = ~(CURLAUTH_BASIC | CURLAUTH_DIGEST_IE),
    }

    /// <summary>
    /// Values of CURLOPT_HTTP_VERSION.
    /// </summary>
    public enum CURLhttpVersion
    {
        CURL_HTTP_VERSION_NONE = 0,
        CURL_HTTP_VERSION_1_0 = 1,
        CURL_HTTP_VERSION_1_1 = 2,
        CURL_HTTP_VERSION_2_0 = 3,
        CURL_HTTP_VERSION_2TLS = 4,
        CURL_HTTP_VERSION_2_PRIOR_KNOWLEDGE = 5,
        CURL_HTTP_VERSION_3 = 30,
        CURL_HTTP_VERSION_3ONLY = 31,
    }

    /// <summary>
    /// Values of CURLOPT_TIMECONDITION.
    /// </summary>
    public enum CURLtimeCond
    {
        CURL_TIMECOND_NONE = 0,
        CURL_TIMECOND_IFMODSINCE = 1,
        CURL_TIMECOND_IFUNMODSINCE = 2,
        CURL_TIMECOND_LASTMOD = 3,
    }

    /// <summary>
    /// Values of CURLOPT_FTPSSLAUTH.
    /// </summary>
    public enum CURLftpAuth
    {
        CURLFTPAUTH_DEFAULT = 0,
        CURLFTPAUTH_SSL = 1,
        CURLFTPAUTH_TLS = 2,
    }

    /// <summary>
    /// Values of CURLOPT_FTP_SSL (CURLOPT_USE_SSL).
    /// </summary>
    public enum CURLftpSSL
    {
        CURLFTPSSL_NONE = 0,
        CURLFTPSSL_TRY = 1,
        CURLFTPSSL_CONTROL = 2,
        CURLFTPSSL_ALL = 3,
    }

    /// <summary>
    /// Values of CURLOPT_IPRESOLVE.
    /// </summary>
    public enum CURLipResolve
    {
        CURL_IPRESOLVE_WHATEVER = 0,
        CURL_IPRESOLVE_V4 = 1,
        CURL_IPRESOLVE_V6 = 2,
    }

    /// <summary>
    /// Values of CURLOPT_NETRC.
    /// </summary>
    public enum CURLnetrcOption
    {
        CURL_NETRC_IGNORED = 0,
        CURL_NETRC_OPTIONAL = 1,
        CURL_NETRC_REQUIRED = 2,
    }

    /// <summary>
    /// Values of CURLOPT_SSLVERSION.
    /// </summary>
    public enum CURLsslVersion
    {
        CURL_SSLVERSION_DEFAULT = 0,
        CURL_SSLVERSION_TLSv1 = 1,
        CURL_SSLVERSION_SSLv2 = 2,
        CURL_SSLVERSION_SSLv3 = 3,
        CURL_SSLVERSION_TLSv1_0 = 4,
        CURL_SSLVERSION_TLSv1_1 = 5,
        CURL_SSLVERSION_TLSv1_2 = 6,
        CURL_SSLVERSION_TLSv1_3 = 7,
    }
}
