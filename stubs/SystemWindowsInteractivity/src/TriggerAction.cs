// Stand-in for System.Windows.Interactivity, the Blend SDK assembly of triggers and actions for
// WPF, which no package registry serves. It holds only what the callers use: the trigger action
// base that Selnetix.CustomControl.EveInvokeCommandAction derives from. The triggers that attach
// an action and call Invoke are not part of it, so AssociatedObject stays null here.
using System.Windows.Media.Animation;

namespace System.Windows.Interactivity
{
    /// <summary>
    /// 触发器动作基类（替身）：由触发器调用 Invoke 执行动作。
    /// </summary>
    public abstract class TriggerAction : Animatable
    {
        /// <summary>
        /// 动作所附加的对象
        /// </summary>
        protected DependencyObject AssociatedObject { get; private set; }

        /// <summary>
        /// 执行动作
        /// </summary>
        /// <param name="parameter">触发参数（事件触发器传入事件参数）</param>
        protected abstract void Invoke(object parameter);

        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)Activator.CreateInstance(GetType());
        }
    }

    /// <summary>
    /// 附加到指定类型对象的触发器动作基类（替身）
    /// </summary>
    public abstract class TriggerAction<T> : TriggerAction where T : DependencyObject
    {
        /// <summary>
        /// 动作所附加的对象
        /// </summary>
        protected new T AssociatedObject
        {
            get { return (T)base.AssociatedObject; }
        }
    }
}
