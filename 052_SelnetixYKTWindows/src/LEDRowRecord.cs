/*
 * Holds the editable settings of one LED text row: its content, font, text offset (Left/Top,
 * starting at 0) and whether card records are shown on it. Each setter stores the value and raises
 * a change notice for bound views.
 */
using Selnetix.Comm;
using System.Drawing;

namespace Selnetix.YKT.Windows
{
    public class LEDRowRecord : BaseNotifyPropertyChanged
    {
        private string m_RowContent;
        public string RowContent
        {
            get { return m_RowContent; }
            set
            {
                m_RowContent = value; OnPropertyChanged("RowContent");
            }
        }


        private FontFamily m_FontFamily;
        public FontFamily FontFamily
        {
            get { return m_FontFamily; }
            // Setting the font raises FontDes, but FontDes is a separately stored string. Its
            // value only changes when FontDes itself is assigned.
            set { m_FontFamily = value; OnPropertyChanged("FontFamily"); OnPropertyChanged("FontDes"); }
        }

        private string m_FontDes;
        public string FontDes
        {
            get { return m_FontDes; }
            set { m_FontDes = value; OnPropertyChanged("FontDes"); }
        }



        private int m_Left = 0;
        public int Left
        {
            get { return m_Left; }
            set { m_Left = value; OnPropertyChanged("Left"); }
        }

        private int m_Top = 0;
        public int Top
        {
            get { return m_Top; }
            set { m_Top = value; OnPropertyChanged("Top"); }
        }

        private bool m_DisplayCardRecord;
        public bool DisplayCardRecord
        {
            get { return m_DisplayCardRecord; }
            set { m_DisplayCardRecord = value; OnPropertyChanged("DisplayCardRecord"); }
        }
    }
}
