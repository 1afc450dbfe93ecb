using System.Windows;

namespace ValvaTo
{
    /// <summary>
    /// CostBLEMsg.xaml 的交互逻辑：蓝牙提示卡片
    /// </summary>
    public partial class CostBLEMsg : CostCardWindow
    {
        public CostBLEMsg(Window owner) : base(owner, false)
        {
            InitializeComponent();
            DataContext = MainViewModel.Instance;
        }
    }
}
