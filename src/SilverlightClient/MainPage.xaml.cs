/*
 * Code-behind for the main page: it creates a MainViewModel as the data context and hands each
 * button's work to ModelManager.Instance. Loading passes fixed credentials. Saving copies the user
 * with the e-mail from txtEmail and then queues the write, sends it at once, or flushes the queue.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using SilverlightClient.Core;
using SilverlightClient.Core.ViewModels;
using PortableLibrary;
using PortableLibrary.Common;
using SilverlightClient.Common;

namespace SilverlightClient
{
    public partial class MainPage : UserControl
    {
        private MainViewModel viewModel;

        public MainPage()
        {
            InitializeComponent();
            SetDataContext();
        }
        private void SetDataContext()
        {
            viewModel = new MainViewModel();
            this.DataContext = viewModel;
        }

        private void LoadUser(object sender, RoutedEventArgs e)
        {
            // The service is called only while the cache is empty. Reset clears just the view
            // model, so a later load after Reset returns the cached user without a call.
            ModelManager.Instance.Load(viewModel, "LOAD_USER", new object[] { "Username", "Password" });
        }
        private void Reset(object sender, RoutedEventArgs e)
        {
            viewModel.UserContext = null;
        }
        private void SaveUser(object sender, RoutedEventArgs e)
        {
            // With no user loaded, the click does nothing. The new e-mail is set on the result of
            // Clone, not on viewModel.UserContext itself.
            if (viewModel.UserContext == null) return;
            UserContext userContext = viewModel.UserContext.Clone();
            userContext.Email = txtEmail.Text;
            ModelManager.Instance.Write(viewModel, "WRITE_USER", new object[] { userContext });
        }
        private void SaveChanges(object sender, RoutedEventArgs e)
        {
            ModelManager.Instance.WritePendingChanges();
        }

        private void ForceWrite(object sender, RoutedEventArgs e)
        {
            if (viewModel.UserContext == null) return;
            UserContext userContext = viewModel.UserContext.Clone();
            userContext.Email = txtEmail.Text;
            // true makes the completion handler copy the sent user into the cache and view model,
            // but only after the service replies.
            ModelManager.Instance.WriteForce(viewModel, "WRITE_USER", new object[] { userContext }, true);
        }

        private void SaveMvvm(object sender, RoutedEventArgs e)
        {
            // Sends the view model's current object as is, with false, so nothing is copied back.
            // A null UserContext makes WriteUserContext return without a call.
            ModelManager.Instance.WriteForce(viewModel, "WRITE_USER", new object[] { viewModel.UserContext }, false);
        }
    }
}
