/*
 * Lists the member types and buys one. Setup fetches the types for the signed-in account, stores
 * them in MemberTypes and selects the first. BuyCommand builds an order from the selected type and
 * the command parameter, shows the pay-wait dialog modally, and then reads that dialog's close
 * result to show a toast and, on success, recheck membership. The ActionHY methods pass LudpHYFrom
 * on to LudpService, so LudpHYFrom should be set before they run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using ValvaTo.Model;
using ValvaTo.Services;
using ValvaTo.ViewModel;

namespace ValvaTo
{
    /// <summary>
    /// 会员页：会员类型列表与购买。MemberView 的 DataContext
    /// </summary>
    public class MemberViewModel : ViewModelBase
    {
        public static MemberViewModel Instance { get; } = new MemberViewModel();

        private List<MemberDto>? _memberTypes;
        private MemberDto? _selectedMemberType;

        /// <summary>
        /// 进入会员页的入口（"inlet" 设置页，"bannerad" 关闭广告），随 HY 埋点上报
        /// </summary>
        public string LudpHYFrom { get; set; } = "";

        public List<MemberDto>? MemberTypes
        {
            get => _memberTypes;
            set
            {
                _memberTypes = value;
                RaisePropertyChanged(nameof(MemberTypes));
            }
        }

        public MemberDto? SelectedMemberType
        {
            get => _selectedMemberType;
            set
            {
                _selectedMemberType = value;
                RaisePropertyChanged(nameof(SelectedMemberType));
            }
        }

        /// <summary>
        /// 购买所选会员类型，打开支付窗口；参数为支付方式（3 微信，其他或省略 支付宝）
        /// </summary>
        public ICommand BuyCommand { get; private set; }

        public MemberViewModel()
        {
            BuyCommand = new Command(Buy);
        }

        /// <summary>
        /// Loads the member types for the signed-in account and chooses the first.
        /// </summary>
        public async void Setup()
        {
            try
            {
                // When signed out, an empty AccountDto is sent instead of null. If the query
                // throws, the catch logs it, and the previous list and selection stay as they
                // were.
                MemberTypes = await WebApiHelper.Instance.QueryMemberTypes(AppService.Instance.Account ?? new AccountDto());
                // A null or empty result leaves no type selected, so Buy then does nothing.
                SelectedMemberType = MemberTypes?.FirstOrDefault();
            }
            catch (Exception ex)
            {
                LogHelper.Error("MemberViewModel.Setup: " + ex.Message);
            }
        }

        private void Buy(object obj)
        {
            if (SelectedMemberType == null)
                return;
            // A null parameter converts to 0 and is paid by Alipay; "3" or 3 selects WeChat. A
            // non-numeric string throws here.
            var order = new OrderDto { memberTypeId = SelectedMemberType.id, payment = Convert.ToInt32(obj) };
            var dialog = new WindowDialogPayWait(order, SelectedMemberType);
            // ShowDialog blocks until the dialog closes, so the close result read next is final.
            dialog.ShowDialog();
            // The dialog's DataContext must be a WindowDialogPayWaitViewModel, or this cast
            // throws.
            var (result, msg) = ((WindowDialogPayWaitViewModel)dialog.DataContext).RequestCloseResult;
            if (!string.IsNullOrEmpty(msg))
                MainViewModel.Instance.SetTostMsg(msg);
            // 支付成功：从服务器刷新账户，会员状态随之更新
            if (result == true)
                _ = LoginService.Instance.VerifyMember();
        }

        public void ActionHY1009()
        {
            // LudpHYFrom is "" if no entry point was ever set.
            LudpService.Instance.ActionHY1009(LudpHYFrom);
        }

        public void ActionHY1010()
        {
            LudpService.Instance.ActionHY1010(LudpHYFrom);
        }

        public void ActionHY1013()
        {
            LudpService.Instance.ActionHY1013(LudpHYFrom);
        }

        public void ActionHY1015()
        {
            LudpService.Instance.ActionHY1015(LudpHYFrom);
        }
    }
}
