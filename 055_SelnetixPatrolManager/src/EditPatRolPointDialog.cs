/*
 * Edits one patrol point's settings: the door it sits on and four minute values (interval, error,
 * leave, belate). If an existing PatrolPointInfo is passed in, its values are loaded into the
 * dependency properties. The door button replaces the door through a single-select device tree
 * dialog. OK validates the fields and writes them back into that same object. With no object
 * passed, OK only validates and closes with OK, so the caller must read the properties itself.
 */
using System;
using System.Linq;
using System.Text;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.YKT.Windows;
using System.Windows;
using System.Windows.Controls;
using Selnetix.Controls;
using Selnetix.Language;

namespace Selnetix.PatrolManager
{
	/// <summary>
	/// EditPatrolPointDialog.xaml 的交互逻辑
	/// </summary>
	public partial class EditPatrolPointDialog : BasePopupWindowV2
	{
		/// <summary>
		/// A null argument leaves ModifyObject null and every field at its default (empty name,
		/// zero times), so the dialog then acts as a create form.
		/// </summary>
		public EditPatrolPointDialog(PatrolPointInfo m_PatrolPointInfo = null)
		{
			InitializeComponent();
			if (m_PatrolPointInfo != null)
			{
				this.ModifyObject = m_PatrolPointInfo;
				DoorName = m_PatrolPointInfo.Name;
				// The node is looked up by GUID so that OnOKClick can compare its Identity with
				// the stored DoorGUID; DoorName still comes from the saved point name, not from
				// this node.
				var tmpNode = DeviceTreeHelper.Single.GetNode(m_PatrolPointInfo.DoorGUID);
				CurrentDoorNode = tmpNode;
				IntervalTime = m_PatrolPointInfo.IntervalTime;
				ErrorTime = m_PatrolPointInfo.ErrorTime;
				LeaveTime = m_PatrolPointInfo.LeaveTime;
				BelateTime = m_PatrolPointInfo.BelateTime;
			}
		}

		/// <summary>
		/// Holds the chosen door; it is set by the constructor or by the selection dialog and read
		/// by OnOKClick.
		/// </summary>
		public BaseViewNode CurrentDoorNode { get; set; }

		public PatrolPointInfo ModifyObject { get; set; }

		#region DoorName

		public string DoorName
		{
			get { return (string)GetValue(DoorNameProperty); }
			set { SetValue(DoorNameProperty, value); }
		}
		public static readonly DependencyProperty DoorNameProperty = DependencyProperty.Register("DoorName", typeof(string),
			  typeof(EditPatrolPointDialog), new PropertyMetadata(string.Empty));

		#endregion

		#region IntervalTime

		public int IntervalTime
		{
			get { return (int)GetValue(IntervalTimeProperty); }
			set { SetValue(IntervalTimeProperty, value); }
		}
		public static readonly DependencyProperty IntervalTimeProperty = DependencyProperty.Register("IntervalTime", typeof(int),
			  typeof(EditPatrolPointDialog), new PropertyMetadata(0));

		#endregion

		#region ErrorTime

		public int ErrorTime
		{
			get { return (int)GetValue(ErrorTimeProperty); }
			set { SetValue(ErrorTimeProperty, value); }
		}
		public static readonly DependencyProperty ErrorTimeProperty = DependencyProperty.Register("ErrorTime", typeof(int),
			  typeof(EditPatrolPointDialog), new PropertyMetadata(0));

		#endregion

		#region LeaveTime

		public int LeaveTime
		{
			get { return (int)GetValue(LeaveTimeProperty); }
			set { SetValue(LeaveTimeProperty, value); }
		}
		public static readonly DependencyProperty LeaveTimeProperty = DependencyProperty.Register("LeaveTime", typeof(int),
			  typeof(EditPatrolPointDialog), new PropertyMetadata(0));

		#endregion

		#region BelateTime

		public int BelateTime
		{
			get { return (int)GetValue(BelateTimeProperty); }
			set { SetValue(BelateTimeProperty, value); }
		}
		public static readonly DependencyProperty BelateTimeProperty = DependencyProperty.Register("BelateTime", typeof(int),
			  typeof(EditPatrolPointDialog), new PropertyMetadata(0));

		#endregion

		private void btnSelected_Click(object sender, RoutedEventArgs e)
		{
			SelectedTreeNodeDialog dialog = new SelectedTreeNodeDialog(SelectedTreeType.Device, SelectedMode.Single);
			dialog.ShowDialog(dialogResultArgs =>
									{
										// Only an OK result with at least one selected node
										// changes the door; Cancel or an empty selection keeps the
										// previous door and name.
										if (dialogResultArgs.DialogResult == Selnetix.CustomControl.DialogResultEx.OK && dialog.SelectedTreeNodeList != null
											&& dialog.SelectedTreeNodeList.Count > 0)
										{
											//门Name
											this.CurrentDoorNode = dialog.SelectedTreeNodeList[0].Node;
											this.DoorName = this.CurrentDoorNode.NodeName;
										}
									});
		}

		/// <summary>
		/// Checks run in order and stop at the first failure, which shows its message and leaves
		/// the dialog open; LeaveTime and BelateTime are not checked, so zero passes.
		/// </summary>
		protected override void OnOKClick(object sender, RoutedEventArgs e)
		{
			if (string.IsNullOrWhiteSpace(DoorName))
			{
				MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2310));
				return;
			}

			if (IntervalTime <= 0)
			{
				MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2311));
				return;
			}

			if (ErrorTime <= 0)
			{
				MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2312));
				return;
			}

			if (ModifyObject != null)
			{
				ModifyObject.IntervalTime = IntervalTime;
				ModifyObject.ErrorTime = ErrorTime;
				ModifyObject.LeaveTime = LeaveTime;
				ModifyObject.BelateTime = BelateTime;
				// The name is refreshed only when the door changed, and only from a node the
				// device tree still finds; if that lookup returns null, DoorGUID moves to the new
				// door but the old Name stays.
				if (ModifyObject.DoorGUID != CurrentDoorNode.Identity)
				{
					ModifyObject.DoorGUID = CurrentDoorNode.Identity;
					BaseViewNode node = DeviceTreeHelper.Single.GetNode(CurrentDoorNode.Identity);
					if (node != null)
					{
						ModifyObject.Name = node.NodeName;
					}
				}
			}
			DialogResult = DialogResultEx.OK;
		}
	}
}
