// Stand-in for Amib.Threading's SmartThreadPool (third-party thread pool, not served): only the members that
// GardeTia's MovieCollector and MusicCollector call, running work items on the pool's own background threads.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Amib.Threading
{
    public delegate TResult Func<T1, T2, TResult>(T1 arg1, T2 arg2);

    public class STPStartInfo
    {
        public int MinWorkerThreads { get; set; }
        public int MaxWorkerThreads { get; set; } = 10;
    }

    public interface IWorkItemResult<TResult>
    {
        /// <summary>Blocks until the item has run; e is what it threw, or null.</summary>
        TResult GetResult(out Exception e);
    }

    /// <summary>
    /// Runs queued items on at most MaxWorkerThreads background threads. Items may queue further items;
    /// WaitForIdle returns only when nothing is queued or running.
    /// </summary>
    public class SmartThreadPool : IDisposable
    {
        private readonly object sync = new object();
        private readonly Queue<Action> queue = new Queue<Action>();
        private readonly int minThreads;
        private readonly int maxThreads;
        private int threads;
        private int idleThreads;
        private int pending;
        private bool shutdown;

        public SmartThreadPool(STPStartInfo stpStartInfo)
        {
            // The values are read now; later changes to the start info apply to the next pool.
            maxThreads = Math.Max(1, stpStartInfo.MaxWorkerThreads);
            minThreads = Math.Min(Math.Max(0, stpStartInfo.MinWorkerThreads), maxThreads);
        }

        public IWorkItemResult<TResult> QueueWorkItem<T1, T2, TResult>(Func<T1, T2, TResult> func, T1 arg1, T2 arg2)
        {
            WorkItem<TResult> item = new WorkItem<TResult>(() => func(arg1, arg2));
            lock (sync)
            {
                if (shutdown)
                    throw new InvalidOperationException("The thread pool has been shut down.");
                queue.Enqueue(item.Run);
                pending++;
                if (queue.Count > idleThreads && threads < maxThreads)
                {
                    threads++;
                    Thread thread = new Thread(Work);
                    thread.IsBackground = true;
                    thread.Start();
                }
                Monitor.PulseAll(sync);
            }
            return item;
        }

        public void WaitForIdle()
        {
            lock (sync)
            {
                while (pending > 0)
                    Monitor.Wait(sync);
            }
        }

        /// <summary>Accepts no more items; the workers finish what is queued and end.</summary>
        public void Shutdown()
        {
            lock (sync)
            {
                shutdown = true;
                Monitor.PulseAll(sync);
            }
        }

        public void Dispose()
        {
            Shutdown();
        }

        private void Work()
        {
            while (true)
            {
                Action run;
                lock (sync)
                {
                    while (queue.Count == 0)
                    {
                        if (shutdown || threads > minThreads)
                        {
                            threads--;
                            return;
                        }
                        idleThreads++;
                        Monitor.Wait(sync);
                        idleThreads--;
                    }
                    run = queue.Dequeue();
                }
                run();
                lock (sync)
                {
                    pending--;
                    Monitor.PulseAll(sync);
                }
            }
        }

        private class WorkItem<TResult> : IWorkItemResult<TResult>
        {
            private readonly System.Func<TResult> call;
            private TResult result;
            private Exception exception;
            private bool done;

            public WorkItem(System.Func<TResult> call)
            {
                this.call = call;
            }

            public void Run()
            {
                TResult r = default(TResult);
                Exception ex = null;
                try
                {
                    r = call();
                }
                catch (Exception e)
                {
                    ex = e;
                }
                lock (this)
                {
                    result = r;
                    exception = ex;
                    done = true;
                    Monitor.PulseAll(this);
                }
            }

            public TResult GetResult(out Exception e)
            {
                lock (this)
                {
                    while (!done)
                        Monitor.Wait(this);
                    e = exception;
                    return result;
                }
            }
        }
    }
}
