/*
 * Shows and edits the clock and output settings of the DK402 device that is focused in the shared
 * device tree. On load it fills the signal and time-mode choice lists, gives expander2 its upload
 * action and subscribes to function-config changes. Init then applies the function config and asks
 * the device for its start time, starting the clock when the reply is OK. The path button sets the
 * device clock to the local time after the user confirms. The upload action sends the chosen
 * signal, mode and seconds, then sends a second command when the seconds value is not zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Selnetix.YKT.Windows;
using Selnetix.YKT.Comm;
using Selnetix.DataStructure;
using Selnetix.Config;
using System.Collections.ObjectModel;
using Selnetix.Language;
using Selnetix.CustomControl;
using Selnetix.Mellatro.Struct;

namespace Selnetix.LK.DeviceManager
{
	/// <summary>
	/// DK402Control.xaml 的交互逻辑
	/// </summary>
	public partial class DK402Control : UserControl, IBindingControl
	{
		/// <summary>
		/// DateTime.Now is read once, when the static field is initialised, so the default is the
		/// time the type was loaded and it is shared by every instance.
		/// </summary>
		public static readonly DependencyProperty DevDateTimeProperty = DependencyProperty.Register("DevDateTime", typeof(DateTime), typeof(DK402Control),
					new PropertyMetadata(DateTime.Now));

		public static readonly DependencyProperty SysDateTimeProperty = DependencyProperty.Register("SysDateTime", typeof(DateTime), typeof(DK402Control),
			new PropertyMetadata(DateTime.Now));

		public static readonly DependencyProperty OutputSignalListProperty = DependencyProperty.Register("OutputSignalList", typeof(ObservableCollection<KeyValuePair<OutputSignalType, string>>), typeof(DK402Control),
			new PropertyMetadata(null));

		public static readonly DependencyProperty SelectedSignalProperty = DependencyProperty.Register("SelectedSignal", typeof(OutputSignalType), typeof(DK402Control),
			new PropertyMetadata(OutputSignalType.SwitchSignal));

		public static readonly DependencyProperty TimeModeListProperty = DependencyProperty.Register("TimeModeList", typeof(ObservableCollection<KeyValuePair<TimeCheckMode, string>>), typeof(DK402Control),
			new PropertyMetadata(null));

		public static readonly DependencyProperty SelectedTimeModeProperty = DependencyProperty.Register("SelectedTimeMode", typeof(TimeCheckMode), typeof(DK402Control),
			new PropertyMetadata(TimeCheckMode.Fast));

		public static readonly DependencyProperty SetSecondProperty = DependencyProperty.Register("SetSecond", typeof(int), typeof(DK402Control),
			new PropertyMetadata(0));

		/// <summary>
		/// Binds two-way by default, so a binding on Mode sends back values that the tree control's
		/// settings dialog assigns here.
		/// </summary>
		public static readonly DependencyProperty ModeProperty = DependencyProperty.Register("Mode", typeof(TreeMode), typeof(DK402Control),
			new FrameworkPropertyMetadata(TreeMode.Normal, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

		/// <summary>
		/// Built lazily by ExpanderDic; its keys are matched against the Tag of the function items
		/// in FunctionConfig.
		/// </summary>
		private Dictionary<int, BaseExpander> m_ExpanderDic;

		public DK402Control()
		{
			InitializeComponent();

			this.Loaded += DK402Control_Loaded;
		}

		public ObjectType TreeType
		{
			get
			{
				return ObjectType.DK402;
			}
		}

		/// <summary>
		/// The tree control calls this when a DK402 node is selected, and FunctionConfig runs first
		/// so expander visibility is set before the reply arrives. A failed code or a null reply
		/// leaves the clock and DevDateTime unchanged, and no message is shown.
		/// </summary>
		public void Init()
		{
			FunctionConfig();

			var dev = new DevBaseInfo();

			// Reads whichever node is focused when Init is called.
			dev.Device = LKDeviceTreeHelper.Single.TreeView.FocusNode.ObjectInfo;

			YKTCmdHelper.Cmd0x402000B(dev,
					(resultCode, commInfo) =>
					{
						if (YKTResultCodeHelper.IsOK(resultCode))
						{
							if (commInfo != null)
							{
								// The clock starts from the start time the device reports, and
								// DevDateTime shows that same value.
								clock.Start(commInfo.StartTime);
								DevDateTime = commInfo.StartTime;
							}

						}
					});
		}

		/// <summary>
		/// The tree control calls this before another node's template takes over; this control does
		/// nothing on leaving.
		/// </summary>
		public void Exit()
		{
		}

		public Dictionary<int, BaseExpander> ExpanderDic
		{
			get
			{
				// Only tags 1 and 2 have expanders, and FunctionConfig ignores items with any
				// other tag.
				if (m_ExpanderDic == null)
				{
					m_ExpanderDic = new Dictionary<int, BaseExpander>();
					m_ExpanderDic.Add(1, expander1);

					m_ExpanderDic.Add(2, expander2);
				}

				return m_ExpanderDic;
			}
		}

		public DateTime DevDateTime
		{
			get { return (DateTime)GetValue(DevDateTimeProperty); }
			set { SetValue(DevDateTimeProperty, value); }
		}

		public DateTime SysDateTime
		{
			get { return (DateTime)GetValue(SysDateTimeProperty); }
			set { SetValue(SysDateTimeProperty, value); }
		}

		public ObservableCollection<KeyValuePair<OutputSignalType, string>> OutputSignalList
		{
			get { return (ObservableCollection<KeyValuePair<OutputSignalType, string>>)GetValue(OutputSignalListProperty); }
			set { SetValue(OutputSignalListProperty, value); }
		}

		public OutputSignalType SelectedSignal
		{
			get { return (OutputSignalType)GetValue(SelectedSignalProperty); }
			set { SetValue(SelectedSignalProperty, value); }
		}

		public ObservableCollection<KeyValuePair<TimeCheckMode, string>> TimeModeList
		{
			get { return (ObservableCollection<KeyValuePair<TimeCheckMode, string>>)GetValue(TimeModeListProperty); }
			set { SetValue(TimeModeListProperty, value); }
		}

		public TimeCheckMode SelectedTimeMode
		{
			get { return (TimeCheckMode)GetValue(SelectedTimeModeProperty); }
			set { SetValue(SelectedTimeModeProperty, value); }
		}

		public int SetSecond
		{
			get { return (int)GetValue(SetSecondProperty); }
			set { SetValue(SetSecondProperty, value); }
		}

		public TreeMode Mode
		{
			get { return (TreeMode)GetValue(ModeProperty); }
			set { SetValue(ModeProperty, value); }
		}

		private void DK402Control_Loaded(object sender, RoutedEventArgs e)
		{
			// The tree control keeps one shared instance of this control and may load it many
			// times, so the setup runs only on the first load.
			this.Loaded -= DK402Control_Loaded;

			// Every branch of upload_Click calls the given callback once, whether the user says
			// no, nothing is focused, or a command succeeds or fails.
			expander2.UploadAction = upload_Click;

			OutputSignalList = Selnetix.YKT.Windows.CommHelper.Fill<OutputSignalType>();

			TimeModeList = Selnetix.YKT.Windows.CommHelper.Fill<TimeCheckMode>();

			// FunctionConfig runs again each time the shared function configuration changes.
			DeviceFunctionConfig.Single.ConfigChanged += Single_ConfigChanged;
		}

		private void PathButton_Click(object sender, RoutedEventArgs e)
		{
			MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key232), MessageBoxButtons.YesNO,
					dialogResultEx =>
					{
						if (dialogResultEx == DialogResultEx.Yes)
						{
							// The local time is taken when the user confirms, not when the button
							// is pressed.
							var commInfo = new DK402CommInfo
							{
								Device = LKDeviceTreeHelper.Single.TreeView.FocusNode.ObjectInfo,
								StartTime = DateTime.Now
							};

							YKTCmdHelper.Cmd0x402000C(commInfo,
								(resultCode, resultInfo) =>
								{
									// resultInfo is used only when resultCode is OK, as in Init.
									if (YKTResultCodeHelper.IsOK(resultCode) && resultInfo != null)
									{
										clock.Start(resultInfo.StartTime);

										DevDateTime = resultInfo.StartTime;

										// Both displayed times are set from the value the device
										// returns, not from the local time that was sent.
										SysDateTime = resultInfo.StartTime;
									}
								});
						}
					});
		}

		/// <summary>
		/// Runs a two-stage upload. The first command sends signal, mode and seconds. A second
		/// command runs only for a nonzero seconds value, and each stage reports its own failure
		/// text.
		/// </summary>
		private void upload_Click(Action callback)
		{
			MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key235), MessageBoxButtons.YesNO,
				dialogResult =>
				{
					if (dialogResult == DialogResultEx.Yes)
					{
						var dev = LKDeviceTreeHelper.Single.TreeView.FocusNode;

						// If nothing is focused, the upload is dropped without any message.
						if (dev == null)
						{
							callback();
							return;
						}

						var sysInfo = new DK402SysInfo();

						sysInfo.Device = dev.ObjectInfo;

						// Enum selections go to the device as their integer values.
						sysInfo.OutputSignal = (int)SelectedSignal;

						sysInfo.SpeedMode = (int)SelectedTimeMode;

						sysInfo.Second = SetSecond;

						YKTCmdHelper.Cmd0x402000D(sysInfo,
								(resultCode, resultSysInfo) =>
								{
									if (YKTResultCodeHelper.IsOK(resultCode))
									{
										// For example, with SetSecond 5 the flow is 0x402000D,
										// then 0x402000E on the same sysInfo, and the success text
										// shows only if both return OK. With SetSecond 0 success
										// is reported after the first command alone.
										if (SetSecond != 0)
										{
											YKTCmdHelper.Cmd0x402000E(sysInfo,
																(resultCode2, resultSysInfo2) =>
																{
																	// The callback runs before the result dialog in this
																	// branch and in every other branch.
																	callback();
																	if (YKTResultCodeHelper.IsOK(resultCode2))
																	{
																		MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key439));
																	}
																	else
																	{
																		// A failure of the second command uses Comm_Key441,
																		// and a failure of the first uses Comm_Key442. Both
																		// are filled with the localized text for the result
																		// code.
																		MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key441),
																			LanguageManager.GetString(resultCode2)));
																	}
																});
										}
										else
										{
											callback();
											MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key439));
										}
									}
									else
									{
										callback();
										MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key442),
												LanguageManager.GetString(resultCode)));
									}
								});
					}
					else
					{
						callback();
					}
				});
		}

		private void Single_ConfigChanged(object sender, EventArgs e)
		{
			FunctionConfig();
		}

		/// <summary>
		/// Scans every config entry whose DevTypeID equals this control's type and shows or
		/// collapses the expander for each known tag by IsChecked. If several entries name the same
		/// tag, the last one applied sets its visibility.
		/// </summary>
		private void FunctionConfig()
		{
			foreach (var info in DeviceFunctionConfig.Single.FuncList)
			{
				if (info.DevTypeID == (int)TreeType)
				{
					var items = info.DevFuncItems.ToList();

					items.ForEach(
						propInfo =>
						{
							if (ExpanderDic.ContainsKey(propInfo.Tag))
							{
								ExpanderDic[propInfo.Tag].Visibility = propInfo.IsChecked ? Visibility.Visible : Visibility.Collapsed;
							}
						});
				}
			}
		}
	}
}
