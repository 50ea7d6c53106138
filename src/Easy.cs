using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace SeasideResearch.LibCurlNet
{
    /// <summary>
    /// A libcurl easy handle over the machine's native libcurl (libcurl.so.4).
    /// </summary>
    public class Easy
    {
        /// <summary>
        /// The native library; Debian's libcurl4 installs it.
        /// </summary>
        internal const string LibCurl = "libcurl.so.4";

        /// <summary>
        /// CURL_GLOBAL_ALL
        /// </summary>
        private const long CurlGlobalAll = 3;

        /// <summary>
        /// Receives one chunk of the body: buf holds exactly size * nmemb bytes. Returning any
        /// other count makes libcurl stop the transfer with CURLE_WRITE_ERROR.
        /// </summary>
        public delegate int WriteFunction(byte[] buf, int size, int nmemb, object extraData);

        /// <summary>
        /// Receives libcurl's trace, as the text of the bytes libcurl passes.
        /// </summary>
        public delegate void DebugFunction(CURLINFOTYPE infoType, string message, object extraData);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate nuint NativeWriteFunction(IntPtr ptr, nuint size, nuint nmemb, IntPtr userdata);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int NativeDebugFunction(IntPtr handle, CURLINFOTYPE infoType, IntPtr data, nuint size, IntPtr userdata);

        /// <summary>
        /// The native CURL handle.
        /// </summary>
        private IntPtr _handle;

        /// <summary>
        /// Native copies of the strings handed to libcurl, which keeps some of them (for example
        /// CURLOPT_POSTFIELDS) without copying; freed by Cleanup.
        /// </summary>
        private readonly List<IntPtr> _nativeStrings = new List<IntPtr>();

        /// <summary>
        /// Slists and native callback delegates that libcurl points at until Cleanup.
        /// </summary>
        private readonly List<object> _keepAlive = new List<object>();

        static Easy()
        {
            curl_global_init(CurlGlobalAll);
        }

        /// <summary>
        /// Creates the native handle.
        /// </summary>
        public Easy()
        {
            this._handle = curl_easy_init();
        }

        /// <summary>
        /// Sets an option: a string, a bool, an int, uint or long, an enum, a Slist, a
        /// WriteFunction or a DebugFunction. libcurl calls a debug function only when
        /// CURLOPT_VERBOSE is on.
        /// </summary>
        public CURLcode SetOpt(CURLoption option, object value)
        {
            switch (value)
            {
                case string text:
                    IntPtr nativeText = Marshal.StringToCoTaskMemUTF8(text);
                    this._nativeStrings.Add(nativeText);
                    return curl_easy_setopt(this._handle, option, nativeText);
                case bool flag:
                    return curl_easy_setopt(this._handle, option, flag ? 1L : 0L);
                case int or uint or long or Enum:
                    return curl_easy_setopt(this._handle, option, Convert.ToInt64(value));
                case Slist list:
                    this._keepAlive.Add(list);
                    return curl_easy_setopt(this._handle, option, list.Handle);
                case WriteFunction write:
                    NativeWriteFunction nativeWrite = (ptr, size, nmemb, userdata) =>
                    {
                        byte[] buf = new byte[checked((int)(size * nmemb))];
                        Marshal.Copy(ptr, buf, 0, buf.Length);
                        return (nuint)write(buf, (int)size, (int)nmemb, null);
                    };
                    return this.SetCallback(option, nativeWrite);
                case DebugFunction debug:
                    NativeDebugFunction nativeDebug = (handle, infoType, data, size, userdata) =>
                    {
                        debug(infoType, Marshal.PtrToStringUTF8(data, (int)size), null);
                        return 0;
                    };
                    return this.SetCallback(option, nativeDebug);
                default:
                    return CURLcode.CURLE_BAD_FUNCTION_ARGUMENT;
            }
        }

        /// <summary>
        /// Runs the transfer.
        /// </summary>
        public CURLcode Perform()
        {
            return curl_easy_perform(this._handle);
        }

        /// <summary>
        /// Reads a long-valued piece of information, for example CURLINFO_RESPONSE_CODE.
        /// </summary>
        public CURLcode GetInfo(CURLINFO info, ref int value)
        {
            CURLcode ret = curl_easy_getinfo(this._handle, info, out long longValue);
            if (ret == CURLcode.CURLE_OK)
            {
                value = (int)longValue;
            }

            return ret;
        }

        /// <summary>
        /// Releases the native handle and everything it pointed at.
        /// </summary>
        public void Cleanup()
        {
            if (this._handle != IntPtr.Zero)
            {
                curl_easy_cleanup(this._handle);
                this._handle = IntPtr.Zero;
            }

            foreach (IntPtr nativeText in this._nativeStrings)
            {
                Marshal.FreeCoTaskMem(nativeText);
            }

            this._nativeStrings.Clear();
            this._keepAlive.Clear();
        }

        /// <summary>
        /// Hands libcurl a native callback and keeps its delegate alive until Cleanup.
        /// </summary>
        private CURLcode SetCallback(CURLoption option, Delegate callback)
        {
            this._keepAlive.Add(callback);
            return curl_easy_setopt(this._handle, option, Marshal.GetFunctionPointerForDelegate(callback));
        }

        [DllImport(LibCurl)]
        private static extern CURLcode curl_global_init(long flags);

        [DllImport(LibCurl)]
        private static extern IntPtr curl_easy_init();

        // curl_easy_setopt and curl_easy_getinfo take their value as a variadic argument, which
        // Linux on x86_64 and arm64 passes as an ordinary one: a C long (64 bits) or a pointer.
        [DllImport(LibCurl)]
        private static extern CURLcode curl_easy_setopt(IntPtr handle, CURLoption option, long value);

        [DllImport(LibCurl)]
        private static extern CURLcode curl_easy_setopt(IntPtr handle, CURLoption option, IntPtr value);

        [DllImport(LibCurl)]
        private static extern CURLcode curl_easy_getinfo(IntPtr handle, CURLINFO info, out long value);

        [DllImport(LibCurl)]
        private static extern CURLcode curl_easy_perform(IntPtr handle);

        [DllImport(LibCurl)]
        private static extern void curl_easy_cleanup(IntPtr handle);
    }
}
