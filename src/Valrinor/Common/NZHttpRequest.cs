/*
 * Performs a blocking HTTP GET and returns the body as text, or returns null after logging a
 * WebException.
 */
using System;
using System.IO;
using System.Net;
using System.Text;

namespace Valrinor.Common
{
    internal sealed class NZHttpRequest
    {
        public static string GetResponse(string url)
        {
            NZDebug.Debug("NZHttpRequest::GetResponse(" + url + ")");
            
            try
            {
                HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
                request.Method = "GET";
                request.ServicePoint.Expect100Continue = false;
                request.Credentials = CredentialCache.DefaultCredentials;

                string returnStr = null;
                // The call blocks the calling thread until the response arrives; a 4xx or 5xx
                // status raises WebException, which the catch below turns into a null result.
                using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
                {
                    Stream stream = response.GetResponseStream();
                    // UTF-8 is the default, but a byte order mark in the body overrides it.
                    StreamReader sr = new StreamReader(stream, Encoding.UTF8, true);
                    returnStr = sr.ReadToEnd();
                }

                NZDebug.Debug("NZHttpRequest::GetResponse return : " + returnStr);

                return returnStr;
            }
            catch (WebException e)
            {
                NZDebug.Exception(e);
            }
            
            return null;
        }
    }
}
