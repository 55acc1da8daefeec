/*
 * Gives classes a base that raises PropertyChanged, so bound views refresh when a property setter
 * reports a change. The event's add and remove accessors update one delegate field without a lock,
 * and OnPropertyChanged invokes whatever delegate that field holds at that moment.
 */
using System;
using System.ComponentModel;

namespace Selnetix.Comm
{
    /// <summary>
    /// 使用方法:
    /// 
    /// public PN:BaseNotifyPropertyChanged
    /// {
    ///    publicstring Name
    ///    {
    ///        get { return _name; }
    ///        set
    ///        {
    ///            if (value != _name)
    ///            {            
    ///                _name = value;
    ///                OnPropertyChanged("Name");//添加这行
    ///            }       
    ///        }
    ///    }     
    ///}
    /// 可以用bindingSource1.DataSource = new PN();绑定到界面，界面会实时同步变化
    /// </summary>
    [Serializable]
    public class BaseNotifyPropertyChanged : System.Attribute, INotifyPropertyChanged
    {
        /// <summary>
        /// Marked NonSerialized so that serializing an instance does not try to serialize its
        /// subscribers with it.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                // Read the current delegate, build the combined one, then swap it in only if the
                // field still holds what was read; if another thread changed it meanwhile,
                // CompareExchange returns that newer value and the loop retries with it, so no
                // concurrent subscription is lost.
                PropertyChangedEventHandler handler = _propertyChanged;
                PropertyChangedEventHandler comparand;
                do
                {
                    comparand = handler;
                    PropertyChangedEventHandler newHandler =
                        (PropertyChangedEventHandler)Delegate.Combine(comparand, value);

                    handler = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(
                        ref _propertyChanged, newHandler, comparand);
                }
                while (handler != comparand);
            }
            remove
            {
                // Same retry loop as add; Delegate.Remove yields null once the last handler is
                // gone, which makes OnPropertyChanged do nothing.
                PropertyChangedEventHandler handler = _propertyChanged;
                PropertyChangedEventHandler comparand;
                do
                {
                    comparand = handler;
                    PropertyChangedEventHandler newHandler =
                        (PropertyChangedEventHandler)Delegate.Remove(comparand, value);

                    handler = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(
                        ref _propertyChanged, newHandler, comparand);
                }
                while (handler != comparand);
            }
        }

        /// <summary>
        /// 通知事件触发<br />
        /// 会通知到订阅了该事件的对象
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            // With no subscribers the field is null and nothing is raised.
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
