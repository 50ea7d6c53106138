/*
 * Sends HTTP GET and POST requests and file downloads through libcurl's easy interface and returns
 * the status code with the body as UTF-8 text, Base64 text or raw bytes. Every GetData, PostData
 * and PostJson overload fills in defaults and ends in QueryBase, while the file readers repeat the
 * same setup themselves. Each request builds its own Easy handle under one per-instance lock, so
 * calls on a shared instance run one at a time, and cleans the handle up in a finally block. Proxy
 * settings and the debug action come from the CurlHttpConfig given at construction, and transport
 * failures surface as CURLcodeException.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Text;
using System.Runtime.CompilerServices;

namespace SeasideResearch.LibCurlNet
{
    /// <summary>
    /// Curl库
    /// </summary>
    public class CurlHttpService
    {
        /// <summary>
        /// curl설정
        /// </summary>
        private readonly CurlHttpConfig _config;

        /// <summary>
        /// 기정timeout
        /// </summary>
        private readonly int _defaultTimeout = 20;

        /// <summary>
        /// 질의locker
        /// </summary>
        private readonly object _queryLocker = new object();

        /// <summary>
        /// 구조함수
        /// </summary>
        public CurlHttpService()
        {
            // With the parameterless constructor the config has ProxyType None (the enum's zero
            // value) and no debug action, so requests go direct and debug output appears only when
            // a call asks for it.
            this._config = new CurlHttpConfig();
        }

        /// <summary>
        /// 구조함수
        /// </summary>
        public CurlHttpService(CurlHttpConfig config)
        {
            // A null config falls back to the same empty config, so the request methods can read
            // _config without a null check.
            this._config = config ?? new CurlHttpConfig();
        }

        #region Get요청
        /// <summary>
        /// Get방식해석자료
        /// </summary>
        /// <param name="url">해석주소</param>
        /// <returns></returns>
        public CurlHttpResponse GetData(string url)
        {
            // Overload chain example: GetData(url) passes null headers, then the 20-second default
            // timeout, then debug off, ending in QueryBase(false, url, null, string.Empty, 20,
            // false).
            return GetData(url, null);
        }

        /// <summary>
        /// Get방식해석자료
        /// </summary>
        /// <param name="url">해석주소</param>
        /// <param name="headers">요청Header</param>
        /// <returns></returns>
        public CurlHttpResponse GetData(string url, IEnumerable<string> headers)
        {
            // _defaultTimeout is 20 and counts seconds, as libcurl's CURLOPT_TIMEOUT does; it
            // bounds the whole transfer, not just connecting.
            return GetData(url, headers, this._defaultTimeout);
        }

        /// <summary>
        /// Get방식해석자료
        /// </summary>
        /// <param name="url">해석주소</param>
        /// <returns></returns>
        public CurlHttpResponse GetData(string url, int timeout)
        {
            return GetData(url, null, timeout);
        }

        /// <summary>
        /// Get방식해석자료
        /// </summary>
        /// <param name="url">해석주소</param>
        /// <param name="headers">요청Header</param>
        /// <param name="timeout">timeout（단위：초）</param>
        /// <returns></returns>
        public CurlHttpResponse GetData(string url, IEnumerable<string> headers, int timeout)
        {
            // Debug output defaults to off here, but QueryBase still installs the debug callback
            // when the config carries a DebugOutputAction.
            return GetData(url, headers, timeout, false);
        }

        /// <summary>
        /// Get방식해석자료
        /// </summary>
        /// <param name="url">해석주소</param>
        /// <returns></returns>
        public CurlHttpResponse GetData(string url, bool enableDebugOutput)
        {
            return GetData(url, null, this._defaultTimeout, enableDebugOutput);
        }

        /// <summary>
        /// Get방식해석자료
        /// </summary>
        /// <param name="url">해석주소</param>
        /// <param name="headers">요청Header</param>
        /// <param name="enableDebugOutput">사용Debug결과callback</param>
        /// <returns></returns>
        public CurlHttpResponse GetData(string url, IEnumerable<string> headers, bool enableDebugOutput)
        {
            return GetData(url, headers, this._defaultTimeout, enableDebugOutput);
        }

        /// <summary>
        /// Get방식해석자료
        /// </summary>
        /// <param name="url">해석주소</param>
        /// <param name="timeout">timeout（단위：초）</param>
        /// <param name="enableDebugOutput">사용Debug결과callback</param>
        /// <returns></returns>
        public CurlHttpResponse GetData(string url, int timeout, bool enableDebugOutput)
        {
            // A GET passes string.Empty as the body; QueryBase only reads postData when isPost is
            // true, so the value has no effect.
            return this.QueryBase(false, url, null, string.Empty, timeout, enableDebugOutput);
        }

        /// <summary>
        /// Get방식해석자료
        /// </summary>
        /// <param name="url">해석주소</param>
        /// <param name="timeout">timeout（단위：초）</param>
        /// <param name="headers">요청Header</param>
        /// <param name="enableDebugOutput">사용Debug결과callback</param>
        /// <returns></returns>
        public CurlHttpResponse GetData(string url, IEnumerable<string> headers, int timeout, bool enableDebugOutput)
        {
            // Headers are passed as given; QueryBase copies them into its own list before adding
            // its two fixed headers, so the caller's collection is left unchanged.
            return this.QueryBase(false, url, headers, string.Empty, timeout, enableDebugOutput);
        }
        #endregion

        #region Post
        /// <summary>
        /// Post방식해석자료
        /// </summary>
        /// <param name="url">해석주소</param>
        /// <param name="postData">post자료 예：key1=value1&amp;key2=value2</param>
        /// <returns></returns>
        public CurlHttpResponse PostData(string url, string postData)
        {
            // PostData(url, postData) resolves to PostData(url, null, postData, false), then to
            // the five-argument overload with the 20-second default, and finally to
            // QueryBase(true, ...).
            return this.PostData(url, null, postData, false);
        }

        /// <summary>
        /// Post방식해석자료
        /// </summary>
        /// <param name="url">해석주소</param>
        /// <param name="postData">post자료 예：key1=value1&amp;key2=value2</param>
        /// <param name="headers">요청Header</param>
        /// <returns></returns>
        public CurlHttpResponse PostData(string url, IEnumerable<string> headers, string postData)
        {
            return this.PostData(url, headers, postData, false);
        }

        /// <summary>
        /// Post방식해석자료
        /// </summary>
        /// <param name="url">해석주소</param>
        /// <param name="postData">post자료 예：key1=value1&amp;key2=value2</param>
        /// <returns></returns>
        public CurlHttpResponse PostData(string url, string postData, bool enableDebugOutput)
        {
            return this.PostData(url, null, postData, this._defaultTimeout, enableDebugOutput);
        }

        /// <summary>
        /// Post방식해석자료
        /// </summary>
        /// <param name="url">해석주소</param>
        /// <param name="postData">post자료 예：key1=value1&amp;key2=value2</param>
        /// <param name="headers">요청Header</param>
        /// <param name="enableDebugOutput">사용Debug결과callback</param>
        /// <returns></returns>
        public CurlHttpResponse PostData(string url, IEnumerable<string> headers, string postData, bool enableDebugOutput)
        {
            return this.PostData(url, headers, postData, this._defaultTimeout, enableDebugOutput);
        }

        /// <summary>
        /// Post방식해석자료
        /// </summary>
        /// <param name="url">해석주소</param>
        /// <param name="postData">post자료 예：key1=value1&amp;key2=value2</param>
        /// <param name="timeout">timeout（단위：초）</param>
        /// <returns></returns>
        public CurlHttpResponse PostData(string url, string postData, int timeout)
        {
            // With an explicit timeout debug output is off, e.g. PostData(url, "a=1", 5) reaches
            // QueryBase(true, url, null, "a=1", 5, false).
            return this.PostData(url, null, postData, timeout, false);
        }

        /// <summary>
        /// Post방식해석자료
        /// </summary>
        /// <param name="url">해석주소</param>
        /// <param name="postData">post자료 예：key1=value1&amp;key2=value2</param>
        /// <param name="timeout">timeout（단위：초）</param>
        /// <param name="headers">요청Header</param>
        /// <returns></returns>
        public CurlHttpResponse PostData(string url, IEnumerable<string> headers, string postData, int timeout)
        {
            return this.PostData(url, headers, postData, timeout, false);
        }

        /// <summary>
        /// Post방식해석자료
        /// </summary>
        /// <param name="url">해석주소</param>
        /// <param name="postData">post자료 예：key1=value1&amp;key2=value2</param>
        /// <param name="timeout">timeout（단위：초）</param>
        /// <returns></returns>
        public CurlHttpResponse PostData(string url, string postData, int timeout, bool enableDebugOutput)
        {
            // The body is sent exactly as given with no URL encoding, so a value containing & or =
            // must already be encoded by the caller.
            return this.QueryBase(true, url, null, postData, timeout, enableDebugOutput);
        }


        /// <summary>
        /// Post방식해석자료
        /// </summary>
        /// <param name="url">해석주소</param>
        /// <param name="postData">post자료 예：key1=value1&amp;key2=value2</param>
        /// <param name="timeout">timeout（단위：초）</param>
        /// <param name="headers">요청Header</param>
        /// <param name="enableDebugOutput">사용Debug결과callback</param>
        /// <returns></returns>
        public CurlHttpResponse PostData(string url, IEnumerable<string> headers, string postData, int timeout, bool enableDebugOutput)
        {
            // Without a Content-Type header from the caller, libcurl sends its default form
            // content type for POSTFIELDS bodies.
            return this.QueryBase(true, url, headers, postData, timeout, enableDebugOutput);
        }

        /// <summary>
        /// Post방식해석자료（ application/json ）
        /// </summary>
        /// <param name="url">해석주소</param>
        /// <param name="postJson">post Json자료</param>
        /// <returns></returns>
        public CurlHttpResponse PostJson(string url, string postJson)
        {
            // PostJson overloads resolve the same way as PostData, e.g. PostJson(url, json)
            // becomes PostJson(url, null, json, 20, false) and then QueryBase.
            return this.PostJson(url, null, postJson, false);
        }

        /// <summary>
        /// Post방식해석자료（ application/json ）
        /// </summary>
        /// <param name="url">해석주소</param>
        /// <param name="headers">요청Header</param>
        /// <param name="postJson">post Json자료</param>
        /// <returns></returns>
        public CurlHttpResponse PostJson(string url, IEnumerable<string> headers, string postJson)
        {
            return this.PostJson(url, headers, postJson, false);
        }

        /// <summary>
        /// Post방식해석자료（ application/json ）
        /// </summary>
        /// <param name="url">해석주소</param>
        /// <param name="postJson">post Json자료</param>
        /// <param name="timeout">timeout（단위：초）</param>
        /// <returns></returns>
        public CurlHttpResponse PostJson(string url, string postJson, int timeout)
        {
            return this.PostJson(url, null, postJson, timeout, false);
        }

        /// <summary>
        /// Post방식해석자료（ application/json ）
        /// </summary>
        /// <param name="url">해석주소</param>
        /// <param name="headers">요청Header</param>
        /// <param name="postJson">post Json자료</param>
        /// <param name="timeout">timeout（단위：초）</param>
        /// <returns></returns>
        public CurlHttpResponse PostJson(string url, IEnumerable<string> headers, string postJson, int timeout)
        {
            return this.PostJson(url, headers, postJson, timeout, false);
        }

        /// <summary>
        /// Post방식해석자료（ application/json ）
        /// </summary>
        /// <param name="url">해석주소</param>
        /// <param name="postJson">post Json자료</param>
        /// <returns></returns>
        public CurlHttpResponse PostJson(string url, string postJson, bool enableDebugOutput)
        {
            return this.PostJson(url, null, postJson, this._defaultTimeout, enableDebugOutput);
        }

        /// <summary>
        /// Post방식해석자료（ application/json ）
        /// </summary>
        /// <param name="url">해석주소</param>
        /// <param name="headers">요청Header</param>
        /// <param name="postJson">post Json자료</param>
        /// <param name="enableDebugOutput">사용Debug결과callback</param>
        /// <returns></returns>
        public CurlHttpResponse PostJson(string url, IEnumerable<string> headers, string postJson, bool enableDebugOutput)
        {
            return this.PostJson(url, headers, postJson, this._defaultTimeout, enableDebugOutput);
        }

        /// <summary>
        /// Post方式해석자료（ application/json ）
        /// </summary>
        /// <param name="url">해석주소</param>
        /// <param name="postJson">post Json자료</param>
        /// <param name="timeout">timeout（단위：초）</param>
        /// <param name="enableDebugOutput">사용Debug결과callback</param>
        /// <returns></returns>
        public CurlHttpResponse PostJson(string url, string postJson, int timeout, bool enableDebugOutput)
        {
            return this.PostJson(url, null, postJson, timeout, enableDebugOutput);
        }

        /// <summary>
        /// 사용POST방식해석자료（ application/json ）
        /// </summary>
        /// <param name="url">해석주소</param>
        /// <param name="headers">요청Header</param>
        /// <param name="postJson">post Json자료</param>
        /// <param name="timeout">timeout（단위：초）</param>
        /// <param name="enableDebugOutput">사용Debug결과callback</param>
        /// <returns></returns>
        public CurlHttpResponse PostJson(string url, IEnumerable<string> headers, string postJson, int timeout, bool enableDebugOutput)
        {
            // The caller's headers are copied into a new list so adding the JSON content type
            // never modifies the collection passed in; null becomes an empty list.
            var headerList = headers == null ? new List<string>() : new List<string>(headers);
            // The JSON content type is appended after the caller's headers, even if they already
            // hold a Content-Type, and the JSON text is sent as is, without validation.
            headerList.Add("Content-Type:application/json;charset=UTF-8");

            // QueryBase copies this list again and appends its own two headers, so the final order
            // is caller headers, Content-Type, Connection, charsets.
            return this.QueryBase(true, url, headerList, postJson, timeout, enableDebugOutput);
        }
        #endregion

        #region 기초방법　구현회화상자
        /// <summary>
        /// 요청대리인기초
        /// </summary>
        /// <param name="isPost">사용POST방식</param>
        /// <param name="url">해석주소</param>
        /// <param name="headers">요청Header</param>
        /// <param name="postData">POST：post자료 예：key1=value1&amp;key2=value2</param>
        /// <param name="timeout">timeout（단위：초）</param>
        /// <param name="enableDebugOutput">사용Debug결과callback</param>
        /// <returns></returns>
        public CurlHttpResponse QueryBase(bool isPost, string url, IEnumerable<string> headers, string postData, int timeout, bool enableDebugOutput)
        {
            // Holding _queryLocker for the whole transfer serializes every request on this
            // instance, including the file readers that share the lock; a slow server can block
            // other callers for up to the full timeout.
            lock (this._queryLocker)
            {
                // A new handle per call means no options carry over between requests; the finally
                // block below cleans it up on every path, including exceptions from SetOpt or
                // Perform.
                var easy = new Easy();
                try
                {
                    easy.SetOpt(CURLoption.CURLOPT_URL, url);
                    // timeout is in seconds and caps the whole transfer; libcurl treats 0 as no
                    // limit.
                    easy.SetOpt(CURLoption.CURLOPT_TIMEOUT, timeout);
                    // NOPROGRESS true switches off libcurl's progress meter, so no progress
                    // callback runs during the transfer.
                    easy.SetOpt(CURLoption.CURLOPT_NOPROGRESS, true);
                    // FRESH_CONNECT makes the transfer open a new connection instead of reusing a
                    // cached one.
                    easy.SetOpt(CURLoption.CURLOPT_FRESH_CONNECT, true);

                    // Two fixed headers are appended after the caller's, so a GET with no headers
                    // still sends both.
                    var headerList = headers == null ? new List<string>() : new List<string>(headers);
                    headerList.Add("Connection: keep-alive");
                    headerList.Add("charsets: utf-8");

                    if (headerList != null && headerList.Count() > 0)
                    {
                        // Each header line goes into a libcurl string list in order; a header
                        // whose name matches one libcurl adds itself replaces libcurl's version.
                        Slist header_list = new Slist();

                        foreach (string header in headerList)
                        {
                            header_list.Append(header);
                        }

                        easy.SetOpt(CURLoption.CURLOPT_HTTPHEADER, header_list);
                    }

                    if (isPost)
                    {
                        // A null, empty or whitespace-only body still produces a POST, with an
                        // empty body: the size 0 keeps libcurl from reading the body from
                        // standard input.
                        easy.SetOpt(CURLoption.CURLOPT_POSTFIELDSIZE, 0);
                        if (!string.IsNullOrWhiteSpace(postData))
                        {
                            // The body is sent as UTF-8, so for example "name=José" arrives as
                            // the 10 bytes of "name=José".
                            easy.SetOpt(CURLoption.CURLOPT_POSTFIELDS, postData);
                            // The size is the UTF-8 byte count of the body; "a=1&b=2" gives 7.
                            easy.SetOpt(CURLoption.CURLOPT_POSTFIELDSIZE, Encoding.UTF8.GetByteCount(postData));
                        }

                        easy.SetOpt(CURLoption.CURLOPT_POST, true);
                    }

                    // Any ProxyType other than None sets the proxy address and port; with None the
                    // request goes direct.
                    if (this._config.ProxyType != CurlHttpProxyType.None)
                    {
                        easy.SetOpt(CURLoption.CURLOPT_PROXY, this._config.ProxyAddress);
                        // ProxyPort is a uint; 0 leaves the port to ProxyAddress or libcurl's
                        // default.
                        easy.SetOpt(CURLoption.CURLOPT_PROXYPORT, this._config.ProxyPort);

                        //if username is not empty
                        if (!string.IsNullOrWhiteSpace(this._config.ProxyUsername))
                        {
                            // The SecureString is turned into plain text through NetworkCredential
                            // to build the user:password string libcurl expects, e.g. user "user"
                            // with password "pw" gives "user:pw".
                            var auth = $"{this._config.ProxyUsername}:{new NetworkCredential(string.Empty, this._config.ProxyPwd).Password}";
                            easy.SetOpt(CURLoption.CURLOPT_PROXYUSERPWD, auth);
                        }
                        else
                        {
                            // With no username an empty credential string is set, so the proxy is
                            // contacted without authentication.
                            easy.SetOpt(CURLoption.CURLOPT_PROXYUSERPWD, string.Empty);
                        }

                        // The proxy kind maps one to one onto libcurl's proxy types; other values
                        // leave the type unset.
                        switch (this._config.ProxyType)
                        {
                            case CurlHttpProxyType.Http:
                                easy.SetOpt(CURLoption.CURLOPT_PROXYTYPE, CURLproxyType.CURLPROXY_HTTP);
                                break;
                            case CurlHttpProxyType.Socks5:
                                easy.SetOpt(CURLoption.CURLOPT_PROXYTYPE, CURLproxyType.CURLPROXY_SOCKS5);
                                break;
                            default:
                                break;
                        }
                    }

                    // The debug callback is installed when the call asks for it or when the config
                    // has a DebugOutputAction, so a configured action receives output from every
                    // request made through QueryBase.
                    if (enableDebugOutput || this._config.DebugOutputAction != null)
                    {
                        Easy.DebugFunction dbgfunc = this.OnDebug;
                        easy.SetOpt(CURLoption.CURLOPT_DEBUGFUNCTION, dbgfunc);
                        // VERBOSE is needed for libcurl to produce debug information at all;
                        // without it the callback would never be called.
                        easy.SetOpt(CURLoption.CURLOPT_VERBOSE, true);
                    }

                    MemoryStream resultBuffer = new MemoryStream();

                    Easy.WriteFunction wf = new Easy.WriteFunction((byte[] buf, int size, int nmemb, object extraData) =>
                    {
                        // The chunks are kept as bytes and decoded together after the transfer,
                        // so a multi-byte UTF-8 character split across two chunks stays whole; the
                        // whole buffer is kept, which assumes libcurl hands over buffers exactly
                        // the size of the received data.
                        resultBuffer.Write(buf, 0, buf.Length);

                        // Returning size * nmemb tells libcurl every byte was handled; a different
                        // value would make libcurl abort the transfer with a write error.
                        return size * nmemb;
                    });

                    easy.SetOpt(CURLoption.CURLOPT_WRITEFUNCTION, wf);

                    // Perform runs the whole transfer synchronously on this thread, calling the
                    // write and debug callbacks before it returns.
                    CURLcode ret = easy.Perform();
                    // Only transport-level failures such as timeouts or DNS errors arrive here; an
                    // HTTP error status like 404 or 500 still returns CURLE_OK and shows up in
                    // ResponseCode.
                    if (ret != CURLcode.CURLE_OK)
                    {
                        throw new CURLcodeException(ret);
                    }

                    int retcode = 0;
                    // The status code is read only after a successful transfer; it stays 0 when no
                    // response code was received.
                    CURLcode ret_getinfo = easy.GetInfo(CURLINFO.CURLINFO_RESPONSE_CODE, ref retcode);
                    if (ret_getinfo != CURLcode.CURLE_OK)
                    {
                        throw new CURLcodeException(ret_getinfo);
                    }

                    // The whole body is decoded as UTF-8 whatever charset the server declares;
                    // invalid byte sequences become U+FFFD replacement characters and an empty
                    // body gives an empty string.
                    return new CurlHttpResponse(retcode, Encoding.UTF8.GetString(resultBuffer.ToArray()));
                }
                finally
                {
                    // Cleanup runs on success and on every exception, releasing the native handle
                    // before the lock is released.
                    easy.Cleanup();
                }
            }
        }
        #endregion

        #region 파일읽기
        /// <summary>
        /// 파일읽기　다대2진　BASE64부호화이후돌보내기
        /// </summary>
        /// <param name="fileUrl">파일주소</param>
        /// <returns></returns>
        public CurlHttpResponse GetFileBase64(string fileUrl)
        {
            // The file readers default to 30 seconds, unlike the 20-second default used by GetData
            // and PostData.
            return this.GetFileBase64(fileUrl, 30);
        }

        /// <summary>
        /// 파일읽기　다대2진　BASE64부호화이후돌보내기
        /// </summary>
        /// <param name="fileUrl">파일주소</param>
        /// <param name="timeout">timeout（단위：초）</param>
        /// <returns></returns>
        public CurlHttpResponse GetFileBase64(string fileUrl, int timeout)
        {
            // Debug output defaults to off; unlike QueryBase, the file readers ignore the config's
            // DebugOutputAction unless enableDebugOutput is true.
            return this.GetFileBase64(fileUrl, timeout, false);
        }

        /// <summary>
        /// 파일읽기　미부호화（준좋은직렬형번원본）
        /// </summary>
        /// <param name="fileUrl">파일주소</param>
        /// <returns></returns>
        public CurlHttpBytesResponse GetFileBytes(string fileUrl)
        {
            // GetFileBytes(url) goes straight to the three-argument overload with 30 seconds and
            // debug off.
            return this.GetFileBytes(fileUrl, 30, false);
        }

        /// <summary>
        /// 파일읽기　다대2진　BASE64부호화이후돌보내기
        /// </summary>
        /// <param name="fileUrl">파일주소</param>
        /// <param name="timeout">timeout（단위：초）</param>
        /// <param name="enableDebugOutput">사용Debug결과callback</param>
        /// <returns></returns>
        public CurlHttpResponse GetFileBase64(string fileUrl, int timeout, bool enableDebugOutput)
        {
            // Shares _queryLocker with QueryBase, so a download waits for any running request on
            // this instance and the other way round.
            lock (this._queryLocker)
            {
                // Unlike QueryBase, this path sends a GET with no caller headers and no body.
                var easy = new Easy();
                try
                {
                    easy.SetOpt(CURLoption.CURLOPT_URL, fileUrl);
                    easy.SetOpt(CURLoption.CURLOPT_TIMEOUT, timeout);
                    easy.SetOpt(CURLoption.CURLOPT_NOPROGRESS, true);
                    // VERBOSE is on for every call here, while OnDebug is attached only below when
                    // enableDebugOutput is true.
                    easy.SetOpt(CURLoption.CURLOPT_VERBOSE, true);
                    easy.SetOpt(CURLoption.CURLOPT_FRESH_CONNECT, true);

                    var headerList = new List<string>();
                    headerList.Add("charset=UTF-8");

                    if (headerList != null && headerList.Count() > 0)
                    {
                        Slist header_list = new Slist();

                        foreach (string header in headerList)
                        {
                            header_list.Append(header);
                        }

                        easy.SetOpt(CURLoption.CURLOPT_HTTPHEADER, header_list);
                    }

                    // Proxy handling matches QueryBase and GetFileBytes; a change to one copy
                    // needs the same change in the others.
                    if (this._config.ProxyType != CurlHttpProxyType.None)
                    {
                        easy.SetOpt(CURLoption.CURLOPT_PROXY, this._config.ProxyAddress);
                        easy.SetOpt(CURLoption.CURLOPT_PROXYPORT, this._config.ProxyPort);
                
                        //if username is not empty
                        if (!string.IsNullOrWhiteSpace(this._config.ProxyUsername))
                        {
                            var auth = $"{this._config.ProxyUsername}:{new NetworkCredential(string.Empty, this._config.ProxyPwd).Password}";
                            easy.SetOpt(CURLoption.CURLOPT_PROXYUSERPWD, auth);
                        }
                        else
                        {
                            easy.SetOpt(CURLoption.CURLOPT_PROXYUSERPWD, string.Empty);
                        }

                        switch (this._config.ProxyType)
                        {
                            case CurlHttpProxyType.Http:
                                easy.SetOpt(CURLoption.CURLOPT_PROXYTYPE, CURLproxyType.CURLPROXY_HTTP);
                                break;
                            case CurlHttpProxyType.Socks5:
                                easy.SetOpt(CURLoption.CURLOPT_PROXYTYPE, CURLproxyType.CURLPROXY_SOCKS5);
                                break;
                            default:
                                break;
                        }
                    }

                    // Only the flag decides whether OnDebug is attached; a DebugOutputAction in
                    // the config alone gets no output from this method.
                    if (enableDebugOutput)
                    {
                        Easy.DebugFunction dbgfunc = this.OnDebug;
                        easy.SetOpt(CURLoption.CURLOPT_DEBUGFUNCTION, dbgfunc);
                    }

                    // The MemoryStream is disposed when the using block ends, after ToArray has
                    // copied its contents into the response.
                    using (var ms = new MemoryStream())
                    {
                        Easy.WriteFunction wf = new Easy.WriteFunction((byte[] buf, int size, int nmemb, object extraData) =>
                        {
                            // Raw chunks are appended in arrival order, so the stream ends up
                            // holding the body byte for byte, with no text decoding.
                            ms.Write(buf, 0, buf.Length);
                            return size * nmemb;
                        });

                        easy.SetOpt(CURLoption.CURLOPT_WRITEFUNCTION, wf);
                        CURLcode ret = easy.Perform();
                        if (ret != CURLcode.CURLE_OK)
                        {
                            throw new CURLcodeException(ret);
                        }

                        int retcode = 0;
                        CURLcode ret_getinfo = easy.GetInfo(CURLINFO.CURLINFO_RESPONSE_CODE, ref retcode);
                        if (ret_getinfo != CURLcode.CURLE_OK)
                        {
                            throw new CURLcodeException(ret_getinfo);
                        }

                        // The body bytes are Base64 encoded, e.g. the 3 bytes of "abc" become
                        // "YWJj"; every 3 bytes give 4 characters and an empty body gives an empty
                        // string.
                        return new CurlHttpResponse(retcode, Convert.ToBase64String(ms.ToArray()));
                    }
                }
                finally
                {
                    // Cleanup runs on every path, including the exceptions thrown above, before
                    // the lock is released.
                    easy.Cleanup();
                }
            }
        }

        /// <summary>
        /// 파일읽기　미부호화（준좋은직렬형번원본）
        /// </summary>
        /// <param name="fileUrl">파일주소</param>
        /// <param name="timeout">timeout（단위：초）</param>
        /// <param name="enableDebugOutput">사용Debug결과callback</param>
        /// <returns></returns>
        public CurlHttpBytesResponse GetFileBytes(string fileUrl, int timeout, bool enableDebugOutput)
        {
            // Same setup as GetFileBase64; only the result differs, returning the raw bytes in a
            // CurlHttpBytesResponse.
            lock (this._queryLocker)
            {
                var easy = new Easy();
                try
                {
                    easy.SetOpt(CURLoption.CURLOPT_URL, fileUrl);
                    easy.SetOpt(CURLoption.CURLOPT_TIMEOUT, timeout);
                    easy.SetOpt(CURLoption.CURLOPT_NOPROGRESS, true);
                    easy.SetOpt(CURLoption.CURLOPT_VERBOSE, true);
                    easy.SetOpt(CURLoption.CURLOPT_FRESH_CONNECT, true);

                    var headerList = new List<string>();
                    headerList.Add("charset=UTF-8");

                    if (headerList != null && headerList.Count() > 0)
                    {
                        Slist header_list = new Slist();

                        foreach (string header in headerList)
                        {
                            header_list.Append(header);
                        }

                        easy.SetOpt(CURLoption.CURLOPT_HTTPHEADER, header_list);
                    }

                    if (this._config.ProxyType != CurlHttpProxyType.None)
                    {
                        easy.SetOpt(CURLoption.CURLOPT_PROXY, this._config.ProxyAddress);
                        easy.SetOpt(CURLoption.CURLOPT_PROXYPORT, this._config.ProxyPort);

                        //if username is not empty
                        if (!string.IsNullOrWhiteSpace(this._config.ProxyUsername))
                        {
                            var auth = $"{this._config.ProxyUsername}:{new NetworkCredential(string.Empty, this._config.ProxyPwd).Password}";
                            easy.SetOpt(CURLoption.CURLOPT_PROXYUSERPWD, auth);
                        }
                        else
                        {
                            easy.SetOpt(CURLoption.CURLOPT_PROXYUSERPWD, string.Empty);
                        }

                        switch (this._config.ProxyType)
                        {
                            case CurlHttpProxyType.Http:
                                easy.SetOpt(CURLoption.CURLOPT_PROXYTYPE, CURLproxyType.CURLPROXY_HTTP);
                                break;
                            case CurlHttpProxyType.Socks5:
                                easy.SetOpt(CURLoption.CURLOPT_PROXYTYPE, CURLproxyType.CURLPROXY_SOCKS5);
                                break;
                            default:
                                break;
                        }
                    }

                    if (enableDebugOutput)
                    {
                        Easy.DebugFunction dbgfunc = this.OnDebug;
                        easy.SetOpt(CURLoption.CURLOPT_DEBUGFUNCTION, dbgfunc);
                    }

                    using (var ms = new MemoryStream())
                    {
                        Easy.WriteFunction wf = new Easy.WriteFunction((byte[] buf, int size, int nmemb, object extraData) =>
                        {
                            ms.Write(buf, 0, buf.Length);
                            return size * nmemb;
                        });

                        easy.SetOpt(CURLoption.CURLOPT_WRITEFUNCTION, wf);

                        // As in the other methods, an HTTP error status does not throw; only a
                        // failing libcurl result does, so the caller must check ResponseCode.
                        CURLcode ret = easy.Perform();

                        if (ret != CURLcode.CURLE_OK)
                        {
                            throw new CURLcodeException(ret);
                        }

                        int retcode = 0;
                        CURLcode ret_getinfo = easy.GetInfo(CURLINFO.CURLINFO_RESPONSE_CODE, ref retcode);
                        if (ret_getinfo != CURLcode.CURLE_OK)
                        {
                            throw new CURLcodeException(ret_getinfo);
                        }

                        // ToArray copies the stream's contents, so the returned array stays valid
                        // after the stream is disposed at the end of the using block.
                        return new CurlHttpBytesResponse(retcode, ms.ToArray());
                    }
                }
                finally
                {
                    // The native handle is released here whether the download succeeded or threw.
                    easy.Cleanup();
                }
            }
        }
        #endregion

        #region 사용Debug결과callback
        /// <summary>
        /// 사용debug결과callback
        /// </summary>
        /// <param name="infoType"></param>
        /// <param name="message"></param>
        /// <param name="extraData"></param>
        private void OnDebug(CURLINFOTYPE infoType, string message, object extraData)
        {
            // Each debug message is written to the trace listeners first, then passed to the
            // config action if one is set; infoType and extraData are not used, so every kind of
            // message is treated alike.
            Trace.WriteLine(message);

            // The action is read from the config on every message, so changing DebugOutputAction
            // after construction affects later messages.
            if (this._config.DebugOutputAction != null)
            {
                this._config.DebugOutputAction(message);
            }
        }
        #endregion
    }
}
