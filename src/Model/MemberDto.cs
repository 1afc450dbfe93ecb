namespace ValvaTo.Model
{
    /// <summary>
    /// 会员类型（套餐），价格以分为单位
    /// </summary>
    public class MemberDto
    {
        public string? id { get; set; }

        public string? name { get; set; }

        /// <summary>
        /// 原价
        /// </summary>
        public int price { get; set; }

        /// <summary>
        /// 优惠价，即实付价格
        /// </summary>
        public int favorablePrice { get; set; }
    }
}
