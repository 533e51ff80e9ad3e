/*
 * Packet logging stubs: each PacketToString overload returns an empty string, and the logging
 * methods have empty bodies.
 */
using System.Diagnostics;

namespace ZENVITEC.Context
{
    public sealed class Log : ContextAbstract
    {
        public Log() { }

        public static string PacketToString(RequestPacket packet)
        {
            return string.Empty;
        }

        public static string PacketToString(ResponsePacket packet)
        {
            return string.Empty;
        }

        public static string PacketToString(ExchangePacket packet)
        {
            return string.Empty;
        }

        /// <summary>
        /// These methods are marked Conditional on DEBUG_LOG, so calls to them, including
        /// evaluation of their arguments, are dropped from builds that do not define that symbol.
        /// </summary>
        [Conditional("DEBUG_LOG")]
        public static void RequestPacketLog(RequestPacket[] packets)
        {
        }

        [Conditional("DEBUG_LOG")]
        public static void RequestPacketLog(RequestPacket packet)
        {
        }

        [Conditional("DEBUG_LOG")]
        public static void RecivePacketLog(ExchangePacket packet)
        {
        }
    }
}
