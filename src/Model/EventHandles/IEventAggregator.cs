namespace ValvaTo.Model.EventHandles
{
    /// <summary>
    /// Hands published messages to the subscribers of a channel; a null channel is the default one.
    /// </summary>
    public interface IEventAggregator
    {
        void Subscribe(object subscriber, string? channel = null);

        void Unsubscribe(object subscriber, string? channel = null);

        void Publish(object message, string? channel = null);
    }
}
