/*
 * Declares asynchronous host service calls that deliver a typed response to a callback, an upload
 * variant that carries file bytes, and a connectivity flag.
 */
using System;
using System.Threading.Tasks;

namespace CalbeNex.CoreServices
{
    public interface IServiceCaller
    {
        bool IsNotConnected { get; set; }
        Task CallHostService<TRequest, TResponse>(TRequest request, string methodName, Action<TResponse> callback);
        Task CallUploadHostService<TRequest, TResponse>(TRequest request, string methodName, byte[] paramFileBytes, string filePath, string imageUploadingURL, Action<TResponse> callback);

    }
}
