using System.Windows;

namespace ValvaTo
{
    /// <summary>
    /// CostHeadMsg.xaml 的交互逻辑：首次投屏提示卡片
    /// </summary>
    public partial class CostHeadMsg : CostCardWindow
    {
        public CostHeadMsg(Window owner) : base(owner, true)
        {
            InitializeComponent();
        }
    }
}
