/*
 * Shows a preview of patrol route-line entries: the constructor stores the given list and an empty
 * record collection, and when the window first loads each entry is turned into a PreviewPlanRecord
 * and added for display.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using Selnetix.CustomControl;
using Selnetix.DataStructure;

namespace Selnetix.PatrolManager
{
    /// <summary>
    /// 预览巡更方案
    /// </summary>
    public partial class PreviewPlanDialog : BasePopupWindowV2
    {
        public static readonly DependencyProperty PreviewPlanRecordListProperty = DependencyProperty.Register("PreviewPlanRecordList", typeof(ObservableCollection<PreviewPlanRecord>), typeof(PreviewPlanDialog), new PropertyMetadata(null));

        public PreviewPlanDialog(List<PatrolRouteLinePlan> m_PatrolPlanList)
        {
            InitializeComponent();

            // The records are built on Loaded, not in the constructor, and the handler
            // unsubscribes itself so a later Loaded does not add them twice.
            this.Loaded += PreviewPlanDialog_Loaded;
            CurrentPlanList = m_PatrolPlanList;
            PreviewPlanRecordList = new ObservableCollection<PreviewPlanRecord>();
        }

        public List<PatrolRouteLinePlan> CurrentPlanList{get;set;}

        public ObservableCollection<PreviewPlanRecord> PreviewPlanRecordList
        {
            get { return (ObservableCollection<PreviewPlanRecord>)GetValue(PreviewPlanRecordListProperty); }
            set { SetValue(PreviewPlanRecordListProperty, value); }
        }

        void PreviewPlanDialog_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            this.Loaded -= PreviewPlanDialog_Loaded;
            CurrentPlanList.ForEach(c =>
                {
                    // Entries for which Create returns null are left out of the preview.
                    var m_PreviewPlanRecord = PreviewPlanRecord.Create(c);
                    if (m_PreviewPlanRecord != null)
                    {
                        this.PreviewPlanRecordList.Add(m_PreviewPlanRecord);
                    }
                });

        }
    }
}
