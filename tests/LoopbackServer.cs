using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace SeasideResearch.LibCurlNet.Tests
{
    /// <summary>
    /// A listener on 127.0.0.1 that takes one connection and hands its stream to a handler.
    /// </summary>
    internal sealed class LoopbackServer<T>
    {
        public int Port { get; }

        /// <summary>
        /// What the handler returned, once the connection is done.
        /// </summary>
        public Task<T> Received { get; }

        public LoopbackServer(Func<Stream, T> handler)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            this.Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            this.Received = Task.Run(() =>
            {
                try
                {
                    using (TcpClient client = listener.AcceptTcpClient())
                    {
                        return handler(client.GetStream());
                    }
                }
                finally
                {
                    listener.Stop();
                }
            });
        }
    }

    internal static class Http
    {
        /// <summary>
        /// A server that reads one HTTP request, answers it and gives back the request's text.
        /// </summary>
        public static LoopbackServer<string> Serve(int status, byte[] body)
        {
            return new LoopbackServer<string>(stream =>
            {
                string request = ReadRequest(stream);
                stream.Write(Response(status, body));
                return request;
            });
        }

        public static byte[] Response(int status, byte[] body)
        {
            string head = $"HTTP/1.1 {status} Status\r\nContent-Length: {body.Length}\r\nConnection: close\r\n\r\n";
            var bytes = new List<byte>(Encoding.ASCII.GetBytes(head));
            bytes.AddRange(body);
            return bytes.ToArray();
        }

        /// <summary>
        /// Reads the head and, by its Content-Length, the body of one request.
        /// </summary>
        public static string ReadRequest(Stream stream)
        {
            var head = new StringBuilder();
            while (!head.ToString().EndsWith("\r\n\r\n"))
            {
                int next = stream.ReadByte();
                head.Append(next < 0 ? throw new EndOfStreamException(head.ToString()) : (char)next);
            }

            Match length = Regex.Match(head.ToString(), @"Content-Length: (\d+)", RegexOptions.IgnoreCase);
            byte[] body = new byte[length.Success ? int.Parse(length.Groups[1].Value) : 0];
            stream.ReadExactly(body);
            return head + Encoding.UTF8.GetString(body);
        }
    }
}
