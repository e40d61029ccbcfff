/*
 * Describes one deferred write: its type string, a bindable description, the view model it
 * targets, and the delegate with the arguments that ModelManager queues and later invokes.
 * Equality and hashing use only the type string, so two operations with the same type compare
 * equal whatever their other fields hold.
 */
using System;
using PortableLibrary.Common;
using System.ComponentModel;

namespace SilverlightClient.Common
{
    public class Operation : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        // Constructors
        public Operation()
        {
        }
        /// <summary>
        /// The delegate and its three arguments are stored separately, so WritePendingChanges can
        /// later call Method(ViewModelContext, Parameters, UpdateProperty).
        /// </summary>
        public Operation(string type,
                         string detail,
                         BaseViewModel viewModelContext,
                         Action<BaseViewModel, Array, bool> action,
                         Array parameters,
                         bool updateProperty)
        {
            Type = type;
            Detail = detail;
            ViewModelContext = viewModelContext;
            Method = action;
            Parameters = parameters;
            UpdateProperty = updateProperty;
        }

        // Type
        private string type;
        public string Type { get { return type; } set { type = value; } }

        // Detail
        private string detail;
        /// <summary>
        /// Only Detail raises PropertyChanged, so it is the one property a bound view sees change.
        /// </summary>
        public string Detail { get { return detail; } set { detail = value; NotifyPropertyChanged("Detail"); } }

        // ViewModelContext
        private BaseViewModel viewModelContext;
        public BaseViewModel ViewModelContext { get { return viewModelContext; } set { viewModelContext = value; } }

        // Method
        private Action<BaseViewModel, Array, bool> method;
        public Action<BaseViewModel, Array, bool> Method { get { return method; } set { method = value; } }

        // Parameters
        private Array parameters;
        public Array Parameters { get { return parameters; } set { parameters = value; } }

        // UpdateProperty
        private bool updateProperty;
        public bool UpdateProperty { get { return updateProperty; } set { updateProperty = value; } }

        // Equals
        public override bool Equals(object obj)
        {
            Operation operation = obj as Operation;
            if (operation == null) return false;
            // With a null type this throws, as GetHashCode does. An instance built with the
            // parameterless constructor has a null type until Type is set.
            return this.type.Equals(operation.type);
        }
        // GetHashCode
        public override int GetHashCode()
        {
            return this.type.GetHashCode();
        }
    }
}
