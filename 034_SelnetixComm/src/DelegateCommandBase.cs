namespace Selnetix.Comm {
    using System;

    public partial class DelegateCommand<T> : DelegateCommandBase {
        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="executeMethod"></param>
        public DelegateCommand(Action<T> executeMethod)
            : this(executeMethod, (o) => { return true; }) {
        }

        public bool CanExecute(T parameter) {
            return CanExecute(parameter as object);
        }

        public void Execute(T parameter) {
            Execute(parameter as object);
        }
    }
}
