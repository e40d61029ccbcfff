/*
 * View model bound to MainPage that holds the current UserContext and raises PropertyChanged
 * whenever it is set, so bindings refresh on load, write or reset.
 */
using PortableLibrary.Common;
using PortableLibrary;
using System.ComponentModel;

namespace SilverlightClient.Core.ViewModels
{
    public class MainViewModel : BaseViewModel, INotifyPropertyChanged
    {
        // UserContext
        private UserContext userContext;
        public UserContext UserContext
        {
            get { return userContext; }
            set
            {
                userContext = value;
                NotifyPropertyChanged("UserContext");
            }
        }
    }
}
