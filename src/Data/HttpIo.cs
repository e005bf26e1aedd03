using log4net;
using System;
using System.Data;
using System.Net;
using System.Text;
using System.Web;
using System.IO;
using System.Collections.Generic;
using Newtonsoft.Json;
using TELRERIX.Data;
using TELRERIX.Data.Api;
using Newtonsoft.Json.Linq;
using TELRERIX.Utilities;
using System.Security.Cryptography;
using System.Reflection;
using TELRERIX.Dialogs;

namespace TELRERIX.Data
{
    /**
	 * Catching unused paramter warnings in C# when implementing a safe interface,
	 * not sure how to properly resolve it.
	 */
    #pragma warning disable IDE0060 

    /// <summary>
    /// Provides methods for performing Web I/O operations including interaction with the TELRERIX API.
    /// </summary>
    internal class HttpIo
    {
        /// <summary>
        /// Shared by every method in this class, so all failures land in one log category named
        /// after HttpIo.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(typeof(HttpIo));
        /// <summary>
        /// Sent as the AUTHID header on artifact downloads, alongside the session id and token held
        /// by HttpConnection.
        /// </summary>
        private const string ApplicationKey = "{APPLICATION_KEY_PLACEHOLDER}";

        /// <summary>
        /// Performs an HTTP POST operation sending a file located on the local workstation to a web endpoint.
        /// </summary>
        /// <param name="url">The URL referencing the web endpoint to receive the file upload.</param>
        /// <param name="fileName">Full path to the location of the local file to upload.</param>
        /// <returns>Integer value zero for success, a negative value indicating the HTTP call or the Web Exception
        /// returned a failed result.</returns>
        public static int HttpPostFile(string url, string fileName)
        {
            // The request is built through CustomWebRequest rather than WebRequest directly, so
            // every call in this class goes through the same factory.
            HttpWebRequest request = (HttpWebRequest)CustomWebRequest.Create(url);
            request.Method = "POST";
            request.KeepAlive = true;
            // This upload authenticates with the Windows credentials of the current user, unlike
            // the other methods here, which turn default credentials off.
            request.Credentials = CredentialCache.DefaultCredentials;

            // Add a MD5 checksum header to the request prior to sending the archive.
            using (MD5 md5 = MD5.Create())
            {
                // The whole file is read into memory once for the hash and then read again below
                // for the body, so a file changed in between is sent with a hash that no longer
                // matches.
                var hash = Utilities.Utilities.ToHex(md5.ComputeHash(File.ReadAllBytes(fileName)), false);
                // The receiving endpoint can compare this header against the bytes it gets. The
                // hex digest is produced by Utilities.ToHex with its second argument set to false.
                request.Headers["MD5Hash"] = hash;
            }

            using (MemoryStream memStream = new MemoryStream())
            {
                // These form-data header bytes are written to memStream, but only the file bytes
                // go to the request stream, so the memory stream never reaches the network.
                var boundary = string.Format("Content-Disposition: form-data; name=\"{0}\"; filename=\"{1}\"\r\n Content-Type: application/octet-stream\r\n\r\n", "file0", fileName);
                byte[] boundaryBytes = Encoding.UTF8.GetBytes(boundary);
                memStream.Write(boundaryBytes, 0, boundaryBytes.Length);

                using (FileStream file = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                {
                    byte[] buffer = new byte[1024];
                    int bytesRead = 0;
                    // Opening the request stream fixes the headers, so the MD5Hash header above
                    // has to be set before this call.
                    using Stream reqStream = request.GetRequestStream();
                    // Copies the file in 1024-byte chunks; for example, a 2500-byte file is sent
                    // as 1024, 1024 and 452 bytes.
                    while ((bytesRead = file.Read(buffer, 0, buffer.Length)) != 0)
                    {
                        reqStream.Write(buffer, 0, bytesRead);
                    }

                    file.Close();
                    // The request stream has to be closed before GetResponse, or the body is never
                    // finished.
                    reqStream.Close();
                }
            }

            try
            {
                // A non-success HTTP status throws a WebException here and ends up as -3 in the
                // catch below.
                using var resp = request.GetResponse();

                var stream = resp.GetResponseStream();
                if (stream == null)
                {
                    Log.Error("Unable to read stream response.");
                    return -1;
                }

                var reader = new StreamReader(stream);
                var body = reader.ReadToEnd();
                // Any body containing the text "error", anywhere and in lowercase, counts as a
                // failure and returns -4.
                if (body.Contains("error"))
                {
                    Log.Error(body);
                    return -4;
                }
            }
            catch (Exception ex)
            {
                Log.Error("Unable to process web response. " + ex.Message);
                return -3;
            }

            // Return codes are 0 for success, -1 when there is no response stream, -3 when an
            // exception is thrown while reading the response, and -4 when the body reports an
            // error.
            return 0;
        }

        /// <summary>
        /// Performs an HTTP GET operation which retrieves a list of properties from a database via. a SQL query command.
        /// </summary>
        /// <param name="serviceUrl">The URL referencing the endpoint to retrieve data from a SQL database.</param>
        /// <returns>An instance of a DataTable containing one or more list items.</returns>
        public static DataTable HttpGetDataTable(string serviceUrl)
        {
            try
            {
                // The URL goes through CreateUriWithRawPath first so that path characters survive
                // into the request.
                var request = (HttpWebRequest)CustomWebRequest.Create(CreateUriWithRawPath(serviceUrl));
                request.Method = "GET";
                request.ContentType = "application/json";
                request.UseDefaultCredentials = false;
                request.PreAuthenticate = true;

                try
                {
                    using (var sr = new StreamReader(request.GetResponse().GetResponseStream()))
                    {
                        // The JSON has to be an array of flat objects for DataTable conversion;
                        // any other shape throws and this method returns null.
                        return JsonConvert.DeserializeObject<DataTable>(sr.ReadToEnd());
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex.Message);
                    Log.Error(ex.StackTrace);
                    return null;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                Log.Error(ex.StackTrace);
                return null;
            }
        }

        /// <summary>
        /// Changes the process-wide http and https UriParser flags through reflection, so every Uri
        /// created afterwards in this process is affected, not just this one.
        /// </summary>
        private static Uri CreateUriWithRawPath(string url)
        {
            // This Uri is built before the flags change and is discarded; the Uri that is returned
            // is built after the change.
            _ = new Uri(url);

            // GetSyntax and m_Flags are private members of UriParser, so if either lookup returns
            // null, the flags are left as they are.
            var getSyntaxMethod =
                typeof(UriParser).GetMethod("GetSyntax", BindingFlags.Static | BindingFlags.NonPublic);

            var flagsField = typeof(UriParser).GetField("m_Flags",
                BindingFlags.Instance | BindingFlags.NonPublic);

            if (getSyntaxMethod != null && flagsField != null)
            {
                foreach (string scheme in new[] { "http", "https" })
                {
                    // Runs once for the http scheme and once for the https scheme.
                    var parser = (UriParser)getSyntaxMethod.Invoke(null, new object[] { scheme });
                    if (parser != null)
                    {
                        var flagsValue = (int)flagsField.GetValue(parser);
                        // Clear the CanonicalizeAsFilePath attribute
                        if ((flagsValue & 0x1000000) != 0)
                        {
                            flagsField.SetValue(parser, flagsValue & ~0x1000000);
                        }
                    }
                }
            }

            // The Uri has to be constructed after the flag change so it skips path
            // canonicalization, which keeps sequences such as encoded slashes and dot segments as
            // written.
            return new Uri(url);
        }

        /// <summary>
        /// Performs an HTTP GET operation on the provided endpoint and returns the raw response.
        /// </summary>
        /// <param name="serviceUrl">The URL to an HTTP endpoint.</param>
        /// <returns>The response string, a JSON error object when the endpoint reports 404,
        /// or an empty string on failure.</returns>
        public static string HttpGetJsonEndpoint(string serviceUrl)
        {
            Log.DebugFormat("HttpGetJsonEndpoint: " + serviceUrl);
            try
            {
                var request = (HttpWebRequest)CustomWebRequest.Create(serviceUrl);
                request.ContentType = "application/json";
                request.Method = "GET";
                request.UseDefaultCredentials = false;
                request.PreAuthenticate = true;

                try
                {
                    using (var sr = new StreamReader(request.GetResponse().GetResponseStream() ??
                                                     throw new InvalidOperationException()))
                    {
                        var data = sr.ReadToEnd();
                        // An empty body also returns an empty string, so callers cannot tell an
                        // empty response apart from a failure.
                        return data.Length > 0 ? data : string.Empty;
                    }
                }
                catch (WebException ex)
                {
                    // A 404 is recognized from the exception message text and turned into a JSON
                    // error body. Any other WebException falls through to the empty-string return
                    // at the end.
                    if (ex.Message.Contains("404"))
                        return "{\"status\": \"404\", \"error\": \"File not found\"}";
                }
                catch (Exception ex)
                {
                    Log.Error(ex.Message);
                    return string.Empty;
                }
            }
            catch (WebException ex)
            {
                Log.Error(ex.Message);
                return string.Empty;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                return string.Empty;
            }

            return "";
        }

        /// <summary>
        /// An HTTP GET operation is used to make the request. The operation returns a JSON list of string Dictionary
        /// types.
        /// </summary>
        /// <param name="serviceUrl">The URL to the web service endpoint being called.</param>
        /// <returns>A list of Dictionary of key/value pair strings.</returns>
        public static List<Dictionary<string, string>> HttpGet(string serviceUrl)
        {
            // Failures show up as null, the default for the list type, and not as an empty list.
            return httpGet<List<Dictionary<string, string>>>(serviceUrl);
        }

        /// <summary>
        /// An HTTP GET operation is used to make the request. The operation returns a templated JSON list type.
        /// </summary>
        /// <typeparam name="T">The result returned from the endpoint's operation.</typeparam>
        /// <param name="serviceUrl">The URL to the web service endpoint being called.</param>
        /// <param name="isJson">BY default the parameter is true, indicating the result
        /// return from the endpoint is a standard JSON string.
        /// If the incoming string is escaped, then this parameter must be set to false, and a second pass to the
        /// JSON parser will be performed. Proper results are returned in such a scenario.</param>
        /// <returns>T where T is the return value specified from the endpoint.</returns>
        public static T httpGet<T>(string serviceUrl, bool isJson = true)
        {
            try
            {
                var request = (HttpWebRequest)CustomWebRequest.Create(serviceUrl);
                request.ContentType = "application/json";
                request.Method = "GET";
                request.UseDefaultCredentials = false;
                request.PreAuthenticate = true;

                try
                {
                    using (var sr = new StreamReader(request.GetResponse().GetResponseStream()))
                    {
                        var data = sr.ReadToEnd();
                        // When isJson is false, the raw text is first serialized into a JSON
                        // string literal and then deserialized as T, so T must be able to read a
                        // JSON string.
                        return isJson
                            ? JsonConvert.DeserializeObject<T>(data)
                            : JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(data));
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex.Message);
                    // Every failure, including a JSON parse error, returns default(T): null for
                    // reference types and zero for value types.
                    return default;
                }
            }
            catch (WebException ex)
            {
                Log.Error(ex.Message);
                return default;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                return default;
            }
        }

        /// <summary>
        /// An HTTP DELETE operation is used to make the request.
        /// </summary>
        /// <param name="serviceURL">The URL to the web service endpoint being called.</param>
        /// <returns>True on successful delete operation, false otherwise.</returns>
        public static bool httpDelete(string serviceURL)
        {
            Log.DebugFormat("httpGet: " + serviceURL);

            try
            {
                var request = (HttpWebRequest)CustomWebRequest.Create(serviceURL);
                request.Method = "DELETE";
                request.ContentType = "application/json";
                request.UseDefaultCredentials = false;
                request.PreAuthenticate = true;

                try
                {
                    // Only a 200 status counts; other 2xx codes such as 204 No Content fall
                    // through and return false.
                    using var response = (HttpWebResponse)request.GetResponse();
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex.Message);
                    return false;
                }
            }
            catch (WebException ex)
            {
                Log.Error(ex.Message);
                return false;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                return false;
            }

            return false;
        }

