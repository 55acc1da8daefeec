/*
 * Shows a CU5816A keyboard's head-type options and writes them back. Assigning KeyboardBaseOptions
 * pushes its main and dual-keyboard settings into the flag switches, the self-define sub-control
 * and the expanded-mode radio buttons. It also caches the main head flags. When the control loads,
 * SetPageLocation uses those cached flags to show only the page toggles that match set flags and
 * to pick which toggle starts checked. BindingControl reverses the flow: it reads the switches,
 * radios and sub-control and stores them in the target options object. It then copies that object
 * onto KeyboardBaseOptions when the two are different instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Navigation;
using Selnetix.YKT.Windows;
using Selnetix.YKT.WpfControls;
using Selnetix.FC8800.Struct;
using Selnetix.YKT.Comm;
using Selnetix.Comm;

namespace Selnetix.MJDeviceManager
{
    /// <summary>
    /// CU5816AControl.xaml 的交互逻辑
    /// </summary>
    public partial class CU5816AControl : UserControl, IBindingControl
    {
        /// <summary>
        /// Main head flags cached by SetControlOptions and read by SetPageLocation on load, so
        /// options assigned before loading decide which page toggles appear.
        /// </summary>
        private KeyboardHeadType m_KeyboardHeadType = KeyboardHeadType.None;
        private KeyboardHeadType m_TwoKeyboardHeadType = KeyboardHeadType.None;
        private KeyboardHeadType m_SelfDefineKeyboardHeadType = KeyboardHeadType.None;
        /// <summary>
        /// Backing field for expModeType, which keeps it in step with the mode radio buttons.
        /// </summary>
        private ExpandedModeType m_ModeType = ExpandedModeType.None;


        /// <summary>
        /// Each newly assigned value is loaded into the controls through SetControlOptions. WPF
        /// does not raise the callback when the new value equals the old one.
        /// </summary>
        public static readonly DependencyProperty KeyboardBaseOptionsProperty =
            DependencyProperty.Register("KeyboardBaseOptions",
            typeof(YKT_CU5816A_V100), typeof(CU5816AControl),
            new PropertyMetadata(null, (d,e) => 
            {
                CU5816AControl c = d as CU5816AControl;
                c.SetControlOptions((YKT_CU5816A_V100)e.NewValue);
            }));

        public YKT_CU5816A_V100 KeyboardBaseOptions
        {
            get { return (YKT_CU5816A_V100)this.GetValue(KeyboardBaseOptionsProperty); }
            set { this.SetValue(KeyboardBaseOptionsProperty, value); }
        }

        #region

        /// <summary>
        /// 页
        /// </summary>
        public List<Page> Pages { get; set; }

        public ExpandedModeType expModeType
        {
            get { return m_ModeType; }
            set
            {
                m_ModeType = value;
                // Every radio is passed the same value, so only the one whose Tag text matches the
                // mode's name ends up checked. A mode matching no Tag clears all three.
                SetRadio(rdDefault, value);
                SetRadio(rdExTerminal, value);
                SetRadio(rdExUart, value);
            }
        }

        /// <summary>
        /// 设置单选框值
        /// </summary>
        /// <param name="rd" />新的值
        private void SetRadio(RadioButton rd, ExpandedModeType value)
        {
            // Tag is compared to the enum's name as a string, so each radio's Tag must hold that
            // exact text.
            if (rd.Tag.Equals(value.ToString()))
            {
                rd.IsChecked = true;
            }
            else
            {
                rd.IsChecked = false;
            }
        }

        /// <summary>
        /// 设置开关控件集合内容
        /// </summary>
        /// <param name="wsSwitch" />开关控件集合
        /// <param name="keys" />值集合
        /// <param name="options" />枚举内所有值集合
        private void SetSwitchRecordValue(WrapSwitch wsSwitch, KeyboardHeadType keys, List<Enum> options)
        {
            // For each enum value, finds the switch tagged with it and checks it when that flag is
            // set in keys. For example, keys = A|B checks the A and B switches and unchecks C.
            // Switches whose tag has no matching value are left unchanged.
            foreach (KeyboardHeadType op in options)
            {
                var value = wsSwitch.ItemsSource.Cast<SwitchRecord>().Where(t => ((KeyboardHeadType)t.Tag) == op).FirstOrDefault();
                if (value != null)
                {
                    if(keys.HasFlag(op))
                    {
                        value.IsChecked = true;
                    }
                    else
                    {
                        value.IsChecked = false;
                    }
                }
            }

        }

        /// <summary>
        /// 获取控件集合内的值
        /// </summary>
        /// <param name="wsSwitch" />控件集合
        /// <param name="options" />枚举内所有值集合
        /// <returns>控件集合内的值</returns>
        private KeyboardHeadType GetSwitchRecordValue(WrapSwitch wsSwitch, IEnumerable<Enum> options)
        {
            KeyboardHeadType m_KeyboardHeadType = KeyboardHeadType.None;
            foreach (var item in wsSwitch.ItemsSource)
            {
                SwitchRecord c = item as SwitchRecord;
                if (c.IsChecked)
                {
                    m_KeyboardHeadType = m_KeyboardHeadType | (KeyboardHeadType)c.Tag;
                }
            }
            return m_KeyboardHeadType;
        }

        #endregion

        private void SetControlOptions(YKT_CU5816A_V100 options)
        {
            // Resets to the first tab on every load of new options.
            tabDefultType.SelectedIndex = 0;
            // Missing sections are created in place on the passed object, so the reads below and
            // later writes always have an instance to use.
            if (options.CU5816A_MB_Base == null)
                options.CU5816A_MB_Base = new CU5816A_MB();

            m_KeyboardHeadType = options.CU5816A_MB_Base.m_KeyboardHeadType;

            // The self-define flags go to the sub-control rather than a switch list;
            // BindingControl reads them back from there.
            selfDefineHeadControl.SKType1 = options.CU5816A_MB_Base.m_SelfDefineKeyboardHeadType;

            // Assigns through the property rather than the field so the radio buttons are updated
            // too.
            expModeType = options.CU5816A_MB_Base.m_ModeType;

            var headOption = EnumHelper.GetEnumElement(typeof(KeyboardHeadType));

            // Without the enum value list, the switches keep whatever state they had.
            if (headOption != null)
            {
                SetSwitchRecordValue(keyboardHeadTypes, m_KeyboardHeadType, headOption);
            }

            if (options.CU5816A_MB_TwoKeyboard == null)
                options.CU5816A_MB_TwoKeyboard = new CU5816A_MB();

            m_TwoKeyboardHeadType = options.CU5816A_MB_TwoKeyboard.m_KeyboardHeadType;

            var twoHeadOption = EnumHelper.GetEnumElement(typeof(KeyboardHeadType));

            if (twoHeadOption != null)
            {
                SetSwitchRecordValue(twoKeyboardHeadTypes, m_TwoKeyboardHeadType, twoHeadOption);
            }

            if (tabSecondType.SelectedIndex == 0)
                options.CU5816A_MB_Base = options.CU5816A_MB_TwoKeyboard;
            else
                options.CU5816A_MB_TwoKeyboard = options.CU5816A_MB_Base;

        }


        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            SetPageLocation();
        }

        #region

        /// <summary>
        /// 根据传进来的类型显示相应的切换按钮，然后根据枚举的顺序设定当前显示的页
        /// </summary>
        private void SetPageLocation()
        {
            // Picks the page to open by fixed priority: Expand first, then OutCard, then VireCard,
            // then SelfDefine, otherwise Base. For example, Expanded|OutsideCard opens Expand,
            // even though OutCard is also set.
            Dictionary<PageType, Page> pageRelative = new Dictionary<PageType, Page>();
            pageRelative.Add(PageType.Base, baseTypeOption);
            pageRelative.Add(PageType.Expand, expendedTypeOption);
            pageRelative.Add(PageType.VireCard, virtualTypeOption);
            pageRelative.Add(PageType.OutCard, outCardTypeOption);
            pageRelative.Add(PageType.SelfDefine, selfDefineTypeOption);

            PageType openOpt = PageType.Base;

            if (m_KeyboardHeadType.HasFlag(KeyboardHeadType.Expanded))
            {
                openOpt = PageType.Expand;
            }
            if (openOpt == PageType.Base)
            {
                if (m_KeyboardHeadType.HasFlag(KeyboardHeadType.OutsideCard))
                {
                    openOpt = PageType.OutCard;
                }
            }
            if (openOpt == PageType.Base)
            {
                if (m_KeyboardHeadType.HasFlag(KeyboardHeadType.VirtualCardNo))
                {
                    openOpt = PageType.VireCard;
                }
            }
            if (openOpt == PageType.Base)
            {
                if (m_KeyboardHeadType.HasFlag(KeyboardHeadType.SelfDefine))
                {
                    openOpt = PageType.SelfDefine;
                }
            }

            // Page kinds that have a toggle, built from the set head flags. With no flags set the
            // list is empty and every toggle below is collapsed.
            List<PageType> flags = new List<PageType>();
            // Each set flag names a page toggle. Flags whose names contain "Enable" or "Number"
            // have no page and are skipped; Expanded, OutsideCard and VirtualCardNo map to Expand,
            // OutCard and VireCard, and every other name must parse as a PageType, or Enum.Parse
            // throws.
            var head = m_KeyboardHeadType.GetFlags<KeyboardHeadType>();
            foreach (KeyboardHeadType h in head)
            {
                if (h.ToString().IndexOf("Enable") != -1)
                {
                    continue;
                }
                if (h.ToString().IndexOf("Number") != -1)
                {
                    continue;
                }
                flags.Add(h == KeyboardHeadType.Expanded ? PageType.Expand
                    : h == KeyboardHeadType.OutsideCard ? PageType.OutCard
                    : h == KeyboardHeadType.VirtualCardNo ? PageType.VireCard
                    : (PageType)Enum.Parse(typeof(PageType), h.ToString()));
            }

            Dictionary<PageType, ToggleButton> dicShowButton = new Dictionary<PageType, ToggleButton>();
            dicShowButton.Add(PageType.Base, rdBaseShow);
            dicShowButton.Add(PageType.Expand, rdExpendedShow);
            dicShowButton.Add(PageType.VireCard, rdVirtualShow);
            dicShowButton.Add(PageType.OutCard, rdOutCardShow);
            dicShowButton.Add(PageType.SelfDefine, rdSelfDefineShow);

            // A toggle is shown only when its page kind is in flags. The shown toggle that matches
            // openOpt is checked and receives keyboard focus. Hidden toggles are unchecked, so no
            // collapsed button stays selected.
            foreach (KeyValuePair<PageType, ToggleButton> kv in dicShowButton)
            {
                if (flags.Contains(kv.Key))
                {
                    kv.Value.Visibility = Visibility.Visible;

                    kv.Value.IsChecked = openOpt == kv.Key;

                    if (openOpt == kv.Key)
                        Keyboard.Focus(kv.Value);
                }
                else
                {
                    kv.Value.Visibility = Visibility.Collapsed;

                    kv.Value.IsChecked = false;
                }
            }
        }

        #endregion

        /// <summary>
        /// 切换头类型按钮
        /// </summary>
        /// <param name="sender" />
        /// <param name="e" />
        private void rdDefaultType_Click(object sender, RoutedEventArgs e)
        {
            // Unchecked or indeterminate (null) both select the second tab.
            if (rdDefaultType.IsChecked == true)
            {
                tabDefultType.SelectedIndex = 0;
            }
            else
            {
                tabDefultType.SelectedIndex = 1;
            }
        }

        /// <summary>
        /// 切换扩展模式
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void expModeType_Click(object sender, RoutedEventArgs e)
        {
            RadioButton o = sender as RadioButton;

            ExpandedModeType m;

            // Tags that do not parse as an ExpandedModeType are ignored.
            if (Enum.TryParse(o.Tag.ToString(), out m))
            {
                // Reassigning through the property only on change makes a click clear the other
                // two radios.
                if (m_ModeType != m)
                {
                    m_ModeType = m;
                    expModeType = m_ModeType;
                }
            }
        }

        /// <summary>
        /// 双键盘类型切换
        /// </summary>
        /// <param name="sender" />
        /// <param name="e" />
        private void rdSecondType_Click(object sender, RoutedEventArgs e)
        {
            if (rdSecondType.IsChecked == true)
            {
                tabSecondType.SelectedIndex = 0;
            }
            else
            {
                tabSecondType.SelectedIndex = 1;
            }
        }

        /// <summary>
        /// 头类型页切换
        /// </summary>
        /// <param name="sender" />
        /// <param name="e" />
        private void TypeOption_Click(object sender, RoutedEventArgs e)
        {
            // The toggle's Tag must parse as a PageType, or Enum.Parse throws.
            ToggleButton o = sender as ToggleButton;
            PageType c = (PageType)Enum.Parse(typeof(PageType), o.Tag.ToString());

            // Pages must be set and hold a page whose Tag text equals the PageType name. Otherwise
            // IndexOf returns -1 and the indexer throws ArgumentOutOfRangeException.
            int index = Pages.IndexOf(Pages.Where(t => t.Tag.Equals(c.ToString())).FirstOrDefault());
            optionFrame.NavigationService.Navigate(Pages[index]);
        }

        /// <summary>
        /// 绑定方法
        /// </summary>
        /// <param name="pList" />待取值属性
        public void BindingControl(params object[] pList)
        {

            // Rebuilds the main flags by OR-ing the tags of checked switches. For example, checked
            // A and C give A|C, and no checked switch gives None.
            KeyboardHeadType m_KeyboardHeadType = KeyboardHeadType.None;

            foreach (SwitchRecord c in this.keyboardHeadTypes.ItemsSource)
            {
                if (c.IsChecked)
                {
                    m_KeyboardHeadType = m_KeyboardHeadType | c.Tag;
                }
            }

            KeyboardHeadType m_TwoKeyboardHeadType = KeyboardHeadType.None;

            foreach (SwitchRecord c in this.twoKeyboardHeadTypes.ItemsSource)
            {
                if (c.IsChecked)
                {
                    m_TwoKeyboardHeadType = m_TwoKeyboardHeadType | c.Tag;
                }
            }

            KeyboardHeadType m_SelfDefineKeyboardHeadType = selfDefineHeadControl.SKType1;


            ExpandedModeType m_ModeType = ExpandedModeType.None;

            // Expects a checked radio button in grModeType. If its Tag does not parse, the mode
            // ends as the TryParse default rather than None.
            Enum.TryParse<ExpandedModeType>(grModeType.Children.Cast<RadioButton>().Where(t => t.IsChecked == true).FirstOrDefault().Tag.ToString(), out m_ModeType);

            // pList must hold at least one item. Only a YKT_CU5816A_V100 in the first slot is
            // written; any other type is ignored.
            object o = pList[0];

            if (o is YKT_CU5816A_V100)
            {
                YKT_CU5816A_V100 targetData = o as YKT_CU5816A_V100;


                // Both branches store the same values and create any missing section first. They
                // differ only in whether the base or the dual-keyboard section is filled first.
                if (tabSecondType.SelectedIndex == 0)
                {
                    if (targetData.CU5816A_MB_Base == null)
                        targetData.CU5816A_MB_Base = new CU5816A_MB();

                    targetData.CU5816A_MB_Base.m_KeyboardHeadType = m_KeyboardHeadType;
                    targetData.CU5816A_MB_Base.m_ModeType = m_ModeType;

                    targetData.CU5816A_MB_Base.m_SelfDefineKeyboardHeadType = m_SelfDefineKeyboardHeadType;


                    if (targetData.CU5816A_MB_TwoKeyboard == null)
                        targetData.CU5816A_MB_TwoKeyboard = new CU5816A_MB();

                    targetData.CU5816A_MB_TwoKeyboard.m_KeyboardHeadType = m_TwoKeyboardHeadType;
                }
                else
                {
                    if (targetData.CU5816A_MB_TwoKeyboard == null)
                        targetData.CU5816A_MB_TwoKeyboard = new CU5816A_MB();

                    targetData.CU5816A_MB_TwoKeyboard.m_KeyboardHeadType = m_TwoKeyboardHeadType;

                    if (targetData.CU5816A_MB_Base == null)
                        targetData.CU5816A_MB_Base = new CU5816A_MB();

                    targetData.CU5816A_MB_Base.m_KeyboardHeadType = m_KeyboardHeadType;
                    targetData.CU5816A_MB_Base.m_ModeType = m_ModeType;

                    targetData.CU5816A_MB_Base.m_SelfDefineKeyboardHeadType = m_SelfDefineKeyboardHeadType;


                }
                // When the caller passes a different instance, its properties are copied onto the
                // bound options so the control's own object also holds the new settings.
                if (this.KeyboardBaseOptions != targetData)
                {
                    targetData.CopyPropertiesTo(this.KeyboardBaseOptions);
                }
            }
        }
    }
}
