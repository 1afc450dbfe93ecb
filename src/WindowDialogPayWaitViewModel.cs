/*
 * Drives a payment dialog. Setup stores the order and member plan, then Loaded creates the order
 * on the server and calls OnRefreshQrCode, which fetches a QR code, shows it and waits up to five
 * minutes for the payment service's result. Finished, Canceled and Error results close the dialog
 * through RequestClose; any other result leaves it open. A timeout sets IsTimeOut and cancels the
 * shared CancellationTokenSource, which OnReloadOrder replaces before the next attempt.
 */
using ValvaTo.Model;
using ValvaTo.Services;
using ValvaTo.ViewModel;
using System;
using System.Threading;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace ValvaTo
{
    public class WindowDialogPayWaitViewModel : ViewModelBase, IDialog
    {
        /// <summary>
        /// Raised by Close with true on success, false on cancel or failure, null on a plain close,
        /// plus a message.
        /// </summary>
        public event Action<bool?, string> RequestClose;

        private readonly IProgress<int> _progressIndicator;
        /// <summary>
        /// Once canceled after a timeout it stays canceled until OnReloadOrder assigns a new one.
        /// </summary>
        private CancellationTokenSource _cts;
        public bool IsTimeOut { get => _isTimeOut; set { _isTimeOut = value; RaisePropertyChanged(nameof(IsTimeOut)); } }
        public bool InProgressed => PayState == PayState.InProgress;

        public int Progress
        {
            get => _progress;
            set
            {
                _progress = value;
                RaisePropertyChanged(nameof(Progress));
            }
        }

        public PayState PayState
        {
            get => _payState;
            set
            {
                _payState = value;
                RaisePropertyChanged(nameof(PayState));
                // InProgressed is computed from PayState and has no setter, so its change has to
                // be announced here.
                RaisePropertyChanged(nameof(InProgressed));
            }
        }
        public string StateMsg
        {
            get => _stateMsg;
            set
            {
                _stateMsg = value;
                RaisePropertyChanged(nameof(StateMsg));
                RaisePropertyChanged(nameof(InShowStateMsg));
            }
        }
        public string MsgBrush
        {
            get => _msgBrush;
            set
            {
                _msgBrush = value;
                RaisePropertyChanged(nameof(MsgBrush));
            }
        }
        public bool InShowStateMsg
        {
            get => !string.IsNullOrEmpty(_stateMsg);
        }
        public bool IsNeedRefreshed { get => _isNeedRefreshed; set { _isNeedRefreshed = value; RaisePropertyChanged(nameof(IsNeedRefreshed)); } }
        public bool IsDisplayLoading { get => _isDisplayLoading; set { _isDisplayLoading = value; RaisePropertyChanged(nameof(IsDisplayLoading)); } }

        /// <summary>
        /// A payment value of 3 picks the first label and wechat.png; any other value, or a null
        /// order, picks the alipay ones.
        /// </summary>
        public string PayTypeName => _orderInfo?.payment == 3 ? "微信" : "支付宝";
        public string PayIcon => _orderInfo?.payment == 3 ? "/ValvaTo;component/Resource/Images/wechat.png" : "/ValvaTo;component/Resource/Images/alipay.png";
        public BitmapImage QrImg
        {
            get => _qrImg;
            set
            {
                _qrImg = value;
                RaisePropertyChanged(nameof(QrImg));
            }
        }
        /// <summary>
        /// The price is stored in hundredths: a favorablePrice of 1990 shows as 19.9; with no
        /// member plan the result is null.
        /// </summary>
        public double? PayPrice => _memberType?.favorablePrice / 100.0;



        private OrderDto _orderInfo;
        private MemberDto _memberType;

        public (bool? Result, string msg) RequestCloseResult = new();
        private int _progress;
        private bool _isTimeOut = false;
        private PayState _payState = PayState.Wait;
        private string _stateMsg;
        private string _msgBrush = "#8C8C8C";
        private bool _isNeedRefreshed = false;
        private bool _isDisplayLoading = false;

        public BitmapImage _qrImg;

        //Btn
        public ICommand LoadedCommand { get; private set; }
        public ICommand OnCancelCommand { get; private set; }
        public ICommand OnRefreshQrCodeCommand { get; private set; }
        public ICommand OnReloadOrderCommand { get; private set; }


        public WindowDialogPayWaitViewModel()
        {
            // Progress<T> captures the synchronization context at construction, so when built on
            // the UI thread ReportProgress runs on that thread.
            _progressIndicator = new Progress<int>(ReportProgress);
            _cts = new CancellationTokenSource();

            LoadedCommand = new Command(Loaded);

            OnCancelCommand = new Command(OnCancel);
            OnRefreshQrCodeCommand = new Command(OnRefreshQrCode);
            OnReloadOrderCommand = new Command(OnReloadOrder);
        }

        private void OnReloadOrder(object obj)
        {
            Loaded(null);
            IsTimeOut = false;
            IsDisplayLoading = false;
            // The payment wait reads _cts.Token only after Loaded's order calls and the QR fetch,
            // so this replacement has to be in place before that point for the wait to start with
            // an uncanceled token.
            _cts = new CancellationTokenSource();
        }

        public void ReportProgress(int value)
        {
            Progress = value;
        }


        /// <summary>
        /// Must run before the commands, since every order call uses _orderInfo.
        /// </summary>
        public void Setup(OrderDto orderInfo, MemberDto memberInfo)
        {
            _orderInfo = orderInfo;
            _memberType = memberInfo;
            Loaded(null);
        }

        /// <summary>
        /// The catch covers CreateOrder, QueryOrder and the synchronous start of OnRefreshQrCode;
        /// that method is async void, so failures after its first await do not return here.
        /// </summary>
        public async void Loaded(object sender)
        {
            try
            {
                var newOrder = await OrderService.Instance.CreateOrder(_orderInfo);
                // The server-issued order number is copied onto the stored order so that later QR,
                // payment and cancel calls refer to it.
                _orderInfo.orderNo = newOrder.orderNo;

                var orderInfo = await OrderService.Instance.QueryOrder(_orderInfo);
              
                OnRefreshQrCode(null);
            }
            catch (Exception)
            {
                IsNeedRefreshed = true;
                IsDisplayLoading = false;
                StateMsg = "二维码生成失败，请检查网络";
                MsgBrush = "#EB5757";
                return;
            }
        }
        public async void OnCancel(object sender)
        {
            // During a payment wait the order is only canceled on the server and the dialog stays
            // open; otherwise it closes with a null result.
            if (PayState == PayState.InProgress)
            {
                var cancelOrderRes = await OrderService.Instance.CancelOrder(_orderInfo);
                return;
            }
            Close(null, "");
        }
        public async void OnRefreshQrCode(object sender)
        {
            MemberViewModel.Instance.ActionHY1009();
            IsTimeOut = false;
            IsNeedRefreshed = false;
            IsDisplayLoading = true;

            StateMsg = "二维码加载中，请稍后";
            MsgBrush = "#8C8C8C";
            var qrImg = await OrderService.Instance.BuildPayCode(_orderInfo);

            // A null image counts as a failure and shows the same error state as Loaded's catch.
            if (qrImg == null)
            {
                IsNeedRefreshed = true;
                IsDisplayLoading = false;
                StateMsg = "二维码生成失败，请检查网络";
                MsgBrush = "#EB5757";
                return;
            }
            QrImg = qrImg;
            IsDisplayLoading = false;
            IsNeedRefreshed = false;
            StateMsg = "请在5:00内完成支付";
            MsgBrush = "#8C8C8C";
            PayState = PayState.InProgress;
            try
            {
                // WaitAsync throws TimeoutException after five minutes but does not stop
                // PaymentInProgress, so the catch cancels the token as well.
                var payResult = await OrderService.Instance.PaymentInProgress(_orderInfo, _progressIndicator, _cts.Token).WaitAsync(TimeSpan.FromMinutes(5));
                switch (payResult.Item1)
                {
                    case PayState.Canceled:
                        MemberViewModel.Instance.ActionHY1010();
                        Close(false, "支付已取消");
                        break;
                    case PayState.Finished:
                        MemberViewModel.Instance.ActionHY1013();
                        Close(true, "支付成功");
                        break;
                    case PayState.Error:
                        MemberViewModel.Instance.ActionHY1010();
                        Close(false, "支付失败，请重试");
                        break;
                    case PayState.Wait:
                        break;
                    case PayState.InProgress:
                        break;
                    default:
                        break;
                }
            }
            catch (TimeoutException)
            {
                IsTimeOut = true;
                _cts?.Cancel();
            }
            // Reached after every handled outcome, including closes and timeouts, which turns
            // InProgressed and InShowStateMsg back to false.
            this.PayState = PayState.Wait;
            StateMsg = string.Empty;
        }

        private void Close(bool? requestResult, string msg)
        {
            // Runs before RequestClose on both the cancel path and the payment results.
            MemberViewModel.Instance.ActionHY1015();
            RequestClose.Invoke(requestResult, msg);
        }
    }
}
