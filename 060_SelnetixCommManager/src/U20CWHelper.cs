/*
 * Lazily creates one shared U20CWHelper that holds an SP_U20CServerHandler, and exposes that
 * handler's connection state.
 */
using Selnetix.YKT.Devices;
using System;

namespace Selnetix.CommManager
{
    public class U20CWHelper
    {
        private static U20CWHelper m_Single;
        public static U20CWHelper Single
        {
            get
            {
                if (m_Single == null)
                {
                    // The handler is created together with the instance on first access, so
                    // U20CHandler is set whenever it is reached through Single.
                    m_Single = new U20CWHelper();

                    m_Single.U20CHandler = new SP_U20CServerHandler();
                }
                return m_Single;
            }
        }

        public SP_U20CServerHandler U20CHandler { get; private set; }

        public bool IsConnect
        {
            get { return U20CHandler.IsConnect; }
        }
    }
}
