using System;
using System.Runtime.InteropServices;

namespace SeasideResearch.LibCurlNet
{
    /// <summary>
    /// A native curl_slist, for list options such as CURLOPT_HTTPHEADER. An Easy that is given
    /// the list keeps it alive until its Cleanup; the list is freed when it is collected.
    /// </summary>
    public class Slist
    {
        /// <summary>
        /// The first node of the native list, or zero while it is empty.
        /// </summary>
        internal IntPtr Handle { get; private set; }

        /// <summary>
        /// Appends a copy of the text to the list.
        /// </summary>
        public void Append(string str)
        {
            IntPtr list = curl_slist_append(this.Handle, str);
            if (list != IntPtr.Zero)
            {
                this.Handle = list;
            }
        }

        ~Slist()
        {
            curl_slist_free_all(this.Handle);
        }

        [DllImport(Easy.LibCurl)]
        private static extern IntPtr curl_slist_append(IntPtr list, [MarshalAs(UnmanagedType.LPUTF8Str)] string data);

        [DllImport(Easy.LibCurl)]
        private static extern void curl_slist_free_all(IntPtr list);
    }
}
