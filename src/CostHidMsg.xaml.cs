using System.Windows;

namespace ValvaTo
{
    /// <summary>
    /// CostHidMsg.xaml 的交互逻辑：反控（HID）提示卡片
    /// </summary>
    public partial class CostHidMsg : CostCardWindow
    {
        public CostHidMsg(Window owner) : base(owner, false)
        {
            InitializeComponent();
            DataContext = MainViewModel.Instance;
        }
    }
}
