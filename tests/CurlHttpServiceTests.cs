/*
 * Tests CurlHttpService end to end against one-shot loopback servers. Each test starts a server,
 * makes one call, then checks the returned status and body. By awaiting Received, it also checks
 * the exact request the server read. The servers answer with Content-Length and Connection: close
 * and accept a single connection, so a test that needs two requests starts two servers. The proxy
 * tests point the service at a loopback server acting as the proxy and check what that proxy
 * received.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace SeasideResearch.LibCurlNet.Tests
{
    public class CurlHttpServiceTests
    {
        /// <summary>
        /// The 404 case expects the status and body to come back in the response, so an HTTP error
        /// status must not throw.
        /// </summary>
        [Theory]
        [InlineData(200)]
        [InlineData(404)]
        public async Task GetData_SendsCallerHeadersAndReturnsStatusAndBody(int status)
        {
            var server = Http.Serve(status, Encoding.UTF8.GetBytes("héllo"));

            CurlHttpResponse response = new CurlHttpService().GetData($"http://127.0.0.1:{server.Port}/x", new[] { "X-Test: 1" }, 5);

            Assert.Equal(status, response.ResponseCode);
            Assert.Equal("héllo", response.Result);
            // Awaited only after the call, because the server task completes once it has read the
            // request and written its answer.
            string request = await server.Received;
            Assert.StartsWith("GET /x HTTP/1.1\r\n", request);
            Assert.Contains("\r\nX-Test: 1\r\n", request);
            // The caller only supplied X-Test, so Connection: keep-alive and charsets: utf-8 must
            // be headers the service adds on its own.
            Assert.Contains("\r\nConnection: keep-alive\r\n", request);
            Assert.Contains("\r\ncharsets: utf-8\r\n", request);
        }

        [Fact]
        public void GetData_DecodesCharacterSplitAcrossChunks()
        {
            byte[] body = Encoding.UTF8.GetBytes("é");
            // é is two UTF-8 bytes. The server sends all but the last byte, flushes, waits 200 ms
            // and then sends the last one. This makes libcurl likely to pass the body to the write
            // callback in two pieces, with the character split between them. The result must still
            // be é.
            var server = new LoopbackServer<string>(stream =>
            {
                string request = Http.ReadRequest(stream);
                byte[] response = Http.Response(200, body);
                stream.Write(response, 0, response.Length - 1);
                stream.Flush();
                Thread.Sleep(200);
                stream.Write(response, response.Length - 1, 1);
                return request;
            });

            CurlHttpResponse response = new CurlHttpService().GetData($"http://127.0.0.1:{server.Port}/");

            Assert.Equal("é", response.Result);
        }

        /// <summary>
        /// Content-Length counts UTF-8 bytes, not characters. name=José has 9 characters, but é
        /// takes 2 bytes, giving 10. The empty body must still send Content-Length: 0.
        /// </summary>
        [Theory]
        [InlineData("a=1&b=2", 7)]
        [InlineData("name=José", 10)]
        [InlineData("", 0)]
        public async Task PostData_SendsBodyAndLength(string body, int length)
        {
            var server = Http.Serve(200, Encoding.ASCII.GetBytes("ok"));

            CurlHttpResponse response = new CurlHttpService().PostData($"http://127.0.0.1:{server.Port}/form", body);

            Assert.Equal("ok", response.Result);
            string request = await server.Received;
            Assert.StartsWith("POST /form HTTP/1.1\r\n", request);
            Assert.Contains($"\r\nContent-Length: {length}\r\n", request);
            // ReadRequest appends the decoded body to the head, so the request must end with the
            // blank line followed by exactly the body.
            Assert.EndsWith($"\r\n\r\n{body}", request);
        }

        [Fact]
        public async Task PostJson_SendsJsonContentType()
        {
            var server = Http.Serve(201, Array.Empty<byte>());

            CurlHttpResponse response = new CurlHttpService().PostJson($"http://127.0.0.1:{server.Port}/json", "{\"a\":1}");

            Assert.Equal(201, response.ResponseCode);
            string request = await server.Received;
            // Matches the header exactly, with no space after the colon.
            Assert.Contains("\r\nContent-Type:application/json;charset=UTF-8\r\n", request);
            Assert.EndsWith("\r\n\r\n{\"a\":1}", request);
        }

        [Fact]
        public void FileDownloads_KeepBinaryBytes()
        {
            byte[] file = { 0xFF, 0x00, 0xC3, 0x28, 0x80, 0x0A, 0xFE };
            // Two servers, because each LoopbackServer accepts only one connection.
            var bytesServer = Http.Serve(200, file);
            var base64Server = Http.Serve(200, file);
            var service = new CurlHttpService();

            CurlHttpBytesResponse bytes = service.GetFileBytes($"http://127.0.0.1:{bytesServer.Port}/f.bin");
            CurlHttpResponse base64 = service.GetFileBase64($"http://127.0.0.1:{base64Server.Port}/f.bin");

            Assert.Equal(200, bytes.ResponseCode);
            // The bytes must come back unchanged, both as an array and as their Base64 text.
            Assert.Equal(file, bytes.Result);
            Assert.Equal(Convert.ToBase64String(file), base64.Result);
        }

        [Fact]
        public void ClosedPort_ThrowsCouldntConnect()
        {
            // Binding to port 0 yields a free port. Stopping the listener at once leaves nothing
            // listening there, so the service must throw CURLcodeException carrying
            // CURLE_COULDNT_CONNECT.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            var ex = Assert.Throws<CURLcodeException>(() => new CurlHttpService().GetData($"http://127.0.0.1:{port}/"));

            Assert.Equal(CURLcode.CURLE_COULDNT_CONNECT, ex.CURLcode);
        }

        [Fact]
        public async Task HttpProxy_GetsAbsoluteUrlAndCredentials()
        {
            var proxy = Http.Serve(200, Encoding.ASCII.GetBytes("from proxy"));
            // NetworkCredential converts the plain password into the SecureString that the config
            // takes.
            var config = new CurlHttpConfig(CurlHttpProxyType.Http, "127.0.0.1", (uint)proxy.Port, "user", new NetworkCredential("", "password").SecurePassword);

            CurlHttpResponse response = new CurlHttpService(config).GetData("http://target.test/x");

            Assert.Equal("from proxy", response.Result);
            string request = await proxy.Received;
            // Through an HTTP proxy the request line carries the absolute URL. The credentials
            // must arrive as Basic Proxy-Authorization built from user:password.
            Assert.StartsWith("GET http://target.test/x HTTP/1.1\r\n", request);
            string credentials = Convert.ToBase64String(Encoding.ASCII.GetBytes("user:password"));
            Assert.Contains($"\r\nProxy-Authorization: Basic {credentials}\r\n", request);
        }

        [Fact]
        public async Task Socks5Proxy_SendsCredentialsAndConnect()
        {
            byte[] file = { 0x01, 0xFF, 0x02 };
            // Plays the SOCKS5 side by hand, recording every byte the client sends so the test can
            // compare the authentication and CONNECT messages afterwards.
            var proxy = new LoopbackServer<byte[]>(stream =>
            {
                var received = new List<byte>();
                byte[] Read(int count)
                {
                    byte[] buffer = new byte[count];
                    stream.ReadExactly(buffer);
                    received.AddRange(buffer);
                    return buffer;
                }

                // Greeting, then user name and password, then CONNECT to an IPv4 address.
                Read(Read(2)[1]);
                // Version 5, method 2: chooses user name and password authentication.
                stream.Write(new byte[] { 5, 2 });
                // Reads the version and the user-name length, then the name. The next line reads
                // the password length, then the password.
                Read(Read(2)[1]);
                Read(Read(1)[0]);
                // Version 1, status 0: the login is accepted.
                stream.Write(new byte[] { 1, 0 });
                // A CONNECT to an IPv4 address is 10 bytes: 4 of header, 4 of address and 2 of
                // port.
                Read(10);
                // Success reply. From here on the stream carries plain HTTP to the target.
                stream.Write(new byte[] { 5, 0, 0, 1, 127, 0, 0, 1, 0, 80 });
                Http.ReadRequest(stream);
                stream.Write(Http.Response(200, file));
                return received.ToArray();
            });
            var config = new CurlHttpConfig(CurlHttpProxyType.Socks5, "127.0.0.1", (uint)proxy.Port, "user", new NetworkCredential("", "pw").SecurePassword);

            CurlHttpBytesResponse response = new CurlHttpService(config).GetFileBytes("http://127.0.0.1:8080/f");

            Assert.Equal(file, response.Result);
            byte[] negotiation = await proxy.Received;
            // The user name and the password are each preceded by their length, 4 and 2.
            byte[] auth = { 1, 4, (byte)'u', (byte)'s', (byte)'e', (byte)'r', 2, (byte)'p', (byte)'w' };
            // The last two bytes are the URL's port 8080 in network order: 0x1F * 256 + 0x90 =
            // 8080.
            byte[] connect = { 5, 1, 0, 1, 127, 0, 0, 1, 0x1F, 0x90 };
            // The greeting's length depends on how many methods libcurl offers, so the auth and
            // CONNECT bytes are located from the end.
            Assert.Equal(auth, negotiation[(negotiation.Length - auth.Length - connect.Length)..^connect.Length]);
            Assert.Equal(connect, negotiation[^connect.Length..]);
        }

        [Fact]
        public void DebugOutputAction_GetsRequestLine()
        {
            var server = Http.Serve(200, Array.Empty<byte>());
            var messages = new List<string>();
            // messages.Add serves as the debug action. libcurl calls a debug function only with
            // CURLOPT_VERBOSE on, so this test passes only if setting the action also turns
            // verbose output on.
            var config = new CurlHttpConfig { DebugOutputAction = messages.Add };

            new CurlHttpService(config).GetData($"http://127.0.0.1:{server.Port}/x");

            Assert.Contains(messages, message => message.StartsWith("GET /x HTTP/1.1"));
        }
    }
}