        /// <summary>
        /// Processes the provided endpoint by passing it a payload in the form of a string. The string should contain
        /// a JSON / well-formed data for the endpoint to process it.
        /// <para/>The HTTP POST operation is used when making an call to the endpoint provided in the parameter.
        /// </summary>
        /// <param name="serviceEndpoint">The URL to an HTTP endpoint.</param>
        /// <param name="payload">Well-formed string formatted in a way the endpoint expects. Can be a JSON string, etc..</param>
        /// <returns>A list holding a dictionary with the "result" key set to the endpoint's response.</returns>
        public static List<Dictionary<string, string>> httpPost(string serviceEndpoint, string payload)
        {
            // The full payload is written to the debug log.
            Log.DebugFormat("httpPost: " + serviceEndpoint + "\n" + payload);

            //Create the result list
            var result = new List<Dictionary<string, string>>();

            try
            {
                var request = (HttpWebRequest)CustomWebRequest.Create(serviceEndpoint);
                request.Method = "POST";
                request.ContentType = "application/json";
                request.UseDefaultCredentials = false;
                request.PreAuthenticate = true;
                // With write buffering off, ContentLength has to be set before the request stream
                // is opened, which is why it comes from the encoded byte count.
                request.AllowWriteStreamBuffering = false;
                var bytedata = Encoding.UTF8.GetBytes(payload);
                request.ContentLength = bytedata.Length;

                try
                {
                    using (var requestStream = request.GetRequestStream())
                    {
                        Log.Debug("Sending request.");
                        requestStream.Write(bytedata, 0, bytedata.Length);
                    }

                    using (var sr = new StreamReader(request.GetResponse().GetResponseStream()))
                    {
                        var data = sr.ReadToEnd();
                        // An empty body is reported as the text "Success" so that callers always
                        // get a "result" entry.
                        if (data.Length == 0)
                        {
                            data = "Success";
                        }
                        Dictionary<string, string> dict = new Dictionary<string, string>();
                        dict.Add("result", data);
                        // On failure the returned list is empty, never null, so callers can check
                        // Count.
                        result.Add(dict);
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex.Message);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }

            return result;
        }

        /// <summary>
        /// Performs an HTTP PUT call passing a string of data to an endpoint.
        /// </summary>
        /// <param name="serviceEndpoint">The URL to the endpoint where data will be sent to.</param>
        /// <param name="payload">String representation of data to send to the endpoint.</param>
        /// <returns>Integer value indicating zero for success, or an non-zero value to indicate an error occurred
        /// while processing the request.</returns>
        public static int httpPutSingleValue(string serviceEndpoint, string payload)
        {
            Log.DebugFormat("httpPutSingleValue: " + serviceEndpoint + "\n" + payload);

            try
            {
                var request = (HttpWebRequest)CustomWebRequest.Create(serviceEndpoint);
                request.Method = "PUT";
                // Sent with the content type application/text, not JSON, because the payload is a
                // single raw value.
                request.ContentType = "application/text";
                request.UseDefaultCredentials = false;
                request.PreAuthenticate = true;
                request.AllowWriteStreamBuffering = false;
                var bytedata = Encoding.UTF8.GetBytes(payload);
                request.ContentLength = bytedata.Length;

                try
                {
                    using (var requestStream = request.GetRequestStream())
                    {
                        Log.Debug("Sending request.");
                        requestStream.Write(bytedata, 0, bytedata.Length);
                    }

                    using (var sr = new StreamReader(request.GetResponse().GetResponseStream()))
                    {
                        var data = sr.ReadToEnd();
                        // This endpoint answers a successful update with an empty body, so any
                        // text in the response is treated as an error message.
                        if (data.Length != 0)
                        {
                            Log.Error($"Error while updating a record. Message is: {data}");
                            // Return codes are 0 for success, 1 when building the request fails, 2
                            // when sending or reading fails, and 3 when the server returns a
                            // message.
                            return 3;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex.Message);
                    return 2;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                return 1;
            }

            return 0;
        }

        /// <summary>
        /// Performs a HTTP POST type operation on the endpoint in the service URL provided. The payload is expected
        /// be formatted in a JSON data structure.
        /// </summary>
        /// <param name="serviceEndpoint">The URL to a web service endpoint to pass the values too.</param>
        /// <param name="payload">Well-formed string formatted in a way the endpoint expects. Can be a JSON string, etc...</param>
        /// <returns>A boolean value indicating if the post request was accepted and processed correctly
        /// returning true success. If an error occurs, false is returned.</returns>
        public static bool httpPostJson(string serviceEndpoint, string payload)
        {
            Log.DebugFormat("httpPostJsonWithReturn: " + serviceEndpoint + "\n" + payload);

            try
            {
                var request = (HttpWebRequest)CustomWebRequest.Create(serviceEndpoint);
                request.Method = "POST";
                request.ContentType = "application/json";
                request.UseDefaultCredentials = false;
                request.PreAuthenticate = true;
                request.AllowWriteStreamBuffering = false;
                var bytedata = Encoding.UTF8.GetBytes(payload);
                request.ContentLength = bytedata.Length;

                try
                {
                    using (var requestStream = request.GetRequestStream())
                        requestStream.Write(bytedata, 0, bytedata.Length);
                    using (var sr = new StreamReader(request.GetResponse().GetResponseStream()))
                    {
                        var data = sr.ReadToEnd();

                        // Only this exact error prefix counts as a failure; any other body,
                        // including an empty one, returns true.
                        if (data.Contains("{\"error\":{\"text\":"))
                        {
                            return false;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex.Message);
                    return false;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// An HTTP PUT operation is used to make the request. The operation returns JSON string.
        /// </summary>
        /// <param name="serviceEndpoint">The URL to the web service endpoint being called.</param>
        /// <param name="payload">JSON representation of the values to be updated.</param>
        /// <returns>A string JSON of any value that was updated.</returns>
        public static string httpPut(string serviceEndpoint, string payload)
        {
            var result = string.Empty;
            Log.DebugFormat("httpPutJson: {0}", serviceEndpoint);
            Log.DebugFormat("httpPutJson: {0}", payload);

            try
            {
                var request = (HttpWebRequest)CustomWebRequest.Create(serviceEndpoint);
                request.Method = "PUT";
                request.ContentType = "application/json";
                request.UseDefaultCredentials = false;
                request.PreAuthenticate = true;
                request.AllowWriteStreamBuffering = false;
                var bytedata = Encoding.UTF8.GetBytes(payload);
                request.ContentLength = bytedata.Length;

                try
                {
                    using (var requestStream = request.GetRequestStream())
                    {
                        Log.Debug("Sending request.");
                        requestStream.Write(bytedata, 0, bytedata.Length);
                    }

                    using var stream = request.GetResponse().GetResponseStream();

                    var encode = Encoding.GetEncoding("utf-8");
                    var readStream = new StreamReader(stream, encode);

                    var buffer = new char[256];
                    // Reads 256 characters at a time; for example, 600 characters arrive as reads
                    // of 256, 256 and 88.
                    var count = readStream.Read(buffer, 0, 256);
                    while (count > 0)
                    {
                        result += new String(buffer, 0, count);
                        count = readStream.Read(buffer, 0, 256);
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex.Message);
                    // On failure the exception message is returned in place of the response, so
                    // callers cannot tell it apart from server output by type.
                    return ex.Message;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                return ex.Message;
            }

            return result;
        }

        /// <summary>
        /// An HTTP PUT operation is used to make the request. The operation returns JSON string.
        /// </summary>
        /// <param name="serviceUrl">The URL to the web service endpoint being called.</param>
        /// <param name="payload">JSON representation of the values to be updated.</param>
        /// <returns>The first item of the list returned by the endpoint, or null.</returns>
        public static Dictionary<string, string> HttpPutReturnList(string serviceUrl, string payload)
        {
            try
            {
                var request = (HttpWebRequest)CustomWebRequest.Create(serviceUrl);
                request.Method = "PUT";
                request.ContentType = "application/json";
                request.UseDefaultCredentials = false;
                request.PreAuthenticate = true;
                request.AllowWriteStreamBuffering = false;
                var bytedata = Encoding.UTF8.GetBytes(payload);
                request.ContentLength = bytedata.Length;

                try
                {
                    using (var requestStream = request.GetRequestStream())
                    {
                        Log.Debug("Sending request.");
                        requestStream.Write(bytedata, 0, bytedata.Length);
                    }

                    using (var sr = new StreamReader(request.GetResponse().GetResponseStream()))
                    {
                        var data = sr.ReadToEnd();

                        if (data.Length > 0)
                        {
                            // An empty JSON array makes list[0] throw; the catch below turns that
                            // into a null return.
                            var list = JsonConvert.DeserializeObject<List<Dictionary<string, string>>>(data);
                            return list[0];
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex.Message);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }

            return null;
        }

        /// <summary>
         /// Attempts to authenticate a user making a PUT request to an API endpoint which performs
         /// a user lookup, then if found creates a session, and returns the session ID and session token.
         /// </summary>
         /// <param name="serviceUrl">The Url for the API endpoint.</param>
         /// <param name="payload">The JSON string, containing username and email property keys and values,
         /// as identified by the API.</param>
         /// <returns>Returns a list of items from the API.</returns>
        public static Dictionary<string, string> HttpPutAuthUser(string serviceUrl, string payload)
        {
            try
            {
                var bytedata = Encoding.UTF8.GetBytes(payload);

                var request = (HttpWebRequest)CustomWebRequest.Create(serviceUrl);
                request.Method = "PUT";
                request.ContentType = "application/json";
                request.UseDefaultCredentials = false;
                request.AllowWriteStreamBuffering = false;
                request.MaximumAutomaticRedirections = 4;
                // MaximumResponseHeadersLength is measured in kilobytes, so this allows response
                // headers of up to 4 KB.
                request.MaximumResponseHeadersLength = 4;
                request.ContentLength = bytedata.Length;

                try
                {
                    Log.Debug("Sending request.");
                    using (var requestStream = request.GetRequestStream())
                    {
                        requestStream.Write(bytedata, 0, bytedata.Length);
                    }

                    var res = request.GetResponse();
                    using (var sr = new StreamReader(res.GetResponseStream() ?? throw new InvalidOperationException()))
                    {
                        Log.Debug("Reading user authentication response");

                        var data = sr.ReadToEnd();


                        Dictionary<string, string> userDetails = null;

                        // In version 4, of the endpoint, it returns a dict object, in version 3 it returned
                        // a list type object type.
                        List<Dictionary<string, string>> userDetailsList = null;
                        // First tries to read the body as a list, the version 3 shape; a plain
                        // object throws JsonSerializationException and is then read as a single
                        // dictionary, the version 4 shape.
                        try
                        {
                            Log.Debug("Decoding version 3 authentication response.");
                            userDetailsList = JsonConvert.DeserializeObject<List<Dictionary<string, string>>>(data);

                            if (userDetailsList == null)
                                return null;
                        }
                        catch (JsonSerializationException ex)
                        {
                            Log.Debug("Decoding version 4 authentication response.");
                            userDetails = JsonConvert.DeserializeObject<Dictionary<string, string>>(data);

                            if (userDetails == null)
                                return null;
                        }

                        // If session ID and token are empty, then the User Auth endpoint would have provided
                        // the values we require. TELRERIX must use the headers returned by the response.

                        // Once set, the client will automatically take over handling the updated cookies.

                        if (HttpConnection.SessionId == string.Empty || HttpConnection.Token == string.Empty)
                        {
                            HttpConnection.SessionId = res.Headers.Get("AUTHSessionId");
                            HttpConnection.Token = res.Headers.Get("AUTHSessionToken");
                            HttpConnection.SetCookies();
                        }

                        // Returns the version 4 dictionary if there is one, otherwise the first
                        // element of the version 3 list. An empty version 3 list throws here and
                        // ends in the null return.
                        return userDetails ?? userDetailsList?[0];
                    }
                }
                catch (Exception ex)
                {
                    Log.Error("User authentication failed. '" + ex.Message + "'");
                    Log.Error(ex.StackTrace);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }

            return null;
        }


        /// <summary>
        /// Method to download artifacts checked into Git-LFS via. REST API.
        /// </summary>
        /// <param name="url">The URL which describes where the artifact resides.</param>
        /// <param name="path">Filesystem path to name the downloaded file and store to.</param>
        /// <returns>True if succesfully downloaded, false if file does not exist or some other issue.</returns>
        public static bool DownloadFileArtifact(string url, string path)
        {
            try
            {
                // Unlike the other methods here, this one uses WebClient, so the session has to be
                // passed by hand through these three headers.
                var client = new WebClient();

                client.Headers.Add("AUTHID", ApplicationKey);
                client.Headers.Add("AUTHSessionId", HttpConnection.SessionId);
                client.Headers.Add("AUTHSessionToken", HttpConnection.Token);

                // DownloadFile overwrites any existing file at the given path.
                client.DownloadFile(url, path);
                return true;
            }
            catch(WebException ex)
            {
                // Missing files show up as WebException, so a 404 is logged as a warning and the
                // method returns false.
                Log.Warn("The artifact (.zip) file was not found " + ex.Message);
            }
            catch (Exception ex)
            {
                Log.Warn("Exception encountered while downloading release Zip file. " + ex.Message);
            }

            return false;
        }

        /// <summary>
        /// Performs an HTTP GET operation on a public endpoint and returns the raw response.
        /// </summary>
        /// <param name="serviceUrl">The URL to an HTTP endpoint.</param>
        /// <returns>A JSON string, or an empty string on failure.</returns>
        public static string GetPublicEndpoint(string serviceUrl)
        {
            Log.DebugFormat("GetPublicEndpoint: " + serviceUrl);

            try
            {
                var request = (HttpWebRequest)CustomWebRequest.Create(serviceUrl);
				request.Method = "GET";
				request.ContentType = "application/json";
                request.UseDefaultCredentials = false;
                request.PreAuthenticate = true;

                try
                {
                    using (var sr = new StreamReader(request.GetResponse().GetResponseStream()))
                    {
                        return sr.ReadToEnd();
                    }
                }
                catch (WebException ex)
                {
                    Log.Error(ex.Message);
                    return string.Empty;
                }
            }
            catch (WebException ex)
            {
                Log.Error(ex.Message);
                return string.Empty;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                return string.Empty;
            }
        }

        /// <summary>
        /// Informs the endpoint, the client is making a request to POST
        /// </summary>
        /// <param name="serviceUrl">The URL to the Service Endpoint.</param>
        /// <param name="payload">JSON string to send to the endpoint.</param>
        /// <returns>A JSON result indicating success or error.</returns>
        public static string PostEndpoint(string serviceUrl, string payload)
        {
            var webResult = string.Empty;

            try
            {
                // Assigning "" when the payload is already empty changes nothing; a null payload
                // is not caught here and makes GetBytes throw, which ends as the error result.
                if (payload == string.Empty)
                {
                    payload = "";
                }

                var request = (HttpWebRequest)CustomWebRequest.Create(serviceUrl);
                request.Method = "POST";
                request.ContentType = "application/json";
                request.UseDefaultCredentials = false;
                request.PreAuthenticate = true;
                request.AllowWriteStreamBuffering = false;
                var bytedata = Encoding.UTF8.GetBytes(payload);
                request.ContentLength = bytedata.Length;

                try
                {
                    Log.Debug("Sending request.");
                    using (var requestStream = request.GetRequestStream())
                        requestStream.Write(bytedata, 0, bytedata.Length);

                    using (var resp = (HttpWebResponse)request.GetResponse())
                    {
                        if (resp.StatusCode == HttpStatusCode.OK)
                        {
                            // The response body is read and then dropped, because a fixed success
                            // JSON is returned in its place.
                            webResult = new StreamReader(resp.GetResponseStream()).ReadToEnd();
                            return "{\"result\": \"success\"}";
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex.Message);
                    webResult = "{\"result\": \"error\"}";
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                webResult = "{\"result\": \"error\"}";
            }

            // A non-200 status that does not throw returns an empty string, which is neither the
            // success JSON nor the error JSON.
            return webResult;
        }

        /// <summary>
        /// Informs the endpoint, the client is making a request to PUT to perform a value update.
        /// </summary>
        /// <param name="serviceUrl">The Url that points to the endpoint to consume.</param>
        /// <param name="payload">JSON string containing all properties to update as key/value pairs.</param>
        /// <returns>Response from endpoint if any.</returns>
        public static string PutEndpoint(string serviceUrl, string payload)
        {
            try
            {
                // A null payload is sent as an empty body with ContentLength 0.
                if (payload == null)
                {
                    payload = "";
                }

                var request = (HttpWebRequest)CustomWebRequest.Create(serviceUrl);
                request.Method = "PUT";
                request.ContentType = "application/json";
                request.UseDefaultCredentials = false;
                request.PreAuthenticate = true;
                request.AllowWriteStreamBuffering = false;
                var bytedata = Encoding.UTF8.GetBytes(payload);
                request.ContentLength = bytedata.Length;

                try
                {
                    using (var requestStream = request.GetRequestStream())
                    {
                        Log.Debug("Sending request.");
                        requestStream.Write(bytedata, 0, bytedata.Length);
                    }

                    using var stream = request.GetResponse().GetResponseStream();

                    var encode = Encoding.GetEncoding("utf-8");
                    return new StreamReader(stream, encode).ReadToEnd();
                }
                catch (Exception ex)
                {
                    Log.Error(ex.Message);
                    // On failure the exception message is returned in place of a response body.
                    return ex.Message;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                return ex.Message;
            }
        }

        /// <summary>
        /// Informs the endpoint, the client is making a request to DELETE.
        /// </summary>
        /// <param name="serviceUrl">The URL to the endpoint.</param>
        /// <returns>JSON result indicating success or error.</returns>
        public static string DeleteEndpoint(string serviceUrl)
        {
            try
            {
                var request = (HttpWebRequest)CustomWebRequest.Create(serviceUrl);
                request.Method = "DELETE";
                request.ContentType = "application/json";
                request.UseDefaultCredentials = false;
                request.PreAuthenticate = true;

                try
                {
                    using (var resp = (HttpWebResponse)request.GetResponse())
                    {
                        if (resp.StatusCode == HttpStatusCode.OK)
                        {
                            return "{\"result\": \"success\"}";
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex.Message);
                }
            }
            catch (WebException ex)
            {
                Log.Error(ex.Message);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }

            // Every path except a 200 response ends here with the error JSON.
            return "{\"result\": \"error\"}";
        }

        /// <summary>
        /// Performs an HTTP POST operation sending the payload to the endpoint.
        /// </summary>
        /// <param name="serviceUrl">The URL to the endpoint.</param>
        /// <param name="payload">The non-empty JSON string to send.</param>
        /// <returns>The response from the endpoint, or an empty string on failure.</returns>
        public static string Post(string serviceUrl, string payload)
        {
            // A null payload throws NullReferenceException here, before the ArgumentException
            // check can apply.
            if (payload.Length == 0)
                throw new ArgumentException("Payload must contain a value");

            try
            {
                var request = (HttpWebRequest)CustomWebRequest.Create(serviceUrl);
                request.Method = "POST";
                request.ContentType = "application/json";
                request.UseDefaultCredentials = false;
                request.PreAuthenticate = true;
                request.AllowWriteStreamBuffering = false;
                var bytedata = Encoding.UTF8.GetBytes(payload);
                request.ContentLength = bytedata.Length;

                using (var requestStream = request.GetRequestStream())
                    requestStream.Write(bytedata, 0, bytedata.Length);

                using (var resp = (HttpWebResponse)request.GetResponse())
                {
                    if (resp.StatusCode == HttpStatusCode.OK)
                    {
                        var stream = resp.GetResponseStream();
                        if (stream != null)
                            return new StreamReader(stream).ReadToEnd();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }

            return string.Empty;
        }
    }
}
