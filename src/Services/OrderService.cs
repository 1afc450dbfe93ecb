using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;
using ValvaTo.Helper;
using ValvaTo.Model;

namespace ValvaTo.Services
{
    /// <summary>
    /// 会员订单：创建、查询、取消，支付二维码，等待支付结果
    /// </summary>
    public class OrderService
    {
        public static OrderService Instance { get; } = new OrderService();

        // OrderDto.state / OrderPaymentResult.state
        private const int Paid = 1;
        private const int Cancelled = 2;

        private static readonly TimeSpan PollInterval = TimeSpan.FromSeconds(2);

        /// <summary>
        /// The time the payment dialog gives the user; progress is reported as the share of it that has passed.
        /// </summary>
        private static readonly TimeSpan PayTime = TimeSpan.FromMinutes(5);

        public Task<OrderDto?> CreateOrder(OrderDto order)
        {
            return WebApiHelper.Instance.CreateOrder(order);
        }

        public Task<OrderDto?> QueryOrder(OrderDto order)
        {
            return WebApiHelper.Instance.QueryOrderDetail(order);
        }

        public Task<OrderDto?> CancelOrder(OrderDto order)
        {
            return WebApiHelper.Instance.OrderCancel(order);
        }

        /// <summary>
        /// Asks the server to pay the order and returns its pay URL as a QR code; null when no pay URL comes
        /// back or the request or the code fails.
        /// </summary>
        public async Task<BitmapImage?> BuildPayCode(OrderDto order)
        {
            try
            {
                var payOrder = await WebApiHelper.Instance.OrderPay(order);
                if (string.IsNullOrEmpty(payOrder?.payUrl))
                    return null;
                order.payUrl = payOrder.payUrl;
                using var bitmap = QRCoderHelper.CreateQRCode(order.payUrl, 240, 240, "");
                return QRCoderHelper.BitmapToImageSource(bitmap);
            }
            catch (Exception ex)
            {
                LogHelper.Error("BuildPayCode: " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Queries the payment result every two seconds until the order is paid (Finished) or cancelled
        /// (Canceled), reporting in percent how much of the time to pay has passed. A failed query ends it with
        /// Error, the end of the token with Expire. The last result comes second.
        /// </summary>
        public async Task<(PayState, OrderPaymentResult?)> PaymentInProgress(OrderDto order, IProgress<int> progress, CancellationToken token)
        {
            var started = DateTime.Now;
            OrderPaymentResult? result = null;
            try
            {
                while (!token.IsCancellationRequested)
                {
                    result = await WebApiHelper.Instance.GetPaymentResult(order);
                    if (result?.state == Paid)
                        return (PayState.Finished, result);
                    if (result?.state == Cancelled)
                        return (PayState.Canceled, result);
                    progress.Report((int)Math.Min(100, (DateTime.Now - started) / PayTime * 100));
                    await Task.Delay(PollInterval, token);
                }
            }
            catch (OperationCanceledException) when (token.IsCancellationRequested)
            {
            }
            catch (Exception ex)
            {
                LogHelper.Error("PaymentInProgress: " + ex.Message);
                return (PayState.Error, result);
            }
            return (PayState.Expire, result);
        }
    }
}
