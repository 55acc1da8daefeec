/*
 * Builds the rows of a sync log, each holding a description, a result text and the brush it is
 * shown in. Create fills all three at once, and it picks the brush itself when the caller passes
 * none.
 */
using System.Windows.Media;

namespace SynDKDataBaseTool
{
    /// <summary>
    /// 同步过程的一条记录（描述、结果、颜色）
    /// </summary>
    public class OperatorRecord
    {
        /// <summary>
        /// 描述
        /// </summary>
        public string Descript { get; set; }

        /// <summary>
        /// 结果
        /// </summary>
        public string Result { get; set; }

        /// <summary>
        /// 文本颜色
        /// </summary>
        public SolidColorBrush Foreground { get; set; }

        /// <summary>
        /// 创建一条记录；未给颜色时失败为红色，其余为黑色
        /// </summary>
        public static OperatorRecord Create(string descript, string result, SolidColorBrush foreground = null)
        {
            var record = new OperatorRecord();
            record.Descript = descript;
            record.Result = result;
            // A brush the caller passes always wins. Otherwise a result starting with "失败", such
            // as "失败：超时", gives Red. A null result or any other text gives Black.
            record.Foreground = foreground ?? (result != null && result.StartsWith("失败") ? Brushes.Red : Brushes.Black);
            return record;
        }
    }
}
