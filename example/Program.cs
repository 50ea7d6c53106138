using System;
using SeasideResearch.LibCurlNet;

// GETs the URL given as the first argument and prints the status and the body.
var service = new CurlHttpService();
try
{
    CurlHttpResponse response = service.GetData(args[0]);
    Console.WriteLine("ResponseCode: " + response.ResponseCode);
    Console.WriteLine(response.Result);
}
catch (CURLcodeException ex)
{
    Console.WriteLine("CURLcodeException: " + ex.CURLcode);
    return 1;
}

return 0;
