/*
 * Holds database connection settings as plain settable properties with no validation; unset
 * strings stay null and IsUseUserName stays false.
 */
using Selnetix.DataBase;
using Selnetix.DataStructure;

namespace Selnetix.Interop.School
{
	public class DBInfo
	{
		public DataBaseType CurrentDBType { get; set; }
		public string DBPath { get; set; }
		public string DBServiceName { get; set; }
		public string DBName { get; set; }
		public string UserName { get; set; }
		public string Pwd { get; set; }
		public bool IsUseUserName { get; set; }

	}
}
