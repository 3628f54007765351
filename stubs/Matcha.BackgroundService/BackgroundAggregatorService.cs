// Stands in for Matcha.BackgroundService: periodic tasks added with Add<T> run, once started, every
// Interval until StartJob returns false or the service is stopped.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Matcha.BackgroundService
{
    public interface IPeriodicTask
    {
        TimeSpan Interval { get; set; }

        Task<bool> StartJob();
    }

    public static class BackgroundAggregatorService
    {
        static readonly object gate = new object();
        static readonly Dictionary<string, Func<IPeriodicTask>> schedules = new Dictionary<string, Func<IPeriodicTask>>();
        static CancellationTokenSource running;

        /// <summary>A task type is added once; a later Add of the same type is ignored.</summary>
        public static void Add<T>(Func<T> schedule) where T : IPeriodicTask
        {
            lock (gate)
            {
                if (!schedules.ContainsKey(typeof(T).FullName))
                    schedules.Add(typeof(T).FullName, () => schedule());
            }
        }

        /// <summary>Starts every added task; does nothing while the service already runs.</summary>
        public static void StartBackgroundService()
        {
            lock (gate)
            {
                if (running != null)
                    return;
                running = new CancellationTokenSource();
                foreach (var schedule in schedules.Values)
                    _ = RunAsync(schedule(), running.Token);
            }
        }

        public static void StopBackgroundService()
        {
            lock (gate)
            {
                running?.Cancel();
                running = null;
            }
        }

        static async Task RunAsync(IPeriodicTask task, CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                try
                {
                    await Task.Delay(task.Interval, token).ConfigureAwait(false);
                    if (!await task.StartJob().ConfigureAwait(false))
                        return;
                }
                catch (OperationCanceledException) when (token.IsCancellationRequested)
                {
                    return;
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"[background] {task.GetType().Name}: {ex.Message}");
                }
            }
        }
    }
}
