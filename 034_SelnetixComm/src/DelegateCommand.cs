/*
 * Adapts an optional action and predicate to ICommand: CanExecute answers true while no predicate
 * is set, and Execute does nothing while no action is set. Both delegates are settable properties,
 * so either can be assigned after construction.
 */
namespace Selnetix.Comm {
    using System;
    using System.Windows.Input;

    public class DelegateCommand : ICommand {

        public DelegateCommand() {

        }

        public DelegateCommand(Action<object> action) {
            this.ExecuteAction = action;
        }

        public bool CanExecute(object parameter) {
            if (CanExecuteFunc == null) {
                return true;
            }
            return CanExecuteFunc(parameter);
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter) {
            if (ExecuteAction == null) {
                return;
            }
            ExecuteAction(parameter);
        }

        public Action<object> ExecuteAction { get; set; }

        public Func<object, bool> CanExecuteFunc { get; set; }

    }

}
