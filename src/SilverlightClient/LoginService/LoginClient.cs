namespace SilverlightClient.LoginService {
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="LoginService.ILogin")]
    public interface ILogin {
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ILogin/UserLogin", ReplyAction="http://tempuri.org/ILogin/UserLoginResponse")]
        System.IAsyncResult BeginUserLogin(string username, string password, System.AsyncCallback callback, object asyncState);
        
        PortableLibrary.UserContext EndUserLogin(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ILogin/WriteUser", ReplyAction="http://tempuri.org/ILogin/WriteUserResponse")]
        System.IAsyncResult BeginWriteUser(PortableLibrary.UserContext userContext, System.AsyncCallback callback, object asyncState);
        
        void EndWriteUser(System.IAsyncResult result);
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class LoginClient : System.ServiceModel.ClientBase<SilverlightClient.LoginService.ILogin>, SilverlightClient.LoginService.ILogin {
        
        private BeginOperationDelegate onBeginUserLoginDelegate;
        
        private EndOperationDelegate onEndUserLoginDelegate;
        
        private System.Threading.SendOrPostCallback onUserLoginCompletedDelegate;
        
        private BeginOperationDelegate onBeginWriteUserDelegate;
        
        private EndOperationDelegate onEndWriteUserDelegate;
        
        private System.Threading.SendOrPostCallback onWriteUserCompletedDelegate;
        
        public LoginClient() : 
                base(LoginClient.GetDefaultBinding(), LoginClient.GetDefaultEndpointAddress()) {
        }
        
        public event System.EventHandler<UserLoginCompletedEventArgs> UserLoginCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> WriteUserCompleted;
        
        System.IAsyncResult SilverlightClient.LoginService.ILogin.BeginUserLogin(string username, string password, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginUserLogin(username, password, callback, asyncState);
        }
        
        PortableLibrary.UserContext SilverlightClient.LoginService.ILogin.EndUserLogin(System.IAsyncResult result) {
            return base.Channel.EndUserLogin(result);
        }
        
        private System.IAsyncResult OnBeginUserLogin(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string username = ((string)(inValues[0]));
            string password = ((string)(inValues[1]));
            return ((SilverlightClient.LoginService.ILogin)(this)).BeginUserLogin(username, password, callback, asyncState);
        }
        
        private object[] OnEndUserLogin(System.IAsyncResult result) {
            PortableLibrary.UserContext retVal = ((SilverlightClient.LoginService.ILogin)(this)).EndUserLogin(result);
            return new object[] {
                    retVal};
        }
        
        private void OnUserLoginCompleted(object state) {
            if ((this.UserLoginCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.UserLoginCompleted(this, new UserLoginCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void UserLoginAsync(string username, string password) {
            this.UserLoginAsync(username, password, null);
        }
        
        public void UserLoginAsync(string username, string password, object userState) {
            if ((this.onBeginUserLoginDelegate == null)) {
                this.onBeginUserLoginDelegate = new BeginOperationDelegate(this.OnBeginUserLogin);
            }
            if ((this.onEndUserLoginDelegate == null)) {
                this.onEndUserLoginDelegate = new EndOperationDelegate(this.OnEndUserLogin);
            }
            if ((this.onUserLoginCompletedDelegate == null)) {
                this.onUserLoginCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUserLoginCompleted);
            }
            base.InvokeAsync(this.onBeginUserLoginDelegate, new object[] {
                        username,
                        password}, this.onEndUserLoginDelegate, this.onUserLoginCompletedDelegate, userState);
        }
        
        System.IAsyncResult SilverlightClient.LoginService.ILogin.BeginWriteUser(PortableLibrary.UserContext userContext, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginWriteUser(userContext, callback, asyncState);
        }
        
        void SilverlightClient.LoginService.ILogin.EndWriteUser(System.IAsyncResult result) {
            base.Channel.EndWriteUser(result);
        }
        
        private System.IAsyncResult OnBeginWriteUser(object[] inValues, System.AsyncCallback callback, object asyncState) {
            PortableLibrary.UserContext userContext = ((PortableLibrary.UserContext)(inValues[0]));
            return ((SilverlightClient.LoginService.ILogin)(this)).BeginWriteUser(userContext, callback, asyncState);
        }
        
        private object[] OnEndWriteUser(System.IAsyncResult result) {
            ((SilverlightClient.LoginService.ILogin)(this)).EndWriteUser(result);
            return null;
        }
        
        private void OnWriteUserCompleted(object state) {
            if ((this.WriteUserCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.WriteUserCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void WriteUserAsync(PortableLibrary.UserContext userContext) {
            this.WriteUserAsync(userContext, null);
        }
        
        public void WriteUserAsync(PortableLibrary.UserContext userContext, object userState) {
            if ((this.onBeginWriteUserDelegate == null)) {
                this.onBeginWriteUserDelegate = new BeginOperationDelegate(this.OnBeginWriteUser);
            }
            if ((this.onEndWriteUserDelegate == null)) {
                this.onEndWriteUserDelegate = new EndOperationDelegate(this.OnEndWriteUser);
            }
            if ((this.onWriteUserCompletedDelegate == null)) {
                this.onWriteUserCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnWriteUserCompleted);
            }
            base.InvokeAsync(this.onBeginWriteUserDelegate, new object[] {
                        userContext}, this.onEndWriteUserDelegate, this.onWriteUserCompletedDelegate, userState);
        }
        
        private static System.ServiceModel.Channels.Binding GetDefaultBinding() {
            return new System.ServiceModel.BasicHttpBinding();
        }
        
        private static System.ServiceModel.EndpointAddress GetDefaultEndpointAddress() {
            return new System.ServiceModel.EndpointAddress("http://localhost:8732/LoginService.svc");
        }
    }
}
