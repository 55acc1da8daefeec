/*
 * Runs a three-step card operation by chaining three calls on the SP_U20CServerHandler held in
 * CardSenderHanlder, each started from the previous call's callback once that call reports OK.
 * Callers of the shared Single instance must set CardSenderHanlder first; otherwise CreateCPUCard
 * reports DevNotExist.
 */
using System;
using Selnetix.U20C.Protocol;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Devices
{
    public class U20CHelper
    {
        #region 属性
        /// <summary>
        /// 实体
        /// </summary>
        private static U20CHelper m_Single;

        /// <summary>
        /// 实体
        /// </summary>
        public static U20CHelper Single
        {
            get
            {
                if (m_Single == null)
                {
                    m_Single = new U20CHelper();
                }
                return m_Single;
            }
        }

        public SP_U20CServerHandler CardSenderHanlder { get; set; }
        #endregion

        public void CreateCPUCard(uint cardno, Action<YKTResultCode> resultAction)
        {
            if (CardSenderHanlder != null)
            {
                byte[] psamid = new byte[8] { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08 };
                // Each step gets a fresh 8-byte array with the same contents; only the last step
                // also receives cardno.
                CardSenderHanlder.Msg0x000U20C001Handler(psamid, (resultCode1, card1) =>
                {
                    // The first step that does not report OK ends the chain and its code goes to
                    // resultAction; the last step's code is passed on as is, and the card values
                    // from the callbacks are not used.
                    if (YKTResultCodeHelper.IsOK(resultCode1))
                    {
                        byte[] psamid2 = new byte[8] { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08 };
                        CardSenderHanlder.Msg0x000U20C006Handler(psamid2, (resultCode3, card3) =>
                        {
                            if (YKTResultCodeHelper.IsOK(resultCode3))
                            {
                                byte[] psamid3 = new byte[8] { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08 };
                                CardSenderHanlder.Msg0x000U20C007Handler(psamid3, cardno, (resultCode, card) =>
                                {
                                    resultAction(resultCode);
                                });
                            }
                            else
                            {
                                resultAction(resultCode3);
                            }
                        });
                    }
                    else
                    {
                        resultAction(resultCode1);
                    }
                });
            }
            else
            {
                resultAction(YKTResultCode.DevNotExist);
            }
        }
    }
}
