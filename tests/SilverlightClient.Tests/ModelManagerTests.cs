using System;
using System.Collections.Concurrent;
using System.Reflection;
using System.ServiceModel;
using System.Threading;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Hosting;
using PortableLibrary;
using PortableLibrary.Common;
using SilverlightClient.Core;
using SilverlightClient.Core.ViewModels;
using SilverlightClient.LoginService;
using Xunit;

namespace SilverlightClient.Tests
{
    /// <summary>
    /// Starts the login service stand-in on the client's default address for the tests below.
    /// </summary>
    public class LoginServiceFixture : IDisposable
    {
        private readonly WebApplication service;

        /// <summary>
        /// With no arguments, Build listens on the default address LoginClient uses, unless a urls
        /// setting comes from configuration.
        /// </summary>
        public LoginServiceFixture()
        {
            service = Stubs.LoginService.Program.Build(new string[0]);
            service.Start();
        }

        public void Dispose()
        {
            // The stop is blocked on here because Dispose is synchronous.
            service.StopAsync().Wait();
        }
    }

    /// <summary>
    /// Drives ModelManager the way MainPage's buttons do, against the login service stand-in.
    /// </summary>
    public class ModelManagerTests : IClassFixture<LoginServiceFixture>
    {
        /// <summary>
        /// Stands in for the page's dispatcher: replies run on the thread pool, and what a reply
        /// handler throws is kept, as App's UnhandledException handler reports it to the page.
        /// </summary>
        private class PageContext : SynchronizationContext
        {
            public readonly BlockingCollection<Exception> Errors = new BlockingCollection<Exception>();

            /// <summary>
            /// Send is not overridden, so only posted callbacks go to the pool and have their
            /// exceptions kept.
            /// </summary>
            public override void Post(SendOrPostCallback d, object state)
            {
                ThreadPool.QueueUserWorkItem(_ =>
                {
                    try { d(state); }
                    catch (Exception e) { Errors.Add(e); }
                });
            }
        }

        private static void WaitForReply(BaseViewModel viewModel)
        {
            // SpinUntil passes at once if WaitingModel is already false, and fails the test after
            // 10 seconds.
            Assert.True(SpinWait.SpinUntil(() => !viewModel.WaitingModel, 10000), "no reply from the login service");
        }

        private static MainViewModel LoadUser(ModelManager manager, string username)
        {
            MainViewModel viewModel = new MainViewModel();
            manager.Load(viewModel, "LOAD_USER", new object[] { username, "Password" });
            WaitForReply(viewModel);
            return viewModel;
        }

        /// <summary>
        /// What the service holds now: a fresh login of that user.
        /// </summary>
        private static UserContext StoredUser(string username)
        {
            // A new manager is used so that no cache in the caller's manager can answer in place
            // of the service.
            return LoadUser(new ModelManager(), username).UserContext;
        }

        [Fact]
        public void LoadUserLogsInThenRestoresFromCacheAfterReset()
        {
            // This is the only test that uses the shared ModelManager.Instance.
            MainViewModel viewModel = LoadUser(ModelManager.Instance, "Username");
            UserContext loaded = viewModel.UserContext;
            Assert.Equal("Username", loaded.Username);
            Assert.Equal("User", loaded.Role);

            // After the reset, Load is checked with no wait: getting the very same instance back
            // shows the cache answered, because a reply from the service would be a new
            // deserialized object.
            viewModel.UserContext = null;
            ModelManager.Instance.Load(viewModel, "LOAD_USER", new object[] { "Username", "Password" });
            Assert.Same(loaded, viewModel.UserContext);
        }

        [Fact]
        public void LoadsInFlightTogetherEachTakeTheirOwnReply()
        {
            ModelManager manager = new ModelManager();
            MainViewModel first = new MainViewModel();
            MainViewModel second = new MainViewModel();
            // Both requests are sent before either reply is awaited, so two loads on one manager
            // are in flight together.
            manager.Load(first, "LOAD_USER", new object[] { "first", "Password" });
            manager.Load(second, "LOAD_USER", new object[] { "second", "Password" });
            WaitForReply(first);
            WaitForReply(second);
            Assert.Equal("first", first.UserContext.Username);
            Assert.Equal("second", second.UserContext.Username);
        }

        [Fact]
        public void SaveUserWritesAtOnceAndSendsOnlyOnSaveChanges()
        {
            ModelManager manager = new ModelManager();
            MainViewModel viewModel = LoadUser(manager, "saver");
            UserContext userContext = viewModel.UserContext.Clone();
            userContext.Email = "saved@x";

            // Write is expected to set the view model at once. The service still holds the empty
            // Email that it gives a new user, and a reload after a reset returns the pending
            // object.
            manager.Write(viewModel, "WRITE_USER", new object[] { userContext });
            Assert.Same(userContext, viewModel.UserContext);
            Assert.Equal("", StoredUser("saver").Email);
            viewModel.UserContext = null;
            manager.Load(viewModel, "LOAD_USER", new object[] { "saver", "Password" });
            Assert.Same(userContext, viewModel.UserContext);

            // WritePendingChanges is what sends the write, and the view model is waiting until its
            // reply comes back.
            manager.WritePendingChanges();
            WaitForReply(viewModel);
            Assert.Equal("saved@x", StoredUser("saver").Email);
        }

