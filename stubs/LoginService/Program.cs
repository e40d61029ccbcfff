// Stand-in for the real login service, which is not part of this repository: a plain SOAP
// service with the contract that SilverlightClient.LoginService.LoginClient calls, keeping its
// users in memory. Started with: dotnet run --project stubs/LoginService
using System.Collections.Concurrent;
using System.ServiceModel;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;
using PortableLibrary;
using SoapCore;

namespace Stubs.LoginService
{
    [ServiceContract]
    public interface ILogin
    {
        [OperationContract]
        UserContext UserLogin(string username, string password);

        [OperationContract]
        void WriteUser(UserContext userContext);
    }

    public class Login : ILogin
    {
        private readonly ConcurrentDictionary<string, UserContext> users = new ConcurrentDictionary<string, UserContext>();

        public UserContext UserLogin(string username, string password)
        {
            if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(password))
            {
                throw new FaultException("Username and password are required.");
            }
            return users.GetOrAdd(username, name => new UserContext { Username = name, Email = "", Role = "User" });
        }

        public void WriteUser(UserContext userContext)
        {
            users[userContext.Username] = userContext.Clone();
        }
    }

    public static class Program
    {
        public static void Main(string[] args)
        {
            Build(args).Run();
        }

        public static WebApplication Build(string[] args)
        {
            WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
            if (builder.Configuration["urls"] == null)
            {
                builder.WebHost.UseUrls("http://localhost:8732");
            }
            builder.Services.AddSoapCore();
            builder.Services.AddSingleton<Login>();
            WebApplication app = builder.Build();
            ((IApplicationBuilder)app).UseSoapEndpoint<Login>("/LoginService.svc", new SoapEncoderOptions(), SoapSerializer.DataContractSerializer);
            return app;
        }
    }
}
