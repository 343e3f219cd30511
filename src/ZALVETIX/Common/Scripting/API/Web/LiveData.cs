/*
 * Gives scripts a real-time data channel over a SignalR hub. connect creates a LiveDataConnection
 * bound to the current mix's script id, starts its hub and records it so CloseAll can close every
 * one. Through chained calls a script joins or leaves groups, sends data to a group with or
 * without itself, and registers a callback for incoming data. Plain outgoing values are wrapped
 * under a reserved key that the receiving side unwraps.
 */
using Core.Utilities;
using Jint;
using UnityEngine;
using Jint.Native;
using System;        
using System.Collections;
using System.Collections.Generic;            
using System.Dynamic;
using System.Linq;
using BestHTTP.SignalRCore;
using BestHTTP.SignalRCore.Encoders;
using BestHTTP.SignalRCore.Messages;
using ZALVETIX.Common.GameObjects;
using ZALVETIX.Common.Scripting.TypeDefinitions.Attributes;
using ZALVETIX.Common.Scripting.Web;

namespace ZALVETIX.Common.Scripting.API.Web
{
    public static class LiveData
    {
        // The connections the scene's script opened; ScriptManager closes them when it is destroyed.
        private static readonly List<LiveDataConnection> connections = new List<LiveDataConnection>();

        public static LiveDataConnection connect()
        {
            var connection = new LiveDataConnection(Core.Utilities.Singleton<PersistentSettings>.Instance.Mix.Script.Id);

            connection.IntializeHub();
            connections.Add(connection);

            return connection;
        }

        internal static void CloseAll()
        {
            // OnDestroy only begins closing each hub; the list is then emptied so no connection is
            // closed twice.
            connections.ForEach(connection => connection.OnDestroy());
            connections.Clear();
        }
    }

    public class LiveDataConnection
    {
        /// <summary>
        /// Reads the hub state live, so it stays false until the asynchronous connect begun by
        /// IntializeHub completes.
        /// </summary>
        public bool isConnected => hub.State == ConnectionStates.Connected;

        private readonly string mixId;            
        private readonly Uri URI = new Uri($"{ZALVETIX.Common.Controllers.Config.BaseUrl}/liveDataHub");
        private HubConnection hub;

        /// <summary>
        /// Reserved key: SendData sends any value other than an ExpandoObject as { __data__: value
        /// }, and GetValue unwraps a dictionary holding only this key.
        /// </summary>
        private const string dataKey = "__data__";

        internal LiveDataConnection(string mixId)
        {
            this.mixId = mixId;
        }

        /// <summary>
        /// connect calls this right after the constructor, before any other member uses hub. The
        /// hub pings every 15 seconds, treats 30 seconds of silence as a timeout, allows one minute
        /// to connect and reconnects under the default retry policy. StartConnect returns at once,
        /// and the handlers attached here only log.
        /// </summary>
        internal LiveDataConnection IntializeHub()
        {
            var options = new HubOptions();

            options.SkipNegotiation = false;
            options.PingInterval = TimeSpan.FromSeconds(15);
            options.PingTimeoutInterval = TimeSpan.FromSeconds(30);
            options.ConnectTimeout = TimeSpan.FromMinutes(1);

            hub = new HubConnection(URI, new JsonProtocol(new LitJsonEncoder()), options);
            hub.ReconnectPolicy = new DefaultRetryPolicy();

            hub.OnConnected += Hub_OnConnected;
            hub.OnError += Hub_OnError;
            hub.OnClosed += Hub_OnClosed;
            hub.OnMessage += Hub_OnMessage;
            hub.OnReconnected += Hub_OnReconnected;
            hub.OnReconnecting += Hub_OnReconnecting;
            hub.OnRedirected += Hub_OnRedirected;
            hub.OnTransportEvent += Hub_OnTransportEvent;

            hub.StartConnect();
            Debug.Log("StartConnect called\n");            

            return this;
        }

        /// <summary>
        /// Listens for the hub's ReceiveData message, which carries a group name and a payload;
        /// GetValue unwraps the payload and the ScriptManager engine converts it before the
        /// callback gets (groupName, value).
        /// </summary>
        [TypeScriptDefinitionProvidedBy(typeof(LiveDataConnection), "_onReceieveData")]
        public LiveDataConnection onReceiveData(Func<JsValue, JsValue[], JsValue> callback)
        {
            var scriptManager = ZALVETIX.Common.GameObjects.Singleton<ScriptManager>.Instance;

            hub.On("ReceiveData", (string groupName, object data) => {
                var value = GetValue(data);
                callback(JsValue.Undefined, new[] {(JsValue) groupName, JsValue.FromObject(scriptManager.Engine, value)});
            });            
            
            return this;
        }

        /// <summary>
        /// Returns this and does nothing; the attribute on onReceiveData names it, so its
        /// Action&lt;string, JsValue&gt; parameter describes the callback's shape for type
        /// definitions.
        /// </summary>
        private LiveDataConnection _onReceieveData(Action<string, JsValue> callback) => this;

