/*
 * Popup dialog for creating or editing one patrol sign-card record, which records a person signing
 * in at a patrol point at a given time and for a given cause. The constructor stores the record to
 * edit, or null for a new one. The Loaded handler builds the choice lists from PatrolHelper.Single
 * and, when editing, preselects values from that record. Choosing a user group rebuilds the
 * personnel list, and choosing a route line swaps in that line's points. OK checks four
 * selections, copies them into a record and sends it through YKTCmdHelper.Cmd0x0036 as Add or
 * Modify, setting DialogResult to Yes only on an OK result code.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Selnetix.YKT.Windows;
using Selnetix.CustomControl;
using Selnetix.Controls;
using Selnetix.YKT.Comm;
using System.Timers;
using Selnetix.DataStructure;
using Selnetix.Language;

namespace Selnetix.PatrolManager
{
    public partial class EditPatrolSignCardDialog : BasePopupWindowV2
    {
        /// <summary>
        /// Passing null opens the dialog in add mode, and passing a record opens it in edit mode.
        /// The lists are built in the Loaded handler, not here, so they are still null when the
        /// constructor returns.
        /// </summary>
        public EditPatrolSignCardDialog(PatrolSignCard record = null)
        {
            this.InitializeComponent();
            this.Loaded += new RoutedEventHandler(EditPatrolSignCardDialog_Loaded);

            // Gives each instance the time it was opened. In edit mode the Loaded handler replaces
            // this with the record's own time.
            this.SignCardTime = DateTime.Now;
            this.CurrentRecord = record;
        }

        #region 元素附加属性
        /// <summary>
        /// A plain CLR property, not a dependency property. When editing, OnOKClick writes the new
        /// values into this same object before the command runs, so the caller's instance is
        /// changed even if the command then fails.
        /// </summary>
        public PatrolSignCard CurrentRecord
        {
            get;
            set;
        }

        public static readonly DependencyProperty PatrolUserGroupListProperty = DependencyProperty.Register("PatrolUserGroupList", typeof(ObservableCollection<PatrolUserGroup>), typeof(EditPatrolSignCardDialog), new PropertyMetadata(null));
        public ObservableCollection<PatrolUserGroup> PatrolUserGroupList
        {
            get { return (ObservableCollection<PatrolUserGroup>)GetValue(PatrolUserGroupListProperty); }
            set { SetValue(PatrolUserGroupListProperty, value); }
        }

        /// <summary>
        /// Clears and refills PatrolPersonnelList from the group's personnel IDs. An ID that
        /// PersonnelTreeHelper cannot resolve is skipped, and a null new value leaves the list as
        /// it was. Because it calls Clear on PatrolPersonnelList, this property must only be set
        /// after the Loaded handler has created that list.
        /// </summary>
        public static readonly DependencyProperty SelectedPatrolUserGroupProperty = DependencyProperty.Register("SelectedPatrolUserGroup", typeof(PatrolUserGroup), typeof(EditPatrolSignCardDialog), new PropertyMetadata(null, new PropertyChangedCallback((o, e) =>
        {
            EditPatrolSignCardDialog target = o as EditPatrolSignCardDialog;
            if (e.NewValue != null && e.NewValue is PatrolUserGroup)
            {
                PatrolUserGroup group = e.NewValue as PatrolUserGroup;
                target.PatrolPersonnelList.Clear();

                foreach (int i in group.PersonnelList)
                {
                    var personnel = PersonnelTreeHelper.Single.GetNode(i);
                    if (personnel != null)
                    {
                        PersonnelInfoRecord info = PersonnelInfoRecord.ConvertToPersonnelInfo(personnel);
                        target.PatrolPersonnelList.Add(info);
                    }
                }
            }
        })));
        public PatrolUserGroup SelectedPatrolUserGroup
        {
            get { return (PatrolUserGroup)GetValue(SelectedPatrolUserGroupProperty); }
            set { SetValue(SelectedPatrolUserGroupProperty, value); }
        }

        public static readonly DependencyProperty PatrolPersonnelListProperty = DependencyProperty.Register("PatrolPersonnelList", typeof(ObservableCollection<PersonnelInfoRecord>), typeof(EditPatrolSignCardDialog), new PropertyMetadata(null));
        public ObservableCollection<PersonnelInfoRecord> PatrolPersonnelList
        {
            get { return (ObservableCollection<PersonnelInfoRecord>)GetValue(PatrolPersonnelListProperty); }
            set { SetValue(PatrolPersonnelListProperty, value); }
        }

        public static readonly DependencyProperty SelectedPersonnelProperty = DependencyProperty.Register("SelectedPersonnel", typeof(PersonnelInfoRecord), typeof(EditPatrolSignCardDialog), new PropertyMetadata(null));
        public PersonnelInfoRecord SelectedPersonnel
        {
            get { return (PersonnelInfoRecord)GetValue(SelectedPersonnelProperty); }
            set { SetValue(SelectedPersonnelProperty, value); }
        }

        public static readonly DependencyProperty PatrolRouteLineListProperty = DependencyProperty.Register("PatrolRouteLineList", typeof(ObservableCollection<PatrolRouteLine>), typeof(EditPatrolSignCardDialog), new PropertyMetadata(null));
        public ObservableCollection<PatrolRouteLine> PatrolRouteLineList
        {
            get { return (ObservableCollection<PatrolRouteLine>)GetValue(PatrolRouteLineListProperty); }
            set { SetValue(PatrolRouteLineListProperty, value); }
        }

        /// <summary>
        /// Assigns the line's own DoorList instance to PatrolPointList without copying it, so the
        /// point list and the route line share one collection. A null selection leaves the current
        /// points in place.
        /// </summary>
        public static readonly DependencyProperty SelectedRouteLineProperty = DependencyProperty.Register("SelectedRouteLine", typeof(PatrolRouteLine), typeof(EditPatrolSignCardDialog), new PropertyMetadata(null, new System.Windows.PropertyChangedCallback((o, e) =>
        {
            EditPatrolSignCardDialog target = o as EditPatrolSignCardDialog;
            if (e.NewValue != null && e.NewValue is PatrolRouteLine)
            {
                PatrolRouteLine lineInfo = e.NewValue as PatrolRouteLine;
                target.PatrolPointList = lineInfo.DoorList;
            }
        })));
        public PatrolRouteLine SelectedRouteLine
        {
            get { return (PatrolRouteLine)GetValue(SelectedRouteLineProperty); }
            set { SetValue(SelectedRouteLineProperty, value); }
        }

        public static readonly DependencyProperty PatrolPointListProperty = DependencyProperty.Register("PatrolPointList", typeof(ObservableCollection<PatrolPointInfo>), typeof(EditPatrolSignCardDialog), new PropertyMetadata(null));
        public ObservableCollection<PatrolPointInfo> PatrolPointList
        {
            get { return (ObservableCollection<PatrolPointInfo>)GetValue(PatrolPointListProperty); }
            set { SetValue(PatrolPointListProperty, value); }
        }

        public static readonly DependencyProperty SelectedPatrolPointProperty = DependencyProperty.Register("SelectedPatrolPoint", typeof(PatrolPointInfo), typeof(EditPatrolSignCardDialog), new PropertyMetadata(null));
        public PatrolPointInfo SelectedPatrolPoint
        {
            get { return (PatrolPointInfo)GetValue(SelectedPatrolPointProperty); }
            set { SetValue(SelectedPatrolPointProperty, value); }
        }

        /// <summary>
        /// This default is taken once, when the type is initialised. It is not taken per dialog,
        /// which is why the constructor sets the value again.
        /// </summary>
        public static readonly DependencyProperty SignCardTimeProperty = DependencyProperty.Register("SignCardTime", typeof(DateTime), typeof(EditPatrolSignCardDialog), new PropertyMetadata(DateTime.Now));
        public DateTime SignCardTime
        {
            get { return (DateTime)GetValue(SignCardTimeProperty); }
            set { SetValue(SignCardTimeProperty, value); }
        }

        /// <summary>
        /// Each entry pairs a cause value with the text shown for it. The list is filled in the
        /// Loaded handler.
        /// </summary>
        public static readonly DependencyProperty PatrolCauseListProperty = DependencyProperty.Register("PatrolCauseList", typeof(ObservableCollection<KeyValuePair<SignCardCauseType, string>>), typeof(EditPatrolSignCardDialog), new PropertyMetadata(null));
        public ObservableCollection<KeyValuePair<SignCardCauseType, string>> PatrolCauseList
        {
            get { return (ObservableCollection<KeyValuePair<SignCardCauseType, string>>)GetValue(PatrolCauseListProperty); }
            set { SetValue(PatrolCauseListProperty, value); }
        }

        /// <summary>
        /// The default cause used for a new record, kept unless the user picks another.
        /// </summary>
        public static readonly DependencyProperty SelectedCauseProperty = DependencyProperty.Register("SelectedCause", typeof(SignCardCauseType), typeof(EditPatrolSignCardDialog), new PropertyMetadata(SignCardCauseType.ForgetBrushCard));
        public SignCardCauseType SelectedCause
        {
            get { return (SignCardCauseType)GetValue(SelectedCauseProperty); }
            set { SetValue(SelectedCauseProperty, value); }
        }

        #endregion 元素附加属性

        /// <summary>
        /// Unsubscribes first so that a later Loaded event cannot rebuild the lists and wipe the
        /// user's selections. The collections are created before any selection is set because the
        /// change callbacks write into them.
        /// </summary>
        void EditPatrolSignCardDialog_Loaded(object sender, RoutedEventArgs e)
        {
            this.Loaded -= new RoutedEventHandler(EditPatrolSignCardDialog_Loaded);

            PatrolUserGroupList = new ObservableCollection<PatrolUserGroup>(PatrolHelper.Single.PatrolUserGroupList);
            PatrolPersonnelList = new ObservableCollection<PersonnelInfoRecord>();

            PatrolRouteLineList = new ObservableCollection<PatrolRouteLine>(PatrolHelper.Single.PatrolRouteLineList);
            PatrolPointList = new ObservableCollection<PatrolPointInfo>();

            PatrolCauseList = Selnetix.YKT.Windows.CommHelper.Fill<SignCardCauseType>();

            if (CurrentRecord != null)
            {
                // Returns null when no group has the stored ID. In that case the group callback
                // does nothing, the personnel list stays empty and the person lookup below finds
                // nobody.
                PatrolUserGroup group = PatrolHelper.Single.PatrolUserGroupList.Find(c => { return c.ID == CurrentRecord.UserGroup; });

                // The first route line whose points contain the stored door GUID wins. For
                // example, if the door is on the second and third lines, the second line is
                // chosen. If no line has the door, the route and point stay null and OK will ask
                // for them.
                foreach (PatrolRouteLine line in PatrolHelper.Single.PatrolRouteLineList)
                {
                    PatrolPointInfo info = line.DoorList.ToList().Find(c => { return c.DoorGUID == CurrentRecord.DoorGuid; });
                    if (info != null)
                    {
                        // The route is set before the point because its callback replaces
                        // PatrolPointList, and the point should then be an item in the list the
                        // view shows.
                        this.SelectedRouteLine = line;
                        this.SelectedPatrolPoint = info;
                        break;
                    }
                }

                this.SelectedPatrolUserGroup = group;
                // The record stores the cause as an int, so it is cast back to the enum for the
                // cause list.
                this.SelectedCause = (SignCardCauseType)CurrentRecord.Cause;
                this.SignCardTime = CurrentRecord.SignCardTime;

                // Runs after the group is set because only the group callback fills
                // PatrolPersonnelList. Searching earlier would always find nothing.
                var person = PatrolPersonnelList.ToList().Find(c => { return c.ID == CurrentRecord.PersonnelID; });
                this.SelectedPersonnel = person;
            }
        }

        /// <summary>
        /// Checks the group, personnel, route line and patrol point in that order. The first
        /// missing one shows its message and returns, leaving the dialog open.
        /// </summary>
        protected override void OnOKClick(object sender, RoutedEventArgs e)
        {
            if (SelectedPatrolUserGroup == null)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2360));

                return;
            }

            if (SelectedPersonnel == null)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2361));

                return;
            }

            if (SelectedRouteLine == null)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2362));

                return;
            }

            if (SelectedPatrolPoint == null)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2363));

                return;
            }

            CmdType tmpCmdType;
            // The mode depends only on whether a record was passed to the constructor.
            if (this.CurrentRecord != null)
            {
                tmpCmdType = CmdType.Modify;
            }
            else
            {
                tmpCmdType = CmdType.Add;
            }

            PatrolSignCard record;
            if (tmpCmdType == CmdType.Add)
            {
                record = new PatrolSignCard();
            }
            else
            {
                record = this.CurrentRecord;
            }

            // The personnel and point are stored by ID and door GUID, not as objects, and the
            // cause is stored as its int value.
            record.PersonnelID = this.SelectedPersonnel.ID;
            record.DoorGuid = this.SelectedPatrolPoint.DoorGUID;
            record.Cause = (int)this.SelectedCause;
            record.SignCardTime = this.SignCardTime;
            record.UserGroup = this.SelectedPatrolUserGroup.ID;

            // Sends the single record with the chosen command type, and the callback receives the
            // result code. On success DialogResult becomes Yes. On failure the dialog stays open
            // and shows an add or modify message that includes the localized text for the result
            // code.
            YKTCmdHelper.Cmd0x0036((resultCode) =>
            {
                if (YKTResultCodeHelper.IsOK(resultCode))
                {
                    this.DialogResult = DialogResultEx.Yes;
                }
                else
                {
                    if (tmpCmdType == CmdType.Add)
                    {
                        MessageBoxEx.ShowDialog(String.Format(LanguageManager.GetString(CommKey.Comm_Key2364), LanguageManager.GetString(resultCode)));
                    }
                    else
                    {
                        MessageBoxEx.ShowDialog(String.Format(LanguageManager.GetString(CommKey.Comm_Key2365), LanguageManager.GetString(resultCode)));
                    }
                }
            }, tmpCmdType, new List<PatrolSignCard>() { record });
        }
    }
}
