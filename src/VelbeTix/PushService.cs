using System;
using System.Net;
using System.Threading.Tasks;

namespace VelbeTix.ServiceLayer
{
    /// <summary>
    /// Registers and removes this device for push notifications through UserService. The calls
    /// are awaited: the task ends with IsResponseSuccess true only when the server accepted the
    /// request. A network failure is also reported to serviceDelegate.socketError().
    /// </summary>
    public class PushService : CyteRixervice
    {
        public PushService(ServiceTag tag, object serviceDelegate) : base(tag, serviceDelegate)
        {
        }

        /// <summary>
        /// The task is only ever completed with a result, never with an exception. A failure ends
        /// with IsResponseSuccess false and the exception's message in ResponseMessage.
        /// </summary>
        public Task<CyteRix.BaseEntity<bool>> RegisterUserForPush(CyteRix.DeviceRegistration registration)
        {
            TaskCompletionSource<CyteRix.BaseEntity<bool>> completion = new TaskCompletionSource<CyteRix.BaseEntity<bool>>();
            try
            {
                UserService service = new UserService();
                service.RegisterUserForPushAsync(registration, CyteRix.cyteRix().context);
                // The result is passed as a delegate, so args.Result is read only when args.Error
                // is null.
                service.RegisterUserForPushCompleted += (sender, args) => completion.SetResult(pushResponse(args.Error, () => args.Result));
            }
            catch (Exception ex)
            {
                // A null result delegate is fine here: with a non-null ex, pushResponse returns
                // before calling it.
                completion.TrySetResult(pushResponse(ex, null));
            }
            return completion.Task;
        }

        public Task<CyteRix.BaseEntity<bool>> DeregisterUserForPush(CyteRix.DeviceDeregister deregistration)
        {
            TaskCompletionSource<CyteRix.BaseEntity<bool>> completion = new TaskCompletionSource<CyteRix.BaseEntity<bool>>();
            try
            {
                UserService service = new UserService();
                service.DeregisterUserForPushAsync(deregistration, CyteRix.cyteRix().context);
                service.DeregisterUserForPushCompleted += (sender, args) => completion.SetResult(pushResponse(args.Error, () => args.Result));
            }
            catch (Exception ex)
            {
                completion.TrySetResult(pushResponse(ex, null));
            }
            return completion.Task;
        }

        private CyteRix.BaseEntity<bool> pushResponse(Exception error, Func<bool> result)
        {
            CyteRix.BaseEntity<bool> response = new CyteRix.BaseEntity<bool>();
            try
            {
                if (error != null)
                {
                    // The null check lets this class run without a delegate, since the task
                    // carries the outcome either way.
                    if (error is WebException && serviceDelegate != null)
                    {
                        serviceDelegate.socketError();
                    }
                    response.ResponseMessage = error.Message;
                    return response;
                }
                response.Response = result();
                // If the server answers false, Response and IsResponseSuccess are both false and
                // ResponseMessage stays unset.
                response.IsResponseSuccess = response.Response;
            }
            catch (Exception ex)
            {
                response.ResponseMessage = ex.Message;
            }
            return response;
        }
    }
}
