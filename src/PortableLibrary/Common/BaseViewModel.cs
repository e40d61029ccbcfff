/*
 * Base class for data-bound view models: it keeps its own list of PropertyChanged subscribers,
 * updated without locks, and NotifyPropertyChanged calls them. LoadProperty and WriteProperty read
 * and write public properties by name through reflection, so callers can reach a property without
 * knowing the concrete type. WaitingModel is one such property and raises a notification whenever
 * it is assigned.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Reflection;
namespace PortableLibrary.Common
{
    [DataContract()]
    public class BaseViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Holds the combined delegate of all subscribers; the event accessors below replace it as
        /// a whole.
        /// </summary>
        private PropertyChangedEventHandler PropertyChangedHandler;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                // Takes a snapshot, combines it with the new handler, and stores the result only
                // if the field still equals the snapshot; otherwise it retries with the newer
                // value, so two threads subscribing at once cannot overwrite each other.
                PropertyChangedEventHandler handler = PropertyChangedHandler;
                PropertyChangedEventHandler expected;
                do
                {
                    expected = handler;
                    PropertyChangedEventHandler combined = (PropertyChangedEventHandler)Delegate.Combine(expected, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref PropertyChangedHandler, combined, expected);
                } while (handler != expected);
            }
            remove
            {
                // Same compare-exchange loop as add, using Delegate.Remove instead.
                PropertyChangedEventHandler handler = PropertyChangedHandler;
                PropertyChangedEventHandler expected;
                do
                {
                    expected = handler;
                    PropertyChangedEventHandler remaining = (PropertyChangedEventHandler)Delegate.Remove(expected, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref PropertyChangedHandler, remaining, expected);
                } while (handler != expected);
            }
        }

        public void NotifyPropertyChanged(string propertyName)
        {
            // With no subscribers the field is null and nothing is raised.
            if (PropertyChangedHandler != null)
            {
                PropertyChangedHandler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public object LoadProperty(string propertyName)
        {
            // An unknown name makes GetProperty return null, so the next line throws.
            PropertyInfo prop = GetType().GetProperty(propertyName);
            return prop.GetValue(this, null);
        }

        public void WriteProperty(string propertyName, object propertyValue, Type propertyType)
        {
            PropertyInfo prop = GetType().GetProperty(propertyName);
            // Converts before setting, e.g. the string "5" with typeof(int) becomes 5; values that
            // cannot be converted make ChangeType throw.
            prop.SetValue(this, Convert.ChangeType(propertyValue, propertyType, null), null);
        }

        bool waitingModel;
        public bool WaitingModel
        {
            get
            {
                return waitingModel;
            }
            set
            {
                // Notifies on every assignment, even when the value is unchanged.
                waitingModel = value;
                NotifyPropertyChanged("WaitingModel");
            }
        }
    }
}
