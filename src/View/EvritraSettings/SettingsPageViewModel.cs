/*
 * Backs a settings page that shows the signed-in account (name, avatar, membership), the app
 * version and the file-transfer folder, and exposes commands for login/logout, member, help,
 * feedback, update and folder choice. A shared instance is reached through Instance, which
 * re-reads the current account from AppService on every access so the bound account-derived
 * properties are re-raised. The constructor subscribes to LoginService's verify, login and logout
 * events to keep UserName and HeadPortrait1Path in step, then loads the user settings and builds
 * the commands through Setup. Login-related commands end by reassigning AccountDto so IsLogin,
 * IsMember and the name bindings refresh.
 */
using Newtonsoft.Json.Linq;
using ValvaTo.Model;
using ValvaTo.Model.EventHandles;
using ValvaTo.Services;
using ValvaTo.Helper.Setting;
using ValvaTo.View.Dialog;
using ValvaTo.ViewModel;
using System;
using System.ComponentModel.DataAnnotations;
using System.Windows;
using System.Windows.Input;

namespace ValvaTo.View.EvritraSettings
{
    public class SettingsPageViewModel : ViewModelBase
    {
        private static SettingsPageViewModel instance;
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Lazily creates the shared instance, then assigns AccountDto from AppService on every
        /// get, so each read also raises change notifications for the account-derived properties.
        /// </summary>
        public static SettingsPageViewModel Instance
        {
            get
            {
                if (instance == null)
                    instance = new SettingsPageViewModel();

                instance.AccountDto = AppService.Instance.Account;
                return instance;
            }
        }

        private LoginService _loginService => LoginService.Instance;
        public AccountDto _accountDto;

        private string m_UserName;
        private string m_HeadPortrait1Path;
        private SettingsModel _settings;

        /// <summary>
        /// The setter also raises UserName, IsMember, IsLogin and HeadPortrait1Path, because their
        /// bound values depend on the account or login state even though UserName and
        /// HeadPortrait1Path keep their own backing fields.
        /// </summary>
        public AccountDto AccountDto
        {
            get
            {
                return _accountDto;
            }
            set
            {
                _accountDto = value;
                RaisePropertyChanged(nameof(AccountDto));
                RaisePropertyChanged(nameof(UserName));
                RaisePropertyChanged(nameof(IsMember));
                RaisePropertyChanged(nameof(IsLogin));
                RaisePropertyChanged(nameof(HeadPortrait1Path));
            }
        }

        public string UserName {
            get {
                return m_UserName;
            }
            set
            {
                m_UserName = value;
                RaisePropertyChanged(nameof(UserName));
            }
        }

        public string HeadPortrait1Path
        {
            get
            {
                return m_HeadPortrait1Path;
            }
            set
            {
                m_HeadPortrait1Path = value;
                RaisePropertyChanged(nameof(HeadPortrait1Path));
            }
        }

        /// <summary>
        /// True only when an account is present and its isMember field equals 1; a null account
        /// gives false.
        /// </summary>
        public bool IsMember => _accountDto?.isMember == 1;

        /// <summary>
        /// RC builds show only the app version; other builds show both app and SDK versions in one
        /// string, e.g. "win:&lt;app&gt;--sdk:&lt;sdk&gt;".
        /// </summary>
        public string VersionStr
        {
            get
            {
                if (AppConfigHelper.IsRC)
                {
                    return AppService.Instance.GetAppVersion();
                }
                else
                {
                    return $"win:{AppService.Instance.GetAppVersion()}--sdk:{AppService.Instance.GetSDKVersion()}";
                }
            }
        }
        /// <summary>
        /// Read live from LoginService rather than from AccountDto, so it is re-raised through the
        /// AccountDto setter after login or logout.
        /// </summary>
        public bool IsLogin => _loginService.IsLogin;

        public SettingsModel Settings
        {
            get
            {
                return _settings;
            }
            set
            {
                _settings = value;
                RaisePropertyChanged(nameof(Settings));
            }
        }

