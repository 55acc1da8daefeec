/*
 * A bindable finger entry with an integer index, built either from a raw byte buffer or from an
 * image source. Each constructor fills only its own data, so the other of FingerBuffer and
 * ImgSource stays null. ImgSource and IndexStr raise change notifications.
 */
using System.Windows.Media;
using Selnetix.Comm;

namespace Selnetix.YKT.Windows
{
    public class FingerPthotoRecord : BaseNotifyPropertyChanged
    {
        public FingerPthotoRecord(int indexStr, byte[] buffer)
        {
            this.IndexStr = indexStr;
            this.FingerBuffer = buffer;
        }

        public FingerPthotoRecord(ImageSource source,int indexStr)
        {
            this.ImgSource = source;
            this.IndexStr = indexStr;
        }

        /// <summary>
        /// Set only by the buffer constructor; it raises no change notification, so bindings do not
        /// see later changes.
        /// </summary>
        public byte[] FingerBuffer
        {
            get;
            set;
        }

        private ImageSource m_ImgSource;
        public ImageSource ImgSource
        {
            get
            {
                return m_ImgSource;
            }
            set
            {
                m_ImgSource = value;
                this.OnPropertyChanged("ImgSource");
            }
        }

        private int m_IndexStr;

        public int IndexStr
        {
            get
            {
                return m_IndexStr;
            }
            set
            {
                m_IndexStr = value;
                this.OnPropertyChanged("IndexStr");
            }
        }
    }
}
