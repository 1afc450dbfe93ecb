/*
 * Two IDispatcher implementations: one hands actions to a WPF Dispatcher, either queuing them with
 * Post (BeginInvoke, which returns at once) or blocking with Send (Invoke) until the dispatcher's
 * thread has run them; the other runs each action inline.
 */
using System;
using System.Windows.Threading;

namespace ValvaTo
{
    public class ApplicationDispatcher : IDispatcher
    {
        private readonly Dispatcher dispatcher;

        public ApplicationDispatcher(Dispatcher dispatcher)
        {
            this.dispatcher = dispatcher ?? throw new ArgumentNullException("dispatcher");
        }

        public void Post(Action action)
        {
            dispatcher.BeginInvoke(action);
        }

        public void Send(Action action)
        {
            dispatcher.Invoke(action);
        }

        public bool IsCurrent => dispatcher.CheckAccess();
    }

    /// <summary>
    /// Post and Send both run the action at once on the caller's thread, so its work is done before
    /// either call returns.
    /// </summary>
    public class SynchronousDispatcher : IDispatcher
    {
        public static SynchronousDispatcher Instance { get; } = new SynchronousDispatcher();

        private SynchronousDispatcher()
        {
        }

        public void Post(Action action)
        {
            action();
        }

        public void Send(Action action)
        {
            action();
        }

        public bool IsCurrent => true;
    }
}
