using System.Windows;

namespace ValvaTo.Model.EventHandles
{
    public static class EventAggregatorExtensions
    {
        public static void Publish(this IEventAggregator aggregator, object message, string? channel = null)
        {
            aggregator.Publish(message, channel);
        }

        /// <summary>
        /// Publishes on the UI thread and waits for the handlers; without an application it
        /// publishes inline.
        /// </summary>
        public static void PublishOnUIThread(this IEventAggregator aggregator, object message)
        {
            IDispatcher dispatcher = Application.Current == null
                ? SynchronousDispatcher.Instance
                : new ApplicationDispatcher(Application.Current.Dispatcher);
            dispatcher.Send(() => aggregator.Publish(message));
        }
    }
}
