namespace Selnetix.AuthorizeManager
{
    /// <summary>
    /// 权限拖拽的图标名称
    /// </summary>
    public static class PrivilegeTagBase
    {
        /// <summary>
        /// 授权拖拽：没有自己的图标，拖起时 AuthorizeDragDropHanlder 换成被拖节点的图标
        /// </summary>
        public const string OperationPrivilege = "";
    }
}
