/*
 * Routes view-model requests for the user context to a cache and to the login web service. Load
 * returns the cached UserContext when there is one and otherwise logs in through the service,
 * while LoadForce always calls the service. Write updates the cache and the view model at once and
 * queues the service call as an Operation, which WritePendingChanges runs later; WriteForce calls
 * the service right away. Each service call sets WaitingModel true, and its completion handler
 * clears it on success.
 */
using System;
using System.Collections.Generic;
using PortableLibrary.Common;
using SilverlightClient.Common;
using PortableLibrary;
using SilverlightClient.Core.ViewModels;
using SilverlightClient.LoginService;


namespace SilverlightClient.Core
{
    public class ModelManager
    {
        // Singleton
        private static ModelManager instance = null;
        private static readonly object padlock = new object();
        /// <summary>
        /// Creation and reads happen under one lock, so concurrent first calls share a single
        /// instance. The constructor is public, so other instances can still be made directly.
        /// </summary>
        public static ModelManager Instance
        {
            get
            {
                lock (padlock)
                {
                    if (instance == null)
                    {
                        instance = new ModelManager();
                    }
                    return instance;
                }
            }
        }

        GlobalCache cache;
        LoginClient loginServiceClient;

        public ModelManager()
        {
            cache = new GlobalCache();
            loginServiceClient = new LoginClient();
            writeOperationsQueue = new Queue<Operation>();
        }

        public void Load(BaseViewModel viewModelContext, string operation, Array parameters)
        { 
            // LOAD_USER
            if (operation == "LOAD_USER")
            {
                // A null cached value means no user has been loaded yet, so control falls through
                // to the service call.
                if (null != cache.LoadProperty("UserContext"))
                {
                    viewModelContext.WriteProperty("UserContext", cache.LoadProperty("UserContext"), typeof(UserContext));
                    return;
                }
                LoadForce(viewModelContext, operation, parameters);
            }
        }
        public void LoadForce(BaseViewModel viewModelContext, string operation, Array parameters)
        {
            // LOAD_USER
            if (operation == "LOAD_USER")
            {
                UserLogin(viewModelContext, parameters);
            }
        }
        /// <summary>
        /// Expects parameters[0] to be the user name and parameters[1] the password; values that
        /// are not strings become null.
        /// </summary>
        private void UserLogin(BaseViewModel viewModelContext, Array parameters)
        {
            viewModelContext.WaitingModel = true;

            // Parameters
            string username = parameters.GetValue(0) as string;
            string password = parameters.GetValue(1) as string;

            // Service call
            EventHandler<UserLoginCompletedEventArgs> handler = null;
            handler = (sender, e) =>
            {
                // Each call carries its own handler as its state, so a reply runs only the handler
                // of the call that sent it.
                if (e.UserState != (object)handler) return;
                // Unsubscribing first makes the handler run once, and the event then keeps no
                // reference to it or to the view model.
                loginServiceClient.UserLoginCompleted -= handler;
                // Result rethrows a service error, so a failed login leaves WaitingModel true and
                // the cache unchanged.
                UserContext context = e.Result;
                cache.WriteProperty("UserContext", context, typeof(UserContext));
                viewModelContext.WriteProperty("UserContext", context, typeof(UserContext));
                viewModelContext.WaitingModel = false;
            };
            loginServiceClient.UserLoginCompleted += handler;
            // Passing the handler itself as user state is what the check at the top of the handler
            // compares against.
            loginServiceClient.UserLoginAsync(username, password, handler);
        }

        private Queue<Operation> writeOperationsQueue;
        public void Write(BaseViewModel viewModelContext, string operation, Array parameters)
        {
            // Queued writes pass false, so their completion leaves the cache and view model as
            // Write already set them.
            bool updateProperty = false;

            // WRITE_USER 
            if (operation == "WRITE_USER")
            {
                UserContext uc = parameters.GetValue(0) as UserContext;
                cache.WriteProperty("UserContext", uc, typeof(UserContext));
                viewModelContext.WriteProperty("UserContext", uc, typeof(UserContext));

                // Parameters holds the same UserContext just cached, so the queued call later
                // sends exactly what the view already shows.
                writeOperationsQueue.Enqueue(new Operation(operation, "Write User", viewModelContext, WriteUserContext, parameters, updateProperty));
            }
        }
        public void WriteForce(BaseViewModel viewModelContext, string operation, Array parameters, bool updateProperty)
        {
            // WRITE_USER
            if (operation == "WRITE_USER")
            {
                WriteUserContext(viewModelContext, parameters, updateProperty);
            }
        }
        private void WriteUserContext(BaseViewModel viewModelContext, Array parameters, bool updateProperty)
        {
            UserContext uc = parameters.GetValue(0) as UserContext;
            // A missing first parameter, or one that is not a UserContext, returns before
            // WaitingModel is set, so no service call is made.
            if (null == uc) return;

            viewModelContext.WaitingModel = true;

            // Service call
            EventHandler<System.ComponentModel.AsyncCompletedEventArgs> handler = null;
            handler = (sender, e) =>
            {
                if (e.UserState != (object)handler) return;
                loginServiceClient.WriteUserCompleted -= handler;
                // A failed call is rethrown, as UserLogin's e.Result does: the cache and view
                // model are not updated and WaitingModel stays true.
                if (e.Error != null) throw e.Error;
                // With updateProperty false, the cache and view model keep what they held, for
                // example the values Write set earlier.
                if (updateProperty)
                {
                    cache.WriteProperty("UserContext", uc, typeof(UserContext));
                    viewModelContext.WriteProperty("UserContext", uc, typeof(UserContext));
                }
                viewModelContext.WaitingModel = false;
            };
            loginServiceClient.WriteUserCompleted += handler;
            loginServiceClient.WriteUserAsync(uc, handler);
        }

        public void WritePendingChanges()
        {
            // Drains the queue in the order Write enqueued. Each invoke only starts an
            // asynchronous call, so the loop does not wait for replies.
            while (writeOperationsQueue.Count > 0)
            {
                Operation operation = writeOperationsQueue.Dequeue();
                operation.Method.Invoke(operation.ViewModelContext, operation.Parameters, operation.UpdateProperty);
            }
        }
    }
}
