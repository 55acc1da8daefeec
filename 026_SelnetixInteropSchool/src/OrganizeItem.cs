/*
 * Models a node in a tree of organization items tied to school personnel records, with children in
 * a string-keyed dictionary. A node's slash-separated path comes from walking its parent chain,
 * and equality compares parent, name and position.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Selnetix.CustomControl;
using Selnetix.DataBase;
using Selnetix.DataStructure;

namespace Selnetix.Interop.School
{
    public class OrganizeItem
    {
        public OrganizeItem()
        {
            Child = new Dictionary<String, OrganizeItem>();
        }

        /// <summary>
        /// Chains to the parameterless constructor so Child is never null; a null parent makes the
        /// node a root.
        /// </summary>
        public OrganizeItem(string name, int index, SchoolPersonnelRecord record, OrganizeItem parent = null) : this()
        {
            Record = record;
            Name = name;
            Index = index;
            Parent = parent;
        }


        /// <summary>
        /// 关联记录.
        /// </summary>
        public SchoolPersonnelRecord Record { get; set; }

        /// <summary>
        /// 列表顺序
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// 父级菜单.
        /// </summary>
        public OrganizeItem Parent { get; set; }

        /// <summary>
        /// 菜单名称.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 子节点.
        /// </summary>
        public Dictionary<string, OrganizeItem> Child { get; set; }

        /// <summary>
        /// 菜单路径.
        /// </summary>
        public string Location
        {
            get
            {
                string location = Name;
                // Climbs from the immediate parent to the root, prepending each name, so "C" under
                // "B" under root "A" yields "A/B/C"; a root returns only its own name.
                for (var organize = Parent; organize != null; organize = organize.Parent)
                {
                    location = location.Insert(0, String.Format("{0}/", organize.Name));
                }
                return location;
            }
        }

        public override bool Equals(object obj)
        {
            if (obj != null && obj is OrganizeItem)
            {
                var other = obj as OrganizeItem;
                // Parent is matched by reference because this class defines no == operator; Child
                // and Record are ignored.
                return other.Parent == Parent &&
                       other.Name == Name &&
                       other.Index == Index;
            }
            return false;
        }
    }
}
