/*
 * Lets scripts describe an HTTP request through chained calls and run it with RestSharp inside a
 * Unity coroutine. The setters only record settings. exec or ExecuteInternal then starts
 * ExecCoroutine on the PersistentSettings singleton, which builds a fresh client and request,
 * waits frame by frame for the asynchronous reply and passes the result on. The reply is written
 * as JSON text with the body spliced in raw, parsed by the ScriptManager engine and handed to the
 * script callback as an object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Core.Utilities;
using Jint;
using Jint.Native;
using Jint.Native.Json;
using JetBrains.Annotations;
using RestSharp;
using RestSharp.Authenticators;
using ZALVETIX.Common.GameObjects;
using BestHTTP.JSON.LitJson;
using UnityEngine;


namespace ZALVETIX.Common.Scripting.Web
{
    public class WebRequestBuilder
    {
        public WebRequestBuilder(string baseUrl)
        {
           this.baseUrl = baseUrl; 
        }
        
        public WebRequestBuilder()
        {
            baseUrl = null;
        }

        /// <summary>
        /// Returns at once; the script callback runs later from the coroutine, with only the parsed
        /// response as its argument.
        /// </summary>
        public void exec(Func<JsValue, JsValue[], JsValue> callback)
        {
            Core.Utilities.Singleton<PersistentSettings>.Instance.StartCoroutine(ExecCoroutine(callback));
        }

        /// <summary>
        /// Either callback may be null. rawCallback receives the response text and returns an
        /// IEnumerator, which runs as its own coroutine before the script callback is called.
        /// </summary>
        public void ExecuteInternal(Func<JsValue, JsValue[], JsValue> callback = null, Func<string, IEnumerator> rawCallback = null)
        {
            Core.Utilities.Singleton<PersistentSettings>.Instance.StartCoroutine(ExecCoroutine(callback, rawCallback));
        }

        private IEnumerator ExecCoroutine(Func<JsValue, JsValue[], JsValue> callback = null, Func<string, IEnumerator> rawCallback = null)
        {
            // A new client is made for each run, so one builder can be executed again with its
            // current settings.
            var client = baseUrl == null ? new RestClient() : new RestClient(baseUrl);

            if (!string.IsNullOrEmpty(username) && !string.IsNullOrEmpty(password)) {
                client.Authenticator = new HttpBasicAuthenticator(username, password);
            }

            // apiEndpoint is null when endpoint was never called, and method keeps the enum's
            // default value when no verb call was made.
            var restRequest = new RestRequest(apiEndpoint, method);
            restRequest.RequestFormat = DataFormat.Json;
            

            foreach (var parameter in parameters)
            {
                restRequest.AddParameter(parameter.Key, parameter.Value);
            }

            foreach (var urlSegment in urlSegments)
            {
                restRequest.AddUrlSegment(urlSegment.Key, urlSegment.Value);
            }

            foreach (var header in headers)
            {
                restRequest.AddHeader(header.Key, header.Value);
            }

            if (jsonBody != null)
            {
                Debug.Log("Fenvotec: Sending Request with Body: " + jsonBody.ToString());
                restRequest.AddBody(jsonBody);
            }

            var done = false;
            WebResponse webResponse = null;
            // The handler only records the reply; the loop below polls done once per frame, and
            // all later work happens back in the coroutine.
            client.ExecuteAsync(restRequest, (resp, handle) =>
            {
                Debug.Log($"[WebRequestBuilder] {resp.ResponseUri} RestSharp Code: {resp.ResponseStatus} : Response Content: {resp.Content} Error: {resp.ErrorMessage}");
                webResponse = new WebResponse
                {
                    content = resp.Content,
                    body = string.Empty,
                    contentType = resp.ContentType,
                    contentEncoding = resp.ContentEncoding,
                    responseUri = resp.ResponseUri?.ToString(),
                    errorMessage = resp.ErrorMessage,
                    server = resp.Server,
                    statusCode = (int) resp.StatusCode
                };
                // Set last, so the coroutine never sees done before webResponse.
                done = true;
            });

            while (!done)
            {
                yield return null;
            }

            if (rawCallback != null)
            {
                // rawCallback gets the raw text first; webResponse is never null here, as done is set after it.
                Core.Utilities.Singleton<PersistentSettings>.Instance.StartCoroutine(rawCallback(webResponse.content));
            }
            // With no script callback, nothing remains once the raw callback has been started.
            if (callback == null) yield break;
            if (webResponse == null) yield break;

            var webResponseObj = GetWebResponseObject(webResponse);
            
            Debug.Log($"[WebRequestBuilder] webResponseObj: {webResponseObj}");
            callback(JsValue.Undefined, new[] {webResponseObj});
        }

        /// <summary>
        /// First tries the raw content as the body value; if that makes invalid JSON, the parser
        /// throws and the object is rebuilt with body null. For example, content [1,2] gives body
        /// [1,2], while content hello gives body null; content itself stays a string either way.
        /// </summary>
        private JsValue GetWebResponseObject(WebResponse webResponse)
        {
            Debug.Log("[WebRequestBuilder] webResponse is null?: " + (webResponse == null));
            Debug.Log("[WebRequestBuilder] webResponse.content is null?: " + (webResponse.content == null));

            var json = BuildWebResponseJson(webResponse, webResponse.content);
            Debug.Log("[WebRequestBuilder] json: " + json);


            JsValue webResponseObj;
            try
            {
                webResponseObj = new JsonParser(ZALVETIX.Common.GameObjects.Singleton<ScriptManager>.Instance.Engine).Parse(json);
            }
            catch
            {
                json = BuildWebResponseJson(webResponse, null);
                webResponseObj = new JsonParser(ZALVETIX.Common.GameObjects.Singleton<ScriptManager>.Instance.Engine).Parse(json);
            }

            return webResponseObj;
        }

        /// <summary>
        /// JsonWriter would quote and escape a string, so body is written as a random GUID
        /// placeholder. The quoted placeholder is then replaced by the raw body text, or by null
        /// when body is null. statusCode is written as a number.
        /// </summary>
        private string BuildWebResponseJson(WebResponse webResponse, string body)
        {
            var builder = new StringBuilder();
            var writer = new JsonWriter(builder);
            string bodyPlaceholder = Guid.NewGuid().ToString();
            writer.WriteObjectStart();
            writer.WritePropertyName("content");
            writer.Write(webResponse.content);
            writer.WritePropertyName("body");
            writer.Write(bodyPlaceholder);
            writer.WritePropertyName("contentType");
            writer.Write(webResponse.contentType);
            writer.WritePropertyName("contentEncoding");
            writer.Write(webResponse.contentEncoding);
            writer.WritePropertyName("responseUri");
            writer.Write(webResponse.responseUri);
            writer.WritePropertyName("errorMessage");
            writer.Write(webResponse.errorMessage);
            writer.WritePropertyName("server");
            writer.Write(webResponse.server);
            writer.WritePropertyName("statusCode");
            writer.Write(webResponse.statusCode);
            writer.WriteObjectEnd();
            return builder.ToString().Replace($"\"{bodyPlaceholder}\"", body ?? "null");
        }

        private string GetBodyJson(string content)
        {
            if (content == null) return null;
            content = content.Trim();
            try
            {
                if ((content.StartsWith("{") && content.EndsWith("}")) || (content.StartsWith("[") && content.EndsWith("]")))
                {
                    return content;
                }

                return null;
            }
            catch
            {
            }

            return null;
        }

        public WebRequestBuilder auth(string username, string password)
        {
           this.username = username;
           this.password = password;
           return this;
        }

        /// <summary>
        /// The object is stored as given and is passed to AddBody only when the request is built.
        /// </summary>
        public WebRequestBuilder addJsonBody(object jsonBody)
        {
            this.jsonBody = jsonBody;
            return this;
        }

        /// <summary>
        /// parameters, headers and urlSegments are dictionaries, so adding the same name twice
        /// throws ArgumentException instead of overwriting the value.
        /// </summary>
        public WebRequestBuilder parameter(string name, string value)
        {
            parameters.Add(name, value);
            return this;
        }


        public WebRequestBuilder header(string header, string value)
        {
            headers.Add(header, value);
            return this;
        }


        public WebRequestBuilder urlSegment(string name, string value)
        {
            urlSegments.Add(name, value);
            return this;
        }

        /// <summary>
        /// RestClient joins the endpoint to the base URL, and urlSegment values fill its {name}
        /// placeholders.
        /// </summary>
        public WebRequestBuilder endpoint(string endpoint)
        {
            apiEndpoint = endpoint;
            return this;
        }


        public WebRequestBuilder get()
        {
            method = Method.GET;
            return this;
        }

        public WebRequestBuilder post()
        {
            method = Method.POST;
            return this;
        }

        public WebRequestBuilder put()
        {
            method = Method.PUT;
            return this;
        }

        public WebRequestBuilder patch()
        {
            method = Method.PATCH;
            return this;
        }

        public WebRequestBuilder delete()
        {
            method = Method.DELETE;
            return this;
        }


        /// <summary>
        /// Unset fields stay null; a null baseUrl makes ExecCoroutine build a RestClient with no
        /// base URL.
        /// </summary>
        private string baseUrl;
        private string apiEndpoint;
        private Method method;
        private Dictionary<string, string> parameters = new Dictionary<string, string>();
        private Dictionary<string, string> urlSegments = new Dictionary<string, string>();
        private Dictionary<string, string> headers = new Dictionary<string, string>();
        private string username;
        private string password;
        private object jsonBody;
    }

    /// <summary>
    /// Carries RestSharp's reply from the async handler to the coroutine; statusCode holds the HTTP
    /// status as an integer.
    /// </summary>
    public class WebResponse
    {
        public string content { get; set; }
        public object body { get; set; }
        public string contentType { get; set; }
        public string contentEncoding { get; set; }
        public string responseUri { get; set; }
        public string errorMessage { get; set; }
        public string server { get; set; }
        public int statusCode { get; set; }
    }
}
