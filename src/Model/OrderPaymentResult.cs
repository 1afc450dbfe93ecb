namespace ValvaTo.Model
{
    /// <summary>
    /// 订单支付结果。state 同 OrderDto.state: 0 未支付, 1 已支付, 2 已取消
    /// </summary>
    public class OrderPaymentResult
    {
        public string? orderNo { get; set; }

        public int state { get; set; }
    }
}
