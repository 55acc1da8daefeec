using System;
using System.Collections.Generic;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using System.Windows;

namespace Selnetix.YKT.Handler
{
    /// <summary>
    /// 平台显示树的抽象
    /// </summary>
    interface IBaseObjectTree
    {
        /// <summary>
        /// 各类型的节点
        /// </summary>
        Dictionary<ObjectType, Dictionary<int, BaseViewNode>> AllNodeDic { get; set; }

        /// <summary>
        /// 加载某类型的所有节点
        /// </summary>
        void LoadTreeNode();

        /// <summary>
        /// Returns void, so the loaded nodes reach the caller only through resultAction. Code that
        /// depends on the nodes under parentNode belongs inside that callback, not after this call.
        /// The implementing tree decides whether the callback runs before or after the method
        /// returns. The interface has no access modifier, so it is internal to this assembly.
        /// </summary>
        void LoadTreeNode(BaseViewNode parentNode, Container container, Action resultAction);

        /// <summary>
        /// 获取某对象的节点
        /// </summary>
        /// <param name="baseObject"></param>
        /// <returns></returns>
        BaseViewNode GetNode(BaseObject baseObject);

        /// <summary>
        /// 获取某对象的节点
        /// </summary>
        /// <param name="identityGuid"></param>
        /// <returns></returns>
        BaseViewNode GetNode(IdentityGUID identityGuid);

        /// <summary>
        /// 获取某类型的节点
        /// </summary>
        /// <param name="objectType"></param>
        /// <returns></returns>
        List<BaseViewNode> GetNode(ObjectType objectType, bool isSub = true);

        /// <summary>
        /// 添加一个节点
        /// </summary>
        /// <param name="addNode"></param>
        void AddNode(BaseViewNode addNode);

        /// <summary>
        /// 移除一个节点
        /// </summary>
        /// <param name="identityGuid"></param>
        void RemoveNode(IdentityGUID identityGuid);

        /// <summary>
        /// 修改节点的绑定数据
        /// </summary>
        /// <param name="oldObject"></param>
        /// <param name="newObject"></param>
        void ChangedNode(BaseObject oldObject, BaseObject newObject);
        /// <summary>
        /// 处理添加节点的的关联节点
        /// </summary>
        /// <param name="newObj"></param>
        void AddNotifyHandler(BaseObject newObj, BaseObject parentObj);

        /// <summary>
        /// 处理删除节点的关联节点
        /// </summary>
        /// <param name="deleteIdentity"></param>
        void RemoveNotifyHandler(IdentityGUID deleteIdentity);

        /// <summary>
        /// 处理修改节点的关联节点（当数据库中绑定的对象发生改变时，需要通知客户端，修改绑定的显示名称）
        /// </summary>
        /// <param name="oldObject"></param>
        /// <param name="newObject"></param>
        void ChangedNotifyHandler(BaseObject oldObject, BaseObject newObject);
    }
}
