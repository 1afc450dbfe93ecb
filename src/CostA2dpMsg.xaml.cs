using System.Windows;

namespace ValvaTo
{
    /// <summary>
    /// CostA2dpMsg.xaml 的交互逻辑：蓝牙音频（A2DP）提示卡片
    /// </summary>
    public partial class CostA2dpMsg : CostCardWindow
    {
        public CostA2dpMsg(Window owner) : base(owner, false)
        {
            InitializeComponent();
            DataContext = MainViewModel.Instance;
        }
    }
}
