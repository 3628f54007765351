// Rules of CalbeNex.CoreServices that the jobs rest on: a confirm hands the user's
// choice on, and a UI error goes to the backend log.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CalbeNex.CoreServices;
using CalbeNex.Models;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace CalbeNex.Tests
{
    /// <summary>
    /// The "Forms" xUnit collection runs these tests one at a time with the other Forms tests,
    /// because MessagingCenter subscriptions and DependencyService registrations are shared by the
    /// whole process.
    /// </summary>
    [Collection("Forms")]
    public class CoreServicesTests : IDisposable
    {
        /// <summary>
        /// Every alert the app raises is recorded here, so a test can check that exactly one
        /// appeared and what it said.
        /// </summary>
        readonly List<AlertArguments> alerts = new List<AlertArguments>();
        /// <summary>
        /// The reply handed back to every alert; a test sets it before it triggers the dialog.
        /// </summary>
        bool answer;

        public CoreServicesTests()
        {
            FormsStandIn.Start();
            // Xamarin.Forms publishes each DisplayAlert as a "Xamarin.SendAlert" message, and
            // SetResult completes the task that DisplayAlert awaits, so the dialog returns the
            // value of answer without any UI.
            MessagingCenter.Subscribe<Page, AlertArguments>(this, "Xamarin.SendAlert", (page, alert) =>
            {
                alerts.Add(alert);
                alert.SetResult(answer);
            });
        }

        /// <summary>
        /// xUnit creates a new instance for each test, so each instance removes its own handler
        /// here; otherwise earlier handlers would also record and answer later tests' alerts.
        /// </summary>
        public void Dispose() => MessagingCenter.Unsubscribe<Page, AlertArguments>(this, "Xamarin.SendAlert");

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public async Task ConfirmDailog_HandsTheChoiceToItsCallbackAndReturnsIt(bool choice)
        {
            answer = choice;
            bool? handed = null;

            var result = await new DialogService().ConfirmDailog("Delete it?", "Confirm", "Yes", "No", chosen => handed = chosen);

            Assert.Equal(choice, result);
            Assert.Equal(choice, handed);
            var alert = Assert.Single(alerts);
            // The tuple compares all four texts at once: the call passes the message first and the
            // title second, and the alert has to hold each in its own field.
            Assert.Equal(("Confirm", "Delete it?", "Yes", "No"), (alert.Title, alert.Message, alert.Accept, alert.Cancel));
        }

        [Fact]
        public void LogException_SendsTheErrorToTheBackendLogAndTellsTheUser()
        {
            var caller = new RecordingServiceCaller();
            // DialogService looks up the IServiceCaller registered here, so the error report goes
            // into Calls and no request leaves the process.
            DependencyService.RegisterSingleton<IServiceCaller>(caller);

            new DialogService().LogException(new InvalidOperationException("broken list"));

            var (request, method) = Assert.Single(caller.Calls);
            Assert.Equal("LogErrorRequest", method);
            Assert.Contains("broken list", ((LogErrorRequest)request).ErrorMessage);
            Assert.Equal("A technical problem occurred. Please try again later.", Assert.Single(alerts).Message);
        }

        class RecordingServiceCaller : IServiceCaller
        {
            /// <summary>
            /// Each entry pairs the request object with the method name it was sent under.
            /// </summary>
            public readonly List<(object, string)> Calls = new List<(object, string)>();
            public bool IsNotConnected { get; set; }

            public Task CallHostService<TRequest, TResponse>(TRequest request, string methodName, Action<TResponse> callback)
            {
                Calls.Add((request, methodName));
                return Task.CompletedTask;
            }

            /// <summary>
            /// This throws, so any upload during these tests fails the test.
            /// </summary>
            public Task CallUploadHostService<TRequest, TResponse>(TRequest request, string methodName, byte[] paramFileBytes, string filePath, string imageUploadingURL, Action<TResponse> callback) =>
                throw new NotSupportedException();
        }
    }
}
