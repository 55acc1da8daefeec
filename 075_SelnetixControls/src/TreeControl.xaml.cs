using System;
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Selnetix.CustomControl;

namespace Selnetix.Controls
{
    /// <summary>
    /// 树控件：包装 BaseTreeView，提供节点来源、选择模式和设置按钮
    /// </summary>
    public partial class TreeControl : UserControl
    {
        /// <summary>
        /// 初始化
        /// </summary>
        public TreeControl()
        {
            InitializeComponent();

            // Nodes may arrive after Mode was set (a new ItemsSource, or a root added to the
            // bound collection), so the mode is pushed again whenever the top-level items change.
            ((INotifyCollectionChanged)tree.Items).CollectionChanged += (s, e) => ApplyMode();

            // A drag over a node runs that node's commands, as 035's nodes expect them to be bound:
            // the event args and the node itself (the target the node checks) go in the parameter.
            tree.DragEnter += (s, e) => RunNodeCommand(e, node => node.DragEnterCommand);
            tree.DragLeave += (s, e) => RunNodeCommand(e, node => node.DragLeaveCommand);
            tree.Drop += (s, e) => RunNodeCommand(e, node => node.DropCommand);

            // A right click selects its node: a node's menu handler acts on the tree's selected node
            // (BaseMenuHandle.FocusNode).
            tree.PreviewMouseRightButtonDown += (s, e) =>
            {
                var source = e.OriginalSource as FrameworkElement;
                if (source != null && source.DataContext is BaseViewNode)
                {
                    (source.DataContext as BaseViewNode).IsSelected = true;
                }
            };
        }

        private static void RunNodeCommand(DragEventArgs e, Func<BaseViewNode, ICommand> command)
        {
            var source = e.OriginalSource as FrameworkElement;
            var node = source != null ? source.DataContext as BaseViewNode : null;
            if (node != null && command(node) != null)
            {
                command(node).Execute(new EveCommandParameter { Sender = source, EventArgs = e, Parameter = node });
            }
        }

        /// <summary>
        /// 内部的树视图
        /// </summary>
        public BaseTreeView Tree
        {
            get { return tree; }
        }

        /// <summary>
        /// 树的节点集合，未设置时使用 DataContext
        /// </summary>
        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// 节点集合属性定义
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(TreeControl), new PropertyMetadata(null, (o, e) =>
            {
                // A local value replaces the tree's DataContext binding.
                (o as TreeControl).tree.ItemsSource = (IEnumerable)e.NewValue;
            }));

        /// <summary>
        /// 节点的选择模式，设置后应用到所有根节点（及其子节点）
        /// </summary>
        public SelectedMode Mode
        {
            get { return (SelectedMode)GetValue(ModeProperty); }
            set { SetValue(ModeProperty, value); }
        }

        /// <summary>
        /// 选择模式属性定义
        /// </summary>
        public static readonly DependencyProperty ModeProperty =
            DependencyProperty.Register("Mode", typeof(SelectedMode), typeof(TreeControl), new PropertyMetadata(SelectedMode.Unknown, (o, e) =>
            {
                (o as TreeControl).ApplyMode();
            }));

        private Action m_SettingAction;

        /// <summary>
        /// 点击设置按钮时执行的操作，未设置时不显示设置按钮
        /// </summary>
        public Action SettingAction
        {
            get { return m_SettingAction; }
            set
            {
                m_SettingAction = value;
                settingBtn.Visibility = value != null ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        private void ApplyMode()
        {
            // Unknown means the mode was never set, so the nodes keep the mode their owner gave
            // them.
            if (Mode == SelectedMode.Unknown)
            {
                return;
            }

            // BaseViewNode.Mode passes the value on to the children.
            foreach (var node in tree.Items.OfType<BaseViewNode>())
            {
                node.Mode = Mode;
            }
        }

        private void settingBtn_Click(object sender, RoutedEventArgs e)
        {
            m_SettingAction?.Invoke();
        }
    }
}
