/*
 * Defines the common base entity for this data layer: it holds identity, name, remark and
 * timestamps, serializes them to a byte layout that subclasses extend, and stores that layout as a
 * hex blob in the ObjectInfo or ObjectCloud table. A static constructor builds a table of direct
 * parent-to-child type links and a set of tree-displayed types, and registers a shared
 * InstanceCreator. IsSubclassOf, IsTreeObjectOf, GetChildType and TryGetChildEntityID all query
 * that link table. Write and Read must stay mirrored: base fields first, then subclass rest data,
 * then ServiceID. SaveDataAsEntity, FillObject and the database methods all go through that same
 * byte form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnetix.Comm;

namespace Selnetix.DataStructure
{   //通用对象信息
    /// <summary>
    /// Base of every entity type. Subclasses report their own ObjectType and override WriteRestData
    /// and ReadRestData to append their own fields. The Serializable attribute is needed by Clone,
    /// which round-trips the object through BinaryFormatter.
    /// </summary>
    [Serializable]
    public class BaseObject : BaseNotifyPropertyChanged, IStructSerializableEX, IStructSerializable
    {
        /// <summary>
        /// 实体间的父子关系
        /// </summary>
        private static Dictionary<ObjectType, HashSet<ObjectType>> RelationDic;
        /// <summary>
        /// 树结构类型
        /// </summary>
        private static HashSet<ObjectType> TreeTypeSet;
        /// <summary>
        /// 静态构造
        /// </summary>
        static BaseObject()
        {
            // Both tables are static and are filled once, when the type is first used. RelationDic
            // holds only direct links: each key maps to the types listed as its immediate
            // children. Deeper descendants are found by the recursive helpers below.
            RelationDic = new Dictionary<ObjectType, HashSet<ObjectType>>();
            TreeTypeSet = new HashSet<ObjectType>();

            //初始化实体父子关系
            foreach (ObjectType entityID in Enum.GetValues(typeof(ObjectType)))
            {
                // Every enum value except 0 gets an empty set before any links are added. This
                // lets the indexer calls below find a key for each nonzero type, and leaf types
                // map to an empty set rather than being absent. A value of 0 has no entry, so
                // GetChildType returns null for it and the recursive helpers treat it as
                // childless.
                if (entityID != 0)
                {
                    RelationDic.Add(entityID, new HashSet<ObjectType>());
                }
            }

            //添加主要关联关系
            RelationDic[ObjectType.BaseObject].Add(ObjectType.Operator);
            RelationDic[ObjectType.BaseObject].Add(ObjectType.Administrator);
            RelationDic[ObjectType.BaseObject].Add(ObjectType.OperatorGroup);
            RelationDic[ObjectType.BaseObject].Add(ObjectType.AdministratorGroup);
            RelationDic[ObjectType.BaseObject].Add(ObjectType.AttendanceRule);
            RelationDic[ObjectType.BaseObject].Add(ObjectType.AttendanceClasses);

            RelationDic[ObjectType.BaseObject].Add(ObjectType.PrivilegeObject);


            // OperatorGroup is also a child of BaseObject and Container, and Operator is a child
            // of BaseObject. These two links therefore make AdministratorGroup and Administrator
            // reachable by more than one path.
            RelationDic[ObjectType.OperatorGroup].Add(ObjectType.AdministratorGroup);
            RelationDic[ObjectType.Operator].Add(ObjectType.Administrator);

            RelationDic[ObjectType.Service].Add(ObjectType.YKTService);
            RelationDic[ObjectType.Service].Add(ObjectType.AppService);
            RelationDic[ObjectType.Service].Add(ObjectType.WebService);


            // Group is listed under DeviceServer, Organize and Container, so one type can have
            // several parents. The relation is a graph rather than a tree, and the search helpers
            // walk every branch that could reach a type.
            RelationDic[ObjectType.DeviceServer].Add(ObjectType.Group);

            RelationDic[ObjectType.Organize].Add(ObjectType.Group);

            RelationDic[ObjectType.Container].Add(ObjectType.CloudService);
            RelationDic[ObjectType.Container].Add(ObjectType.DeviceServer);
            RelationDic[ObjectType.Container].Add(ObjectType.Organize);
            RelationDic[ObjectType.Container].Add(ObjectType.CardManager);

            RelationDic[ObjectType.Container].Add(ObjectType.NoDistributionGroup);
            RelationDic[ObjectType.Container].Add(ObjectType.Group);
            RelationDic[ObjectType.Container].Add(ObjectType.Police);
            RelationDic[ObjectType.Container].Add(ObjectType.LocalPolice);
            RelationDic[ObjectType.Container].Add(ObjectType.Area);
            RelationDic[ObjectType.Container].Add(ObjectType.Building);
            RelationDic[ObjectType.Container].Add(ObjectType.Floor);
            RelationDic[ObjectType.Container].Add(ObjectType.Room);
            RelationDic[ObjectType.Container].Add(ObjectType.Device);
            RelationDic[ObjectType.Container].Add(ObjectType.OperatorGroup);

            // BHCommDoor and BHCommDevice are direct children of Container here, and they are also
            // reached through Door and MJNetDevice below. TryGetChildEntityID's Contains check
            // skips a type it has already collected instead of expanding its subtree again.
            RelationDic[ObjectType.Container].Add(ObjectType.BHCommDoor);
            RelationDic[ObjectType.Container].Add(ObjectType.BHCommDevice);

            RelationDic[ObjectType.Device].Add(ObjectType.MJNetDevice);
            RelationDic[ObjectType.Device].Add(ObjectType.Door);
            RelationDic[ObjectType.Device].Add(ObjectType.MJSerialPortDevice);

            RelationDic[ObjectType.Device].Add(ObjectType.Video);
            RelationDic[ObjectType.Device].Add(ObjectType.LED);

            RelationDic[ObjectType.MJSerialPortDevice].Add(ObjectType.DK402_SP);
            RelationDic[ObjectType.MJSerialPortDevice].Add(ObjectType.U20C);
            RelationDic[ObjectType.MJSerialPortDevice].Add(ObjectType.U20W);

            RelationDic[ObjectType.MJNetDevice].Add(ObjectType.DK402);
            RelationDic[ObjectType.MJNetDevice].Add(ObjectType.DK808);
            RelationDic[ObjectType.MJNetDevice].Add(ObjectType.S7);
            RelationDic[ObjectType.MJNetDevice].Add(ObjectType.BHCommDevice);
            RelationDic[ObjectType.MJNetDevice].Add(ObjectType.F390CommDevice);
            RelationDic[ObjectType.MJNetDevice].Add(ObjectType.F398CommDevice);

            RelationDic[ObjectType.MJNetDevice].Add(ObjectType.CU5816A);
            RelationDic[ObjectType.MJNetDevice].Add(ObjectType.F396Device);


            // Each model listed here keeps the empty set from the initial loop, so it has no
            // children of its own. It still counts as a descendant of BHCommDevice, MJNetDevice,
            // Device and Container.
            RelationDic[ObjectType.BHCommDevice].Add(ObjectType.BL101);
            RelationDic[ObjectType.BHCommDevice].Add(ObjectType.BL201);

            RelationDic[ObjectType.BHCommDevice].Add(ObjectType.BL401);
            RelationDic[ObjectType.BHCommDevice].Add(ObjectType.BH801);
            RelationDic[ObjectType.BHCommDevice].Add(ObjectType.BH802);
            RelationDic[ObjectType.BHCommDevice].Add(ObjectType.BH804);
            RelationDic[ObjectType.BHCommDevice].Add(ObjectType.BR101);
            RelationDic[ObjectType.BHCommDevice].Add(ObjectType.BR201);
            RelationDic[ObjectType.BHCommDevice].Add(ObjectType.BR401);
            RelationDic[ObjectType.BHCommDevice].Add(ObjectType.FC8810A);
            RelationDic[ObjectType.BHCommDevice].Add(ObjectType.FC8820A);
            RelationDic[ObjectType.BHCommDevice].Add(ObjectType.FC8840A);
            RelationDic[ObjectType.BHCommDevice].Add(ObjectType.MC5812T);
            RelationDic[ObjectType.BHCommDevice].Add(ObjectType.MC5824T);
            RelationDic[ObjectType.BHCommDevice].Add(ObjectType.MC5848T);
            RelationDic[ObjectType.BHCommDevice].Add(ObjectType.MC5812R);
            RelationDic[ObjectType.BHCommDevice].Add(ObjectType.MC5824R);
            RelationDic[ObjectType.BHCommDevice].Add(ObjectType.MC5848R);
            RelationDic[ObjectType.BHCommDevice].Add(ObjectType.FC8910A);
            RelationDic[ObjectType.BHCommDevice].Add(ObjectType.FC8920A);
            RelationDic[ObjectType.BHCommDevice].Add(ObjectType.FC8940A);
            RelationDic[ObjectType.BHCommDevice].Add(ObjectType.BM601);
            RelationDic[ObjectType.BHCommDevice].Add(ObjectType.BM602);
            RelationDic[ObjectType.BHCommDevice].Add(ObjectType.BM604);


            RelationDic[ObjectType.F390CommDevice].Add(ObjectType.F390);
            RelationDic[ObjectType.F390CommDevice].Add(ObjectType.F380);
            RelationDic[ObjectType.F390CommDevice].Add(ObjectType.F370);
            RelationDic[ObjectType.F390CommDevice].Add(ObjectType.F360);
            RelationDic[ObjectType.F390CommDevice].Add(ObjectType.F371);
            RelationDic[ObjectType.F390CommDevice].Add(ObjectType.F392);
            RelationDic[ObjectType.F390CommDevice].Add(ObjectType.F372);

            RelationDic[ObjectType.F398CommDevice].Add(ObjectType.F395);
            RelationDic[ObjectType.F398CommDevice].Add(ObjectType.F397);
            RelationDic[ObjectType.F398CommDevice].Add(ObjectType.F398);

            // F394Device sits below F396Device, which sits below MJNetDevice.
            // IsSubclassOf(F394Device, Device) therefore needs three hops: Device to MJNetDevice,
            // then to F396Device, then to F394Device.
            RelationDic[ObjectType.F396Device].Add(ObjectType.F394Device);

            RelationDic[ObjectType.Door].Add(ObjectType.DK402Door);
            RelationDic[ObjectType.Door].Add(ObjectType.DK808Door);
            RelationDic[ObjectType.Door].Add(ObjectType.S7Door);
            RelationDic[ObjectType.Door].Add(ObjectType.BHCommDoor);
            RelationDic[ObjectType.Door].Add(ObjectType.F390CommDoor);
            RelationDic[ObjectType.Door].Add(ObjectType.F398CommDoor);
            RelationDic[ObjectType.Door].Add(ObjectType.F396Door);

            RelationDic[ObjectType.Virtual].Add(ObjectType.SearchDev);

            // The creator is set up after the relation table and registered against this assembly
            // with BaseObject as the base. Create and SaveDataAsEntity then ask it for an instance
            // by integer type id.
            InstanceCreator = new InstanceCreator();
            InstanceCreator.RegisterObjectType<BaseObject>(typeof(BaseObject).Assembly);

            // Lists the types that count as tree nodes directly. IsTreeObjectOf also accepts any
            // descendant of these through RelationDic, so device and door models need not be
            // listed one by one.
            TreeTypeSet = new HashSet<ObjectType>();
            TreeTypeSet.Add(ObjectType.DeviceServer);
            TreeTypeSet.Add(ObjectType.Organize);
            TreeTypeSet.Add(ObjectType.CardManager);
            TreeTypeSet.Add(ObjectType.NoDistributionGroup);
            TreeTypeSet.Add(ObjectType.Group);
            TreeTypeSet.Add(ObjectType.OperatorGroup);
            TreeTypeSet.Add(ObjectType.Operator);
            TreeTypeSet.Add(ObjectType.Area);
            TreeTypeSet.Add(ObjectType.Device);

            TreeTypeSet.Add(ObjectType.Area);
            TreeTypeSet.Add(ObjectType.Building);
            TreeTypeSet.Add(ObjectType.Room);
            TreeTypeSet.Add(ObjectType.Personnel);
            TreeTypeSet.Add(ObjectType.Floor);
            TreeTypeSet.Add(ObjectType.Door);
            TreeTypeSet.Add(ObjectType.Video);
            TreeTypeSet.Add(ObjectType.LED);

            TreeTypeSet.Add(ObjectType.Police);
            TreeTypeSet.Add(ObjectType.LocalPolice);
        }

        /// <summary>
        /// Name and Remark start as empty strings rather than null. CreateDateTime is the
        /// construction time. ModifyDateTime starts at a fixed early date until an Update or a Read
        /// sets it.
        /// </summary>
        public BaseObject()
        {
            Name = "";
            Remark = "";
            CreateDateTime = DateTime.Now;
            ModifyDateTime = new DateTime(1990, 1, 1);
        }
        /// <summary>
        /// Written as the first field by WriteBaseData. ReadBaseData reads this value and discards
        /// it, so it does not change how a buffer is parsed.
        /// </summary>
        public virtual int VERSION
        {
            get { return 1; }
        }

        /// <summary>
        /// Integer form of the virtual ObjectType. It fills the TypeID column in both tables and is
        /// the key passed to InstanceCreator. A subclass that does not override ObjectType
        /// therefore reports the BaseObject id.
        /// </summary>
        public int TypeID { get { return (int)this.ObjectType; } }

        /// <summary>
        /// 序列化实体
        /// </summary>
        /// <returns></returns>
        public byte[] Write()
        {
            // The field order is fixed: base fields, then subclass rest data, then ServiceID last.
            // Read consumes the same order, so any change here must be mirrored in Read and in
            // every ReadRestData override.
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            WriteBaseData(stream);
            WriteRestData(stream);
            BaseParseUtility.WriteObject(stream, ServiceID);
            return stream.ToArray();
        }

        /// <summary>
        /// 反序列化实体
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offSet"></param>
        public void Read(byte[] buffer, ref int offSet)
        {
            // Reads in the order Write produced and advances offSet past each field it consumes.
            ReadBaseData(buffer, ref offSet);
            ReadRestData(buffer, ref offSet);
            // ServiceID is read only when bytes remain after the rest data. A buffer that ends
            // exactly there leaves ServiceID at its current value instead of throwing.
            if (buffer.Length > offSet)
            {
                ServiceID = BaseParseUtility.ReadInt32(buffer, ref offSet);
            }
        }

        /// <summary>
        /// Subclasses override this to identify themselves. TypeID, Identity and the SQL row keys
        /// all derive from it.
        /// </summary>
        public virtual ObjectType ObjectType
        {
            get { return ObjectType.BaseObject; }
        }

        /// <summary>
        /// Identity of the parent node. It is written and read as part of the base data, so it
        /// travels inside the stored blob rather than in its own column.
        /// </summary>
        public IdentityGUID Parent { get; set; }

        /// <summary>
        /// A new IdentityGUID is built on every get from ObjectType, ID and ServiceID, so it always
        /// reflects the current values.
        /// </summary>
        public IdentityGUID Identity { get { return new IdentityGUID(this.ObjectType, this.ID, ServiceID); } }

        // 与数据库中的ID字段相对应，为每个类唯一，其实冗余的
        public int ID { get; set; }

        // 关联服务ID
        public int ServiceID { get; set; }

        private string m_Name;
        // 名称
        public string Name { get { return m_Name; } set { m_Name = value; OnPropertyChanged("Name"); } }

        private string m_Remark;
        // 备注
        public string Remark { get { return m_Remark; } set { m_Remark = value; OnPropertyChanged("Remark"); } }

        /// <summary>
        /// CreateDateTime has a protected setter, so it changes only through the constructor, Read,
        /// or a subclass. Like ModifyDateTime's setter, it also raises a notification for the
        /// formatted Des text, which has no backing field of its own.
        /// </summary>
        private DateTime m_CreateDateTime;
        // 创建时间
        public DateTime CreateDateTime { get { return m_CreateDateTime; } protected set { m_CreateDateTime = value; OnPropertyChanged("CreateDateTime"); OnPropertyChanged("CreateDateTimeDes"); } }

        /// <summary>
        /// Uses the same 24-hour, zero-padded pattern that the SQL methods use for their timestamp
        /// literals.
        /// </summary>
        public string CreateDateTimeDes { get { return CreateDateTime.ToString("yyyy-MM-dd HH:mm:ss"); } }

        private DateTime m_ModifyDateTime;
        // 修改时间
        public DateTime ModifyDateTime { get { return m_ModifyDateTime; } set { m_ModifyDateTime = value; OnPropertyChanged("ModifyDateTime"); OnPropertyChanged("ModifyDateTimeDes"); } }

        public string ModifyDateTimeDes { get { return ModifyDateTime.ToString("yyyy-MM-dd HH:mm:ss"); } }

        /// <summary>
        /// Shared by all entity types and assigned only in the static constructor.
        /// </summary>
        public static InstanceCreator InstanceCreator
        {
            get;
            private set;
        }

        protected virtual void ReadBaseData(Byte[] fullData, ref int offSet)
        {
            // This first Int32 is the VERSION value written by WriteBaseData. It is read only to
            // move the offset to ID.
            BaseParseUtility.ReadInt32(fullData, ref offSet);
            ID = BaseParseUtility.ReadInt32(fullData, ref offSet);
            // These assignments go through the property setters, so reading a buffer raises change
            // notifications for Name, Remark and both timestamps. ID is an auto-property and
            // raises none.
            Name = BaseParseUtility.ReadString(fullData, ref offSet);
            Remark = BaseParseUtility.ReadString(fullData, ref offSet);
            CreateDateTime = BaseParseUtility.ReadDateTime(fullData, ref offSet);
            ModifyDateTime = BaseParseUtility.ReadDateTime(fullData, ref offSet);
            Parent = BaseParseUtility.ReadClass<IdentityGUID>(fullData, ref offSet);
        }

        /// <summary>
        /// An override must write the same fields, in the same order, that the matching
        /// ReadBaseData override reads.
        /// </summary>
        protected virtual void WriteBaseData(System.IO.Stream stream)
        {
            BaseParseUtility.WriteObject(stream, VERSION);
            BaseParseUtility.WriteObject(stream, ID);
            BaseParseUtility.WriteObject(stream, Name);
            BaseParseUtility.WriteObject(stream, Remark);
            BaseParseUtility.WriteObject(stream, CreateDateTime);
            BaseParseUtility.WriteObject(stream, ModifyDateTime);
            BaseParseUtility.WriteClass<IdentityGUID>(stream, Parent, true);
        }

        /// <summary>
        /// Empty hook. A subclass reads its own fields here in the order its WriteRestData wrote
        /// them; the base type stores nothing between Parent and ServiceID.
        /// </summary>
        protected virtual void ReadRestData(Byte[] fullData, ref int offSet)
        {

        }

        protected virtual void WriteRestData(System.IO.Stream stream)
        {
        }

        /// <summary>
        /// 复制实体
        /// </summary>
        /// <returns></returns>
        public BaseObject SaveDataAsEntity()
        {
            // Copies the entity by writing it to bytes and reading them into a new instance
            // created for the same TypeID. Only what Write serializes is carried over: ID, Name,
            // Remark, both timestamps, Parent, subclass rest data and ServiceID.
            BaseObject entity = InstanceCreator.CreateInstance<BaseObject>(TypeID);
            var data = this.Write();
            int offset = 0;
            entity.Read(data, ref offset);
            return entity;
        }

        /// <summary>
        /// 创建实体
        /// </summary>
        /// <param name="typeID"></param>
        /// <returns></returns>
        public static BaseObject Create(ObjectType typeID)
        {
            // Returns a new, unfilled instance for the given type. The caller still has to use
            // Read or FillObject to load data into it.
            return InstanceCreator.CreateInstance<BaseObject>((int)typeID);
        }

        /// <summary>
        /// 创建实体
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static BaseObject Create(Byte[] data)
        {
            return null;
        }

        /// <summary>
        /// 获取指定实体子类列表
        /// </summary>
        /// <param name="objectType"></param>
        /// <returns></returns>
        public static HashSet<ObjectType> GetChildType(ObjectType objectType)
        {
            // Returns the shared set stored in RelationDic, not a copy, so adding to it changes
            // what IsSubclassOf and TryGetChildEntityID see for every caller. The set holds direct
            // children only.
            if (RelationDic != null && RelationDic.Count > 0 && RelationDic.ContainsKey(objectType))
            {
                return RelationDic[objectType];
            }
            return null;
        }

        /// <summary>
        /// Depth-first search down RelationDic from parentTypeID, looking for childTypeID; a type
        /// counts as a subclass of itself. For example, IsSubclassOf(BL101, Device) misses on
        /// Device's own set and then recurses into its children. The MJNetDevice branch reaches
        /// BHCommDevice, whose set contains BL101.
        /// </summary>
        public static bool IsSubclassOf(ObjectType childTypeID, ObjectType parentTypeID)
        {
            if (childTypeID == parentTypeID)
            {
                return true;
            }
            HashSet<ObjectType> childTypeIDSet;
            // A parent with no entry, or with an empty child set, ends that branch with false.
            // Leaf types always reach the empty-set case.
            if (RelationDic.TryGetValue(parentTypeID, out childTypeIDSet))
            {
                if (childTypeIDSet != null && childTypeIDSet.Count > 0)
                {
                    if (childTypeIDSet.Contains(childTypeID))
                    {
                        return true;
                    }
                    else
                    {
                        // Each child is tried in turn as the new parent, and the method returns on
                        // the first branch that reaches childTypeID. If no branch does, control
                        // falls through to the final false.
                        foreach (ObjectType typeID in childTypeIDSet)
                        {
                            if (IsSubclassOf(childTypeID, typeID))
                            {
                                return true;
                            }
                        }
                    }
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
            return false;
        }

        /// <summary>
        /// True for a type in TreeTypeSet or for a descendant of one. Administrator is true because
        /// it is a child of Operator. CloudService is false because its only parent, Container, is
        /// not in the set.
        /// </summary>
        public static bool IsTreeObjectOf(ObjectType objType)
        {
            if (TreeTypeSet.Contains(objType))
            {
                return true;
            }
            // Types listed in the set were already handled by the Contains check above. Anything
            // else costs one recursive search per tree type.
            foreach (var t in TreeTypeSet)
            {
                if (IsSubclassOf(objType, t))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 通过数据行初始化当前对象
        /// </summary>
        /// <param name="dataRow"></param>
        public virtual void FillObject(System.Data.DataRow dataRow, Action<bool, string> resultAction)
        {
            // Loads the object from a database row's Data blob and reports the outcome through
            // resultAction. Any exception, including one from a malformed blob, is caught and
            // reported as a failure with its message rather than thrown.
            try
            {
                // A null row, a table without a Data column, or a DBNull value is reported as a
                // failure before any field is changed.
                if (dataRow == null || !dataRow.Table.Columns.Contains("Data") || Convert.IsDBNull(dataRow["Data"]))
                {
                    if (resultAction != null)
                        resultAction(false, "初始化数据行为空");
                    return;
                }

                int offset = 0;
                byte[] dataBytes = dataRow["Data"] as byte[];
                offset = 0;
                // The blob is parsed from offset 0, so the Data value must begin with a serialized
                // object.
                this.Read(dataBytes, ref offset);

                // When the row has its own ServiceID column, that value replaces the ServiceID
                // read from the blob. If int.Parse throws here, the blob fields have already been
                // assigned, so the object stays partly filled while failure is reported.
                if (dataRow.Table.Columns["ServiceID"] != null)
                {
                    this.ServiceID = int.Parse(dataRow["ServiceID"].ToString());
                }

                if (resultAction != null)
                    resultAction(true, "");
            }
            catch (Exception exp)
            {
                if (resultAction != null)
                    resultAction(false, exp.Message);
            }
        }

        /// <summary>
        /// Always returns true. The out set holds parentEntityID itself plus every type reachable
        /// below it. For F396Device the result is F396Device and F394Device; a type with no
        /// children, or with no entry, yields a set containing only itself.
        /// </summary>
        public static bool TryGetChildEntityID(ObjectType parentEntityID, out HashSet<ObjectType> entityIDSet)
        {
            entityIDSet = new HashSet<ObjectType>();
            entityIDSet.Add(parentEntityID);

            HashSet<ObjectType> childEntityIDSet;
            if (RelationDic.TryGetValue(parentEntityID, out childEntityIDSet) && childEntityIDSet != null && childEntityIDSet.Count > 0)
            {
                foreach (ObjectType v in childEntityIDSet)
                {
                    // A child that is already collected is skipped without recursing again in this
                    // call. Each recursive call builds its own set, and its members are merged in
                    // here.
                    if (!entityIDSet.Contains(v))
                    {
                        entityIDSet.Add(v);

                        HashSet<ObjectType> set;
                        if (TryGetChildEntityID(v, out set))
                        {
                            foreach (ObjectType item in set)
                            {
                                if (!entityIDSet.Contains(item))
                                {
                                    entityIDSet.Add(item);
                                }
                            }
                        }
                    }
                }
            }
            return true;
        }


        #region 数据库操作

        /// <summary>
        /// 转义SQL文本值
        /// </summary>
        private static string EscapeSqlText(string value, bool escapeBackslash)
        {
            // Null and empty both become an empty string, so the SQL literal is ''. Single quotes
            // are doubled, turning a'b into a''b.
            if (string.IsNullOrEmpty(value))
                return "";
            // Only the MySQL callers pass true. MySQL treats a backslash in a quoted string as an
            // escape character by default, so each backslash is doubled first; SQL Server and
            // Access read it literally.
            if (escapeBackslash)
                value = value.Replace("\\", "\\\\");
            return value.Replace("'", "''");
        }

        /// <summary>
        /// 插入实体(TypeID+ID+ServiceID) 
        /// </summary>
        public virtual void Insert(Action<bool, string> resultAction)
        {
            string sql;
            // One timestamp fills both the CreateDateTime and ModifyDateTime columns. The
            // timestamps stored inside the blob are the object's own and stay as they were.
            DateTime dtNow = DateTime.Now;
            var data = this.Write();
            // default shares the SQL Server and Access branch, so every database type other than
            // MySql gets bracket quoting. The MySql branch differs only in backtick quoting and
            // backslash escaping.
            switch (DBServiceHelper.CurrentDBType)
            {
                case Selnetix.DataBase.DataBaseType.SqlServer:
                case Selnetix.DataBase.DataBaseType.Access:
                default:
                    // The blob is stored as a hex literal. BitConverter.ToString gives text such
                    // as 0A-FF-03, removing the dashes gives 0AFF03, and the format adds the 0x
                    // prefix. Numeric keys go in unquoted; text values go in single quotes after
                    // escaping.
                    sql = string.Format(@"
                INSERT INTO [ObjectInfo]
                            ([TypeID]
                            ,[ID]
                            ,[ServiceID]
                            ,[Name]
                            ,[Remark]
                            ,[CreateDateTime]
                            ,[ModifyDateTime]
                            ,[Data])
                            VALUES
                            ({0}
                            ,{1}
                            ,{2}
                            ,'{3}'
                            ,'{4}'
                            ,'{5}'
                            ,'{6}'
                            ,0x{7})",
                            this.TypeID,
                            this.ID,
                            this.ServiceID,
                            EscapeSqlText(this.Name, false),
                            EscapeSqlText(this.Remark, false),
                            dtNow.ToString("yyyy-MM-dd HH:mm:ss"),
                            dtNow.ToString("yyyy-MM-dd HH:mm:ss"),
                            BitConverter.ToString(data).Replace("-", ""));
                    break;
                case Selnetix.DataBase.DataBaseType.MySql:
                    sql = string.Format(@"
                INSERT INTO `ObjectInfo`
                            (`TypeID`
                            ,`ID`
                            ,`ServiceID`
                            ,`Name`
                            ,`Remark`
                            ,`CreateDateTime`
                            ,`ModifyDateTime`
                            ,`Data`)
                            VALUES
                            ({0}
                            ,{1}
                            ,{2}
                            ,'{3}'
                            ,'{4}'
                            ,'{5}'
                            ,'{6}'
                            ,0x{7})",
                           this.TypeID,
                           this.ID,
                           this.ServiceID,
                           EscapeSqlText(this.Name, true),
                           EscapeSqlText(this.Remark, true),
                           dtNow.ToString("yyyy-MM-dd HH:mm:ss"),
                           dtNow.ToString("yyyy-MM-dd HH:mm:ss"),
                           BitConverter.ToString(data).Replace("-", ""));
                    break;
            }
            // Only the exception argument of the callback decides success; the first argument is
            // not used. If resultAction is null, the outcome is dropped.
            DBServiceHelper.DBService.ExcuteSqlNonQuery(
                sql,
                (erc, exception) =>
                {
                    if (resultAction != null)
                    {
                        if (exception == null)
                        {
                            resultAction(true, "");
                        }
                        else
                        {
                            resultAction(false, exception.Message);
                        }
                    }
                }, false);
        }

        /// <summary>
        ///  更新实体(TypeID+ID+ServiceID) 
        /// </summary>
        public virtual void Update(Action<bool, string> resultAction)
        {
            string sql;
            DateTime dtNow = DateTime.Now;
            // The blob is written before ModifyDateTime changes. The stored Data therefore keeps
            // the previous ModifyDateTime, while the ModifyDateTime column gets dtNow.
            var data = this.Write();

            switch (DBServiceHelper.CurrentDBType)
            {
                case Selnetix.DataBase.DataBaseType.SqlServer:
                case Selnetix.DataBase.DataBaseType.Access:
                default:
                    // Rows are matched on the TypeID, ID and ServiceID triple, the same key that
                    // Insert writes and Delete uses. CreateDateTime is left as stored.
                    sql = string.Format(@"UPDATE [ObjectInfo]
            SET [Name] = '{3}'
            ,[ModifyDateTime] = '{4}'
            ,[Data] = 0x{5}
            ,[Remark] = '{6}'
            WHERE [TypeID] = {0} and [ID] = {1} and [ServiceID] = {2}",
            this.TypeID,
            this.ID,
            this.ServiceID,
            EscapeSqlText(this.Name, false),
            dtNow.ToString("yyyy-MM-dd HH:mm:ss"),
            BitConverter.ToString(data).Replace("-", ""),
            EscapeSqlText(this.Remark, false));
                    break;
                case Selnetix.DataBase.DataBaseType.MySql:
                    sql = string.Format(@"UPDATE `ObjectInfo`
            SET `Name` = '{3}'
            ,`ModifyDateTime` = '{4}'
            ,`Data` = 0x{5}
            ,`Remark` = '{6}'
            WHERE `TypeID` = {0} and `ID` = {1} and `ServiceID` = {2}",
                    this.TypeID,
                    this.ID,
                    this.ServiceID,
                    EscapeSqlText(this.Name, true),
                    dtNow.ToString("yyyy-MM-dd HH:mm:ss"),
                    BitConverter.ToString(data).Replace("-", ""),
                    EscapeSqlText(this.Remark, true));
                    break;
            }
            DBServiceHelper.DBService.ExcuteSqlNonQuery(
                sql,
                (erc, exception) =>
                {
                    if (resultAction != null)
                    {
                        if (exception == null)
                        {
                            // The object's ModifyDateTime moves to the stored time only on
                            // success, and only inside the resultAction branch. A call with a null
                            // callback leaves it unchanged.
                            this.ModifyDateTime = dtNow;
                            resultAction(true, "");
                        }
                        else
                        {
                            resultAction(false, exception.Message);
                        }
                    }
                }, false);

        }

        /// <summary>
        /// 删除实体(TypeID+ID+ServiceID) 
        /// </summary>
        public virtual void Delete(Action<bool, string> resultAction)
        {
            string sql;
            switch (DBServiceHelper.CurrentDBType)
            {
                case Selnetix.DataBase.DataBaseType.SqlServer:
                case Selnetix.DataBase.DataBaseType.Access:
                default:
                    // Deletes by the same key triple; no serialization is needed for this.
                    sql = string.Format(@"DELETE FROM [ObjectInfo] WHERE [TypeID] = {0} and [ID] = {1} and [ServiceID] = {2}", this.TypeID, this.ID, this.ServiceID);
                    break;
                case Selnetix.DataBase.DataBaseType.MySql:
                    sql = string.Format(@"DELETE FROM `ObjectInfo` WHERE `TypeID` = {0} and `ID` = {1} and `ServiceID` = {2}", this.TypeID, this.ID, this.ServiceID);
                    break;
            }
            DBServiceHelper.DBService.ExcuteSqlNonQuery(
               sql,
               (erc, exception) =>
               {
                   if (resultAction != null)
                   {
                       if (exception == null)
                       {
                           resultAction(true, "");
                       }
                       else
                       {
                           resultAction(false, exception.Message);
                       }
                   }
               }, false);
        }

        /// <summary>
        /// 插入实体(TypeID+ID) 
        /// </summary>
        public virtual void InsertCloud(Action<bool, string> resultAction)
        {
            // The cloud variants target ObjectCloud, which has no ServiceID column, so rows are
            // keyed by TypeID and ID alone. ServiceID still travels at the end of the blob,
            // because Write always appends it.
            string sql;
            DateTime dtNow = DateTime.Now;
            var data = this.Write();
            switch (DBServiceHelper.CurrentDBType)
            {
                case Selnetix.DataBase.DataBaseType.SqlServer:
                case Selnetix.DataBase.DataBaseType.Access:
                default:
                    sql = string.Format(@"INSERT INTO [ObjectCloud]
                ([TypeID]
                ,[ID]
                ,[Name]
                ,[Remark]
                ,[CreateDateTime]
                ,[ModifyDateTime]
                ,[Data])
                VALUES
                ({0}
                ,{1}
                ,'{2}'
                ,'{3}'
                ,'{4}'
                ,'{5}'
                ,0x{6})",
                            this.TypeID,
                            this.ID,
                            EscapeSqlText(this.Name, false),
                            EscapeSqlText(this.Remark, false),
                            dtNow.ToString("yyyy-MM-dd HH:mm:ss"),
                            dtNow.ToString("yyyy-MM-dd HH:mm:ss"),
                            BitConverter.ToString(data).Replace("-", ""));
                    break;
                case Selnetix.DataBase.DataBaseType.MySql:
                    sql = string.Format(@"INSERT INTO `ObjectCloud`
                (`TypeID`
                ,`ID`
                ,`Name`
                ,`Remark`
                ,`CreateDateTime`
                ,`ModifyDateTime`
                ,`Data`)
                VALUES
                ({0}
                ,{1}
                ,'{2}'
                ,'{3}'
                ,'{4}'
                ,'{5}'
                ,0x{6})",
                       this.TypeID,
                       this.ID,
                       EscapeSqlText(this.Name, true),
                       EscapeSqlText(this.Remark, true),
                       dtNow.ToString("yyyy-MM-dd HH:mm:ss"),
                       dtNow.ToString("yyyy-MM-dd HH:mm:ss"),
                       BitConverter.ToString(data).Replace("-", ""));
                    break;
            }
            DBServiceHelper.DBService.ExcuteSqlNonQuery(
                sql,
                (erc, exception) =>
                {
                    if (resultAction != null)
                    {
                        if (exception == null)
                        {
                            resultAction(true, "");
                        }
                        else
                        {
                            resultAction(false, exception.Message);
                        }
                    }
                }, false);
        }

        /// <summary>
        /// 更新实体(TypeID+ID) 
        /// </summary>
        public virtual void UpdateCloud(Action<bool, string> resultAction)
        {
            string sql;
            DateTime dtNow = DateTime.Now;
            var data = this.Write();
            switch (DBServiceHelper.CurrentDBType)
            {
                case Selnetix.DataBase.DataBaseType.SqlServer:
                case Selnetix.DataBase.DataBaseType.Access:
                default:
                    // Matching on TypeID and ID only means entities that differ just by ServiceID
                    // share one ObjectCloud row.
                    sql = string.Format(@"UPDATE [ObjectCloud]
            SET [Name] = '{2}'
            ,[ModifyDateTime] = '{3}'
            ,[Data] = 0x{4}
            ,[Remark] = '{5}'
            WHERE [TypeID] = {0} and [ID] = {1}",
            this.TypeID,
            this.ID,
            EscapeSqlText(this.Name, false),
            dtNow.ToString("yyyy-MM-dd HH:mm:ss"),
            BitConverter.ToString(data).Replace("-", ""),
            EscapeSqlText(this.Remark, false));
                    break;
                case Selnetix.DataBase.DataBaseType.MySql:
                    sql = string.Format(@"UPDATE `ObjectCloud`
            SET `Name` = '{2}'
            ,`ModifyDateTime` = '{3}'
            ,`Data` = 0x{4}
            ,`Remark` = '{5}'
            WHERE `TypeID` = {0} and `ID` = {1}",
                    this.TypeID,
                    this.ID,
                    EscapeSqlText(this.Name, true),
                    dtNow.ToString("yyyy-MM-dd HH:mm:ss"),
                    BitConverter.ToString(data).Replace("-", ""),
                    EscapeSqlText(this.Remark, true));
                    break;
            }
            DBServiceHelper.DBService.ExcuteSqlNonQuery(
                sql,
                (erc, exception) =>
                {
                    if (resultAction != null)
                    {
                        if (exception == null)
                        {
                            // As in Update, ModifyDateTime changes only on success and only when a
                            // callback was supplied.
                            this.ModifyDateTime = dtNow;
                            resultAction(true, "");
                        }
                        else
                        {
                            resultAction(false, exception.Message);
                        }
                    }
                }, false);
        }

        /// <summary>
        /// 删除实体(TypeID+ID) 
        /// </summary>
        public virtual void DeleteCloud(Action<bool, string> resultAction)
        {
            string sql;
            switch (DBServiceHelper.CurrentDBType)
            {
                case Selnetix.DataBase.DataBaseType.SqlServer:
                case Selnetix.DataBase.DataBaseType.Access:
                default:
                    // Removes the ObjectCloud rows with this TypeID and ID, whatever ServiceID the
                    // object carries.
                    sql = string.Format(@"DELETE FROM [ObjectCloud] WHERE [TypeID] = {0} and [ID] = {1}", this.TypeID, this.ID);
                    break;
                case Selnetix.DataBase.DataBaseType.MySql:
                    sql = string.Format(@"DELETE FROM `ObjectCloud` WHERE `TypeID` = {0} and `ID` = {1}", this.TypeID, this.ID);
                    break;
            }
            DBServiceHelper.DBService.ExcuteSqlNonQuery(
               sql,
               (erc, exception) =>
               {
                   if (resultAction != null)
                   {
                       if (exception == null)
                       {
                           resultAction(true, "");
                       }
                       else
                       {
                           resultAction(false, exception.Message);
                       }
                   }
               }, false);
        }
        #endregion

        /// <summary>
        /// Deep-copies through BinaryFormatter, unlike SaveDataAsEntity, which copies only the
        /// fields Write serializes. Every object reachable from RealObject must be marked
        /// serializable, or Serialize throws.
        /// </summary>
        public static T Clone<T>(T RealObject) where T : BaseObject
        {
            using (System.IO.Stream objectStream = new System.IO.MemoryStream())
            {
                System.Runtime.Serialization.IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                formatter.Serialize(objectStream, RealObject);
                // The stream is rewound to the start, because Deserialize reads from the current
                // position, which is the end of the data just written.
                objectStream.Seek(0, System.IO.SeekOrigin.Begin);
                return (T)formatter.Deserialize(objectStream);
            }
        }
    }
}
