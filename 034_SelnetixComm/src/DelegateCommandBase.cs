/*
 * Gives DelegateCommand typed delegates by wrapping them in object-taking lambdas that cast the
 * parameter to T; the one-argument constructor pairs the action with a predicate that always
 * returns true.
 */
namespace Selnetix.Comm {
    using System;

    public partial class DelegateCommand<T> : DelegateCommand {
        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="executeMethod"></param>
        public DelegateCommand(Action<T> executeMethod)
            : this(executeMethod, (o) => { return true; }) {
        }

        public DelegateCommand(Action<T> executeMethod, Func<T, bool> canExecuteMethod)
            : base((o) => executeMethod((T)o)) {
            // A parameter that is not a T makes this cast throw InvalidCastException.
            CanExecuteFunc = (o) => canExecuteMethod((T)o);
        }

        public bool CanExecute(T parameter) {
            return CanExecute(parameter as object);
        }

        public void Execute(T parameter) {
            Execute(parameter as object);
        }
    }
}
