/*
 * Builds WPF context menus from MenuConfig records and wires each item's Click to a method on a
 * handler class loaded by reflection from an external assembly. The first read of Single creates
 * the instance and runs LoadMenuHandler, which fills TypeMenuDic with module key → object type →
 * (handler instance, that type's public methods). CacheMenuDic then turns
 * MenuConfig.CacheMenuRecordDic into one ContextMenu per module and type on its first successful
 * read. Each item's Click name is resolved through TypeMenuDic, with a fallback to a base-type
 * handler. SetTreeView hands a tree view to a module's handlers; these are the same instances the
 * click closures invoke.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Controls;
using Selnetix.Config;
using System.Reflection;
using Selnetix.DataStructure;
using System.Windows;
using Selnetix.Language;
using System.IO;
using Selnetix.Comm;

namespace Selnetix.CustomControl
{
    public class MJMenuManager
    {
        /// <summary>
        /// Created lazily by Single and kept for the process lifetime.
        /// </summary>
        private static MJMenuManager m_Single;

        /// <summary>
        /// Handler loading runs once, on creation. If it fails it only logs, so the instance is
        /// still returned with whatever TypeMenuDic holds.
        /// </summary>
        public static MJMenuManager Single
        {
            get
            {
                if (m_Single == null)
                {
                    m_Single = new MJMenuManager();
                    m_Single.LoadMenuHandler();
                }
                return m_Single;
            }
        }

        /// <summary>
        /// Outer key is the module type, inner key the type id from config. A value is null when
        /// its record has no items.
        /// </summary>
        private Dictionary<int, Dictionary<int, ContextMenu>> m_CacheMenuDic;

        public Dictionary<int, Dictionary<int, ContextMenu>> CacheMenuDic
        {
            get
            {
                // Built once when the config has entries; if the config is null or empty, null is
                // returned and the check repeats on later reads.
                if (m_CacheMenuDic == null && MenuConfig.Single.CacheMenuRecordDic != null && MenuConfig.Single.CacheMenuRecordDic.Count > 0)
                {
                    m_CacheMenuDic = new Dictionary<int, Dictionary<int, ContextMenu>>();
                    Dictionary<int, ContextMenu> cacheMenuIdDic = null;
                    foreach (var tid in MenuConfig.Single.CacheMenuRecordDic)
                    {
                        cacheMenuIdDic = new Dictionary<int, ContextMenu>();
                        foreach (var id in tid.Value)
                        {
                            cacheMenuIdDic.Add(id.Key, CreateContextMenu(tid.Key, id.Value));
                        }
                        m_CacheMenuDic.Add(tid.Key, cacheMenuIdDic);
                    }
                }
                return m_CacheMenuDic;
            }
        }

        /// <summary>
        /// Tuple.Item1 is the instance the methods are invoked on; Item2 is every public method of
        /// its type, including inherited ones.
        /// </summary>
        public Dictionary<int, Dictionary<ObjectType, Tuple<BaseMenuHandle, List<MethodInfo>>>> TypeMenuDic { get; set; }

        /// <summary>
        /// Returns null for a null record or one without items. Items that yield null, such as
        /// unknown item types, are skipped. The record's TypeID is used as the type for every
        /// nested item.
        /// </summary>
        private ContextMenu CreateContextMenu(int moduleType, MenuStruct record)
        {
            ContextMenu contextMenu = null;
            if (record != null && record.Items.Count > 0)
            {
                contextMenu = new ContextMenu();
                object newItem = null;
                foreach (var item in record.Items)
                {
                    newItem = CreateMenuItem(moduleType, (ObjectType)record.TypeID, item);
                    if (newItem != null)
                    {
                        contextMenu.Items.Add(newItem);
                    }
                }
            }
            return contextMenu;
        }

        /// <summary>
        /// Builds one item and recurses into its children with the same module and type, so a whole
        /// submenu tree shares one handler lookup.
        /// </summary>
        private object CreateMenuItem(int moduleType, ObjectType tid, ItemRecord record)
        {
            if (record == null)
            {
                return null;
            }
            switch (record.ItemType)
            {
                case MenuItemType.Custom:
                    MenuItem itemMenu = new MenuItem();
                    // The configured header is a language key resolved through LanguageManager,
                    // not literal text.
                    itemMenu.Header = LanguageManager.GetString(record.Header);
                    itemMenu.Icon = record.GetIcon();
                    itemMenu.IsCheckable = record.IsCheckable;
                    //设备类型
                    itemMenu.Tag = record.DeviceType;

                    // An item without a Click name is still built, and its children still are, but
                    // clicking it calls nothing.
                    if (!string.IsNullOrWhiteSpace(record.Click))
                    {
                        Tuple<BaseMenuHandle, List<MethodInfo>> tmpInfos = null;
                        Dictionary<ObjectType, Tuple<BaseMenuHandle, List<MethodInfo>>> tid2MethodDic = null;
                        // The exact type is tried first; the else branch handles types that only
                        // have a handler registered for a base type.
                        if (this.TypeMenuDic.Count > 0 && this.TypeMenuDic.TryGetValue(moduleType, out tid2MethodDic))
                        {
                            if (tid2MethodDic.TryGetValue(tid, out tmpInfos))
                            {
                                // Takes the first public method with this name in GetMethods
                                // order; a name with no matching method leaves the item inert.
                                MethodInfo findInfo = tmpInfos.Item2.Find(c => c.Name == record.Click);
                                if (findInfo != null)
                                {
                                    // Items whose device type is not under MJNetDevice call a
                                    // parameterless handler; node-device items pass the item's Tag
                                    // as the single argument, so the handler signature must match.
                                    if (!BaseObject.IsSubclassOf((ObjectType)record.DeviceType, ObjectType.MJNetDevice))
                                    {
                                        itemMenu.Click += (o, e) =>
                                        {
                                            findInfo.Invoke(tmpInfos.Item1, null);
                                        };
                                    }
                                    else
                                    {
                                        itemMenu.Click += (o, e) =>
                                        {
                                            // Tag is read when the click happens, so a Tag changed
                                            // after building is what the handler receives.
                                            findInfo.Invoke(tmpInfos.Item1, new[] { itemMenu.Tag });
                                        };
                                    }
                                }
                            }
                            else//传播
                            {
                                // Picks the first registered type that tid is a subclass of. If
                                // none matches, Find yields default(ObjectType), and the lookup
                                // succeeds only if that value is itself a key.
                                ObjectType fidTmp = tid2MethodDic.Keys.ToList().Find(c => BaseObject.IsSubclassOf(tid, c));
                                if (tid2MethodDic.TryGetValue(fidTmp, out tmpInfos))
                                {
                                    MethodInfo findInfo = tmpInfos.Item2.Find(c => c.Name == record.Click);
                                    if (findInfo != null)
                                    {
                                        if (!BaseObject.IsSubclassOf((ObjectType)record.DeviceType, ObjectType.MJNetDevice))
                                        {
                                            itemMenu.Click += (o, e) =>
                                            {
                                                findInfo.Invoke(tmpInfos.Item1, null);
                                            };
                                        }
                                        else
                                        {
                                            itemMenu.Click += (o, e) =>
                                            {
                                                findInfo.Invoke(tmpInfos.Item1, new[] { itemMenu.Tag });
                                            };
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Children are added whether or not this item resolved a Click handler.
                    if (record.Items != null && record.Items.Count > 0)
                    {
                        foreach (var item in record.Items)
                        {
                            var newItem = CreateMenuItem(moduleType, tid, item);
                            if (newItem != null)
                            {
                                itemMenu.Items.Add(newItem);
                            }
                        }
                    }
                    return itemMenu;
                case MenuItemType.MenuSeparator:
                    return new Separator();
            }
            // Item types other than Custom and MenuSeparator produce nothing and the caller drops
            // them.
            return null;
        }

        /// <summary>
        /// Everything runs inside one try, so an exception from GetTypes, a handler constructor or
        /// a duplicate key stops loading. It is logged and TypeMenuDic keeps only the modules added
        /// so far; a missing assembly file leaves it empty.
        /// </summary>
        private void LoadMenuHandler()
        {
            try
            {
                TypeMenuDic = new Dictionary<int, Dictionary<ObjectType, Tuple<BaseMenuHandle, List<MethodInfo>>>>();
                Assembly assembly = null;
                ConstructorInfo info2 = null;
                Type baseType = typeof(BaseMenuHandle);
                if (File.Exists(MenuConfig.Single.AssemblyPath))
                {
                    assembly = Assembly.LoadFile(MenuConfig.Single.AssemblyPath);
                    var types = assembly.GetTypes();
                    Dictionary<ObjectType, Tuple<BaseMenuHandle, List<MethodInfo>>> mapTid2Method = new Dictionary<ObjectType, Tuple<BaseMenuHandle, List<MethodInfo>>>();
                    foreach (var type in types)
                    {
                        // Keeps every type assignable to BaseMenuHandle except BaseMenuHandle
                        // itself.
                        if (type != baseType && baseType.IsAssignableFrom(type))//加载程序集，中的菜单处理类
                        {
                            // Only types with a public parameterless constructor are used.
                            info2 = type.GetConstructor(new Type[] { });
                            if (info2 != null)
                            {
                                BaseMenuHandle baseHandle = info2.Invoke(null) as BaseMenuHandle;
                                // For each TID the first type met wins; later types with the same
                                // TID are ignored. This first instance serves only to read TID and
                                // find its type.
                                if (!mapTid2Method.ContainsKey(baseHandle.TID))
                                {
                                    var methods = type.GetMethods();
                                    if (methods != null)
                                    {
                                        mapTid2Method.Add(baseHandle.TID, new Tuple<BaseMenuHandle, List<MethodInfo>>(baseHandle, methods.ToList<MethodInfo>()));
                                    }
                                }
                            }
                        }
                    }

                    Dictionary<ObjectType, Tuple<BaseMenuHandle, List<MethodInfo>>> tid2MethodInfoDic;
                    // Second pass: each module gets fresh handler instances with ModuleType set.
                    // If modules 1 and 2 both list type T, they get two separate T instances, so
                    // per-module state such as Tree does not leak between them.
                    foreach (var moduleType in MenuConfig.Single.CacheMenuRecordDic)
                    {
                        tid2MethodInfoDic = new Dictionary<ObjectType, Tuple<BaseMenuHandle, List<MethodInfo>>>();
                        foreach (var type2Record in moduleType.Value)
                        {
                            if (mapTid2Method.ContainsKey((ObjectType)type2Record.Key))
                            {
                                Type t = mapTid2Method[(ObjectType)type2Record.Key].Item1.GetType();
                                ConstructorInfo constructor = t.GetConstructor(new Type[] { });
                                BaseMenuHandle baseHandle = constructor.Invoke(null) as BaseMenuHandle;
                                baseHandle.ModuleType = moduleType.Key;
                                if (!tid2MethodInfoDic.ContainsKey(baseHandle.TID))
                                {
                                    var methods = t.GetMethods();
                                    if (methods != null)
                                    {
                                        tid2MethodInfoDic.Add(baseHandle.TID, new Tuple<BaseMenuHandle, List<MethodInfo>>(baseHandle, methods.ToList<MethodInfo>()));
                                    }
                                }
                            }
                        }
                        this.TypeMenuDic.Add(moduleType.Key, tid2MethodInfoDic);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("加载菜单处理类失败 原因：{0}", ex.Message), LogLevel.Error);
            }
        }

        /// <summary>
        /// Sets Tree on every handler registered for this module; an unknown module, or an empty or
        /// null TypeMenuDic, is ignored. Because click closures hold these instances, clicks after
        /// this call see the tree.
        /// </summary>
        public void SetTreeView(int moduleType, BaseTreeView treeView)
        {
            Dictionary<ObjectType, Tuple<BaseMenuHandle, List<MethodInfo>>> tid2Menu;
            if (this.TypeMenuDic != null && this.TypeMenuDic.Count > 0 && this.TypeMenuDic.TryGetValue(moduleType, out tid2Menu))
            {
                foreach (var item in tid2Menu)
                {
                    item.Value.Item1.Tree = treeView;
                }
            }
        }
    }
}
