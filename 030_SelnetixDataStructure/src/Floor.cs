/*
 * Floor host as a Container tagged with the Floor object type; it stores nothing extra, so writing
 * and reading delegate straight to Container and the byte layout is unchanged.
 */
using System;
using System.IO;
using Selnetix.Comm.Helper;
using Selnetix.Comm;
using Selnetix.DataBase;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// 落地主机
    /// </summary>
    [Serializable]
    public class Floor : Container
    {
        public override ObjectType ObjectType
        {
            get { return Selnetix.DataStructure.ObjectType.Floor; }
        }

        protected override void WriteRestData(Stream stream)
        {
            //写入基类中的数据
            base.WriteRestData(stream);
        }

        protected override void ReadRestData(byte[] fullData, ref int offSet)
        {
            //读取基类中的数据
            base.ReadRestData(fullData, ref offSet);
        }
    }
}
