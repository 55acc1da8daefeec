/*
 * Holds one person's row: identity card number, ID photo, face list, name, type and sex, plus a
 * checked flag, a download flag and a result code. Setting ResultCode re-announces ResultDes and
 * ResultBrush, and setting IsDownload re-announces ForegroundBrush, because those three are
 * computed from the stored fields on each read. The text and colours shown for the result follow
 * entirely from ResultCode, which starts at Unkown.
 */
namespace Selnetix.YKT.Windows
{
    using Selnetix.Comm;
    using Selnetix.Language;
    using Selnetix.YKT.Comm;
    using System;
    using System.Collections.Generic;
    using System.Windows.Media;

    public class PersonnelRecordSmartSite : BaseNotifyPropertyChanged
    {
        private List<string> m_FaceList;
        private string m_IDCard;
        private string m_IDPhoto;
        private string m_Name;
        private string m_PsnType;
        private string m_Sex;
        private bool m_IsChecked;
        private bool m_IsDownload;
        /// <summary>
        /// Starts at Unkown, so ResultDes and ResultBrush reflect that code until a real result is
        /// assigned.
        /// </summary>
        private YKTResultCode m_ResultCode = YKTResultCode.Unkown;

        /// <summary>
        /// The list reference is stored as given; adding to or removing from the list raises no
        /// notice, only assigning a new list does.
        /// </summary>
        public List<string> FaceList
        {
            get
            {
                return this.m_FaceList;
            }
            set
            {
                this.m_FaceList = value;
                base.OnPropertyChanged("FaceList");
            }
        }

        public string IDCard
        {
            get
            {
                return this.m_IDCard;
            }
            set
            {
                this.m_IDCard = value;
                base.OnPropertyChanged("IDCard");
            }
        }

        public string IDPhoto
        {
            get
            {
                return this.m_IDPhoto;
            }
            set
            {
                this.m_IDPhoto = value;
                base.OnPropertyChanged("IDPhoto");
            }
        }

        public string Name
        {
            get
            {
                return this.m_Name;
            }
            set
            {
                this.m_Name = value;
                base.OnPropertyChanged("Name");
            }
        }

        public string PsnType
        {
            get
            {
                return this.m_PsnType;
            }
            set
            {
                this.m_PsnType = value;
                base.OnPropertyChanged("PsnType");
            }
        }

        public string Sex
        {
            get
            {
                return this.m_Sex;
            }
            set
            {
                this.m_Sex = value;
                base.OnPropertyChanged("Sex");
            }
        }

        public bool IsChecked
        {
            get
            {
                return this.m_IsChecked;
            }
            set
            {
                this.m_IsChecked = value;
                base.OnPropertyChanged("IsChecked");
            }
        }

        public bool IsDownload
        {
            get
            {
                return this.m_IsDownload;
            }
            set
            {
                this.m_IsDownload = value;
                base.OnPropertyChanged("IsDownload");
                base.OnPropertyChanged("ForegroundBrush");
            }
        }

        public YKTResultCode ResultCode
        {
            get
            {
                return this.m_ResultCode;
            }
            set
            {
                this.m_ResultCode = value;
                base.OnPropertyChanged("ResultCode");
                base.OnPropertyChanged("ResultDes");
                base.OnPropertyChanged("ResultBrush");
            }
        }

        public string ResultDes
        {
            get
            {
                // The int cast lets IsDefined test the numeric value; a code outside the enum's
                // declared values yields an empty description.
                if (Enum.IsDefined(typeof(YKTResultCode), (int) this.ResultCode))
                {
                    if (this.ResultCode.IsOK())
                    {
                        return LanguageManager.GetString(this.ResultCode);
                    }
                    // A failing code is wrapped: the localized Comm_Key3273 template is filled
                    // with the code's localized text. The outer string.Format, with an empty
                    // argument array, then collapses doubled braces and throws if a placeholder
                    // remains in the text.
                    return string.Format(string.Format(LanguageManager.GetString(CommKey.Comm_Key3273), LanguageManager.GetString(this.ResultCode)), new object[0]);
                }
                return string.Empty;
            }
        }

        public SolidColorBrush ResultBrush
        {
            get
            {
                // Red also covers codes outside the enum, for which ResultDes is empty.
                if (this.ResultCode.IsOK())
                {
                    return Brushes.Lime;
                }
                return Brushes.Red;
            }
        }

        public SolidColorBrush ForegroundBrush
        {
            get
            {
                // A row marked as downloaded gets a new custom RGB brush on every read; all other
                // rows share the stock white brush.
                if (this.IsDownload)
                {
                    return new SolidColorBrush(Color.FromRgb(0xfe, 0x4c, 0x40));
                }
                return Brushes.White;
            }
        }
    }
}
