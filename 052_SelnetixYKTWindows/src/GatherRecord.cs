/*
 * Represents one row of a gather list for a device or door node, holding its name, model,
 * location, category, operation state, counts and result code. It also exposes localized text and
 * brushes derived from these for display. Create builds a row from a view node only when the node
 * type derives from the networked or serial-port device type, and takes the model from the node or
 * its parent. The setters of Category, State and ResultCode also notify their derived properties
 * so bindings refresh together. Reading ResultStr can itself change State.
 */
using System.Text;
using Selnetix.DataStructure;
using Selnetix.CustomControl;
using System.Windows.Media;
using Selnetix.YKT.Comm;
using Selnetix.Comm;
using Selnetix.Language;

namespace Selnetix.YKT.Windows
{
    public class GatherRecord : BaseNotifyPropertyChanged
    {
        /// <summary>
        /// Set by Create to the node the row was built from.
        /// </summary>
        public BaseViewNode Node { get; set; }

        private string m_Name;

        public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                m_Name = value;
                OnPropertyChanged("Name");
            }
        }

        private string m_Model;

        public string Model
        {
            get
            {
                return m_Model;
            }
            set
            {
                m_Model = value;
                OnPropertyChanged("Model");
            }
        }

        private GatherCategory m_Category;

        public GatherCategory Category
        {
            get
            {
                return m_Category;
            }
            set
            {
                // CategoryDes is computed from Category, so its notification is raised here as
                // well.
                m_Category = value;
                OnPropertyChanged("Category");
                OnPropertyChanged("CategoryDes");
            }
        }

        public string CategoryDes
        {
            get
            {
                return LanguageManager.GetString(this.Category);
            }
        }
        /// <summary>
        /// Rows start in Wait, which StateBrush shows as orange.
        /// </summary>
        private OperatorType m_State = OperatorType.Wait;

        public OperatorType State
        {
            get
            {
                return m_State;
            }
            set
            {
                m_State = value;
                OnPropertyChanged("State");
                // StateDes and StateBrush both derive from State, so all three names are notified.
                OnPropertyChanged("StateDes");
                OnPropertyChanged("StateBrush");
            }
        }

        public string StateDes
        {
            get
            {
                return LanguageManager.GetString(this.State);
            }
        }

        private int m_AlreadyGatherCount = 0;

        public int AlreadyGatherCount
        {
            get
            {
                return m_AlreadyGatherCount;
            }
            set
            {
                m_AlreadyGatherCount = value;
                OnPropertyChanged("AlreadyGatherCount");
            }
        }

        private int m_AlreadySaveCount = 0;


        public int AlreadySaveCount
        {
            get
            {
                return m_AlreadySaveCount;
            }
            set
            {
                m_AlreadySaveCount = value;
                OnPropertyChanged("AlreadySaveCount");
            }
        }

        /// <summary>
        /// Held as text and starts as a dash placeholder, unlike the integer counts above.
        /// </summary>
        private string m_TotalCount = "——";
        public string TotalCount
        {
            get
            {
                return m_TotalCount;
            }
            set
            {
                m_TotalCount = value;
                OnPropertyChanged("TotalCount");
            }
        }

        private string m_Location;
        public string Location
        {
            get
            {
                return m_Location;
            }
            set
            {
                m_Location = value;

                OnPropertyChanged("Location");
            }
        }


        /// <summary>
        /// Starts as Unkown, which ResultStr shows as empty text.
        /// </summary>
        private YKTResultCode m_ResultCode = YKTResultCode.Unkown;

        public YKTResultCode ResultCode
        {
            get
            {
                return m_ResultCode;
            }
            set
            {
                m_ResultCode = value;

                OnPropertyChanged("ResultCode");
                OnPropertyChanged("ResultStr");
                OnPropertyChanged("TextBrush");
            }
        }

        /// <summary>
        /// Codes accepted by YKTResultCodeHelper.IsOK give a fixed localized message. Unkown gives
        /// an empty string. Any other code fills a localized template with the code's own localized
        /// text.
        /// </summary>
        public string ResultStr
        {
            get
            {
                if (YKTResultCodeHelper.IsOK(this.ResultCode))
                {
                    return LanguageManager.GetString(CommKey.Comm_Key1889);
                }
                else
                {
                    if (this.ResultCode == YKTResultCode.Unkown)
                    {
                        return string.Empty;
                    }
                    // Reading the text of a failing code moves the row into Error, which raises
                    // State, StateDes and StateBrush notifications from inside this getter and
                    // turns StateBrush red.
                    this.State = OperatorType.Error;
                    return string.Format(LanguageManager.GetString(CommKey.Comm_Key1892), LanguageManager.GetString(this.ResultCode));
                }
            }
        }

        /// <summary>
        /// Maps each state to a colour: Wait is orange, InProcessOf and WriteDB are a green-cyan,
        /// Stop and Error are red, Finish is lime and any other value is white. A new brush is
        /// created on every read.
        /// </summary>
        public SolidColorBrush StateBrush
        {
            get
            {
                switch (this.State)
                {
                    case OperatorType.Wait:
                        return new SolidColorBrush(Colors.Orange);
                    case OperatorType.InProcessOf:
                    case OperatorType.WriteDB:
                        return new SolidColorBrush(Color.FromRgb(0, 235, 192));
                    case OperatorType.Stop:
                    case OperatorType.Error:
                        return new SolidColorBrush(Colors.Red);
                    case OperatorType.Finish:
                        return new SolidColorBrush(Colors.Lime);
                    default:
                        return new SolidColorBrush(Colors.White);
                }
            }
        }

        /// <summary>
        /// Lime for codes IsOK accepts and red for every other code; a new brush is created on
        /// every read.
        /// </summary>
        public SolidColorBrush TextBrush
        {
            get
            {
                if (YKTResultCodeHelper.IsOK(this.ResultCode))
                {
                    return new SolidColorBrush(Colors.Lime);
                }
                else
                {
                    return new SolidColorBrush(Colors.Red);
                }
            }
        }

        /// <summary>
        /// Returns null for a null node or for one whose type is neither a networked nor a
        /// serial-port device subtype, so callers must check the result. Networked devices become
        /// Device rows carrying their own model. Serial-port nodes become Door rows whose model is
        /// read from the parent node.
        /// </summary>
        public static GatherRecord Create(BaseViewNode node)
        {
            GatherRecord record = null;

            if (node != null)
            {
                if (
                    BaseObject.IsSubclassOf((ObjectType)node.TypeID, ObjectType.MJNetDevice)
                    ||
                    BaseObject.IsSubclassOf((ObjectType)node.TypeID, ObjectType.MJSerialPortDevice)
                    )
                {
                    record = new GatherRecord();
                    record.Name = node.NodeName;
                    record.Location = node.Location;

                    record.Node = node;
                    if (BaseObject.IsSubclassOf((ObjectType)node.TypeID, ObjectType.MJNetDevice))
                    {
                        record.Model = (node.ObjectInfo as MJNetDevice).Model;
                        record.Category = GatherCategory.Device;
                    }
                    else
                    {
                        record.Category = GatherCategory.Door;
                        // With no parent, or a parent of neither device type, Model stays null.
                        if (node.Parent!=null)
                        {
                            if (node.Parent.ObjectInfo is MJNetDevice)
                            {
                                record.Model = (node.Parent.ObjectInfo as MJNetDevice).Model;
                            }
                            else if(node.Parent.ObjectInfo is MJSerialPortDevice)
                            {
                                record.Model = (node.Parent.ObjectInfo as MJSerialPortDevice).Model;
                            }
                        }
                    }
                }
            }

            return record;
        }
    }
}
