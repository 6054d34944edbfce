/*
 * Declares the result codes and delegate shapes used by asynchronous HART calls, device property
 * readers and background-work wait dialogs.
 */
using System.ComponentModel;
using System.Reflection;

namespace Dalrafen.Apps.HART
{
    /// <summary>
    /// Result for async hart call
    /// </summary>
    public enum AsyncHartCallResult
    {
        Uncertain = 0,
        Failure = -1,
        Success = 1
    }

    /// <summary>
    /// The callback reports its outcome through the out flag, not through a return value.
    /// </summary>
    public delegate void AsyncHartCallBack(AsyncHartCall asyncCall, out AsyncHartCallResult callResultFlag);

    public delegate string AsyncHartDevicePropertyCaller(PropertyInfo prop);

    public delegate void DoWorkHandle(object obj, BackgroundWorker worker, DoWorkEventArgs e);
    public delegate void RunWorkSuccess(FormWaiting form);
    public delegate void RunWorkFailure(FormWaiting form);
}
