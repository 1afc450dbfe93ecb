/*
 * Tests EventAggregator's routing: a subscriber added with a channel name gets only messages
 * published on that name, one added without a name gets only unnamed publishes, and either gets
 * only types it has an IHandle for. Repeated subscribes and an unsubscribe are checked by counting
 * deliveries.
 */
using System.Collections.Generic;
using ValvaTo.Model.EventHandles;
using Xunit;

namespace ValvaTo.Tests
{
    public class EventAggregatorTests
    {
        /// <summary>
        /// Records every message it handles, in arrival order, so each test can compare exactly
        /// what a listener got.
        /// </summary>
        private class Listener : IHandle<ShowCostHidEventArgs>, IHandle<MemberEventHandle>
        {
            public List<object> Received { get; } = new();

            public void Handle(ShowCostHidEventArgs message) => Received.Add(message);

            public void Handle(MemberEventHandle message) => Received.Add(message);
        }

        [Fact]
        public void A_message_reaches_only_the_subscribers_of_its_channel_and_of_its_type()
        {
            var aggregator = new EventAggregator();
            var onChannel = new Listener();
            var onDefault = new Listener();
            aggregator.Subscribe(onChannel, "ShowCostHidEventArgs");
            aggregator.Subscribe(onDefault);

            var hid = new ShowCostHidEventArgs { Show = true };
            EventAggregatorExtensions.Publish(aggregator, hid, "ShowCostHidEventArgs");
            var member = new MemberEventHandle();
            aggregator.Publish(member);
            // Listener has no IHandle for CloseSubViewEventHandle, so neither list should receive
            // it.
            aggregator.Publish(new CloseSubViewEventHandle());

            Assert.Equal(new object[] { hid }, onChannel.Received);
            Assert.Equal(new object[] { member }, onDefault.Received);
        }

        [Fact]
        public void An_unsubscribed_listener_gets_nothing_more_and_a_second_subscribe_delivers_once()
        {
            var aggregator = new EventAggregator();
            var listener = new Listener();
            aggregator.Subscribe(listener, "OpenBluetoothEventArgs");
            aggregator.Subscribe(listener, "OpenBluetoothEventArgs");
            aggregator.Subscribe(listener);

            aggregator.Publish(new ShowCostHidEventArgs(), "OpenBluetoothEventArgs");
            aggregator.Unsubscribe(listener, "OpenBluetoothEventArgs");
            aggregator.Publish(new ShowCostHidEventArgs(), "OpenBluetoothEventArgs");
            aggregator.Publish(new ShowCostHidEventArgs());

            // Two deliveries: the first channel publish arrives once despite the double subscribe,
            // and the unnamed publish arrives through the default subscription; the publish after
            // Unsubscribe delivers nothing.
            Assert.Equal(2, listener.Received.Count);
        }
    }
}
