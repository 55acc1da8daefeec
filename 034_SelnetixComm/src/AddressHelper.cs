/*
 * Loads a tab-separated address file from the Config folder under the application's startup path
 * into a province-rooted tree of AddressRecord objects. Init starts the work on a background task
 * and returns at once. The parse fills one list per level, sorts each list by ID, turns each into
 * an ID-keyed dictionary, then attaches every record to its parent's ChildItems. AddressDic,
 * IsLoaded and the Loaded event are updated only when the tree is complete, so callers wait for
 * Loaded or check IsLoaded before reading AddressDic. AddressRecord carries the ID, parent ID,
 * level and children, and raises a change notification only for Name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Selnetix.Comm
{
    /// <summary>
    /// 与地址相关辅助类
    /// </summary>
    public static class AddressHelper
    {
        /// <summary>
        /// 静态构造函数
        /// </summary>
        static AddressHelper()
        {
            // Starts as an empty dictionary, so readers before loading see no entries and Init's
            // Count check has something to test.
            AddressDic = new Dictionary<int, AddressRecord>();
        }

        /// <summary>
        /// 地址集合
        /// </summary>
        public static Dictionary<int,AddressRecord> AddressDic { get; private set; }

        /// <summary>
        /// 是否加载
        /// </summary>
        public static bool IsLoaded { get; private set; }

        /// <summary>
        /// 地址初始化
        /// </summary>
        /// <param name="getAddressType">获取地址类型</param>
        public static void Init(AddressType getAddressType = AddressType.Province|AddressType.City|AddressType.County|AddressType.Town|AddressType.Village)
        {
            // The task is neither returned nor awaited, so completion is visible only through
            // Loaded and IsLoaded. An exception from opening the file, from int.Parse or from a
            // missing parent ends the task with IsLoaded still false and Loaded not raised.
            Task.Factory.StartNew(() =>
                {
                    // Once AddressDic holds entries, the whole load is skipped, so later Init
                    // calls do nothing even with a different getAddressType.
                    if (AddressDic.Count==0)
                    {
                        //地址解析
                        List<AddressRecord> proviceList = new List<AddressRecord>();
                        List<AddressRecord> cityList = new List<AddressRecord>();
                        List<AddressRecord> countyList = new List<AddressRecord>();
                        List<AddressRecord> townList = new List<AddressRecord>();
                        List<AddressRecord> villageList = new List<AddressRecord>();
                        string addressFilePath = Path.Combine(Application.StartupPath, "Config", "address");
                        // Village IDs are generated here, counting from 1 in file order, and are
                        // not taken from the file.
                        int villageID = 0;
                        using (FileStream fileStream = new FileStream(addressFilePath, FileMode.Open, FileAccess.Read))
                        {
                            fileStream.Seek(0, SeekOrigin.Begin);
                            // The text is decoded with Encoding.Default, so the file's bytes must
                            // be in that encoding.
                            using (StreamReader reader = new StreamReader(fileStream, Encoding.Default))
                            {
                                string lineStr = null;
                                string dtType = string.Empty;
                                while ((lineStr = reader.ReadLine()) != null)
                                {
                                    // A line with exactly one non-empty field is a section marker
                                    // such as "#1". It sets dtType for the data lines that follow,
                                    // up to the next marker. Lines before any marker, or under an
                                    // unrecognised marker, fall to the default case and are
                                    // ignored.
                                    string[] arr = lineStr.Split(new string[] { "\t" }, StringSplitOptions.RemoveEmptyEntries);
                                    if (arr.Length == 1)
                                    {
                                        dtType = arr[0];
                                        continue;
                                    }

                                    switch (dtType)
                                    {
                                        case "#1":
                                            // Levels not included in getAddressType are skipped. A
                                            // level whose parent level is skipped must be skipped
                                            // too, or its records find no parent when the tree is
                                            // linked: for example, Village without Town throws
                                            // KeyNotFoundException.
                                            if ((getAddressType & AddressType.Province) != AddressType.Province) continue;

                                            // Province lines use field 0 as the ID and field 2 as
                                            // the name, and field 1 is not read. A ParentID of -1
                                            // marks a root.
                                            proviceList.Add(new AddressRecord(int.Parse(arr[0]), arr[2], -1, AddressType.Province));
                                            continue;
                                        case "#2":
                                            if ((getAddressType & AddressType.City) != AddressType.City) continue;

                                            // City, county and town lines take field 3 as the ID
                                            // of the parent one level up.
                                            cityList.Add(new AddressRecord(int.Parse(arr[0]), arr[2], int.Parse(arr[3]), AddressType.City));
                                            continue;
                                        case "#3":
                                            if ((getAddressType & AddressType.County) != AddressType.County) continue;

                                            countyList.Add(new AddressRecord(int.Parse(arr[0]), arr[2], int.Parse(arr[3]), AddressType.County));
                                            continue;
                                        case "#4":
                                            if ((getAddressType & AddressType.Town) != AddressType.Town) continue;

                                            townList.Add(new AddressRecord(int.Parse(arr[0]), arr[2], int.Parse(arr[3]), AddressType.Town));
                                            continue;
                                        case "#5":
                                            if ((getAddressType & AddressType.Village) != AddressType.Village) continue;

                                            // Village lines have a different layout: field 1 is
                                            // the name and field 2 is the parent town ID.
                                            villageList.Add(new AddressRecord(++villageID, arr[1], int.Parse(arr[2]), AddressType.Village));
                                            continue;
                                        default:

                                            continue;
                                    }


                                }

                                //处理声明
                                Action<List<AddressRecord>> sortAction = (recordList)=>
                                    {
                                        recordList.Sort(new Comparison<AddressRecord>(
                                           (AddressRecord item1, AddressRecord item2) =>
                                           {
                                               // Orders by ascending ID using 1, 0 or -1: IDs 5 and
                                               // 3 give 1, so 3 sorts first. This fills each
                                               // dictionary below in ascending ID order.
                                               return item1.ID > item2.ID ? 1 : item1.ID == item2.ID ? 0 : -1;

                                           }));
                                    };
                                Action<Dictionary<int, AddressRecord>, Dictionary<int, AddressRecord>> setListChildren = (parentList, childList) =>
                                {
                                    // ToList takes a snapshot, so removing entries from childList
                                    // inside the loop does not break the enumeration. Each child
                                    // is appended to its parent's ChildItems and then removed,
                                    // which leaves every child dictionary empty afterwards. A
                                    // ParentID that is absent from parentList throws
                                    // KeyNotFoundException.
                                    childList.ToList().ForEach(c =>
                                    {

                                        parentList[c.Value.ParentID].ChildItems.Add(c.Value);
                                        childList.Remove(c.Key);
                                    });
                                };

                                //排序乡镇数据
                                sortAction(proviceList);
                                sortAction(cityList);
                                sortAction(countyList);
                                sortAction(townList);
                                sortAction(villageList);

                                //字典转换
                                var provideDic = proviceList.ToDictionary(c => c.ID, c => c);
                                // ToDictionary throws ArgumentException on a duplicate ID within
                                // one level.
                                var cityDic = cityList.ToDictionary(c => c.ID, c => c);
                                var countyDic = countyList.ToDictionary(c => c.ID, c => c);
                                var townDic = townList.ToDictionary(c => c.ID, c => c);
                                var villageDic = villageList.ToDictionary(c => c.ID, c => c);

                                //地址构建树状关系
                                setListChildren(townDic, villageDic);
                                // Links each level to the one above it, from villages up to
                                // provinces. After the last call only the province dictionary
                                // still holds entries, and the lower levels are reachable only
                                // through ChildItems.
                                setListChildren(countyDic, townDic);
                                setListChildren(cityDic, countyDic);
                                setListChildren(provideDic, cityDic);

                                //赋值
                                AddressDic = provideDic;

                                // IsLoaded is set only after AddressDic has been replaced by the
                                // finished tree in one assignment. Until then AddressDic stays
                                // empty.
                                IsLoaded = true;
                                //数据返回
                                if (Loaded!=null)
                                {
                                    // Loaded is raised on the background task's thread with a null
                                    // sender, so Windows Forms handlers must marshal back to the
                                    // UI thread before touching controls.
                                    Loaded(null,new EventArgs());
                                }
                            }
                        }

                    }

                });
        }

        /// <summary>
        /// 地址加载完成事件
        /// </summary>
        public static event EventHandler Loaded;
    }


    /// <summary>
    /// 详细地址
    /// </summary>
    public class AddressRecord : BaseNotifyPropertyChanged
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="id">实体ID</param>
        /// <param name="name">地名</param>
        /// <param name="parentID">父ID</param>
        /// <param name="type">地址类型</param>
        public AddressRecord(int id, string name, int parentID, AddressType type)
        {
            this.ID = id;
            this.Name = name;
            this.ParentID = parentID;
            this.Type = type;
            // ChildItems starts empty, so the linking step in Init can add to it without a null
            // check.
            ChildItems = new List<AddressRecord>();
        }

        /// <summary>
        /// 实体ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 地址类型
        /// </summary>
        public AddressType Type { get; set; }

        /// <summary>
        /// Backing field for Name. Only Name raises PropertyChanged, through the base class's
        /// OnPropertyChanged; changes to ID, Type, ParentID or ChildItems are not notified.
        /// </summary>
        private string m_Name;
        /// <summary>
        /// 名称
        /// </summary>
        public string Name {
            get { return m_Name; }
            set
            {
                m_Name = value;
                OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// 父ID
        /// </summary>
        public int ParentID { get; set; }

        /// <summary>
        /// 子级
        /// </summary>
        public List<AddressRecord> ChildItems { get; set; }
    }
}