        [Fact]
        public void ForceWriteUpdatesTheViewModelOnlyOnReply()
        {
            ModelManager manager = new ModelManager();
            MainViewModel viewModel = LoadUser(manager, "forcer");
            UserContext before = viewModel.UserContext;
            UserContext userContext = before.Clone();
            userContext.Email = "forced@x";

            // With true, the view model must keep the earlier object until the service's reply
            // comes back.
            manager.WriteForce(viewModel, "WRITE_USER", new object[] { userContext }, true);
            Assert.Same(before, viewModel.UserContext);
            WaitForReply(viewModel);
            Assert.Equal("forced@x", viewModel.UserContext.Email);
        }

        [Fact]
        public void ARefusedForceWriteIsReportedAndLeavesTheEarlierReply()
        {
            ModelManager manager = new ModelManager();
            MainViewModel viewModel = LoadUser(manager, "refused");
            UserContext accepted = viewModel.UserContext.Clone();
            accepted.Email = "accepted@x";
            // The service refuses a user with no username.
            UserContext refused = new UserContext { Email = "refused@x" };

            PageContext page = new PageContext();
            // LoginClient is expected to post its replies to the synchronization context that is
            // current when a call is made. Both writes are made while PageContext is current, and
            // the context is cleared right after them so that later calls do not use it.
            SynchronizationContext.SetSynchronizationContext(page);
            manager.WriteForce(viewModel, "WRITE_USER", new object[] { accepted }, true);
            // A username of null makes the service's write fail, so this reply's handler is
            // expected to throw, and PageContext keeps the exception in Errors.
            manager.WriteForce(viewModel, "WRITE_USER", new object[] { refused }, true);
            SynchronizationContext.SetSynchronizationContext(null);

            Exception error;
            Assert.True(page.Errors.TryTake(out error, 10000), "the refused write was not reported");
            Assert.IsType<FaultException>(error);
            Assert.True(SpinWait.SpinUntil(() => viewModel.UserContext == accepted, 10000), "the accepted write did not apply");
            viewModel.UserContext = null;
            // The reload must give the accepted object, so the refused write left nothing behind
            // in the cache.
            manager.Load(viewModel, "LOAD_USER", new object[] { "refused", "Password" });
            Assert.Same(accepted, viewModel.UserContext);
        }

        [Fact]
        public void SaveMvvmSendsTheBoundUserAsItStands()
        {
            ModelManager manager = new ModelManager();
            MainViewModel viewModel = LoadUser(manager, "binder");
            UserContext bound = viewModel.UserContext;
            bound.Email = "bound@x";

            // With false, the object that is already bound is sent as it stands. It is expected to
            // stay the same instance, while the service takes the edited Email.
            manager.WriteForce(viewModel, "WRITE_USER", new object[] { viewModel.UserContext }, false);
            WaitForReply(viewModel);
            Assert.Same(bound, viewModel.UserContext);
            Assert.Equal("bound@x", StoredUser("binder").Email);
        }

        [Fact]
        public void AnEarlierReplyHandlerDoesNotRunAgain()
        {
            ModelManager manager = new ModelManager();
            MainViewModel viewModel = LoadUser(manager, "repeater");
            UserContext forced = viewModel.UserContext.Clone();
            forced.Email = "a@x";
            manager.WriteForce(viewModel, "WRITE_USER", new object[] { forced }, true);
            WaitForReply(viewModel);
            Assert.Equal("a@x", viewModel.UserContext.Email);

            UserContext saved = viewModel.UserContext.Clone();
            saved.Email = "b@x";
            // The reply to this later write must not run the earlier force write's handler again,
            // or the view model and cache would go back to a@x.
            manager.Write(viewModel, "WRITE_USER", new object[] { saved });
            manager.WritePendingChanges();
            WaitForReply(viewModel);
            Assert.Equal("b@x", viewModel.UserContext.Email);
            viewModel.UserContext = null;
            manager.Load(viewModel, "LOAD_USER", new object[] { "repeater", "Password" });
            Assert.Equal("b@x", viewModel.UserContext.Email);
        }

        [Fact]
        public void FailedLoginResultThrows()
        {
            LoginClient client = new LoginClient();
            UserLoginCompletedEventArgs reply = null;
            ManualResetEventSlim replied = new ManualResetEventSlim();
            client.UserLoginCompleted += (sender, e) => { reply = e; replied.Set(); };

            // An empty password makes the service return a fault instead of a user.
            client.UserLoginAsync("Username", "");
            Assert.True(replied.Wait(10000), "no reply from the login service");
            // Reading Result is expected to rethrow the reply's error inside a
            // TargetInvocationException, the fault being its inner exception.
            TargetInvocationException error = Assert.Throws<TargetInvocationException>(() => reply.Result);
            Assert.IsType<FaultException>(error.InnerException);
        }
    }
}
