/*
 * Wraps a TypeEx object for display, copying its ID, Type and Name and keeping the source object
 * in CurrentObj. Setting Type re-announces TypeDes, its localized text. ID and CurrentObj are
 * plain auto-properties that raise no notices.
 */
namespace Selnetix.YKT.Windows
{
    using Selnetix.Comm;
    using Selnetix.DataStructure;
    using Selnetix.Language;
    using System;

    public class TypeExRecord : BaseNotifyPropertyChanged
    {
        private ExType m_Type;
        private string m_Name;

        public TypeEx CurrentObj { get; set; }

        public int ID { get; set; }

        public ExType Type
        {
            get
            {
                return this.m_Type;
            }
            set
            {
                this.m_Type = value;
                base.OnPropertyChanged("Type");
                base.OnPropertyChanged("TypeDes");
            }
        }

        public string TypeDes
        {
            get
            {
                return LanguageManager.GetString(this.Type);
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

        /// <summary>
        /// Requires a non-null typeObj. The initializer sets Type and Name through their setters,
        /// so their notices fire during construction, before any view is bound. Later edits to the
        /// record are not written back to CurrentObj.
        /// </summary>
        public static TypeExRecord Create(TypeEx typeObj)
        {
            return new TypeExRecord { ID = typeObj.ID, Type = typeObj.Type, Name = typeObj.Name, CurrentObj = typeObj };
        }
    }
}
