/*
 * Base model for services: a Container whose ObjectType is Service.
 */
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using System.IO;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// 基础服务模型
    /// </summary>
    public class BaseService : Container
    {
        public BaseService()
            : base()
        { }     
            
        public override ObjectType ObjectType
        {
            get { return ObjectType.Service; }
        }

        /// <summary>
        /// Both overrides are empty, so nothing follows the Container data; YKTService overrides
        /// them to append its fields.
        /// </summary>
        protected override void WriteRestData(Stream stream)
        {
        }
        protected override void ReadRestData(byte[] fullData, ref int offSet)
        {
        }
    }
}
