// Stand-in for BestHTTP's SignalR Core HubConnection: hands on to Microsoft.AspNetCore.SignalR.Client, events on the frame thread.
using System;
using System.Text.Json;
using System.Threading.Tasks;
using BestHTTP.SignalRCore.Messages;
using Microsoft.AspNetCore.Http.Connections;
using Microsoft.AspNetCore.SignalR.Client;
using UnityEngine;
using Client = Microsoft.AspNetCore.SignalR.Client;

namespace BestHTTP.SignalRCore
{
    public sealed class HubConnection
    {
        private readonly Client.HubConnection connection;
        private readonly IProtocol protocol;
        private readonly object sync = new object();
        private readonly ITransport transport = new Transport();
        private Task pending = Task.CompletedTask;

        public HubConnection(Uri uri, IProtocol protocol, HubOptions options)
        {
            this.protocol = protocol;
            var builder = new HubConnectionBuilder().WithUrl(uri, o =>
            {
                if (options.SkipNegotiation)
                {
                    o.SkipNegotiation = true;
                    o.Transports = HttpTransportType.WebSockets;
                }
            });
            builder.WithAutomaticReconnect(new RetryAdapter(this));
            connection = builder.Build();
            connection.KeepAliveInterval = options.PingInterval;
            connection.ServerTimeout = options.PingTimeoutInterval;
            connection.HandshakeTimeout = options.ConnectTimeout;
            connection.Reconnecting += e => Raise(() =>
            {
                State = ConnectionStates.Reconnecting;
                OnReconnecting?.Invoke(this, e?.Message);
            });
            connection.Reconnected += id => Raise(() =>
            {
                State = ConnectionStates.Connected;
                OnReconnected?.Invoke(this);
            });
            connection.Closed += e => Raise(() =>
            {
                State = ConnectionStates.Closed;
                OnTransportEvent?.Invoke(this, transport, e == null ? TransportEvents.Closed : TransportEvents.ClosedWithError);
                if (e != null)
                {
                    OnError?.Invoke(this, e.Message);
                }
                else
                {
                    OnClosed?.Invoke(this);
                }
            });
        }

        public ConnectionStates State { get; private set; } = ConnectionStates.Initial;

        public IRetryPolicy ReconnectPolicy { get; set; }

        public event Action<HubConnection> OnConnected;
        public event Action<HubConnection, string> OnError;
        public event Action<HubConnection> OnClosed;
        public event Action<HubConnection, string> OnReconnecting;
        public event Action<HubConnection> OnReconnected;
        /// <summary>
        /// Never raised in this stub: the ASP.NET Core client behind it follows negotiate redirects
        /// on its own, whereas BestHTTP raises this event when the server redirects the connection.
        /// </summary>
        public event Action<HubConnection, Uri, Uri> OnRedirected;
        public event Action<HubConnection, ITransport, TransportEvents> OnTransportEvent;
        public event Func<HubConnection, Message, bool> OnMessage;

        public void StartConnect()
        {
            if (State != ConnectionStates.Initial && State != ConnectionStates.Closed)
            {
                return;
            }
            State = ConnectionStates.Negotiating;
            OnTransportEvent?.Invoke(this, transport, TransportEvents.SelectedToConnect);
            Chain(async () =>
            {
                try
                {
                    await connection.StartAsync();
                    Raise(() =>
                    {
                        State = ConnectionStates.Connected;
                        OnConnected?.Invoke(this);
                    });
                }
                catch (Exception e)
                {
                    Raise(() =>
                    {
                        State = ConnectionStates.Closed;
                        OnTransportEvent?.Invoke(this, transport, TransportEvents.FailedToConnect);
                        OnError?.Invoke(this, e.Message);
                    });
                }
            });
        }

        public void StartClose()
        {
            State = ConnectionStates.CloseInitiated;
            Chain(() => connection.StopAsync());
        }

        public Task Send(string method, params object[] args)
        {
            return Chain(async () =>
            {
                try
                {
                    await connection.SendCoreAsync(method, args ?? Array.Empty<object>());
                }
                catch (Exception e)
                {
                    Raise(() => OnError?.Invoke(this, $"Send {method}: {e.Message}"));
                }
            });
        }

        public void On<T1, T2>(string methodName, Action<T1, T2> callback)
        {
            connection.On(methodName, new[] { typeof(JsonElement), typeof(JsonElement) }, (args, state) =>
            {
                var message = new Message { type = MessageTypes.Invocation, target = methodName };
                try
                {
                    var a1 = (T1)Convert(typeof(T1), args[0]);
                    var a2 = (T2)Convert(typeof(T2), args[1]);
                    Raise(() =>
                    {
                        if (OnMessage == null || OnMessage(this, message))
                        {
                            callback(a1, a2);
                        }
                    });
                }
                catch (Exception e)
                {
                    Raise(() => OnError?.Invoke(this, $"{methodName}: {e.Message}"));
                }
                return Task.CompletedTask;
            }, null);
        }

        private object Convert(Type type, object arg)
        {
            var json = arg is JsonElement element ? element.GetRawText() : "null";
            return protocol.Encoder.ConvertTo(type, json);
        }

        private Task Chain(Func<Task> next)
        {
            lock (sync)
            {
                return pending = pending.ContinueWith(_ => next()).Unwrap();
            }
        }

        private static Task Raise(Action action)
        {
            PlayerLoop.Post(action);
            return Task.CompletedTask;
        }

        private sealed class Transport : ITransport
        {
            /// <summary>
            /// Always reports WebSocket, even when SkipNegotiation is off and the underlying client
            /// may have negotiated another transport; BestHTTP reports the transport it actually
            /// selected.
            /// </summary>
            public TransportTypes TransportType => TransportTypes.WebSocket;
        }

        private sealed class RetryAdapter : Client.IRetryPolicy
        {
            private readonly HubConnection hub;

            public RetryAdapter(HubConnection hub)
            {
                this.hub = hub;
            }

            public TimeSpan? NextRetryDelay(RetryContext context) =>
                hub.ReconnectPolicy?.GetNextDelay(context.PreviousRetryCount);
        }
    }
}