        private object GetValue(object data) {            
            Debug.Log("OnReceiveData");            
            Debug.Log(data.GetType());
            // The payload must arrive as Dictionary<string, object>, or this cast throws. For
            // example, { __data__: 5 } yields 5, while { a: 1 } or { __data__: 5, b: 2 } are
            // returned whole.
            var dict = (Dictionary<string, object>) data;
            if(dict.Keys.Count == 1 && dict.ContainsKey(dataKey))
            {
                Debug.Log(dict[dataKey]);
                return dict[dataKey];
            }
            else
            {
                foreach(var item in dict)
                {
                    Debug.Log(item.Key + ": " + item.Value?.ToString());
                }                
                return dict;
            }            
        }

        public LiveDataConnection joinGroup(string groupName)
        {            
            hub.Send("Join", new object[] {  mixId, groupName });

            return this;
        }

        public LiveDataConnection leaveGroup(string groupName)
        {            
            hub.Send("Leave", new object[] { mixId, groupName });

            return this;
        }

        public LiveDataConnection sendData(string groupName, object data)
        {
            SendData("SendData", groupName, data);
            return this;
        }

        public LiveDataConnection sendDataToOthers(string groupName, object data)
        {
            SendData("SendDataToOthers", groupName, data);
            return this;
        }

        /// <summary>
        /// A null value is dropped without sending. A script object, which reaches C# as an
        /// ExpandoObject, goes as a dictionary of its properties; anything else, such as 5, goes as
        /// { __data__: 5 }.
        /// </summary>
        private void SendData(string target, string groupName, object data)
        {
            if(data == null)
            {
                return;
            }

            if(data.GetType() == typeof(ExpandoObject))
            {
                data = ExpandoToDictionary((ExpandoObject)data);
            }
            else
            {
                var wrapper = new Dictionary<string, object>();
                wrapper.Add(dataKey, ToValueOrDictionary(data));
                data = wrapper;
            }

            hub.Send(target, new object[] { mixId, groupName, data });
        }

        private Dictionary<string, object> ExpandoToDictionary(ExpandoObject expando)
        {
            var dict = new Dictionary<string, object>();
            foreach (var keyValuePair in expando)
            {
                var value = ToValueOrDictionary(keyValuePair.Value);
                dict.Add(keyValuePair.Key, value);                
            }
            return dict;
        }

        /// <summary>
        /// Nullable types are judged by their underlying type; structs, enums, string and DateTime
        /// count as simple and are sent unchanged.
        /// </summary>
        private bool IsSimpleType(Type type)
        {
            if (IsNullable(type))
            {
                return IsSimpleType(type.GetGenericArguments()[0]);
            }
            return
                type.IsSubclassOf(typeof(ValueType)) ||
                type == typeof(string) ||
                type == typeof(DateTime);
        }

        private bool IsNullable(Type type)
        {
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>);
        }

        /// <summary>
        /// Recursively converts a value into something the JSON protocol can encode. String must be
        /// tested as simple before IEnumerable, since a string is also a sequence. Dictionary keys
        /// are cast to string, so other key types throw. A list [1, [2, 3]] becomes object[] { 1,
        /// object[] { 2, 3 } }.
        /// </summary>
        private object ToValueOrDictionary(object obj)
        {
            if(obj == null)
            {
                return null;
            }

            var type = obj.GetType();
            
            if(IsSimpleType(type))
            {
                return obj;
            }
            else if(obj is ExpandoObject)
            {
                return ExpandoToDictionary((ExpandoObject)obj);
            }
            else if(obj is IDictionary)
            {
                var dict = (IDictionary)obj;
                return dict.Keys.Cast<string>().ToDictionary(key => key, key => ToValueOrDictionary(dict[key]));
            }
            else if (obj is IEnumerable)
            {
                return ((IEnumerable)obj).Cast<object>().Select(o => ToValueOrDictionary(o)).ToArray();                
            }
            else
            {
                return obj;
            }
        }

        /// <summary>
        /// Skips the close when no hub was created.
        /// </summary>
        internal void OnDestroy()
        {
            if (hub != null)
                hub.StartClose();
        }

        private void Hub_OnConnected(HubConnection hub) => Debug.Log("Hub Connected\n");

        private bool Hub_OnMessage(HubConnection hub, Message message)
        {
            Debug.Log($"{message.type} Message Arrived: " + message + "\n");
            return true;
        }

        private void Hub_OnClosed(HubConnection hub) => Debug.Log("Hub Closed\n");

        private void Hub_OnError(HubConnection hub, string error) => Debug.Log("Hub Error: " + error + "\n");

        private void Hub_OnTransportEvent(HubConnection hub, ITransport transport, TransportEvents events) => Debug.Log($"Hub Transport {transport.TransportType} Event: " + events + "\n");

        private void Hub_OnRedirected(HubConnection hub, Uri oldUri, Uri newUri) => Debug.Log("Hub Redirected from " + oldUri + "to " + newUri + "\n");

        private void Hub_OnReconnecting(HubConnection hub, string message) => Debug.Log("Hub Reconnecting: " + message + "\n");

        private void Hub_OnReconnected(HubConnection hub) => Debug.Log("Hub Reconnected\n");
    }
}
