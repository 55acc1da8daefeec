/*
 * Wraps one alarm for display: the static factory turns a card-swipe record into a row holding the
 * alarm text, the door's device-tree node, the swipe time and the speech type, and each setter
 * notifies the bound view, including the derived description strings.
 */
using System;
using System.Speech.Synthesis;
using System.Text;
using System.Windows;
using Selnetix.Comm;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Cloud.Protocol;
using Selnetix.YKT.Comm;
using Selnetix.Language;
using Selnetix.YKT.Protocol;
using Selnetix.Config.Comm;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// 报警描述记录
    /// </summary>
    public class AlarmDescriptRecord : BaseNotifyPropertyChanged
    {
        /// <summary>
        /// 播报类型
        /// </summary>
        private SpeechSoundType m_SpeechType;
        /// <summary>
        /// 内容
        /// </summary>
        private string m_Content;
        /// <summary>
        /// 时间
        /// </summary>
        private DateTime m_Time;

        /// <summary>
        /// 播报类型
        /// </summary>
        public SpeechSoundType SpeechType
        {
            get { return m_SpeechType; }
            // Also raises SpeechTypeDes, because that text is computed from SpeechType and has no
            // field of its own to notify.
            set { m_SpeechType = value; OnPropertyChanged("SpeechType"); OnPropertyChanged("SpeechTypeDes"); }
        }
        /// <summary>
        /// 播报类型描述
        /// </summary>
        public string SpeechTypeDes
        {
            get
            {
                return LanguageManager.GetString(SpeechType);
            }
        }
        /// <summary>
        /// 内容
        /// </summary>
        public string Content
        {
            get { return m_Content; }
            set { m_Content = value; OnPropertyChanged("Content"); }
        }
        /// <summary>
        /// 时间
        /// </summary>
        public DateTime Time
        {
            get { return m_Time; }
            // Raising TimeDes here keeps the formatted text in step with Time; it is rendered as
            // year-month-day with a 24-hour clock and seconds.
            set { m_Time = value; OnPropertyChanged("Time"); OnPropertyChanged("TimeDes"); }
        }
        /// <summary>
        /// 时间描述
        /// </summary>
        public string TimeDes
        {
            get { return Time.ToString("yyyy-MM-dd HH:mm:ss"); }
        }
        /// <summary>
        /// 故障节点
        /// </summary>
        public BaseViewNode Node { get; set; }
        /// <summary>
        /// 创建报警描述记录
        /// </summary>
        /// <param name="swingCard">刷卡记录</param>
        /// <param name="content">描述内容</param>
        /// <param name="type">播报类型</param>
        /// <returns></returns>
        public static AlarmDescriptRecord Create(SwingCardInfo swingCard, string content, SpeechSoundType type)
        {
            // The swipe's door GUID is looked up in the shared device tree; when the door is not
            // in the tree no record is built and null is returned, so callers must check the
            // result.
            BaseViewNode node = DeviceTreeHelper.Single.GetNode(swingCard.DoorGuid);
            AlarmDescriptRecord record = null;
            if (node != null)
            {
                record = new AlarmDescriptRecord();
                record.Content = content;
                record.Node = node;
                // The alarm time is the swipe's creation time, not the moment this record is made.
                record.Time = swingCard.CreateDateTime;
                record.SpeechType = type;
            }
            return record;
        }
    }
}
