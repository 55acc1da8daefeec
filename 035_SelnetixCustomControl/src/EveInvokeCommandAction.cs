/*
 * Runs an ICommand from a System.Windows.Interactivity trigger. The command gets an
 * EveCommandParameter that bundles the associated element, the trigger's event args and the bound
 * CommandParameter. The command comes from the Command property or, if that is null, from a public
 * ICommand property on the associated object whose name equals CommandName.
 */
using System;
using System.Windows.Interactivity;
using System.Windows;
using System.Windows.Input;
using System.Reflection;

namespace Selnetix.CustomControl
{
    /// <summary>
    /// The single argument passed to both CanExecute and Execute.
    /// </summary>
    public class EveCommandParameter
    {
        public DependencyObject Sender { get; set; }


        /// <summary>
        /// Null when the trigger's parameter is not an EventArgs.
        /// </summary>
        public EventArgs EventArgs { get; set; }

        public object Parameter { get; set; }
    }

    public class EveInvokeCommandAction : TriggerAction<DependencyObject>
    {
        public static readonly DependencyProperty CommandProperty =
        DependencyProperty.Register("Command", typeof(ICommand), typeof(EveInvokeCommandAction), new PropertyMetadata(null));

        public static readonly DependencyProperty CommandParameterProperty =
        DependencyProperty.Register("CommandParameter", typeof(object), typeof(EveInvokeCommandAction), new PropertyMetadata(null));
        private string m_CommandName;
        /// <summary>
        /// A plain CLR field, not a dependency property, so it cannot be data-bound. The preamble
        /// and postscript calls apply the Freezable read/write checks and change notification.
        /// </summary>
        public string CommandName
        {
            get
            {
                this.ReadPreamble();
                return m_CommandName;
            }
            set
            {
                if (this.CommandName != value)
                {
                    this.WritePreamble();
                    m_CommandName = value;
                    this.WritePostscript();
                }
            }
        }

        public ICommand Command
        {
            get { return (ICommand)this.GetValue(CommandProperty); }
            set { this.SetValue(CommandProperty, value); }
        }

        public object CommandParameter
        {
            get { return this.GetValue(CommandParameterProperty); }
            set { this.SetValue(CommandParameterProperty, value); }
        }

        /// <summary>
        /// Does nothing while detached. Execute runs only when a command is found and its
        /// CanExecute accepts this parameter object.
        /// </summary>
        protected override void Invoke(object parameter)
        {
            if (AssociatedObject != null)
            {
                ICommand command = ResolveCommand();
                var actionParameter = new EveCommandParameter 
                { 
                    Sender = this.AssociatedObject, 
                    Parameter = this.GetValue(CommandParameterProperty), 
                    EventArgs = parameter as EventArgs 
                };
                if (command != null && command.CanExecute(actionParameter))
                {
                    command.Execute(actionParameter);
                }
            }
        }

        /// <summary>
        /// Command takes precedence. Otherwise the associated object's public instance properties
        /// are scanned by reflection on every invocation, comparing names ordinally and
        /// case-sensitively. With no match, or a null CommandName, null is returned and Invoke does
        /// nothing.
        /// </summary>
        private ICommand ResolveCommand()
        {
            ICommand command = null;
            if (this.Command != null)
            {
                command = this.Command;
            }
            else if (this.AssociatedObject != null)
            {
                Type objectType = this.AssociatedObject.GetType();
                PropertyInfo[] properties = objectType.GetProperties(BindingFlags.Instance | BindingFlags.Public);
                foreach (PropertyInfo property in properties)
                {
                    if (typeof(ICommand).IsAssignableFrom(property.PropertyType) && string.Equals(property.Name, this.CommandName, StringComparison.Ordinal))
                    {
                        command = (ICommand)property.GetValue(this.AssociatedObject, null);
                    }
                }
            }
            return command;
        }
    }
}
