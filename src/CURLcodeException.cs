/*
 * Wraps a failing libcurl result code in an exception; ToString puts the code and message first,
 * then the base exception text with its type and stack trace.
 */
using System;

namespace SeasideResearch.LibCurlNet
{
    public class CURLcodeException : Exception
    {
        public CURLcode CURLcode { get; private set; }

        public CURLcodeException(CURLcode code)
        {
            this.CURLcode = code;
        }

        public CURLcodeException(CURLcode code, string message)
            : base(message)
        {
            this.CURLcode = code;
        }

        public override string ToString()
        {
            return "CURLcode: " + CURLcode.ToString() + "\r\nMessage: " + Message + "\r\n" + base.ToString();
        }
    }
}
