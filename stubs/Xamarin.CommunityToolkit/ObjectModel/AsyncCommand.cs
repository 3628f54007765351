// Stands in for Xamarin.CommunityToolkit's IAsyncCommand/AsyncCommand: an ICommand that runs an
// async delegate, honours canExecute (and a single run at a time when multiple runs are not
// allowed) and hands exceptions to onException.
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Xamarin.CommunityToolkit.ObjectModel
{
    public interface IAsyncCommand : ICommand
    {
        Task ExecuteAsync();

        void RaiseCanExecuteChanged();
    }

    public interface IAsyncCommand<T> : ICommand
    {
        Task ExecuteAsync(T parameter);

        void RaiseCanExecuteChanged();
    }

    public abstract class BaseAsyncCommand : ICommand
    {
        readonly Func<object, bool> canExecute;
        readonly Action<Exception> onException;
        readonly bool continueOnCapturedContext;
        int executionCount;

        protected BaseAsyncCommand(Func<object, bool> canExecute, Action<Exception> onException,
            bool continueOnCapturedContext, bool allowsMultipleExecutions)
        {
            this.canExecute = canExecute;
            this.onException = onException;
            this.continueOnCapturedContext = continueOnCapturedContext;
            AllowsMultipleExecutions = allowsMultipleExecutions;
        }

        public event EventHandler CanExecuteChanged;

        public bool AllowsMultipleExecutions { get; }

        public bool IsExecuting => Volatile.Read(ref executionCount) > 0;

        public bool CanExecute(object parameter) =>
            (AllowsMultipleExecutions || !IsExecuting) && (canExecute?.Invoke(parameter) ?? true);

        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);

        /// <summary>
        /// Runs as a fire-and-forget call; an exception goes to onException, and without one it
        /// escapes as from any async void handler.
        /// </summary>
        public async void Execute(object parameter)
        {
            if (!CanExecute(parameter))
                return;
            try
            {
                await ExecuteParameter(parameter).ConfigureAwait(continueOnCapturedContext);
            }
            catch (Exception ex) when (onException != null)
            {
                onException(ex);
            }
        }

        protected abstract Task ExecuteParameter(object parameter);

        protected async Task Run(Func<Task> execute)
        {
            Interlocked.Increment(ref executionCount);
            if (!AllowsMultipleExecutions)
                RaiseCanExecuteChanged();
            try
            {
                await execute().ConfigureAwait(continueOnCapturedContext);
            }
            finally
            {
                Interlocked.Decrement(ref executionCount);
                if (!AllowsMultipleExecutions)
                    RaiseCanExecuteChanged();
            }
        }
    }

    public class AsyncCommand : BaseAsyncCommand, IAsyncCommand
    {
        readonly Func<Task> execute;

        public AsyncCommand(Func<Task> execute, Func<object, bool> canExecute = null, Action<Exception> onException = null,
            bool continueOnCapturedContext = false, bool allowsMultipleExecutions = true)
            : base(canExecute, onException, continueOnCapturedContext, allowsMultipleExecutions)
        {
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
        }

        public Task ExecuteAsync() => Run(execute);

        protected override Task ExecuteParameter(object parameter) => ExecuteAsync();
    }

    public class AsyncCommand<T> : BaseAsyncCommand, IAsyncCommand<T>
    {
        readonly Func<T, Task> execute;

        public AsyncCommand(Func<T, Task> execute, Func<object, bool> canExecute = null, Action<Exception> onException = null,
            bool continueOnCapturedContext = false, bool allowsMultipleExecutions = true)
            : base(canExecute, onException, continueOnCapturedContext, allowsMultipleExecutions)
        {
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
        }

        public Task ExecuteAsync(T parameter) => Run(() => execute(parameter));

        protected override Task ExecuteParameter(object parameter)
        {
            // A parameter of the wrong type throws InvalidCastException here; the toolkit throws
            // its own InvalidCommandParameterException.
            if (parameter != null && !(parameter is T))
                throw new InvalidCastException($"Command parameter of type {parameter.GetType()} is not {typeof(T)}.");
            return ExecuteAsync(parameter == null ? default : (T)parameter);
        }
    }
}
