/*
 * Message analyzers for the Serial group. All of them report MsgType.Response and carry an empty
 * body: ToBytes writes nothing, and ToBody adds nothing to the list and leaves offSet where it
 * was. The five classes differ only in their MsgID values.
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
	/// 关闭串口连接
	/// </summary>
	public class MsgAnalyze_0x00004005: IMsgAnalyze
	{
			
				
		public int MsgID
		{
			get
			{
				return 0x00004005;
			}
		}
		
		public MsgType MsgType
		{
			get
			{
				// Response marks the direction of this message, while its body stays empty.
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
			
			
			// Because offSet is not advanced, a caller that reads on after this body starts at the
			// same position it passed in.
			return;
		}
        #endregion
	}
	
	 
	/// <summary>
	/// 串口执行命令
	/// </summary>
	public class MsgAnalyze_0x00004003: IMsgAnalyze
	{
			
				
		public int MsgID
		{
			get
			{
				return 0x00004003;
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
	/// 打开串口连接
	/// </summary>
	public class MsgAnalyze_0x00004004: IMsgAnalyze
	{
			
				
		public int MsgID
		{
			get
			{
				return 0x00004004;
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
	/// PW串口响应
	/// </summary>
	public class MsgAnalyze_0x00004002: IMsgAnalyze
	{
			
				
		public int MsgID
		{
			get
			{
				return 0x00004002;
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
	/// 获取串口状态
	/// </summary>
	public class MsgAnalyze_0x00004001: IMsgAnalyze
	{
			
				
		public int MsgID
		{
			get
			{
				return 0x00004001;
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
	
}
