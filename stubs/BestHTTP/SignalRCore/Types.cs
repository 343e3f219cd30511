// Stand-in for BestHTTP's SignalR Core client: options, protocol, encoder, retry policy, states and message types.
using System;
using System.Collections.Generic;

namespace BestHTTP.SignalRCore
{
    public enum ConnectionStates { Initial, Negotiating, Connected, Reconnecting, CloseInitiated, Closed }

    public enum TransportTypes { WebSocket }

    public enum TransportEvents { SelectedToConnect, FailedToConnect, ClosedWithError, Closed }

    public interface ITransport
    {
        TransportTypes TransportType { get; }
    }

    public interface IEncoder
    {
        object ConvertTo(Type toType, string json);
    }

    public interface IProtocol
    {
        IEncoder Encoder { get; }
    }

    public interface IRetryPolicy
    {
        TimeSpan? GetNextDelay(long previousRetryCount);
    }

    public sealed class HubOptions
    {
        public bool SkipNegotiation;
        public TimeSpan PingInterval = TimeSpan.FromSeconds(15);
        public TimeSpan PingTimeoutInterval = TimeSpan.FromSeconds(30);
        public TimeSpan ConnectTimeout = TimeSpan.FromSeconds(60);
    }

    public sealed class JsonProtocol : IProtocol
    {
        public JsonProtocol(IEncoder encoder)
        {
            Encoder = encoder;
        }

        public IEncoder Encoder { get; }
    }

    public sealed class DefaultRetryPolicy : IRetryPolicy
    {
        private static readonly int[] delays = { 0, 2, 10, 30 };

        public TimeSpan? GetNextDelay(long previousRetryCount) =>
            previousRetryCount < delays.Length ? TimeSpan.FromSeconds(delays[previousRetryCount]) : null;
    }
}

namespace BestHTTP.SignalRCore.Encoders
{
    public sealed class LitJsonEncoder : IEncoder
    {
        public object ConvertTo(Type toType, string json)
        {
            // LitJson reads only objects and arrays at the top level, so the value is wrapped in an array.
            if (toType != typeof(object))
            {
                return ((Array)global::LitJson.JsonMapper.ToObject("[" + json + "]", toType.MakeArrayType())).GetValue(0);
            }
            return Plain(global::LitJson.JsonMapper.ToObject("[" + json + "]")[0]);
        }

        private static object Plain(global::LitJson.JsonData data)
        {
            if (data == null)
            {
                return null;
            }
            if (data.IsObject)
            {
                var dict = new Dictionary<string, object>();
                foreach (var key in data.Keys)
                {
                    dict[key] = Plain(data[key]);
                }
                return dict;
            }
            if (data.IsArray)
            {
                var list = new List<object>();
                for (int i = 0; i < data.Count; i++)
                {
                    list.Add(Plain(data[i]));
                }
                return list;
            }
            if (data.IsString) return (string)data;
            if (data.IsBoolean) return (bool)data;
            if (data.IsDouble) return (double)data;
            if (data.IsInt) return (long)(int)data;
            if (data.IsLong) return (long)data;
            return null;
        }
    }
}

namespace BestHTTP.SignalRCore.Messages
{
    /// <summary>
    /// Only Invocation exists here; BestHTTP's enum also names the other SignalR message kinds,
    /// such as completions and stream items.
    /// </summary>
    public enum MessageTypes { Invocation }

    /// <summary>
    /// Holds only the kind and target; BestHTTP's Message also carries the invocation's arguments
    /// and id.
    /// </summary>
    public struct Message
    {
        public MessageTypes type;
        public string target;

        public override string ToString() => $"[{type} {target}]";
    }
}
