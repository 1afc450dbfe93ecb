using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ValvaTo.Model;
using ValvaTo.Services;
using Xunit;

namespace ValvaTo.Tests
{
    [Collection("App state")]
    public class MembershipTests
    {
        [Fact]
        public async Task A_plan_bought_stays_unpaid_until_paid_and_then_its_buyer_is_a_member()
        {
            var api = StandIns.Api;
            var buyer = await LoginService.Instance.Login();
            try
            {
                MemberViewModel.Instance.Setup();
                // Setup is not awaited, so the test polls every 100 ms, up to 50 times (about 5
                // s), before asserting that a plan was picked.
                for (int i = 0; i < 50 && MemberViewModel.Instance.SelectedMemberType == null; i++)
                    await Task.Delay(100);
                var plan = MemberViewModel.Instance.SelectedMemberType;
                Assert.NotNull(plan);

                var order = await OrderService.Instance.CreateOrder(new OrderDto { memberTypeId = plan!.id, payment = 3 });
                Assert.False(string.IsNullOrEmpty(order!.orderNo));
                // A 3-second token bounds the wait on the unpaid order; the test expects
                // PayState.Expire from it, not an exception.
                using (var wait = new CancellationTokenSource(TimeSpan.FromSeconds(3)))
                {
                    var (unpaid, _) = await OrderService.Instance.PaymentInProgress(order, new Progress<int>(), wait.Token);
                    Assert.Equal(PayState.Expire, unpaid);
                }

                Assert.True(api.MarkPaid(order.orderNo!, buyer!.evritraUserId!));
                // No token this time: the wait is expected to end by itself once the order is
                // paid.
                var (paid, result) = await OrderService.Instance.PaymentInProgress(order, new Progress<int>(), CancellationToken.None);
                Assert.Equal(PayState.Finished, paid);
                Assert.Equal(order.orderNo, result!.orderNo);

                // what MemberViewModel.Buy does after a paid dialog
                var account = await LoginService.Instance.VerifyMember();
                Assert.Equal(1, account!.isMember);
                Assert.True(AppService.Instance.IsMember);
            }
            finally
            {
                LoginService.Instance.Logout();
            }
        }

        [Fact]
        public void The_pay_dialog_tells_its_view_when_the_payment_wait_starts_and_ends()
        {
            var dialog = new WindowDialogPayWaitViewModel();
            var changed = new List<string?>();
            dialog.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);

            // InProgressed reads true for InProgress, and the view is notified of it both when the
            // wait starts and when it moves on to Wait.
            dialog.PayState = PayState.InProgress;
            Assert.True(dialog.InProgressed);
            Assert.Contains(nameof(dialog.InProgressed), changed);
            changed.Clear();
            dialog.PayState = PayState.Wait;
            Assert.Contains(nameof(dialog.InProgressed), changed);
        }

        [Fact]
        public async Task A_cancelled_order_ends_the_wait_as_cancelled_and_cannot_be_paid()
        {
            var api = StandIns.Api;
            var buyer = await LoginService.Instance.Login();
            // Signed out right after sign-in, so the order is created and cancelled with nobody
            // signed in; buyer is kept only for its id.
            LoginService.Instance.Logout();
            var order = await OrderService.Instance.CreateOrder(new OrderDto { memberTypeId = "1", payment = 2 });

            await OrderService.Instance.CancelOrder(order!);

            var (state, _) = await OrderService.Instance.PaymentInProgress(order!, new Progress<int>(), CancellationToken.None);
            Assert.Equal(PayState.Canceled, state);
            // A cancelled order can no longer be marked paid.
            Assert.False(api.MarkPaid(order!.orderNo!, buyer!.evritraUserId!));
        }
    }
}
