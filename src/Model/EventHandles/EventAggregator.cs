using System;
using System.Collections.Generic;
using System.Linq;

namespace ValvaTo.Model.EventHandles
{
    /// <summary>
    /// Delivers a message, on the publishing thread, to every live subscriber of its channel that
    /// implements IHandle of the message's type. Subscribers are held weakly, so a closed window
    /// that never unsubscribes is not kept alive.
    /// </summary>
    public class EventAggregator : IEventAggregator
    {
        public static EventAggregator Instance { get; } = new EventAggregator();

        private readonly List<(WeakReference<object> Subscriber, string? Channel)> subscriptions = new();

        public void Subscribe(object subscriber, string? channel = null)
        {
            lock (subscriptions)
            {
                if (!Find(subscriber, channel).Any())
                {
                    subscriptions.Add((new WeakReference<object>(subscriber), channel));
                }
            }
        }

        public void Unsubscribe(object subscriber, string? channel = null)
        {
            lock (subscriptions)
            {
                foreach (var subscription in Find(subscriber, channel).ToList())
                {
                    subscriptions.Remove(subscription);
                }
            }
        }

        public void Publish(object message, string? channel = null)
        {
            var receivers = new List<object>();
            lock (subscriptions)
            {
                subscriptions.RemoveAll(s => !s.Subscriber.TryGetTarget(out _));
                foreach (var (subscriber, subscribedChannel) in subscriptions)
                {
                    if (subscribedChannel == channel && subscriber.TryGetTarget(out var target))
                    {
                        receivers.Add(target);
                    }
                }
            }
            // Handlers run outside the lock, so one may subscribe or publish in turn.
            foreach (var receiver in receivers)
            {
                foreach (var handler in receiver.GetType().GetInterfaces()
                    .Where(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IHandle<>)
                        && i.GetGenericArguments()[0].IsInstanceOfType(message)))
                {
                    handler.GetMethod(nameof(IHandle<object>.Handle))!.Invoke(receiver, new[] { message });
                }
            }
        }

        private IEnumerable<(WeakReference<object> Subscriber, string? Channel)> Find(object subscriber, string? channel)
        {
            return subscriptions.Where(s => s.Channel == channel && s.Subscriber.TryGetTarget(out var target) && ReferenceEquals(target, subscriber));
        }
    }
}
