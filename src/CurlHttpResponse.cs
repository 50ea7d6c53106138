namespace SeasideResearch.LibCurlNet
{
    /// <summary>
    /// Curl request反환　자원 
    /// </summary>
    public class CurlHttpResponse
    {
        /// <summary>
        /// 응답code
        /// </summary>
        public int ResponseCode { get; private set; }

        /// <summary>
        /// 반환　결과
        /// </summary>
        public string Result { get; private set; }

        /// <summary>
        /// 구조함수
        /// </summary>
        /// <param name="responseCode">응답code</param>
        /// <param name="result">반환　결과</param>
        public CurlHttpResponse(int responseCode, string result)
        {
            // ResponseCode is the HTTP status, for example 200 or 404, and is never checked, so
            // callers must test it themselves.
            this.ResponseCode = responseCode;
            this.Result = result;
        }
    }

    /// <summary>
    /// Curl request반환　자원 
    /// </summary>
    public class CurlHttpBytesResponse
    {
        /// <summary>
        /// 응답code
        /// </summary>
        public int ResponseCode { get; private set; }

        /// <summary>
        /// 반환　결과
        /// bytes문장자
        /// </summary>
        public byte[] Result { get; private set; }

        /// <summary>
        /// 구조함수
        /// </summary>
        /// <param name="responseCode">응답code</param>
        /// <param name="result">반환　결과</param>
        public CurlHttpBytesResponse(int responseCode, byte[] result)
        {
            // Result holds the body bytes exactly as received and is an empty array, not null,
            // when no body arrived.
            this.ResponseCode = responseCode;
            this.Result = result;
        }
    }

    /// <summary>
    /// 대리인형식
    /// </summary>
    public enum CurlHttpProxyType
    {
        /// <summary>
        /// 대리인형식
        /// </summary>
        None = 0,

        /// <summary>
        /// 대리인형식Http
        /// </summary>
        Http = 1,

        /// <summary>
        /// 대리인형식Socks5
        /// </summary>
        Socks5 = 2,
    }
}
