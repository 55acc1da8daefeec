/*
 * Event data pairing a source IP with a command and its JSON payload.
 */
using System;

namespace Selnetix.YKT.Handler
{
    public class HttpYKTArgs : EventArgs
    {
    
        /// <summary>
        /// Arguments come in the order ip, json, cmd, and json is stored in Data.
        /// </summary>
        public HttpYKTArgs(string ip, string json,string cmd)
        {
            IP = ip;
            Data = json;
            Cmd = cmd;
        }
        public string IP { get; set; }

        public string Cmd { get; set; }
        public string Data { get; set; }
    }
}
