using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace CalbeNex.CoreServices
{
    /// <summary>
    /// Calls the backend: each operation is a POST of the request as JSON to
    /// App.UserSession.DataCenterUrl + the operation name. The session cookies the backend sets are
    /// kept in App.GetSetCookie and sent with every later call. The answer is deserialised into
    /// the response type and handed to the callback on the main thread (a call made off it: where its answer arrives).
    /// </summary>
    public class ServiceCaller : IServiceCaller
    {
        #region Private Members

        private static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseCookies = false });

        private ILoggerService LoggerService => (ILoggerService)DependencyService.Get<IDialogService>();

        #endregion

        #region Properties

        /// <summary>
        /// Set by the view models from the device's connectivity.
        /// </summary>
        public bool IsNotConnected { get; set; }

        #endregion

        #region Public Methods

        public async Task CallHostService<TRequest, TResponse>(TRequest request, string methodName, Action<TResponse> callback)
        {
            var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
            await Send(App.UserSession.DataCenterUrl + methodName, content, callback);
        }

        /// <summary>
        /// Sends the request as JSON together with the file bytes (multipart form) to
        /// <paramref name="imageUploadingURL"/>, which already names the operation and the user.
        /// </summary>
        public async Task CallUploadHostService<TRequest, TResponse>(TRequest request, string methodName, byte[] paramFileBytes, string filePath, string imageUploadingURL, Action<TResponse> callback)
        {
            var content = new MultipartFormDataContent
            {
                { new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json"), "request" }
            };
            var file = new ByteArrayContent(paramFileBytes ?? new byte[0]);
            file.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
            content.Add(file, "file", Path.GetFileName(filePath ?? methodName));
            await Send(imageUploadingURL, content, callback);
        }

        /// <summary>
        /// Asks the backend for its current UTC time (operation CurrentUTCDateTimeRequest) and
        /// waits for the answer. Returns DateTime.MinValue when there is no usable answer.
        /// </summary>
        public static DateTime GetCurrentUTCDateTime()
        {
            try
            {
                var content = new StringContent(JsonConvert.SerializeObject(new RequestBase()), Encoding.UTF8, "application/json");
                var json = Task.Run(() => Post(App.UserSession.DataCenterUrl + HostServices.CURRENT_UTC_DATE_TIME_REQUEST, content)).GetAwaiter().GetResult();
                var answer = JsonConvert.DeserializeObject<CurrentUTCDateTimeResponse>(json);
                return answer != null && answer.ResultSuccess ? answer.CurrentUTCDateTime : DateTime.MinValue;
            }
            catch (Exception)
            {
                return DateTime.MinValue;
            }
        }

        #endregion

        #region Private Methods

        private async Task Send<TResponse>(string url, HttpContent content, Action<TResponse> callback)
        {
            TResponse response;
            // The calling thread's context counts the call as work under way until its answer is back.
            var context = SynchronizationContext.Current;
            var onMainThread = !Device.IsInvokeRequired;
            context?.OperationStarted();
            try
            {
                // The callback never runs inside the call: an answer back at once would reach it before what
                // the caller sets up after the call (the enrollment makes its step panel after the Welcome call).
                await Task.Yield();
                var json = await Post(url, content);
                response = JsonConvert.DeserializeObject<TResponse>(json);
            }
            catch (Exception ex)
            {
                LoggerService?.LogException(ex, false);
                response = Failed<TResponse>(ex.Message);
            }
            finally
            {
                context?.OperationCompleted();
            }
            // Called on the main thread, the await came back to it: the callback runs before the call ends,
            // so a caller awaiting the call can use what the callback set. A call that did not start on the
            // main thread runs its callback where its answer arrived, so a caller waiting there gets it.
            if (onMainThread && Device.IsInvokeRequired)
            {
                Device.BeginInvokeOnMainThread(() => callback?.Invoke(response));
            }
            else
            {
                callback?.Invoke(response);
            }
        }

        private static async Task<string> Post(string url, HttpContent content)
        {
            using (var message = new HttpRequestMessage(HttpMethod.Post, url) { Content = content })
            {
                var cookies = App.GetSetCookie;
                if (cookies != null && cookies.Count > 0)
                {
                    message.Headers.TryAddWithoutValidation("Cookie", string.Join("; ", cookies.Select(c => c.Split(';')[0].Trim())));
                }
                using (var answer = await client.SendAsync(message))
                {
                    if (answer.Headers.TryGetValues("Set-Cookie", out var setCookies))
                    {
                        KeepCookies(setCookies);
                    }
                    answer.EnsureSuccessStatusCode();
                    return await answer.Content.ReadAsStringAsync();
                }
            }
        }

        /// <summary>
        /// Stores each Set-Cookie, replacing a kept cookie of the same name.
        /// </summary>
        private static void KeepCookies(IEnumerable<string> setCookies)
        {
            var kept = App.GetSetCookie ?? new List<string>();
            foreach (var cookie in setCookies)
            {
                var name = cookie.Split('=')[0].Trim();
                kept.RemoveAll(c => c.Split('=')[0].Trim() == name);
                kept.Add(cookie);
            }
            App.GetSetCookie = kept;
        }

        /// <summary>
        /// The answer handed to the callback when the call failed: an unsuccessful response that
        /// carries the error as its message.
        /// </summary>
        private static TResponse Failed<TResponse>(string message)
        {
            try
            {
                var response = Activator.CreateInstance<TResponse>();
                if (response is ResponseBase responseBase)
                {
                    responseBase.ResultSuccess = false;
                    responseBase.ResultMessages = new List<ResultMessage> { new ResultMessage { Message = message } };
                }
                return response;
            }
            catch (Exception)
            {
                return default(TResponse);
            }
        }

        #endregion
    }
}
