/*
 * xUnit tests that drive the static WsNetSend API through its unicast and broadcast lifecycles:
 * initialize, register a name and callback, activate, send, then deactivate and finalize. Each
 * test checks messages through the shared received list, which the callback fills. Both tests call
 * the same static API, so the assembly attribute runs them one after another.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using WsNetSendLib;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WsNetSendLib.Tests
{
    /// <summary>WsNetSend's imports on the wsnslib stand-in.</summary>
    public class WsNetSendTests
    {
        /// <summary>
        /// Filled by the callback as "from|to|msg" entries and locked on, since delivery may come
        /// from another thread.
        /// </summary>
        readonly List<string> received = new List<string>();
        readonly CallbackNewMsg callback;

        public WsNetSendTests()
        {
            callback = (from, to, msg) => { lock (received) received.Add(from + "|" + to + "|" + msg); };
        }

        /// <summary>
        /// Polls up to 40 times at 50 ms, about two seconds, until count entries arrive, then
        /// returns a snapshot; it may return fewer on timeout.
        /// </summary>
        string[] Received(int count)
        {
            for (int i = 0; i < 40 && received.Count < count; i++)
                Thread.Sleep(50);
            lock (received)
                return received.ToArray();
        }

        [Fact]
        public void A_unicast_message_reaches_the_holder_of_the_name()
        {
            // A name cannot be added before initialization.
            Assert.Equal(WsNetSend.WSNS_RESULT_NOTINITIALIZED, WsNetSend.NetsendUnicastAddName("TESTPC"));
            Assert.Equal(WsNetSend.WSNS_RESULT_SUCCESS, WsNetSend.NetsendUnicastInitialize());
            try
            {
                Assert.Equal(WsNetSend.WSNS_RESULT_ALREADYINITIALIZED, WsNetSend.NetsendUnicastInitialize());
                WsNetSend.NetsendUnicastAddName("TESTPC");
                WsNetSend.NetsendUnicastSetOnNewMsg(callback);
                int state = WsNetSend.WSNS_STATE_UNKNOWN;
                WsNetSend.NetsendUnicastGetState("TESTPC", ref state);
                Assert.Equal(WsNetSend.WSNS_STATE_INACTIVE, state);
                Assert.Equal(WsNetSend.WSNS_RESULT_SUCCESS, WsNetSend.NetsendUnicastActivate());
                WsNetSend.NetsendUnicastGetState("TESTPC", ref state);
                Assert.Equal(WsNetSend.WSNS_STATE_ACTIVE, state);

                // Lowercase "testpc" still reaches the name added as "TESTPC", and the sender
                // appears as the local host name.
                Assert.Equal(WsNetSend.WSNS_RESULT_SUCCESS, WsNetSend.NetsendUnicastSendMsg("testpc", "hello there"));
                Assert.Equal(new[] { Dns.GetHostName() + "|testpc|hello there" }, Received(1));

                WsNetSend.NetsendUnicastSetSendTimeout(300);
                Assert.Equal(WsNetSend.WSNS_RESULT_SENDRECIPIENTNOTFOUND, WsNetSend.NetsendUnicastSendMsg("NOBODY", "anyone?"));
                WsNetSend.NetsendUnicastDelName("TESTPC");
                Assert.Equal(WsNetSend.WSNS_RESULT_SENDRECIPIENTNOTFOUND, WsNetSend.NetsendUnicastSendMsgEx("TESTPC", "gone", "0"));
                // Waits the full poll time for a second entry that should never arrive, so only
                // the first send was delivered.
                Assert.Single(Received(2));
            }
            finally
            {
                // Teardown runs even after a failed assert, so the unicast side is left
                // uninitialized.
                WsNetSend.NetsendUnicastDeactivate();
                WsNetSend.NetsendUnicastFinalize();
            }
        }

        [Fact]
        public void A_broadcast_reaches_an_active_listener()
        {
            Assert.Equal(WsNetSend.WSNS_RESULT_SUCCESS, WsNetSend.NetsendBroadcastInitialize());
            try
            {
                WsNetSend.NetsendBroadcastSetOnNewMsg(callback);
                // Succeeds before activation, yet the single expected entry later shows this
                // message was not received.
                Assert.Equal(WsNetSend.WSNS_RESULT_SUCCESS, WsNetSend.NetsendBroadcastSendMsg("*", "nobody listens"));
                Assert.Equal(WsNetSend.WSNS_RESULT_SUCCESS, WsNetSend.NetsendBroadcastActivate());
                int state = WsNetSend.WSNS_STATE_UNKNOWN;
                WsNetSend.NetsendBroadcastGetState(ref state);
                Assert.Equal(WsNetSend.WSNS_STATE_ACTIVE, state);
                Assert.Equal(WsNetSend.WSNS_RESULT_SUCCESS, WsNetSend.NetsendBroadcastSendMsg("WORKGROUP", "to all"));
                Assert.Equal(new[] { Dns.GetHostName() + "|WORKGROUP|to all" }, Received(1));
            }
            finally
            {
                WsNetSend.NetsendBroadcastDeactivate();
                Assert.Equal(WsNetSend.WSNS_RESULT_SUCCESS, WsNetSend.NetsendBroadcastFinalize());
                // Finalize returns the broadcast side to the uninitialized state.
                Assert.Equal(WsNetSend.WSNS_RESULT_NOTINITIALIZED, WsNetSend.NetsendBroadcastActivate());
            }
        }
    }
}
