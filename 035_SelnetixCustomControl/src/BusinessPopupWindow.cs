/*
 * Popup base for editing a business object. The BusinessType property, default Unknown, tells
 * which operation the window serves. The template's optional OK and Cancel buttons are wired to
 * virtual handlers once the template is applied. By default OK closes with OK through
 * ExecDialogResult and Cancel closes with Cancel, both through BaseWindow's closing DialogResult
 * setter.
 */
using System.Windows;
using Selnetix.DataStructure;

namespace Selnetix.CustomControl
{
    /// <summary>
    /// 业务编辑弹出窗口基类（新增、修改、查看业务对象），确定、取消按钮调用可改写的
    /// OnProcessOKClick、OnProcessCancelClick
    /// </summary>
    [TemplatePart(Name = "PART_OK", Type = typeof(PathButton))]
    [TemplatePart(Name = "PART_Cancel", Type = typeof(PathButton))]
    public class BusinessPopupWindow : BasePopupWindow
    {
        /// <summary>
        /// 业务类型
        /// </summary>
        public static readonly DependencyProperty BusinessTypeProperty =
            DependencyProperty.Register("BusinessType", typeof(BusinessType), typeof(BusinessPopupWindow), new PropertyMetadata(BusinessType.Unknown));

        /// <summary>
        /// 业务类型
        /// </summary>
        public BusinessType BusinessType
        {
            get { return (BusinessType)GetValue(BusinessTypeProperty); }
            set { SetValue(BusinessTypeProperty, value); }
        }

        /// <summary>
        /// 确定按钮
        /// </summary>
        protected PathButton BtnOK
        {
            get { return CommHelper.GetWidget<PathButton>(this, "PART_OK"); }
        }

        /// <summary>
        /// 取消按钮
        /// </summary>
        protected PathButton BtnCancel
        {
            get { return CommHelper.GetWidget<PathButton>(this, "PART_Cancel"); }
        }

        public override void OnApplyTemplate()
        {
            // Handlers are attached after the base template work, through lambdas so that subclass
            // overrides are what run; a missing part is skipped.
            base.OnApplyTemplate();
            PathButton button = BtnOK;
            if (button != null)
                button.Click += (o, e) => OnProcessOKClick(o, e);
            button = BtnCancel;
            if (button != null)
                button.Click += (o, e) => OnProcessCancelClick(o, e);
        }

        /// <summary>
        /// 确定：默认以 OK 关闭
        /// </summary>
        protected virtual void OnProcessOKClick(object sender, RoutedEventArgs e)
        {
            ExecDialogResult();
        }

        /// <summary>
        /// 取消：默认以 Cancel 关闭
        /// </summary>
        protected virtual void OnProcessCancelClick(object sender, RoutedEventArgs e)
        {
            // Closes with Cancel directly, not through ExecDialogResult.
            DialogResult = DialogResultEx.Cancel;
        }

        /// <summary>
        /// 对象是否被修改（子类比较对象与界面值），默认视为已修改
        /// </summary>
        /// <param name="baseObject">被修改的业务对象</param>
        protected virtual bool IsChanged(BaseObject baseObject)
        {
            // Returning true means a subclass that does not override this treats every object as
            // modified.
            return true;
        }

        /// <summary>
        /// 业务处理成功：以 OK 关闭
        /// </summary>
        protected void ExecDialogResult()
        {
            // Non-virtual, so a subclass that overrides OnProcessOKClick can still close with OK
            // in the same way once its own processing succeeds.
            DialogResult = DialogResultEx.OK;
        }

        /// <summary>
        /// 使用资源字典中的样式
        /// </summary>
        protected override void LoadStyle()
        {
            Style = ResourceDictionaryManager.GetResource<Style>("BusinessPopupWindowStyle");
        }
    }
}
