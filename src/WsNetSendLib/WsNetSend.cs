using System.Runtime.InteropServices;


namespace WsNetSendLib
{
    // set new message callback
    public delegate void CallbackNewMsg(string aFrom, string aTo, string aMsg);

    /// <summary>
    /// Static wrapper over the native wsnslib.dll exports; every import returns one of the
    /// WSNS_RESULT codes below. Strings are marshalled with the DllImport default character set,
    /// which is ANSI, so characters outside the system code page do not reach the library intact. A
    /// delegate handed to a SetOnNewMsg import is not kept alive by the marshaller after the call
    /// returns, so the caller must hold a reference to it for as long as the library may call back.
    /// </summary>
    public class WsNetSend
    {
        // the constants defined in required for this C# class

        public const int WSNS_RESULT_SUCCESS = 0;
        /// <summary>
        /// Returned when a module call is made before that module's Initialize has succeeded.
        /// </summary>
        public const int WSNS_RESULT_NOTINITIALIZED = 1;
        /// <summary>
        /// Returned by a repeated Initialize; the earlier initialization stays in effect.
        /// </summary>
        public const int WSNS_RESULT_ALREADYINITIALIZED = 2;
        /// <summary>
        /// Send failures are numbered from 101 upward, apart from the setup codes 1 and 2. These
        /// values must match what the native library returns.
        /// </summary>
        public const int WSNS_RESULT_SENDUNKNOWNERROR = 101;
        public const int WSNS_RESULT_SENDRECIPIENTNOTFOUND = 102;
        public const int WSNS_RESULT_SENDTRANSMISSIONERROR = 103;
        public const int WSNS_RESULT_SENDNOINTERFACEAVAIL = 104;
        // socket interface states
        public const int WSNS_STATE_UNKNOWN = 0;
        /// <summary>
        /// Media states are read through the GetState imports via a ref int, which is left
        /// unchanged unless the call writes it.
        /// </summary>
        public const int WSNS_STATE_NONETWORK = 1;
        public const int WSNS_STATE_INACTIVE = 2;
        /// <summary>
        /// Intermediate state between activation being requested and the listener being ready.
        /// </summary>
        public const int WSNS_STATE_ACTIVATION =3;
        /// <summary>
        /// Highest state value; only this state implies the listener can receive.
        /// </summary>
        public const int WSNS_STATE_ACTIVE = 4;

        // The methods defined here (dll import) are the one exported by the WsNetSendLib DLL's

        /* unicast */

        // unicast module initialize - required only once
        [DllImport("wsnslib.dll", EntryPoint = "NetsendUnicastInitialize")]
        public static extern int NetsendUnicastInitialize();
        // unicast module finalize - required before close
        [DllImport("wsnslib.dll", EntryPoint = "NetsendUnicastFinalize")]
        public static extern int NetsendUnicastFinalize();
        // unicast activate listner - required to receive messages
        [DllImport("wsnslib.dll", EntryPoint = "NetsendUnicastActivate")]
        public static extern int NetsendUnicastActivate();
        // unicast deactivate listner
        [DllImport("wsnslib.dll", EntryPoint = "NetsendUnicastDeactivate")]
        public static extern int NetsendUnicastDeactivate();
        // unicast add unicast name
        [DllImport("wsnslib.dll", EntryPoint = "NetsendUnicastAddName")]
        public static extern int NetsendUnicastAddName(string aName);
        // unicast del unicast name
        [DllImport("wsnslib.dll", EntryPoint = "NetsendUnicastDelName")]
        public static extern int NetsendUnicastDelName(string aName);
        // unicast set callback
        [DllImport("wsnslib.dll", EntryPoint = "NetsendUnicastSetOnNewMsg")]
        public static extern int NetsendUnicastSetOnNewMsg(CallbackNewMsg aCallback);
        // unicast send message
        [DllImport("wsnslib.dll", EntryPoint = "NetsendUnicastSendMsg")]
        public static extern int NetsendUnicastSendMsg(string aAddr, string aMsg);
        // unicast send message signature - to force adapter usage (0-5441)
        [DllImport("wsnslib.dll", EntryPoint = "NetsendUnicastSendMsgEx")]
        public static extern int NetsendUnicastSendMsgEx(string aAddr, string aMsg, string aSign);
        // unicast get mediastate
        [DllImport("wsnslib.dll", EntryPoint = "NetsendUnicastGetState")]
        public static extern int NetsendUnicastGetState(string aName, ref int aState);
        // unicast set send timeout
        [DllImport("wsnslib.dll", EntryPoint = "NetsendUnicastSetSendTimeout")]
        public static extern int NetsendUnicastSetSendTimeout(int aTimeout);

        /* broadcast */

        // broadcast module initialize - required only once
        [DllImport("wsnslib.dll", EntryPoint = "NetsendBroadcastInitialize")]
        public static extern int NetsendBroadcastInitialize();
        // broadcast module finalize - required before close
        [DllImport("wsnslib.dll", EntryPoint = "NetsendBroadcastFinalize")]
        public static extern int NetsendBroadcastFinalize();
        // broadcast activate listner - required to receive messages
        [DllImport("wsnslib.dll", EntryPoint = "NetsendBroadcastActivate")]
        public static extern int NetsendBroadcastActivate();
        // broadcast deactivate listner
        [DllImport("wsnslib.dll", EntryPoint = "NetsendBroadcastDeactivate")]
        public static extern int NetsendBroadcastDeactivate();
        // broadcast set callback
        [DllImport("wsnslib.dll", EntryPoint = "NetsendBroadcastSetOnNewMsg")]
        public static extern int NetsendBroadcastSetOnNewMsg(CallbackNewMsg aCallback);
        // broadcast send message
        [DllImport("wsnslib.dll", EntryPoint = "NetsendBroadcastSendMsg")]
        public static extern int NetsendBroadcastSendMsg(string aAddr, string aMsg);
        // broadcast send message signature - to force adapter usage (0-5441)
        [DllImport("wsnslib.dll", EntryPoint = "NetsendBroadcastSendMsgEx")]
        public static extern int NetsendBroadcastSendMsgEx(string aAddr, string aMsg, string aSign);
        // broadcast get mediastate
        [DllImport("wsnslib.dll", EntryPoint = "NetsendBroadcastGetState")]
        public static extern int NetsendBroadcastGetState(ref int aState);
    };
}