        /// <summary>
        /// Plain auto-property with no change notification, so later assignments are not pushed to
        /// bindings by this class.
        /// </summary>
        public string FileSavePath { get; set; }
        public bool IsEvritra => ServiceSystem.BrandName == "EVRITRA";
        private const string NOT_LOGIN = "未登录";
        /// <summary>
        /// Runs once for the shared instance when created through Instance; the event subscriptions
        /// below are attached in every constructor call.
        /// </summary>
        public SettingsPageViewModel()
        {
            // Three-way choice: no account gives NOT_LOGIN, an alias equal to string.Empty gives
            // the set-a-nickname prompt, otherwise the alias itself.
            UserName = AppService.Instance.Account == null ? NOT_LOGIN : AppService.Instance.Account.alias == string.Empty ? "请设置昵称" : AppService.Instance.Account.alias;
            _eventAggregator = EventAggregator.Instance;
            LoginService.Instance.UserVerifyComplete += (account) =>
            {
                // Refreshes only when no avatar is shown yet or the shown path differs from the
                // verified account's avatar, to skip redundant updates.
                if ((string.IsNullOrWhiteSpace(HeadPortrait1Path)) || HeadPortrait1Path != account.avatar)
                {
                    HeadPortrait1Path = LoginService.Instance.GetHeadPortrait();
                    UserName = LoginService.Instance.GetNiceName();
                }
            };
            LoginService.Instance.LoginCallbackAction += (message, errorCode) =>
            {
                HeadPortrait1Path = LoginService.Instance.GetHeadPortrait();
                // Same three-way name choice as in the constructor, re-evaluated against the
                // account after the login callback.
                UserName = AppService.Instance.Account == null ? NOT_LOGIN : AppService.Instance.Account.alias == string.Empty ? "请设置昵称" : AppService.Instance.Account.alias;

            };
            // On logout the avatar is cleared and the name reset to NOT_LOGIN without checking
            // errorCode.
            LoginService.Instance.LogoutCallbackAction += (errorCode) =>
            {
                HeadPortrait1Path = string.Empty;
                UserName = NOT_LOGIN;
            };
            Setup();
        }

        /// <summary>
        /// Loads settings before building commands; FileSavePath is seeded from the loaded
        /// FilesTransferPath.
        /// </summary>
        public void Setup()
        {
            Settings = SettingsService.Instance.GetUserSettings();
            FileSavePath = Settings.FilesTransferPath;
            InitCommands();
        }

        public ICommand OnLoginOrLogoutCommand { get; private set; }
        public ICommand OnOpenUserCenterCommand { get; private set; }
        public ICommand OnVipPageCommand { get; private set; }
        public ICommand OnHelpCenterCommand { get; private set; }
        public ICommand OnUpdateCommand { get; private set; }
        public ICommand OnAboutCommand { get; private set; }
        public ICommand OnSetFilePathCommand { get; private set; }
        public ICommand OnBackCommand { get; private set; }
        public ICommand OnOpenAdviceCommand { get; private set; }

        /// <summary>
        /// Each command wraps one private or public handler below; all are created together so
        /// bindings see them after Setup.
        /// </summary>
        private void InitCommands()
        {
            OnLoginOrLogoutCommand = new Command(OnLoginOrLogout);
            OnOpenUserCenterCommand = new Command(OnOpenUserCenter);
            OnVipPageCommand = new Command(OnVipPage);
            OnHelpCenterCommand = new Command(OnHelpCenter);
            OnUpdateCommand = new Command(OnUpdate);
            OnAboutCommand = new Command(OnAbout);
            OnSetFilePathCommand = new Command(OnSetFilePath);
            OnBackCommand = new Command(OnBack);
            OnOpenAdviceCommand = new Command(OnOpenAdvice);
        }

