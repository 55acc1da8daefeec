/*
 * Message analyzers that report MsgType.Response, each tied to one fixed ID. Many have empty
 * bodies. The others serialize the items in msgDataList by position into the stream, then rebuild
 * them from a byte array by advancing the shared ref offSet and appending to the list in the same
 * order. The dictionary case writes a count followed by key and value pairs, and reads them back
 * while skipping repeated keys. The read order in every ToBody must mirror the write order in its
 * ToBytes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Schema;
using System.Xml.Serialization;

using Selnetix.Comm;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
	/// <summary>
	/// 获取服务地址
	/// </summary>
	public class MsgAnalyze_0x00010021: IMsgAnalyze
	{
			
				
		public int MsgID
		{
			get
			{
				return 0x00010021;
			}
		}
		
		public MsgType MsgType
		{
			get
			{
				// The classes in this group report Response, whether or not they carry a body.
				return MsgType.Response;
			}
		}
		
		#region Serial
		public void ToBytes(Stream stream, List<object> msgDataList)
        {
			
			
			// An empty body: nothing is written, and offSet comes back unchanged.
			return;
        }
		
		public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
			
			
			return;
		}
        #endregion
	}
	
	 
	/// <summary>
	/// 编辑操作员
	/// </summary>
	public class MsgAnalyze_0x00010020: IMsgAnalyze
	{
			
				
		public int MsgID
		{
			get
			{
				return 0x00010020;
			}
		}
		
		public MsgType MsgType
		{
			get
			{
				return MsgType.Response;
			}
		}
		
		#region Serial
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
	/// 删除操作员
	/// </summary>
	public class MsgAnalyze_0x0001001F: IMsgAnalyze
	{
			
				
		public int MsgID
		{
			get
			{
				return 0x0001001F;
			}
		}
		
		public MsgType MsgType
		{
			get
			{
				return MsgType.Response;
			}
		}
		
		#region Serial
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
	/// 根据公交卡ID获取指定信息
	/// </summary>
	public class MsgAnalyze_0x0001001E: IMsgAnalyze
	{
			
				
		public int MsgID
		{
			get
			{
				return 0x0001001E;
			}
		}
		
		public MsgType MsgType
		{
			get
			{
				return MsgType.Response;
			}
		}
		
		#region Serial
		public void ToBytes(Stream stream, List<object> msgDataList)
        {
			
			bool isScaned = default(bool);
			// Unboxing to bool throws NullReferenceException on null and InvalidCastException on
			// any other boxed type.
			isScaned = (bool)msgDataList[0];
			// The item must be a boxed Int32 exactly; a boxed long or short throws
			// InvalidCastException even if its value fits.
			Int32 scanTime = (Int32)msgDataList[1];
			// With as, a non-SerialPortDeviceInfo item becomes null instead of throwing.
			SerialPortDeviceInfo deviceInfo = msgDataList[2] as SerialPortDeviceInfo;
			
			
			
			// The fields go out as bool, Int32, then device info, matching the ReadBoolean,
			// ReadInt32 and ReadClass sequence in ToBody.
			BaseParseUtility.WriteObject(stream, isScaned);
			BaseParseUtility.WriteObject(stream, scanTime);
			BaseParseUtility.WriteClass<SerialPortDeviceInfo>(stream, deviceInfo, true);
            
			return;
        }
		
		public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
			bool isScaned = default(bool);
			isScaned = BaseParseUtility.ReadBoolean(bytes, ref offSet);
			Int32 scanTime = BaseParseUtility.ReadInt32(bytes, ref offSet);
			SerialPortDeviceInfo deviceInfo = BaseParseUtility.ReadClass<SerialPortDeviceInfo>(bytes, ref offSet, true);
			
			
			// The three items land at indices 0, 1 and 2 only if the list was empty when ToBody
			// was called.
			msgDataList.Add(isScaned);
			msgDataList.Add(scanTime);
			msgDataList.Add(deviceInfo);
			
            return;
        }
        #endregion
	}
	
	 
	/// <summary>
	/// 暂停批量操作
	/// </summary>
	public class MsgAnalyze_0x0001001D: IMsgAnalyze
	{
			
				
		public int MsgID
		{
			get
			{
				return 0x0001001D;
			}
		}
		
		public MsgType MsgType
		{
			get
			{
				return MsgType.Response;
			}
		}
		
		#region Serial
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
	/// 开始执行批量操作
	/// </summary>
	public class MsgAnalyze_0x0001001C: IMsgAnalyze
	{
			
				
		public int MsgID
		{
			get
			{
				return 0x0001001C;
			}
		}
		
		public MsgType MsgType
		{
			get
			{
				return MsgType.Response;
			}
		}
		
		#region Serial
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
	/// 获取批量处理状态
	/// </summary>
	public class MsgAnalyze_0x0001001B: IMsgAnalyze
	{
			
				
		public int MsgID
		{
			get
			{
				return 0x0001001B;
			}
		}
		
		public MsgType MsgType
		{
			get
			{
				return MsgType.Response;
			}
		}
		
		#region Serial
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
	/// 根据打卡卡ID获取指定信息
	/// </summary>
	public class MsgAnalyze_0x0001001A: IMsgAnalyze
	{
			
				
		public int MsgID
		{
			get
			{
				return 0x0001001A;
			}
		}
		
		public MsgType MsgType
		{
			get
			{
				return MsgType.Response;
			}
		}
		
		#region Serial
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
	/// 编辑排班信息
	/// </summary>
	public class MsgAnalyze_0x00010019: IMsgAnalyze
	{
			
				
		public int MsgID
		{
			get
			{
				return 0x00010019;
			}
		}
		
		public MsgType MsgType
		{
			get
			{
				return MsgType.Response;
			}
		}
		
		#region Serial
		public void ToBytes(Stream stream, List<object> msgDataList)
        {
			// The item must be a List<AttendanceArrange> (or a subclass of it); an array or
			// another collection type becomes null through as.
			List<AttendanceArrange> arrangeInfo = msgDataList[0] as List<AttendanceArrange>;
			BaseParseUtility.WriteClassList<List<AttendanceArrange>, AttendanceArrange>(stream, arrangeInfo);
			
			
			return;
        }
		
		public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
			// ReadClassList is given the same list and element type pair that WriteClassList uses
			// in ToBytes.
			List<AttendanceArrange> arrangeInfo = BaseParseUtility.ReadClassList<List<AttendanceArrange>, AttendanceArrange>(bytes, ref offSet);
			msgDataList.Add(arrangeInfo);
			
			
			return;
		}
        #endregion
	}
	
	 
	/// <summary>
	/// 删除指定持卡人的指纹信息
	/// </summary>
	public class MsgAnalyze_0x00010018: IMsgAnalyze
	{
			
				
		public int MsgID
		{
			get
			{
				return 0x00010018;
			}
		}
		
		public MsgType MsgType
		{
			get
			{
				return MsgType.Response;
			}
		}
		
		#region Serial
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
	/// 获取公交卡信息
	/// </summary>
	public class MsgAnalyze_0x00010017: IMsgAnalyze
	{
			
				
		public int MsgID
		{
			get
			{
				return 0x00010017;
			}
		}
		
		public MsgType MsgType
		{
			get
			{
				return MsgType.Response;
			}
		}
		
		#region Serial
		public void ToBytes(Stream stream, List<object> msgDataList)
        {
			// The item must be a boxed Int32; other numeric types throw InvalidCastException on
			// unboxing.
			Int32 timeSpan = (Int32)msgDataList[0];
			BaseParseUtility.WriteObject(stream, timeSpan);
			
			
			return;
        }
		
		public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
			Int32 timeSpan = BaseParseUtility.ReadInt32(bytes, ref offSet);
			msgDataList.Add(timeSpan);
			
			
			return;
		}
        #endregion
	}
	
	 
	/// <summary>
	/// 删除指定持卡人
	/// </summary>
	public class MsgAnalyze_0x00010016: IMsgAnalyze
	{
			
				
		public int MsgID
		{
			get
			{
				return 0x00010016;
			}
		}
		
		public MsgType MsgType
		{
			get
			{
				return MsgType.Response;
			}
		}
		
		#region Serial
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
	/// 获取服务密钥
	/// </summary>
	public class MsgAnalyze_0x00010015: IMsgAnalyze
	{
			
				
		public int MsgID
		{
			get
			{
				return 0x00010015;
			}
		}
		
		public MsgType MsgType
		{
			get
			{
				return MsgType.Response;
			}
		}
		
		#region Serial
		public void ToBytes(Stream stream, List<object> msgDataList)
        {
			// All three fields are strings, so only their position keeps them apart: reordering
			// the writes without the reads would silently shuffle the values.
			string appName = (string)msgDataList[0];
			string relayServerAddress = (string)msgDataList[1];
			string webApplicationName = (string)msgDataList[2];
			
			BaseParseUtility.WriteObject(stream, appName);
			BaseParseUtility.WriteObject(stream, relayServerAddress);
			BaseParseUtility.WriteObject(stream, webApplicationName);
			
			
			return;
        }
		
		public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
			string appName = BaseParseUtility.ReadString(bytes, ref offSet);
			string relayServerAddress = BaseParseUtility.ReadString(bytes, ref offSet);
			string webApplicationName = BaseParseUtility.ReadString(bytes, ref offSet);
			
			
			msgDataList.Add(appName);
			msgDataList.Add(relayServerAddress);
			msgDataList.Add(webApplicationName);
			
            return;
        }
        #endregion
	}
	
	 
	/// <summary>
	/// 获取设备状态
	/// </summary>
	public class MsgAnalyze_0x00010014: IMsgAnalyze
	{
			
				
		public int MsgID
		{
			get
			{
				return 0x00010014;
			}
		}
		
		public MsgType MsgType
		{
			get
			{
				return MsgType.Response;
			}
		}
		
		#region Serial
		public void ToBytes(Stream stream, List<object> msgDataList)
        {
			Dictionary<string, VideoStateInfo> deviceDictionary = msgDataList[0] as Dictionary<string, VideoStateInfo>;
			// A count prefix comes before the pairs. For example, {"a": x, "b": y} goes out as 2,
			// "a", x, "b", y. A null dictionary, including one produced by as from a wrong-typed
			// item, throws NullReferenceException here.
			BaseParseUtility.WriteObject(stream, deviceDictionary.Count);
			
			foreach (KeyValuePair<string, VideoStateInfo> videoState in deviceDictionary)
			{
				BaseParseUtility.WriteObject(stream, videoState.Key);
				// ToBody reads each value with ReadClass and the same true flag.
				BaseParseUtility.WriteClass<VideoStateInfo>(stream, videoState.Value, true);
			}
        	
			return;
        }
		
		public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
			Dictionary<string, VideoStateInfo> deviceDictionary = new Dictionary<string, VideoStateInfo>();
			// The count comes from the bytes. Zero or a negative number skips the loop and yields
			// an empty dictionary.
			int total = BaseParseUtility.ReadInt32(bytes, ref offSet);
			
			for (int i = 0 ; i < total ; i ++)
			{
				string key = BaseParseUtility.ReadString(bytes, ref offSet);
				// The value is read even when its key is already present, so offSet stays aligned
				// with the next pair.
				VideoStateInfo value = BaseParseUtility.ReadClass<VideoStateInfo>(bytes, ref offSet, true);
				
				// The first pair for a key wins. With a count of 3 and the keys "A", "B", "A", the
				// dictionary keeps two entries, and "A" maps to the first value. The guard also
				// keeps Add from throwing ArgumentException on the repeat.
				if (!deviceDictionary.ContainsKey(key))
				{
					deviceDictionary.Add(key, value);
				}
			}
			
			msgDataList.Add(deviceDictionary);
			
			return;
        }
        #endregion
	}
	
	 
	/// <summary>
	/// 矫正设备时钟
	/// </summary>
	public class MsgAnalyze_0x00010013: IMsgAnalyze
	{
			
				
		public int MsgID
		{
			get
			{
				return 0x00010013;
			}
		}
		
		public MsgType MsgType
		{
			get
			{
				return MsgType.Response;
			}
		}
		
		#region Serial
		public void ToBytes(Stream stream, List<object> msgDataList)
        {
			// Unboxing requires a boxed DateTime, and ReadDateTime in ToBody must consume exactly
			// what WriteObject writes for it.
			DateTime pwDateTime = (DateTime)msgDataList[0];
			BaseParseUtility.WriteObject(stream, pwDateTime);
			
			
			return;
        }
		
		public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
			DateTime pwDateTime = BaseParseUtility.ReadDateTime(bytes, ref offSet);
			msgDataList.Add(pwDateTime);
			
			
			return;
		}
        #endregion
	}
	
	 
	/// <summary>
	/// 读取设备配置信息
	/// </summary>
	public class MsgAnalyze_0x00010012: IMsgAnalyze
	{
			
				
		public int MsgID
		{
			get
			{
				return 0x00010012;
			}
		}
		
		public MsgType MsgType
		{
			get
			{
				return MsgType.Response;
			}
		}
		
		#region Serial
		public void ToBytes(Stream stream, List<object> msgDataList)
        {
			BaseObject parameters = msgDataList[0] as BaseObject;
			// The body layout is one BaseObject through WriteClassEx, the same layout used by the
			// 0x00010010 analyzer.
			BaseParseUtility.WriteClassEx<BaseObject>(stream, parameters);
			
			
			return;
        }
		
		public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
			// The CreateInstance<BaseObject> delegate is handed to ReadClassEx to build the
			// returned object.
			BaseObject parameters = BaseParseUtility.ReadClassEx<BaseObject>(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);
			msgDataList.Add(parameters);
			
			
			return;
		}
        #endregion
	}
	
	 
	/// <summary>
	/// 恢复设备出厂设置
	/// </summary>
	public class MsgAnalyze_0x00010011: IMsgAnalyze
	{
			
				
		public int MsgID
		{
			get
			{
				return 0x00010011;
			}
		}
		
		public MsgType MsgType
		{
			get
			{
				return MsgType.Response;
			}
		}
		
		#region Serial
		public void ToBytes(Stream stream, List<object> msgDataList)
        {
			
			
			// The body is empty, so neither the stream, the list nor offSet is touched.
			return;
        }
		
		public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
			
			
			return;
		}
        #endregion
	}
	
	 
	/// <summary>
	/// 设备恢复到出厂状态
	/// </summary>
	public class MsgAnalyze_0x00010010: IMsgAnalyze
	{
			
				
		public int MsgID
		{
			get
			{
				return 0x00010010;
			}
		}
		
		public MsgType MsgType
		{
			get
			{
				return MsgType.Response;
			}
		}
		
		#region Serial
		public void ToBytes(Stream stream, List<object> msgDataList)
        {
			BaseObject parameters = msgDataList[0] as BaseObject;
			// With as, a wrong-typed item becomes null before it is written. ToBody reads the
			// object back through CreateInstance<BaseObject> and appends it at the end of the
			// list.
			BaseParseUtility.WriteClassEx<BaseObject>(stream, parameters);
			
			
			return;
        }
		
		public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
			BaseObject parameters = BaseParseUtility.ReadClassEx<BaseObject>(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);
			msgDataList.Add(parameters);
			
			
			return;
		}
        #endregion
	}
	
}
