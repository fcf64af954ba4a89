/*
 * Runs as a WPF plugin control through which a host app uploads a video and manages a sign-in for
 * it. The host first hands over the preset ID, file name, thumbnail, comment and duration through
 * the setter methods, which only store them in fields. GetControl then passes those values into a
 * new uploader control and forwards its events back to the host through this class's own events.
 * GetSettingControl reads the stored service info for a preset and, when no user ID is known, runs
 * an OAuth window on the UI thread while pumping the dispatcher, then saves the result through
 * SetService. UserID is shared state that GetService, SetService and the sign-in path all update.
 */
namespace SyvaTra
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using System.Reflection;
    using System.Windows.Threading;
    using BraveTec.Properties;
    using System.Globalization;
    using Days.GarsavelPlugIn;
    using Days.Tools;
    using System.Threading;
    using System.ComponentModel;
    using Days.GarsavelCommonControl;

    /// <summary>
    /// GarsavelVimeoAPIのプラグインインターフェースクラス
    /// </summary>
    public class GarsavelVimeo : UserControl, IGarsavelPlugInInterface, IGarsavelPlugInUploader, IGarsavelHostInterface
    {
        #region イベント

        /// <summary>
        /// プリセットのパラメータの更新通知です。
        /// </summary>
        public event UpdateParameterHandler UpdateParameter = null;

        /// <summary>
        /// ベースからサービスの情報を取得するイベントです。
        /// </summary>
        public event GetServiceInfomationHandler GetServiceInformation = null;

        /// <summary>
        /// ベースにサービスの情報を通知するイベントです。
        /// </summary>
        public event SetServiceInfomationHandler SetServiceInformation = null;

        /// <summary>
        /// アップロードが開始されたことを通知するイベントです。
        /// </summary>
        public event Upload_StartedHandler Upload_Started = null;

        /// <summary>
        /// アップロード中の進捗率を通知するイベントです。
        /// </summary>
        public event Upload_ProgressChangedHandler Upload_ProgressChanged = null;

        /// <summary>
        /// アップロードが終了したことを通知するイベントです。
        /// </summary>
        public event Upload_UploadfinishedHandler Upload_Uploadfinished = null;

        /// <summary>
        /// アップロードリストから選択されたアイテムへの通知
        /// </summary>
        public event Upload_SelectedItemHander Upload_SelectedItem = null;

        #endregion

        /// <summary>
        /// サポートしているプラグインインターフェースのバージョンを取得します。
        /// </summary>
        /// <returns>有効なプラグインの名称を返します。</returns>
        public string GetValidPlugIn()
        {
            return "Days Plugin";
        }

        /// <summary>
        /// プラグインの名称を取得します。
        /// </summary>
        /// <returns>プラグインの名称を返します。</returns>
        public string GetPlugInName()
        {
            return "Vimeo Uploader";
        }

        /// <summary>
        /// プラグインのマッチング用名称を取得します。
        /// </summary>
        /// <returns>プラグインのマッチング用名称を返します。</returns>
        public string GetPlugInMatchedName()
        {
            return "Days Uploader For Vimeo - Contoso Media";
        }

        /// <summary>
        /// 機能IDを取得します。
        /// </summary>
        /// <returns>機能のIDを返します。</returns>
        public int GetPlugInType()
        {
            return (0x00000001);
        }

        /// <summary>
        /// プラグインの解説を取得します。
        /// </summary>
        /// <returns>プラグインの解説を返します。</returns>
        public string GetPlugInDescription()
        {
            return "Days Uploader For Vimeo. \nUpload File";            
        }

        /// <summary>
        /// プラグインのアイコンのイメージソースを取得します。
        /// </summary>
        /// <returns>アイコンのイメージソースを返します。</returns>
        public ImageSource GetPlugInIconSource()
        {
            // The pack URI loads the icon from the BraveTec assembly's resources, and each call
            // creates a new BitmapImage.
            return new BitmapImage(new Uri("pack://application:,,,/BraveTec;component/img/45.png"));
        }

        /// <summary>
        /// プラグインのベンダー名を取得します。
        /// </summary>
        /// <returns>ベンダー名を返します。</returns>
        public string GetPlugInVenderName()
        {
            return "Contoso Media";
        }

        /// <summary>
        /// プラグインのバージョンを取得します。
        /// </summary>
        /// <returns>バージョンを返します。</returns>
        public string GetPlugInVersionInfo()
        {
            // プラグインのバージョン
            return "1.0.0.0";
        }

        /// <summary>
        /// Set by SetUploadFileName and read only when GetControl builds the uploader; it stays
        /// null if the host never calls that setter.
        /// </summary>
        private string VideoName;

        /// <summary>
        /// Set by SetUsedServicePreset and passed to the uploader, so it must be set before
        /// GetControl.
        /// </summary>
        private string PresetID;

        /// <summary>
        /// プラグインの機能一覧を取得します。
        /// </summary>
        /// <returns>機能が複数ある場合は、ORで取得して参照させて下さい。</returns>
        public Int64 GetCapabilities()
        {
            //Upload;
            //Setting;
            return 0x0000000000000011;
        }

        /// <summary>
        /// ファイル選択ダイアログを省略する時に呼んでください。
        /// </summary>
        public void NotImplementaion()
        {
            // Raising the event with null tells subscribers that no list item was chosen; with no
            // subscribers nothing happens.
            if (null != Upload_SelectedItem)
                Upload_SelectedItem(null);
        }

        /// <summary>
        /// GetSettingControl を呼ぶ前にベースから呼ばれます
        /// </summary>
        /// <param name="name">プリセットの名前</param>
        /// <param name="_culture">ベースのカルチャー</param>
        /// <returns>成功したら、true戻します。</returns>
        public bool Entry(string name, CultureInfo _culture)
        {
            // カルチャーをDAYSから受け取って、既定のリソースに設定する。
            SettingName = name;
            this.culture = _culture;
            // Resources.Culture is static, so this changes resource lookups for the whole
            // assembly, not just this instance.
            BraveTec.Properties.Resources.Culture = culture;
            return true;
        }

        /// <summary>
        /// メイン画面のプラグインコンポーネントを取得します。
        /// </summary>
        /// <param name="setting">プリセットのパラメータ</param>
        /// <returns>メイン画面のプラグインコンポーネントを返します。</returns>
        public object GetControl(string setting)
        {
            // Each call builds a new uploader and replaces uc, using the field values as they are
            // now; setter calls made afterwards do not reach this control.
            this.uc = new GarsavelVimeoUploader(
                this.PresetID, 
                SettingName,
                VideoName,
                Thumbnail,
                DefComment,
                duration,
                setting);
                
            // イベントの設定　ホストのイベント等に応じて変更して下さい。
            uc.UpdateParameter += this.UpdateParam;
            // Each uploader event goes to a method here that raises the matching event of this
            // class; SetService and GetService also update UserID on the way.
            uc.SetServiceInformation += this.SetService;
            uc.GetServiceInformation += this.GetService;
            uc.Upload_ProgressChanged += this.Progress;
            uc.Upload_Started += this.Started;
            uc.Upload_Uploadfinished += this.Upfinished;

            // Keeping the control in uc lets Execute start the same upload later.
            return this.uc;
        }

        /// <summary>
        /// Starts unsignaled; only the authorization window's closed handler sets it, which ends
        /// the wait loop in GetSettingControl.
        /// </summary>
        private ManualResetEvent auReset = new ManualResetEvent(false);

        /// <summary>
        /// 設定画面のコントロールを取得します。
        /// </summary>
        /// <param name="json">プリセットのパラメータ</param>
        /// <returns>設定画面のコントロールを返します。失敗した場合は null を返します。</returns>
        public object GetSettingControl(string json)
        {
            try
            {
              // jsonData.ID is the service name used below as the key for reading and storing the
              // service info.
              dynamic jsonData = Json.Parse(json);
              // The returned context is discarded; the call matters because it fills UserID from a
              // stored "userID" value, if there is one.
              GetService(jsonData.ID);

              // An empty UserID means no sign-in is stored for this service, so the authorization
              // flow runs; otherwise the else branch opens the settings at once.
              if (string.IsNullOrEmpty(UserID))
              {

                // auReset is a field reused on every call, so it must be cleared before a new
                // window is opened. A Set left over from an earlier authorization would otherwise
                // end the wait loop at once.
                auReset.Reset();
                var dlg = new AutorizationWindow();
                var window = dlg.GetWindow();
                window.closed += (sender, e) =>
                {
                  auReset.Set();
                };

                // oauth開始
                dlg.oauthStart();
                // Waits in 100 ms steps while pumping the dispatcher, so the authorization window
                // stays responsive on this same UI thread. Blocking on WaitOne alone would freeze
                // the window, and its closed handler, which sets auReset, could then never run.
                while (!auReset.WaitOne(new TimeSpan(0, 0, 0, 0, 100)))
                {
                  DispatcherHelper.DoEvents();
                }
                // The verifier key is read only after the window has closed and is then exchanged
                // for an access token.
                var key = window.VerifierKey;
                dlg.Vimeo_Client.GetAccessToken(key);

                // Login decides the outcome: on success a settings control is returned, on failure
                // an error box is shown and null is returned.
                if (dlg.Vimeo_Client.Login())
                {
                  // UserID here is the account's display name, the same value that GetUserID later
                  // returns.
                  UserID = dlg.Vimeo_Client.Me.display_name;

                  // The OAuth JSON is stored through SetService under the preset's ID and reported
                  // to the host, so a later GetService call can find the user without signing in
                  // again; if that JSON has a "userID" value, SetService overwrites the UserID set
                  // just above.
                  var context = dlg.MakeOauthJson();
                  SetService(jsonData.ID, context);

                  // Adds UserID to the parsed preset and re-serializes it, as the branch below does,
                  // so the settings panel shows the signed-in user.
                  jsonData.UserID = UserID;
                  json = jsonData.ToString();

                  GarsavelVimeoSetting setting = new GarsavelVimeoSetting(json);
                  setting.UpdateParameter += this.UpdateParam;

                  return setting;
                }
                else
                {
                  // Show is called and the method goes straight on to return null, so callers see
                  // the failure at once.
                  GarsavelMessageBox garsavelMessage = new GarsavelMessageBox(BraveTec.Properties.Resources.RES_strError, BraveTec.Properties.Resources.RES_strErrorAuth, BraveTec.Properties.Resources.RES_strErrorAuth, System.Drawing.SystemIcons.Error, MessageBoxButton.OK, string.Empty, BraveTec.Properties.Resources.Culture, null, null, true);
                  garsavelMessage.Show();
                  return null;
                }
              }
              else
              {
                // Path for a user already known, where UserID was filled by the GetService call
                // above or by an earlier sign-in.
                jsonData.UserID = UserID;
                json = jsonData.ToString();
                var setting = new GarsavelVimeoSetting(json);
                setting.UpdateParameter += this.UpdateParam;

                return setting;
              }
            }
            catch (ApplicationException)
            {
              // ApplicationException, NullReferenceException and Win32Exception all lead to the
              // null return at the end; other exception types reach the caller.
              ;
            }
            catch (NullReferenceException)
            {
              ;
            }
            catch (Win32Exception)
            {
              ;
            }
            return null;
        }

        /// <summary>
        /// アップロードを開始する時に呼んでください。
        /// ユーザーインターフェースにある開始ボタンを押した時と同じ動作をします。
        /// </summary>
        public void Execute()
        {
            // Before GetControl has run, uc is null and this call does nothing.
            if(null != this.uc)
                uc.Execute();
        }

        /// <summary>
        /// 使用しているサービスのプリセットIDを取得する前に呼ばれます。
        /// </summary>
        public void SetUsedServicePreset(string id)
        {
            // Has an effect only if called before GetControl, which copies PresetID into the
            // uploader.
            this.PresetID = id;
        }

        /// <summary>
        /// 使用しているサービス名を返します。
        /// </summary>
        /// <returns>使用しているサービス名を返します。</returns>
        public string GetServiceName()
        {
            return BraveTec.Properties.Resources.RES__strVimeo;
        }

        /// <summary>
        /// ファイル選択ダイアログを省略する時にベースから呼ばれます。
        /// </summary>
        /// <param name="strVideoName">動画ファイル名のリスト</param>
        /// <returns>成功したら、true戻します。</returns>
        public bool SetUploadFileName(object strVideoName)
        {
            // Only the first file name in the list is kept; any further names are ignored.
            VideoName = (strVideoName as List<string>).ElementAt(0);
            return true;
        }

        /// <summary>
        /// Passed to the uploader by GetControl and stays null until SetThumbnail is called.
        /// </summary>
        private BitmapSource Thumbnail = null;

        /// <summary>
        /// サムネール画像を設定します。
        /// </summary>
        /// <param name="bitmap">ビットマップ</param>
        /// <returns>成功したら、true戻します。</returns>
        public bool SetThumbnail(BitmapSource bitmap)
        {
            Thumbnail = bitmap;
            return true;
        }

        /// <summary>
        /// The template comment is handed to the uploader as its starting text and stays empty
        /// unless SetComment runs first.
        /// </summary>
        string DefComment = string.Empty;

        /// <summary>
        /// コメントを取得して設定します。
        /// </summary>
        /// <param name="com">使用しているサービスに設定されているテンプレートのコメント</param>
        /// <returns>成功した場合は、true戻します。</returns>
        public bool SetComment(string com)
        {
            DefComment = com;
            return true;
        }


        /// <summary>
        /// Kept as the string the host supplies and handed to the uploader without being parsed.
        /// </summary>
        private string duration = string.Empty;

        /// <summary>
        /// 動画の尺を設定する時に呼ばれます。
        /// </summary>
        /// <param name="dur">動画の尺</param>
        /// <returns>成功した場合は、true戻します。</returns>
        public bool SetDuration(string dur)
        {
            duration = dur;
            return true;
        }

        private string SettingName = string.Empty;
        private CultureInfo culture = null;
        private GarsavelVimeoUploader uc = null;
        /// <summary>
        /// Empty means no known sign-in; GetSettingControl checks this to decide whether to run
        /// authorization.
        /// </summary>
        private string UserID = string.Empty;

        /// <summary>
        /// ユーザーIDを取得します。
        /// </summary>
        /// <returns>ユーザーIDを返します。</returns>
        public string GetUserID()
        {
            return UserID;
        }

        /// <summary>
        /// アップロードが開始したことを通知されます。
        /// </summary>
        /// <param name="name">ファイルの名前</param>
        public void Started(string name)
        {
            if (null != Upload_Started)
                Upload_Started(name);
        }

        /// <summary>
        /// アップロード中の進捗を通知されます。
        /// 終了する場合は、bCancelにtrueを設定して返して下さい。
        /// </summary>
        /// <param name="bytesent">現在送信した量</param>
        /// <param name="bytotal">総量</param>
        /// <param name="bCancel">終了する場合は、trueを設定して返して下さい。</param>
        public void Progress(ulong bytesent, ulong bytotal, ref bool bCancel)
        {
            // bCancel is passed by reference through the chain, so a host handler that sets it to
            // true reaches the uploader; with no subscribers it comes back as it went in.
            if (null != Upload_ProgressChanged)
                Upload_ProgressChanged(bytesent, bytotal, ref bCancel);
        }

        /// <summary>
        /// アップロードが終了したことを通知されます。
        /// </summary>
        /// <param name="context">レスポンス</param>
        public void Upfinished(string context)
        {
            if (null != Upload_Uploadfinished)
                Upload_Uploadfinished(context);
        }

        /// <summary>
        /// プリセットのパラメータの更新通知です。
        /// </summary>
        public void UpdateParam(string json)
        {
            if (null != UpdateParameter)
                UpdateParameter(json);
        }

        /// <summary>
        /// ベースからサービスの情報を取得する場合呼んでください
        /// </summary>
        /// <param name="name">取得したいサービスの名前</param>
        /// <returns>サービスの情報を返します。</returns>
        internal string GetService(string name)
        {
            string context = string.Empty;
            // With no subscriber, context stays empty and UserID is left unchanged.
            if (null != GetServiceInformation)
                context = GetServiceInformation(name);

            // Only a non-empty context is parsed; when it has no "userID" value, UserID keeps its
            // previous value.
            if (context != string.Empty)
            {
                dynamic json = Json.Parse(context);

                if (json.IsDefined("userID"))
                {
                  UserID = json.userID;
                }
            }

            return context;
        }

        /// <summary>
        /// サービスの情報を通知します。
        /// </summary>
        /// <param name="name">サービスの名前</param>
        /// <param name="context">コンテキスト</param>
        internal void SetService(string name, string context)
        {
            if (context != string.Empty)
            {
                // UserID is updated from the context before the host is notified, so GetUserID
                // already returns the new value while host handlers run.
                dynamic json = Json.Parse(context);

                if (json.IsDefined("userID"))
                {
                  UserID = json.userID;
                }
            }

            if (null != SetServiceInformation)
                SetServiceInformation(name, context);
        }

        /// <summary>
        /// ディスパッチャーのキューにある処理を実行させます。
        /// </summary>
        public class DispatcherHelper
        {
            /// <summary>
            /// One static delegate is shared by every DoEvents call.
            /// </summary>
            private static DispatcherOperationCallback exitFrameCallback = new DispatcherOperationCallback(ExitFrame);

            /// <summary>
            /// 現在のディスパッチャーのキューにある処理を実行します。
            /// </summary>
            public static void DoEvents()
            {
                // Queues ExitFrame at Background priority, below input and rendering, then
                // PushFrame runs a nested message loop that first processes the higher-priority
                // work already queued; the loop ends once ExitFrame runs.
                DispatcherFrame frame = new DispatcherFrame();
                DispatcherOperation operation = Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, exitFrameCallback, frame);
                Dispatcher.PushFrame(frame);
                // If the frame stopped before the queued ExitFrame ran, aborting it keeps it from
                // running later on a frame that is already finished.
                if (operation.Status != DispatcherOperationStatus.Completed)
                {
                    operation.Abort();
                }
            }

            private static object ExitFrame(object state)
            {
                DispatcherFrame frame = state as DispatcherFrame;
                // Setting Continue to false makes PushFrame return to DoEvents.
                frame.Continue = false;
                return null;
            }
        }
    }
}