        private void OnHelpCenter(object obj)
        {
            LudpService.Instance.ActionS1006();
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo { FileName = "https://portal.example/app/helpcenter.html", UseShellExecute = true });
        }
        /// <summary>
        /// Builds the feedback page query from device model, Bluetooth MAC, manufacturer and app
        /// version; model and manufacturer are URL-escaped, the other values are appended as they
        /// are.
        /// </summary>
        private void OnOpenAdvice(object obj)
        {
            string systemProductName = ComputerHelper.GetSystemProductName();
            string blueToothMac = ComputerHelper.BlueToothMac;
            string systemManufacturer = ComputerHelper.GetSystemManufacturer();
            string versionCode = AppService.Instance.GetAppVersion().Split('.')[3];
            string versionName = AppService.Instance.GetAppVersion();
            string appId = "YOUR_APP_ID";
            string queryString = "devModel=" + Uri.EscapeDataString(systemProductName) + "&devId=" + blueToothMac + "&devManufactor=" + Uri.EscapeDataString(systemManufacturer) + "&versionCode=" + versionCode + "&versionName=" + versionName + "&appId=" + appId;
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo { FileName = "https://portal.example/app/feedback.html?" + queryString, UseShellExecute = true });
        }
        /// <summary>
        /// When not logged in this starts the login flow instead of opening the user center.
        /// </summary>
        private void OnOpenUserCenter(object sender)
        {
            if (IsLogin == false)
            {
                OnLoginOrLogout(null);
                return;
            }
            _loginService.OpenUserCenter();
        }
        /// <summary>
        /// A null account means sign-in first: after Login completes the account is re-read and the
        /// method returns without opening the member page. Otherwise it sets the source tag and
        /// publishes the member event.
        /// </summary>
        public async void OnVipPage(object sender)
        {
            if (_accountDto == null)
            {
                LudpService.Instance.ActionS1001();
                LudpService.Instance.ActionA1000("setup", "N");
                await _loginService.Login();
                AccountDto = AppService.Instance.Account;
                return;
            }
            LudpService.Instance.ActionHY1000();

            MemberViewModel.Instance.LudpHYFrom = "inlet";
            _eventAggregator.Publish(new MemberEventHandle());

        }

        /// <summary>
        /// Only the None, NetworkError and ServiceError states end with a message dialog; any other
        /// state falls through to reporting and showing the update info.
        /// </summary>
        public async void OnUpdate(object sender)
        {
            LudpService.Instance.ActionS1008();
            UpdateEventHandle updateResult = await VersionUpdateService.Instance.CheckUpdate();
            switch (updateResult.UpdateCheckState)
            {
                case UpdateCheckState.None:
                    // None passes true as the dialog's second argument, while both error states
                    // pass false.
                    MessageBoxDialog noneDialog = new MessageBoxDialog(updateResult.Msg, true);
                    noneDialog.ShowDialog();
                    return;
                case UpdateCheckState.NetworkError:
                    MessageBoxDialog networkErrorDialog = new MessageBoxDialog(updateResult.Msg, false);
                    networkErrorDialog.ShowDialog();
                    return;
                case UpdateCheckState.ServiceError:
                    MessageBoxDialog serviceErrorDialog = new MessageBoxDialog(updateResult.Msg, false);
                    serviceErrorDialog.ShowDialog();
                    return;
                default:
                    break;
            }
            LudpService.Instance.ActionUP1001("1");
            VersionUpdateService.Instance.ShowUpdateInfo(updateResult);
        }

        private void OnAbout(object obj)
        {
        }

        /// <summary>
        /// Both the login and the confirmed-logout paths fall through to the account refresh at the
        /// end; a declined logout returns early and skips it.
        /// </summary>
        private async void OnLoginOrLogout(object sender)
        {
            if (IsLogin == false)
            {
                LogHelper.Info("---EvritraID---Login()");
                LudpService.Instance.ActionS1001();
                LudpService.Instance.ActionA1000("setup", "N");
                await _loginService.Login();

            }
            else
            {
                LudpService.Instance.ActionS1003();
                // Modal yes/no confirmation; RequestClose closes the window, and
                // RequestCloseResult is read after ShowShadeDialog returns.
                WindowDialogYesOrNo windowDialog = new WindowDialogYesOrNo("", "是否退出登录？", "是", "否");
                (windowDialog.DataContext as WindowDialogYesOrNoViewModel).ContentAlign = TextAlignment.Center;
                (windowDialog.DataContext as WindowDialogYesOrNoViewModel).RequestClose += (r) =>
                {
                    windowDialog.Close();
                };
                windowDialog.ShowShadeDialog();
                LudpService.Instance.ActionS1002();
                // False means the user declined, so the logout is reported as "N" and nothing
                // changes.
                if (windowDialog.RequestCloseResult == false)
                {
                    LudpService.Instance.ActionS1004("N");
                    return;
                }

                LudpService.Instance.ActionS1004("Y");
                LogHelper.Info("---EvritraID---Logout()");
                _loginService.Logout();
            }

            // Reassigning the account re-raises IsLogin, IsMember and name bindings here, and the
            // main view model is told to refresh its avatar binding too.
            AccountDto = AppService.Instance.Account;
            MainViewModel.Instance.RaisePropertyChanged(nameof(HeadPortrait1Path));
        }
        /// <summary>
        /// Opens a folder picker starting at the current transfer path; only an OK result updates
        /// FileSavePath and the settings object and persists them through SettingsService.
        /// </summary>
        private void OnSetFilePath(object obj)
        {
            LudpService.Instance.ActionS1005();
            System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
            dialog.InitialDirectory = _settings?.FilesTransferPath;
            var state = dialog.ShowDialog();

            if (state != System.Windows.Forms.DialogResult.OK)
                return;

            FileSavePath = dialog.SelectedPath;
            _settings.FilesTransferPath = dialog.SelectedPath;
            SettingsService.Instance.SaveSettings(_settings);
        }
        /// <summary>
        /// Publishes a close event so the host view can leave this sub-page.
        /// </summary>
        private void OnBack(object obj)
        {
            _eventAggregator.Publish(new CloseSubViewEventHandle());
        }
    }
}
