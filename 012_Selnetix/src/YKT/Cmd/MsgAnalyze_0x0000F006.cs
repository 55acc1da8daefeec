/*
 * Carries message 0xF006 of type YKT_Tcp, a list of SwingCardInfo items written with
 * WriteClassList and rebuilt as a List<SwingCardInfo> by ReadClassList.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.YKT.Cmd
{
	public class MsgAnalyze_0x0000F006 : IMsgAnalyze
	{
		public int MsgID { get { return 0xF006; } }

		public MsgType MsgType { get { return MsgType.YKT_Tcp; } }

		public void ToBytes(Stream stream, List<object> pwMessageBagData)
		{
			// A value in slot 0 that is not a List<SwingCardInfo> becomes null through as.
			List<SwingCardInfo> lstSci = pwMessageBagData[0] as List<SwingCardInfo>;
			BaseParseUtility.WriteClassList<List<SwingCardInfo>, SwingCardInfo>(stream, lstSci);
		}

		public void ToBody(List<object> pwMessageBagData, byte[] bodyByteArray, ref int offSet)
		{
			List<SwingCardInfo> lstSci = BaseParseUtility.ReadClassList<List<SwingCardInfo>, SwingCardInfo>(bodyByteArray, ref offSet);

			pwMessageBagData.Add(lstSci);
		}
	}

}
