/*
 * A view row for one speech sound: content, description, mode text and an on/off flag, each
 * notifying bound views. ConvertTo builds a row from a SpeechSoundsInfo.
 */
using Selnetix.Comm;
using Selnetix.Config.Comm;
using Selnetix.Language;
using System.Text;

namespace Selnetix.YKT.Windows
{
    public class SoundRecord : BaseNotifyPropertyChanged
    {
        private string m_Content;
        public string Content
        {
            get { return m_Content; }
            set { m_Content = value; OnPropertyChanged("Content"); }
        }

        private string m_Descript;
        public string Descript
        {
            get { return m_Descript; }
            set { m_Descript = value; OnPropertyChanged("Descript"); }
        }

        private string m_Mode;
        public string Mode
        {
            get { return m_Mode; }
            set { m_Mode = value; OnPropertyChanged("Mode"); }
        }
        private bool m_IsOpen;
        public bool IsOpen
        {
            get { return m_IsOpen; }
            set { m_IsOpen = value; OnPropertyChanged("IsOpen"); }
        }


        public static SoundRecord ConvertTo(SpeechSoundsInfo info)
        {
            SoundRecord soundRecord = new SoundRecord();
            soundRecord.Content = info.Content;
            soundRecord.Descript = info.Description;
            // Mode is stored as localized text, so the row keeps only the display name and not the
            // original mode value.
            soundRecord.Mode = LanguageManager.GetString(info.Mode);
            soundRecord.IsOpen = info.IsOpen;
            return soundRecord;
        }
    }
}
