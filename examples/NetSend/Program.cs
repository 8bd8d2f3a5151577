using System;
using System.Reflection;
using System.Threading;
using WsNetSendLib;

namespace NetSend
{
    /// <summary>
    /// A caller's part of WsNetSendLib: listens under a name, sends itself a message, then a
    /// broadcast, and prints what arrives.
    /// </summary>
    class Program
    {
        // Kept referenced while the library may call back.
        static readonly CallbackNewMsg onMessage = OnMessage;
        static readonly ManualResetEvent received = new ManualResetEvent(false);

        static void OnMessage(string from, string to, string msg)
        {
            Console.WriteLine("received from " + from + " to " + to + ": " + msg);
            received.Set();
        }

        /// <summary>A result code by its WSNS_RESULT_* name.</summary>
        static string Name(int result)
        {
            foreach (FieldInfo f in typeof(WsNetSend).GetFields())
                if (f.Name.StartsWith("WSNS_RESULT_") && (int)f.GetValue(null) == result)
                    return f.Name;
            return result.ToString();
        }

        static void Show(string call, int result)
        {
            Console.WriteLine(call + ": " + Name(result));
        }

        static void Main(string[] args)
        {
            string name = args.Length > 0 ? args[0] : "DEMO";
            int state = WsNetSend.WSNS_STATE_UNKNOWN;

            Show("NetsendUnicastInitialize", WsNetSend.NetsendUnicastInitialize());
            Show("NetsendUnicastAddName " + name, WsNetSend.NetsendUnicastAddName(name));
            Show("NetsendUnicastSetOnNewMsg", WsNetSend.NetsendUnicastSetOnNewMsg(onMessage));
            Show("NetsendUnicastActivate", WsNetSend.NetsendUnicastActivate());
            Show("NetsendUnicastGetState", WsNetSend.NetsendUnicastGetState(name, ref state));
            Console.WriteLine("state: " + (state == WsNetSend.WSNS_STATE_ACTIVE ? "ACTIVE" : state.ToString()));
            Show("NetsendUnicastSendMsg", WsNetSend.NetsendUnicastSendMsg(name, "Hello " + name));
            received.WaitOne(2000);

            received.Reset();
            Show("NetsendBroadcastInitialize", WsNetSend.NetsendBroadcastInitialize());
            Show("NetsendBroadcastSetOnNewMsg", WsNetSend.NetsendBroadcastSetOnNewMsg(onMessage));
            Show("NetsendBroadcastActivate", WsNetSend.NetsendBroadcastActivate());
            Show("NetsendBroadcastSendMsg", WsNetSend.NetsendBroadcastSendMsg("*", "Hello everybody"));
            received.WaitOne(2000);

            Show("NetsendUnicastDeactivate", WsNetSend.NetsendUnicastDeactivate());
            Show("NetsendBroadcastDeactivate", WsNetSend.NetsendBroadcastDeactivate());
            Show("NetsendUnicastFinalize", WsNetSend.NetsendUnicastFinalize());
            Show("NetsendBroadcastFinalize", WsNetSend.NetsendBroadcastFinalize());
        }
    }
}
