// Stands in for the application server's core services that the modules reach through their service delegates:
// the base that checks the caller and runs the work on the caller's mandant database.
using System;
using System.Threading.Tasks;
using PrilaVia.Data;
using PrilaVia.Utils.IoC;
using TellaLin.Core.Services.AuthenticationService;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Dao;
using TellaLin.Enums.Core;
using TellaLin.Module.Infrastructure.Core;

namespace AppServer.CoreServices
{
    public abstract class CoreService
    {
        protected static ObjectMapper Mapper(ITellaLinConnection connection) => OBM.CreateMapper((DatabaseConnection)connection);

        /// <summary>Runs the work for a caller who may log on; its exception becomes the fault.</summary>
        protected static T Call<T>(TpAuthentication authentication, out TpFault fault, Func<ITellaLinConnection, T> work)
        {
            var connection = IoC.Kernel.Get<IInternalAuthentication>().Evaluate(authentication, out fault, Permissions.CAN_LOGON);
            var result = default(T);
            if (fault == null)
                fault = ServiceHelper.ExecuteSafeCall(e => IoC.TechLogService.LogException(typeof(CoreService), e), () => result = work(connection));
            return result;
        }

        /// <summary>The Begin half of a call: runs it on the thread pool and then calls back.</summary>
        protected static IAsyncResult Begin<T>(Func<Tuple<T, TpFault>> call, AsyncCallback callback, object state)
        {
            var task = Task.Factory.StartNew(_ => call(), state);
            task.ContinueWith(t => callback?.Invoke(t));
            return task;
        }

        /// <summary>The End half of a call begun by Begin.</summary>
        protected static T End<T>(out TpFault fault, IAsyncResult result)
        {
            var outcome = ((Task<Tuple<T, TpFault>>)result).Result;
            fault = outcome.Item2;
            return outcome.Item1;
        }
    }
}
