/*
 * Sends HTTP requests, returns the response body as a string, and keeps a shared Online flag.
 * MakeRequest does the work for Post, PostJson and PutJson: it installs a certificate policy,
 * writes the body as UTF-8, then reads the response. A failure while writing or reading clears
 * Online and is rethrown as this namespace's WebException, with the cause as the inner exception.
 * Get sends a plain request, leaves Online alone, and lets exceptions pass through.
 */
using System;
using System.IO;
using System.Net;
using System.Text;

namespace DalviVia.CE.Net
{
    public static class HttpClient
    {
        /// <summary>
        /// Accepts a server certificate only when the reported problem code is zero.
        /// </summary>
        public class ValidCertificatePolicy : ICertificatePolicy
        {
            public bool CheckValidationResult(ServicePoint sp, System.Security.Cryptography.X509Certificates.X509Certificate cert, WebRequest req, int problem)
            {
                return problem == 0;
            }
        }

        private static readonly object syncObj = new object();
        private static bool online = true;
        /// <summary>
        /// Starts true. Only SetOnline can set it back to true after MakeRequest clears it.
        /// </summary>
        public static bool Online
        {
            get
            {
                return online;
            }
            private set
            {
                lock (syncObj)
                {
                    online = value;
                }
            }
        }

        public static void SetOnline(bool value)
        {
            Online = value;
        }

        public static string Get(string url)
        {
            var request = WebRequest.Create(url) as HttpWebRequest;

            string responseString = null;

            using(var response = request.GetResponse() as HttpWebResponse)
            {
                // The body is read to the end with StreamReader's default UTF-8 decoding.
                var sr = new StreamReader(response.GetResponseStream());
                responseString = sr.ReadToEnd();
            }

            return responseString;
        }

        public static string PostJson(string url, string jsonString)
        {
            return Post(url, jsonString, "application/json", "application/json");
        }

        public static string Post(string url, string dataString, string contentType, string accept)
        {
            return MakeRequest(url, dataString, contentType, accept, "POST");
        }

        public static string PutJson(string url, string jsonString)
        {
            return MakeRequest(url, jsonString, "application/json", "application/json", "PUT");
        }

        public static string MakeRequest(string url, string dataString, string contentType, string accept, string method)
        {
            // ServicePointManager.CertificatePolicy applies to the whole process, so this policy
            // also governs requests made elsewhere after the first call.
            ServicePointManager.CertificatePolicy = new ValidCertificatePolicy();

            var request = WebRequest.Create(new Uri(url)) as HttpWebRequest;

            request.Method = method;
            request.Accept = accept;
            // A null or empty content type falls back to form encoding.
            request.ContentType = string.IsNullOrEmpty(contentType) ? "application/x-www-form-urlencoded" : contentType;

            // A null body throws here, before either try block, so Online is left unchanged.
            var bytes = Encoding.UTF8.GetBytes(dataString);
            // The length is the UTF-8 byte count, not the character count: "é" is one character
            // but two bytes.
            request.ContentLength = bytes.Length;

            Stream stream = null;
            try 
            {
                stream = request.GetRequestStream();
                stream.Write(bytes,0,bytes.Length);
            }
            catch(Exception e)
            {
                // Failing to open or write the request body marks the client offline before the
                // error is wrapped.
                Online = false;

                throw new WebException(e);
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                    stream.Dispose();
                }
            }
            
            string responseString = null;

            HttpWebResponse response = null;
            try
            {
                // GetResponse sends the request; the finally block closes the response even when
                // reading fails.
                response = request.GetResponse() as HttpWebResponse;

                var sr = new StreamReader(response.GetResponseStream());
                responseString = sr.ReadToEnd();
                sr.Close();
            }
            catch (Exception e)
            {
                Online = false;

                throw new WebException(e);
            }
            finally
            {
                if (response != null)
                {
                    response.Close();
                }
            }

            return responseString;
        }
    }
}
