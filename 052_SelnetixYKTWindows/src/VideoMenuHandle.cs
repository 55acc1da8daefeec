/*
 * Menu handler for video nodes, reported as ObjectType.Video; its Modify action opens the same
 * video editor that the door handlers use for adding video, here bound to the video node itself.
 */
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// 视频菜单处理器
    /// </summary>
    public class VideoMenuHandle : YKTMenuHandler
    {
        public override ObjectType TID
        {
            get
            {
                return ObjectType.Video;
            }
        }
        public void OnMonitor()
        {
        }
        public void OnModify()
        {
            EditVideoDialog setting = new EditVideoDialog(BusinessType.Modify, base.FocusNode);
            setting.ShowDialog();
        }
    }
}
