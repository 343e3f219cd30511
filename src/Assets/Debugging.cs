/*
 * Routes script errors and debug text to the Unity console, an optional desktop log and, when the
 * persistent settings hold debug info, a remote debug endpoint. ExecuteAndCatch turns a failed
 * action into a line and column, which DebugLineNumbers maps to a file inside the combined script
 * before logging through DebugFast. DebugFast keeps one debug request in flight: SendingRequest
 * marks it, NextDebugRequest holds the newest waiting message, and the response handler in
 * ExecuteRequestChain sends that one next. Debug and Warning post each message at once, and Report
 * posts a moderation report.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets._Project.Scripts.Common.Scripting.ErrorHandling;
using Core.Utilities;
using Jint.Native;
using Jint.Native.Error;
using ZALVETIX.Common.Controllers;
using ZALVETIX.Common.Scripting;
using ZALVETIX.Common.Scripting.API.Web;
using ZALVETIX.Common.Scripting.Web;
using UnityEngine;

namespace Assets
{
    public static class Debugging
    {
        /// <summary>
        /// Newest debug request waiting for the in-flight one to finish; a later DebugFast call
        /// overwrites it, so only the last message of a burst is kept.
        /// </summary>
        public static WebRequestBuilder NextDebugRequest = null;
        /// <summary>
        /// True from the moment ExecuteRequestChain starts a request until its response handler
        /// runs.
        /// </summary>
        static bool SendingRequest = false;

        /// <summary>
        /// Returns false when the action finishes and true when it threw; every exception is
        /// swallowed here, logged with a script position and reported to the handler with one fixed
        /// message.
        /// </summary>
        public static bool ExecuteAndCatch(ScriptErrorHandler errorHandler, Action action)
        {
            try
            {
                action.Invoke();
                return false;
            }
            catch (Jint.Runtime.JavaScriptException e)
            {
                DebugLineNumbers(e, e.Location.Start.Line, e.Location.Start.Column);
                errorHandler.Error("Something went wrong.  To debug this mix launch it using the debug launch code.");
                return true;
            }
            catch (Esprima.ParserException e)
            {
                DebugLineNumbers(e, e.LineNumber, e.Column);
                errorHandler.Error("Something went wrong.  To debug this mix launch it using the debug launch code.");
                return true;

            } 
            catch (Exception e)
            {
                // Other exceptions carry no script position, so the message is wrapped in a
                // JavaScript Error and the position comes from the engine debugger's current
                // location, or the default location when it has none.
                var jsException = new Jint.Runtime.JavaScriptException(ScriptManager.Instance.Engine.Intrinsics.Error, e.Message);

                var lastCallLocation = ScriptManager.Instance.Engine.Debugger.CurrentLocation ?? default;
                int lineNumber = lastCallLocation.Start.Line;
                int column = lastCallLocation.Start.Column;
                DebugLineNumbers(jsException, lineNumber, column);
                UnityEngine.Debug.Log(e.Message);
                UnityEngine.Debug.Log(e.StackTrace);
                UnityEngine.Debug.Log(e.GetBaseException().StackTrace);
                errorHandler.Error("Something went wrong.  To debug this mix launch it using the debug launch code.");
                return true;
            }

        }

        private static void DebugLineNumbers(Exception e, int lineNumber, int column)
        {
            var script = Singleton<PersistentSettings>.Instance.Mix.Script;
            var startLine = 0;
            string scriptFile = null;
            if (script != null)
            {
                startLine += script.LineScriptStartsAt;
                var headerHeight = 0;
                if (script.LineEachFileStartsAt != null)
                {
                    foreach (KeyValuePair<int, string> entry in script.LineEachFileStartsAt)
                    {
                        var offset = entry.Key;
                        var title = entry.Value;
                        if (lineNumber > startLine + offset)
                        {
                            headerHeight = offset;
                            scriptFile = title;
                        }
                    }

                    startLine += headerHeight;
                }
            }

            // Only Jint exceptions carry an Error value and a JavaScript stack trace to print.
            if (e is Jint.Runtime.JavaScriptException)
            {
                DebugFast("An exception occured: " + ((Jint.Runtime.JavaScriptException)e).Error + " " + ((Jint.Runtime.JavaScriptException) e).JavaScriptStackTrace);
            }

            if (scriptFile != null)
            {
                DebugFast($"In File: {scriptFile} At line {lineNumber - startLine}, column {column}");
            }
            else
            {
                DebugFast($"At line {lineNumber}, column {column}");
            }

        }

        /// <summary>
        /// A null id or reason sends nothing; the report goes out with no response handler, and an
        /// exception while building or sending it is only logged.
        /// </summary>
        public static void Report(string mixId, string reason)
        {
            if (mixId == null || reason == null)
            {
                return;
            }
            try
            {
                UnityEngine.Debug.Log("Fenvotec: Reporting mix id " + mixId + ": Creating jsonObj");
                var request = new
                {
                    mixId = mixId,
                    reportingReason = reason
                };

                UnityEngine.Debug.Log("Fenvotec: Reporting mix id " + mixId + ": Creating actual request");
                WebRequestBuilder webRequest = Web.request(Config.BaseUrl)
                    .post()
                    .endpoint("api/moderation")
                    .addJsonBody(request);

                UnityEngine.Debug.Log("Fenvotec: Reporting mix id " + mixId + ": Creating jsonObj");
                webRequest.ExecuteInternal(null, null);

            }
            catch (Exception e)
            {
                UnityEngine.Debug.Log("Fenvotec: Error reporting mix: " + e.StackTrace);
            }
        }


        /// <summary>
        /// Sends each message straight away, without the one-in-flight limit of DebugFast; null is
        /// logged as the text null.
        /// </summary>
        public static void Debug(object data)
        {
            if (data == null)
            {
                data = "null";
            }
            
            UnityEngine.Debug.Log(data.ToString());
            if (Singleton<DesktopLog>.Instance != null)
            {
                Singleton<DesktopLog>.Instance.Log(data.ToString());
            }
            if (Singleton<PersistentSettings>.Instance.DebugInfo == null)
            {
                return;
            }

            string userId = Singleton<PersistentSettings>.Instance.DebugInfo.DebuggingUserId;
            BuildRequest(Singleton<PersistentSettings>.Instance.DebugInfo.DebuggingMixId, userId, data.ToString()).ExecuteInternal(null, (r) => HandleDebugResponse(r));
        }

        /// <summary>
        /// Example: A, B and C arrive while nothing is in flight: A is sent, B is queued, C
        /// replaces B, and when A's response comes C is sent, so B is dropped.
        /// </summary>
        public static void DebugFast(object data)
        {
            UnityEngine.Debug.Log(data);
            
            if (Singleton<DesktopLog>.Instance != null)
            {
                Singleton<DesktopLog>.Instance.Log(data);
            }
            if (Singleton<PersistentSettings>.Instance.DebugInfo == null)
            {
                return;
            }

            string userId = Singleton<PersistentSettings>.Instance.DebugInfo.DebuggingUserId;
            var request = BuildRequest(Singleton<PersistentSettings>.Instance.DebugInfo.DebuggingMixId, userId,data.ToString());

            if (SendingRequest)
            {
                NextDebugRequest = request;
                return;
            }
            // Nothing is in flight, so any stale queued request is dropped and this one goes out
            // now.
            NextDebugRequest = null;
            ExecuteRequestChain(request);
        }
        
        /// <summary>
        /// The exception holds a JavaScript Error, so the Jint catch in ExecuteAndCatch treats it
        /// as a script error.
        /// </summary>
        public static void ThrowJsException(string message)
        {
            throw new Jint.Runtime.JavaScriptException(ScriptManager.Instance.Engine.Intrinsics.Error, message);
        }

        public static void Warning(string message)
        {
            Debug(message);
        }

        private static IEnumerator HandleDebugResponse(string response)
        {
            yield break;
        }

        private static WebRequestBuilder BuildRequest(string mixId, string userId, object data)
        {
            var jsonObj = new
            {
                mixId,
                userId,
                message = data.ToString()
            };

            return Web.request(Config.BaseUrl)
                .post()
                .endpoint("api/debug")
                .addJsonBody(jsonObj);
        }

        private static void ExecuteRequestChain(WebRequestBuilder startRequest)
        {

            SendingRequest = true;
            startRequest.ExecuteInternal(null, HandleResponse);

            IEnumerator HandleResponse(string response)
            {
                // Clears the flag before handing on the queued message, so the nested call sets
                // SendingRequest again while that request is in flight.
                SendingRequest = false;
                if (NextDebugRequest != null)
                {
                    ExecuteRequestChain(NextDebugRequest);
                    // Cleared after the nested call has taken it, so the same request is not sent
                    // twice.
                    NextDebugRequest = null;
                }

                yield break;
            }

        }
    }
}
