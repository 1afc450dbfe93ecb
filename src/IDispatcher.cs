using System;

namespace ValvaTo
{
    /// <summary>
    /// Runs work on a given thread: Post queues it, Send waits for it.
    /// </summary>
    public interface IDispatcher
    {
        void Post(Action action);

        void Send(Action action);

        bool IsCurrent { get; }
    }
}
