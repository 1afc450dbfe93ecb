namespace ValvaTo.Model
{
    /// <summary>
    /// 会员订单。state: 0 未支付, 1 已支付, 2 已取消
    /// </summary>
    public class OrderDto
    {
        public string? orderNo { get; set; }

        /// <summary>
        /// 购买的会员类型 MemberDto.id
        /// </summary>
        public string? memberTypeId { get; set; }

        /// <summary>
        /// 支付方式：3 微信，其他 支付宝
        /// </summary>
        public int payment { get; set; }

        public int state { get; set; }

        /// <summary>
        /// 支付地址，由订单支付接口给出，做成二维码供手机扫码
        /// </summary>
        public string? payUrl { get; set; }
    }
}
