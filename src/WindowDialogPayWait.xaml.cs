using System.Windows;
using ValvaTo.Model;

namespace ValvaTo
{
    /// <summary>
    /// 支付窗口：在 WindowDialogPayWaitViewModel 上创建订单、显示支付二维码、等待支付结果
    /// </summary>
    public partial class WindowDialogPayWait : Window
    {
        public WindowDialogPayWait(OrderDto order, MemberDto memberType)
        {
            InitializeComponent();
            var viewModel = new WindowDialogPayWaitViewModel();
            // The view model raises RequestClose without a null check, so the handler goes on before Setup.
            viewModel.RequestClose += (result, msg) =>
            {
                viewModel.RequestCloseResult = (result, msg);
                Close();
            };
            DataContext = viewModel;
            viewModel.Setup(order, memberType);
        }
    }
}
