/*
 * Message analyzers that each pair a fixed message ID with one body layout. ToBytes takes the
 * items in msgDataList by position and writes them to the stream in that order. ToBody reads the
 * same fields from the byte array, starting at the shared ref offSet, and appends them to the list
 * in the same order. Every analyzer here reports MsgType.Request, including those under Notify
 * regions. The write order, the read order and the list positions must change together, or the two
 * sides stop agreeing.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Schema;
using System.Xml.Serialization;

using Selnetix.Comm;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
	/// <summary>
	/// 切换每页把数
	/// </summary>
	public class MsgAnalyze_0x00000013: IMsgAnalyze
	{
			
				
		public int MsgID
		{
			get
			{
				// Only the ID separates this analyzer from others, because its body is empty.
				return 0x00000013;
			}
		}
		
		public MsgType MsgType
		{
			get
			{
				return MsgType.Request;
			}
		}
		
		#region Request
		/// <summary>
		/// Nothing is written, and ToBody leaves both the list and offSet untouched, so any bytes
		/// at offSet belong to whatever is read next.
		/// </summary>
		public void ToBytes(Stream stream, List<object> msgDataList)
        {
			
			
			return;
        }
		
		public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
			
			
			return;
		}
        #endregion
	}
	
	 
	/// <summary>
	/// 保存性别分野
	/// </summary>
	public class MsgAnalyze_0x00000012: IMsgAnalyze
	{
			
				
		public int MsgID
		{
			get
			{
				return 0x00000012;
			}
		}
		
		public MsgType MsgType
		{
			get
			{
				return MsgType.Request;
			}
		}
		
		#region Request
		public void ToBytes(Stream stream, List<object> msgDataList)
        {
			// With as, an item of another type becomes null instead of throwing; an empty list
			// throws ArgumentOutOfRangeException at index 0.
			BaseObject sex = msgDataList[0] as BaseObject;
			BaseParseUtility.WriteClassEx<BaseObject>(stream, sex);
			
			
			return;
        }
		
		public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
			// ReadClassEx is handed the CreateInstance<BaseObject> delegate to build the object it
			// returns, and the ref offSet leaves the position after that object.
			BaseObject sex = BaseParseUtility.ReadClassEx<BaseObject>(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);
			msgDataList.Add(sex);
			
			
			return;
		}
        #endregion
	}
	
	 
	/// <summary>
	/// 根据编号获取照片
	/// </summary>
	public class MsgAnalyze_0x00000011: IMsgAnalyze
	{
			
				
		public int MsgID
		{
			get
			{
				return 0x00000011;
			}
		}
		
		public MsgType MsgType
		{
			get
			{
				return MsgType.Request;
			}
		}
		
		#region Request
		public void ToBytes(Stream stream, List<object> msgDataList)
        {
			// A direct cast, so an item of another type throws InvalidCastException; null passes
			// through to the writer.
			IdentityGUID idenntityGUID = (IdentityGUID)msgDataList[0];
			// ToBody passes the same true flag to ReadClass; keep the two in step if either one
			// changes.
			BaseParseUtility.WriteClass<IdentityGUID>(stream, idenntityGUID, true);
			
			
			return;
        }
		
		public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
			IdentityGUID idenntityGUID = BaseParseUtility.ReadClass<IdentityGUID>(bytes, ref offSet, true);
			msgDataList.Add(idenntityGUID);
			
			
			return;
		}
        #endregion
	}
	
	 
	/// <summary>
	/// 保存报警配置信息
	/// </summary>
	public class MsgAnalyze_0x00000010: IMsgAnalyze
	{
			
				
		public int MsgID
		{
			get
			{
				return 0x00000010;
			}
		}
		
		public MsgType MsgType
		{
			get
			{
				return MsgType.Request;
			}
		}
		
		#region Request
		public void ToBytes(Stream stream, List<object> msgDataList)
        {
			// The payload is a single Operator at index 0, written with WriteClassEx and rebuilt
			// in ToBody through CreateInstance<Operator>.
			Operator operatorDevice = msgDataList[0] as Operator;
			BaseParseUtility.WriteClassEx<Operator>(stream, operatorDevice);
			
			
			return;
        }
		
		public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
			Operator operatorDevice = BaseParseUtility.ReadClassEx<Operator>(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<Operator>);
			msgDataList.Add(operatorDevice);
			
			
			return;
		}
        #endregion
	}
	
	 
	/// <summary>
	/// 设备状态推送
	/// </summary>
	public class MsgAnalyze_0x0000F00B: IMsgAnalyze
	{
			
				
		public int MsgID
		{
			get
			{
				return 0x0000F00B;
			}
		}
		
		public MsgType MsgType
		{
			get
			{
				return MsgType.Request;
			}
		}
		
		#region Notify

		public void ToBytes(Stream stream, List<object> pwMessageBagData)
        {
			BaseObject pwBaseObject = pwMessageBagData[0] as BaseObject;
			// Unboxing to DeviceState throws NullReferenceException if index 1 is null, and a list
			// shorter than two items throws ArgumentOutOfRangeException.
			DeviceState pwState = (DeviceState)pwMessageBagData[1];
			
			
			BaseParseUtility.WriteClassEx<BaseObject>(stream, pwBaseObject);
			BaseParseUtility.WriteObject<DeviceState>(stream, pwState);
			
            
			return;
        }
		
		public void ToBody(List<object> pwMessageBagData, byte[] bodyByteArray, ref int offSet)
		{
			BaseObject pwBaseObject = BaseParseUtility.ReadClassEx<BaseObject>(bodyByteArray, ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);
			// The state is read back as an Int32 and cast. The cast does no range check, so a
			// number outside the defined DeviceState members still becomes a DeviceState.
			DeviceState pwState = (DeviceState)BaseParseUtility.ReadInt32(bodyByteArray, ref offSet);
			
			
			
			// Add appends, so the object lands at index 0 and the state at 1 only when the list
			// was empty on entry.
			pwMessageBagData.Add(pwBaseObject);
			pwMessageBagData.Add(pwState);
			
            
			return;
		}
        #endregion
	}
	
	 
	/// <summary>
	/// 签到卡推送
	/// </summary>
	public class MsgAnalyze_0x0000F00A: IMsgAnalyze
	{
			
				
		public int MsgID
		{
			get
			{
				return 0x0000F00A;
			}
		}
		
		public MsgType MsgType
		{
			get
			{
				return MsgType.Request;
			}
		}
		
		#region Notify
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
			AttendanceSignCardType signType = (AttendanceSignCardType)(msgDataList[0]);
			List<BaseTagRecord> cardList = msgDataList[1] as List<BaseTagRecord>;
			// The layout is sign type, card list, then call type, and ToBody reads them back in
			// that sequence.
			CmdType callType = (CmdType)msgDataList[2];
			
			BaseParseUtility.WriteObject<AttendanceSignCardType>(stream, signType);
			BaseParseUtility.WriteClassList<List<BaseTagRecord>, BaseTagRecord>(stream, cardList);
			BaseParseUtility.WriteObject<CmdType>(stream, callType);
			
            
			return;
        }
		
		public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
			AttendanceSignCardType signType = (AttendanceSignCardType)BaseParseUtility.ReadInt32(bytes, ref offSet);
			// The list sits between two Int32-read enums, so ReadClassList must leave offSet
			// exactly at the start of callType; otherwise the call type is read from the wrong
			// bytes.
			List<BaseTagRecord> cardList = BaseParseUtility.ReadClassList<List<BaseTagRecord>, BaseTagRecord>(bytes, ref offSet);
			CmdType callType = (CmdType)BaseParseUtility.ReadInt32(bytes, ref offSet);
			
			
			msgDataList.Add(signType);
			msgDataList.Add(cardList);
			msgDataList.Add(callType);
			
            return;
        }
        #endregion
	}
	
	 
	/// <summary>
	/// 对象操作推送实体
	/// </summary>
	public class MsgAnalyze_0x0000F009: IMsgAnalyze
	{
			
				
		public int MsgID
		{
			get
			{
				return 0x0000F009;
			}
		}
		
		public MsgType MsgType
		{
			get
			{
				return MsgType.Request;
			}
		}
		
		#region Notify
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
			BaseObject callObject = msgDataList[0] as BaseObject;
			BaseObject currentObject = msgDataList[1] as BaseObject;
			ObjectType objectType = (ObjectType)msgDataList[2];
			
			// Both objects are BaseObject, so only their order tells the caller object from the
			// current one; swapping the writes or the reads would swap their roles without an
			// error.
			BaseParseUtility.WriteClassEx<BaseObject>(stream, callObject);
			BaseParseUtility.WriteClassEx<BaseObject>(stream, currentObject);
			BaseParseUtility.WriteObject<ObjectType>(stream, objectType);
			
            
			return;
        }
		
		public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
			BaseObject callObject = BaseParseUtility.ReadClassEx<BaseObject>(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);
			BaseObject currentObject = BaseParseUtility.ReadClassEx<BaseObject>(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);
			ObjectType objectType = (ObjectType)BaseParseUtility.ReadInt32(bytes, ref offSet);
			
			
			msgDataList.Add(callObject);
			msgDataList.Add(currentObject);
			msgDataList.Add(objectType);
			
            return;
        }
        #endregion
	}
	
	 
	/// <summary>
	/// Token推送
	/// </summary>
	public class MsgAnalyze_0x0000F008: IMsgAnalyze
	{
			
				
		public int MsgID
		{
			get
			{
				return 0x0000F008;
			}
		}
		
		public MsgType MsgType
		{
			get
			{
				return MsgType.Request;
			}
		}
		
		#region Notify

		public void ToBytes(Stream stream, List<object> pwMessageBagData)
        {
			// Casting null to string succeeds, so a null entry reaches WriteObject as a null
			// string; a non-string entry throws InvalidCastException.
			string pwAppID = (string)pwMessageBagData[0];
			string pwToken = (string)pwMessageBagData[1];
			
			
			BaseParseUtility.WriteObject(stream, pwAppID);
			BaseParseUtility.WriteObject(stream, pwToken);
			
            
			return;
        }
		
		public void ToBody(List<object> pwMessageBagData, byte[] bodyByteArray, ref int offSet)
		{
			// The two strings share a type, so only their order keeps the app ID and the token
			// apart.
			string pwAppID = BaseParseUtility.ReadString(bodyByteArray, ref offSet);
			string pwToken = BaseParseUtility.ReadString(bodyByteArray, ref offSet);
			
			
			
			pwMessageBagData.Add(pwAppID);
			pwMessageBagData.Add(pwToken);
			
            
			return;
		}
        #endregion
	}
	
	 
	/// <summary>
	/// 视频业务推送
	/// </summary>
	public class MsgAnalyze_0x0000F007: IMsgAnalyze
	{
			
				
		public int MsgID
		{
			get
			{
				return 0x0000F007;
			}
		}
		
		public MsgType MsgType
		{
			get
			{
				return MsgType.Request;
			}
		}
		
		#region Notify
        public void ToBytes(Stream stream, List<object> pwMessageBagData)
        {
			BaseObject baseObject = pwMessageBagData[0] as BaseObject;
			// A direct cast of a reference type: a wrong type throws, and null is passed to
			// WriteClass unchanged.
			VideoStateInfo pwInfo = (VideoStateInfo)pwMessageBagData[1];
			
			
			BaseParseUtility.WriteClassEx<BaseObject>(stream, baseObject);
			BaseParseUtility.WriteClass<VideoStateInfo>(stream, pwInfo, true);
            
			return;
        }
		
		public void ToBody(List<object> pwMessageBagData, byte[] bodyByteArray, ref int offSet)
		{
			BaseObject baseObject = BaseParseUtility.ReadClassEx<BaseObject>(bodyByteArray, ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);
			// The same true flag used by WriteClass in ToBytes is passed here.
			VideoStateInfo pwInfo = BaseParseUtility.ReadClass<VideoStateInfo>(bodyByteArray, ref offSet, true);
			
			
			
			pwMessageBagData.Add(baseObject);
			pwMessageBagData.Add(pwInfo);
			
            
			return;
		}
        #endregion
	}
	
}
