/*
 * Wraps one connected BH TCP client in a ServerComHandlerBM and listens to that client's incoming
 * messages to learn which device it is. Model and SN stay null until the device sends a
 * serial-number request whose head SN is exactly 16 characters and whose first 8 characters appear
 * as a key in DeviceConfig's device table. BHClientManager uses Model and SN both to list the
 * client and to look it up.
 */
using System;
using Selnetix.S7.Protocol;
using Selnetix.Communication.Sockets;
using Selnetix.BM.Protocol;
using Selnetix.Communication;
using Selnetix.Config;

namespace Selnetix.YKT.Handler
{
    public class BHClientHandler
    {
        public const int SN_LENGTH = 16;

        public BHClientHandler(TcpClientBM m_TcpClientFC8800)
        {
            this.ComHandler = new ServerComHandlerBM(m_TcpClientFC8800);
            this.ComHandler.TcpClient.MessageBagReceived += new EventHandler<MessageBagEventArgs<MessageHeadBM, MessageBagBM>>(TcpClient_MessageBagReceived);
        }

        public ServerComHandlerBM ComHandler { get; set; }

        public string Model { get; private set; }
        /// <summary>
        /// 序列号
        /// </summary>
        public string SN { get; private set; }
        /// <summary>
        /// 处理接收到的数据
        /// </summary>
        private void TcpClient_MessageBagReceived(object sender, MessageBagEventArgs<MessageHeadBM, MessageBagBM> e)
        {
            if (e.MessageBag != null)
            {
                // Only the serial-number request is handled; every other message ID is ignored.
                switch (e.MessageBag.Head.MsgID)
                {
                    case MessageIDBM.RND_BM_0x000010FF://终端请求服务器的设备序列号
                        {
                            // The 16-character head SN is split in two: characters 0 to 7 become
                            // Model and characters 8 to 15 become SN. Any other length leaves the
                            // earlier values unchanged.
                            if (!string.IsNullOrWhiteSpace(e.MessageBag.Head.SN) && BHClientHandler.SN_LENGTH == e.MessageBag.Head.SN.Length)
                            {
                                string model = e.MessageBag.Head.SN.Substring(0, 8);

                                // If the device table is missing or lacks this prefix, the message
                                // is ignored, and a later valid message can still set the values.
                                if (model != null && DeviceConfig.Single.DeviceInfoDic != null && DeviceConfig.Single.DeviceInfoDic.ContainsKey(model))
                                {
                                    this.Model = e.MessageBag.Head.SN.Substring(0, 8);
                                    this.SN = e.MessageBag.Head.SN.Substring(8);
                                }
                            }
                        }
                        break;
                }
            }
        }
    }
}
