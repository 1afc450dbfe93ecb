namespace ValvaTo.Model.EventHandles
{
    /// <summary>
    /// Implemented by a subscriber for each message type it handles.
    /// </summary>
    public interface IHandle<TMessage>
    {
        void Handle(TMessage message);
    }
}
