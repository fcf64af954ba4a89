/*
 * A WPF control that gathers Vimeo upload settings (title, description, tags, privacy and download
 * permission) and sends one video file to Vimeo. Click_Upload signs in, either with tokens the
 * host hands back through GetService or with an interactive OAuth sign-in that it saves through
 * SetService. It then checks quota and ticket, builds a PUT request, prepares the upload task
 * without starting it, and closes the dialog with a true result. The host then calls Execute,
 * which raises Upload_Started, starts the 100 ms progress timer and runs the task. The task
 * streams the file, completes the upload, reports the link through Upload_Uploadfinished and
 * applies the captured metadata. The timer, task, file stream and cancellation source are fields
 * shared by the task, the timer tick, the abort paths and the finish handler, which clears them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Net;
using System.Windows.Media.Imaging;
using System.IO;
using System.Windows.Resources;
using Days.Tools;
using Days.GarsavelCommonControl;
using Days.GarsavelPlugIn;
using System.Drawing;
using System.Drawing.Imaging;
using Microsoft.Win32;
using Vimeo.API;
using System.Threading.Tasks;
using System.Threading;
using System.Windows.Threading;

namespace SyvaTra
{
  /// <summary>
  /// Upload settings and upload control for Vimeo
  /// </summary>
  public partial class GarsavelVimeoUploader : UserControl
  {
    #region Member Variables

    public delegate void PlugInStartCommande(object obj);
    public PlugInStartCommande PlugInSCommand;
    string VideoName;
    string SettingName;
    /// <summary>
    /// Key under which the host stores this preset's credential JSON; it is also sent back as "ID"
    /// in the settings JSON.
    /// </summary>
    string presetid = string.Empty;
    /// <summary>
    /// Created by each Click_Upload; its token goes to the task, and the abort paths cancel it.
    /// </summary>
    CancellationTokenSource tokenSource = null;

    string oauth_token = string.Empty;
    string oauth_token_secret = string.Empty;

    /// <summary>
    /// Set by getTicket; its endpoint is the PUT target, and the ticket is passed again to complete
    /// the upload.
    /// </summary>
    Vimeo.API.Ticket ticket = null;
    AutorizationWindow win = null;

    string video_id = string.Empty;
    /// <summary>
    /// Opened inside the task and read by the timer tick, whose Position serves as progress;
    /// VideoInsert_RespsonseReceived disposes it.
    /// </summary>
    System.IO.FileStream filestream;

    /// <summary>
    /// File length in bytes, compared with the stream position on each tick.
    /// </summary>
    long total = 0;

    DispatcherTimer timer = null;
    /// <summary>
    /// Call counter that throttles VideoInsert_ProgressChanged to one report per 20 calls.
    /// </summary>
    int counter = 0;

    /// <summary>
    /// Built but not started by Click_Upload and run by Execute; set to null when the upload
    /// finishes or is aborted.
    /// </summary>
    Task task = null;


    #endregion
    #region Public Events

    // upload start event
    public event GetServiceInfomationHandler GetServiceInformation = null;
    public event SetServiceInfomationHandler SetServiceInformation = null;
    public event UpdateParameterHandler UpdateParameter = null;

    /// <summary>
    /// Upload_Started gets the file path, ProgressChanged gets bytes read so far plus a ref abort
    /// flag, and Uploadfinished gets the video link or an empty string.
    /// </summary>
    public event Upload_StartedHandler Upload_Started = null;
    public event Upload_ProgressChangedHandler Upload_ProgressChanged = null;
    public event Upload_UploadfinishedHandler Upload_Uploadfinished = null;


    #endregion
    #region Public Interfaces

    #endregion

    #region Constructors / Destructors
    /// <summary>
    /// Constructors
    /// </summary>
		public GarsavelVimeoUploader( string id, string set, string _vname, BitmapSource _Thumbnail, string comment, string duration, string setting )
    {
      InitializeComponent();
      presetid = id;
			SettingName = set;
			VideoName = _vname;
			System.IO.FileInfo info = new System.IO.FileInfo( VideoName );
			FileNameLabel.Text = info.Name;
			TimeLabel.Text = duration;
			VimeoTitle.Text = info.Name;

			this.thumbImage.Source = _Thumbnail;

			VimeoDescription.Text = comment;
			// The setting string is JSON saved by SectedChanged; when it is empty, parsing is
			// skipped and the defaults apply: privacy index 0 and not downloadable.
			dynamic sjson = null;
			if (setting != string.Empty ) sjson = Json.Parse( setting );
			// Item order matters: the selected index is what gets saved and what the upload task
			// maps to a privacy value, 0 for anyone through 4 for password.
			Private.Items.Add( BraveTec.Properties.Resources.RES_strPrivacy_AnyOne );
			Private.Items.Add( BraveTec.Properties.Resources.RES_strPrivacy_Onlyme );
			Private.Items.Add( BraveTec.Properties.Resources.RES_strPrivacy_OnlypeopleIfollow );
			Private.Items.Add( BraveTec.Properties.Resources.RES_strPrivacy_OnlypeopleIchoose );
			Private.Items.Add( BraveTec.Properties.Resources.RES_strPrivacy_Onlypeoplewithapassword );

			Downloadable.Content = BraveTec.Properties.Resources.RES_strDownloadableDesc;
			string result = "0";
			if( sjson != null && sjson.IsDefined("privates")){
				result = sjson.privates;
			}
			// A saved "privates" of "4" selects the password item; int.Parse throws on a
			// non-numeric value.
			Private.SelectedIndex = int.Parse( result );

			result = "false";
			if( sjson != null && sjson.IsDefined("downloadable")){
				result = sjson.downloadable;
			}
			// SectedChanged saves the checkbox as "True" or "False", so a case-insensitive
			// comparison reads it back.
			Downloadable.IsChecked = string.Equals( result, "true", StringComparison.OrdinalIgnoreCase );
			Filename.Text = BraveTec.Properties.Resources.RES_strFileName;
			TimeLabe.Text = BraveTec.Properties.Resources.RES_strDuration;
			TitleLabel.Content = BraveTec.Properties.Resources.RES_strTitle;
			DescLabel.Content = BraveTec.Properties.Resources.RES_strDesc;
			TagsLabel.Content = BraveTec.Properties.Resources.RES_strTags;
			PrivateLabel.Content = BraveTec.Properties.Resources.RES_strPrivateLable;
			// Index 3 shows a warning text in the label that otherwise reads as the password
			// caption.
			if( Private.SelectedIndex == 3 ) PassLabel.Text = BraveTec.Properties.Resources.RES_strWarningChoose;
			else PassLabel.Text = BraveTec.Properties.Resources.RES_strPassword;
			DownloadableLabel.Content = BraveTec.Properties.Resources.RES_strDownloadable;
			CancelLabel.Tex = BraveTec.Properties.Resources.RES_strCancel;
			UploadLabel.Tex = BraveTec.Properties.Resources.RES_strUpload;
			rulelink.Text = BraveTec.Properties.Resources.RES_strTerms;
			ruletext.Text = BraveTec.Properties.Resources.RES_strTermsRule;
		}
    #endregion

    #region Events

    #endregion

    #region Per2 Service API

    internal string GetService( string name )
    {
      string ret = string.Empty;

      // With no handler attached, the result is the empty string, which Click_Upload treats as no
      // stored credentials.
      if (this.GetServiceInformation != null) ret = this.GetServiceInformation(name);

      return ret;
    }

    internal void SetService(string name, string context)
    {
      if (this.SetServiceInformation != null) this.SetServiceInformation(name, context);
    }

    #endregion


    #region Public Methods
    /// <summary>
    /// Execute
    /// </summary>
    /// <returns></returns>
    public bool Execute()
    {
      // Click_Upload must have run first, because it creates timer and task; without it both are
      // null here.
      if (this.Upload_Started != null) this.Upload_Started(VideoName);
      timer.Start();
      Task upload = task;
      // Runs on the calling thread and returns only when the upload body has ended.
      upload.RunSynchronously();
      // A normal finish goes through VideoInsert_RespsonseReceived, which already sets timer to
      // null, hence the check.
      if (timer != null)
      {
        timer.Stop();
        this.timer = null;
      }
      // The upload clears task when it ends, so its outcome is read from upload: a fault, such as
      // a failing metadata call, is reported as failure.
      return upload.Exception == null;
    }
    #endregion


    #region Private Methods

    /// <summary>
    /// Holds the request and its response so the task body and its catch block share them.
    /// </summary>
    private sealed class UploadRequest
    {
      public HttpWebRequest req;
      public HttpWebResponse wr;
    }

    /// <summary>Upload 버튼 Click.</summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The e.</param>
    private void Click_Upload(object sender, RoutedEventArgs e)
    {
      // A missing file ends the click silently and leaves the dialog open.
      if( !File.Exists(VideoName) )
        return;

      this.win = new AutorizationWindow();

      // Stored tokens are tried first; each failing path falls back to interactive sign-in, and a
      // false result ends the click with the dialog still open.
      string result = GetService(presetid);
      if( result != string.Empty )
      {
        dynamic sjson = Json.Parse( result );
        if (sjson.IsDefined("token") == true || sjson.IsDefined("token_secret"))
        {
          if (win.Vimeo_Client.Login(sjson.token, sjson.token_secret))
          {
            ;
          }
          else
          {
            if (!AuthrizeProc(presetid, win)) return;
          }
        }
        else
        {
          if (!AuthrizeProc(presetid, win)) return;
        }
      }
      else
      {
        if (!AuthrizeProc(presetid, win)) return;
      }
      // The ticket is fetched before the quota; a null ticket is caught by the check below.
      this.ticket = win.Vimeo_Client.vimeo_videos_upload_getTicket(null, null);
      var ret = win.Vimeo_Client.vimeo_videos_upload_getQuota();
      // A null quota ends the click without a message.
      if (ret == null) return;

      FileInfo info = new FileInfo(VideoName);

      // For example, 500,000,000 free bytes against a 600,000,000-byte file shows the capacity
      // error and stops the click.
      if ( ret.free < info.Length ||
          (ret.hd_quota == false && ret.sd_quota == false) || ticket == null)
      {
        GarsavelMessageBox box = new GarsavelMessageBox( BraveTec.Properties.Resources.RES_strApp, BraveTec.Properties.Resources.RES_strWaringCapa, 
            BraveTec.Properties.Resources.RES_strWaringCapaDesc, SystemIcons.Error, MessageBoxButton.OK, "",  BraveTec.Properties.Resources.Culture, null, null, true)
        {
          Owner=(this.Parent as Window)
        };
        box.Show();
        return;        
      }
      var send = new UploadRequest();

      tokenSource = new CancellationTokenSource();

      Uri u = new Uri(ticket.endpoint);

      send.req = (HttpWebRequest)WebRequest.Create(u);
      send.req.Method = "PUT";
      send.req.ContentType = "video/*";
      if( this.VideoName.Contains(".avi") ||
          this.VideoName.Contains(".mpg") ||
          this.VideoName.Contains(".mpeg") ||
          this.VideoName.Contains(".AVI") ||
          this.VideoName.Contains(".MPG") ||
          this.VideoName.Contains(".MPEG")
        ) send.req.ContentType = "video/mpeg";
      else if( this.VideoName.Contains(".wmv") ||
               this.VideoName.Contains(".WMV")
            ) send.req.ContentType = "video/x-ms-wmv";
      else if( this.VideoName.Contains(".mov") ||
               this.VideoName.Contains(".MOV")
            ) send.req.ContentType = "video/quicktime";
      else if( this.VideoName.Contains(".mp4") ||
               this.VideoName.Contains(".MP4")
            ) send.req.ContentType = "video/mp4";
      else if( this.VideoName.Contains(".swf")
            ) send.req.ContentType = "application/x-shockwave-flash";
      else if( this.VideoName.Contains(".flv")
            ) send.req.ContentType = "video/x-flv";
      else if( this.VideoName.Contains(".3gp") ||
               this.VideoName.Contains(".3GP")
            ) send.req.ContentType = "video/3gpp";
      else if( this.VideoName.Contains(".mts") ||
               this.VideoName.Contains(".MTS") ||
               this.VideoName.Contains(".m2ts") ||
               this.VideoName.Contains(".M2TS")
            ) send.req.ContentType = "video/*";

      // The length is declared up front, so the loop below must write exactly the file's bytes.
      send.req.ContentLength = info.Length;

      // The maximum timeout keeps long uploads from being cut off by the request timeout.
      send.req.Timeout = Int32.MaxValue;
      send.req.AllowAutoRedirect = false;
      send.req.AllowReadStreamBuffering = false;

      // Created here but started only by Execute.
      timer = new DispatcherTimer();
      timer.Interval = TimeSpan.FromMilliseconds(100);
      timer.Tick += Timer_tick_Progress;

      total = info.Length;

      #region 파라미터
      // Control values are read now, on the UI thread, and packed into a tuple for the task:
      // title, description, tags, downloadable, password, privacy index become Item1 to Item6.
      var title = VimeoTitle.Text;
      var desc = VimeoDescription.Text;
      var tags = VimeoTags.Text;
      var down = Downloadable.IsChecked.Value;
      var priv = Private.SelectedIndex;
      var pass = passwordbox.Password;
      #endregion
      // Constructed with the cancellation token but not started; Execute runs it.
      task = new Task( delegate( object t_arg ) {
        Tuple<string, string, string, bool, string, int> parameter = t_arg as Tuple<string, string, string, bool, string, int>;

        // FileShare.ReadWrite lets other handles keep the file open. The stream is stored in the
        // field so the timer can read its Position.
        filestream = new FileStream( VideoName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite );
        using (Stream requestStream = send.req.GetRequestStream())
        {
          int size = 32768;
          // Passes equal length/32768 + 1. A 100,000-byte file takes 4 passes: three full chunks
          // (98,304 bytes) and then 1,696. A 65,536-byte file takes 3 passes, and the last reads
          // and writes nothing.
          for (long i = 0; i < info.Length / size + 1; i++)
          {
            byte[] data = new byte[size];
            int leng = filestream.Read(data, 0, size);
            if (leng == -1)
            {
              break;
            }
            requestStream.Write(data, 0, leng);

            // Cancellation is checked after each chunk; returning skips the response and every
            // metadata call.
            if( tokenSource.Token.IsCancellationRequested ) return;
          }
        }

        try
        {
          // The response is read only after all bytes are written; the completion call then yields
          // the video id.
          send.wr = (HttpWebResponse)send.req.GetResponse();
          video_id = win.Vimeo_Client.vimeo_videos_upload_complete( VideoName, ticket );
          // The link is reported, and the timer and stream released, before the metadata calls
          // run.
          VideoInsert_RespsonseReceived( video_id );
          win.Vimeo_Client.vimeo_videos_setTitle( video_id, parameter.Item1 );
          win.Vimeo_Client.vimeo_videos_setDescription( video_id, parameter.Item2 );
          // Tags are separated by ';', and each piece is its own call: "a;b" makes two calls, and
          // an empty box makes one call with an empty string.
          var tags_a = parameter.Item3.Split(';');
          foreach( var i in tags_a )
          {
            win.Vimeo_Client.vimeo_videos_addTags( i, video_id );
          }
          win.Vimeo_Client.vimeo_videos_setDownloadPrivacy(video_id, parameter.Item4);
          // The Onlyme default covers indexes outside 0 to 4, such as -1 when nothing is selected.
          var prv = BraveTec.Properties.Resources.RES_strPrivacy_Onlyme_param;
          string prv_id = null;
          switch( parameter.Item6 )
          {
          case 0: prv = BraveTec.Properties.Resources.RES_strPrivacy_Anyone_param;
            break;
          case 1: prv = BraveTec.Properties.Resources.RES_strPrivacy_Onlyme_param;
            break;
          case 2: prv = BraveTec.Properties.Resources.RES_strPrivacy_OnlypeopleIfollow_param;
            break;
          case 3: prv = BraveTec.Properties.Resources.RES_strPrivacy_OnlypeopleIchoose_param;
            prv_id = win.Vimeo_Client.UserId;
            break;
          case 4: prv = BraveTec.Properties.Resources.RES_strPrivacy_Onlypeoplewithapassword_param;
            break;
          }
          // The password (Item5) is passed whatever privacy was chosen.
          win.Vimeo_Client.vimeo_videos_setPrivacy(video_id, prv, prv_id, parameter.Item5);
        }
        catch( WebException ex )
        {
          // An HTTP error status still carries a response; it is stored and closed, the completion
          // and metadata calls are skipped, and the upload ends with an empty link.
          send.wr = (HttpWebResponse)ex.Response;
          if (send.wr != null) send.wr.Close();
          VideoInsert_RespsonseReceived( null );
        }
      }, new Tuple<string, string, string, bool, string, int>( title, desc, tags, down, pass, priv ), tokenSource.Token );
      (this.Parent as Window).DialogResult = true;
    }

    /// <summary>
    /// Timer_tick_Progresses the specified sender.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The e.</param>
    private void Timer_tick_Progress(object sender, EventArgs e)
    {
      bool bAbort = false;
      // Bytes read from the file so far, not bytes acknowledged by the server.
      long pos = filestream.Position;
      if (pos > total)
      {
        timer.Stop();
        if (this.Upload_Uploadfinished != null) this.Upload_Uploadfinished(string.Empty);
        return;
      }
      // The second progress argument is always 0.
      if (this.Upload_ProgressChanged != null) this.Upload_ProgressChanged((ulong)pos, 0, ref bAbort);
      // The handler sets bAbort through ref to ask for an abort: the token is cancelled and the
      // task gets up to 5 seconds to stop before the stream is closed.
      if (bAbort)
      {
        // abort
        tokenSource.Cancel();
        if( task != null )
        {
          try
          {
            // WaitAny does not throw when the task faulted, as it does when its request stream
            // closes with bytes unsent, so the release below runs then too.
            Task.WaitAny( new[] { task }, new TimeSpan(0,0,5) );
            // The task is cleared after the wait even if it has not stopped within 5 seconds.
            task = null;
            VideoInsert_RespsonseReceived( null );
          }
          catch
          {
          }
        }
      }
    }

    /// <summary>업로드 인증.</summary>
    /// <param name="id">The identifier.</param>
    /// <param name="win">The win.</param>
    /// <returns>bool</returns>
    private bool AuthrizeProc( string id, AutorizationWindow win )
    {
      // Blocks, while pumping the dispatcher, until the sign-in window closes.
      Authorize(win);

      if (win.Vimeo_Client.Login())
      {
        // The credentials are stored under presetid, not the id argument, so the next Click_Upload
        // can log in without the window.
        string result = win.MakeOauthJson();
        SetService(presetid, result );
        return true;
      }
      else
      {
        GarsavelMessageBox box = new GarsavelMessageBox(BraveTec.Properties.Resources.RES_strError,
                    BraveTec.Properties.Resources.RES_strErrorAuth,
                    BraveTec.Properties.Resources.RES_strErrorAuthDesc,
                    SystemIcons.Error, MessageBoxButton.OK, "", BraveTec.Properties.Resources.Culture, null, null, true);
        box.Show();
        return false;
      }
    }

    /// <summary>
    /// VideoInsert_ProgressChangeds the specified current.
    /// </summary>
    /// <param name="current">The current.</param>
    /// <param name="total">The total.</param>
    private void VideoInsert_ProgressChanged(int current, int total)
    {
      // Reports on the first call and every 20th after it. Call 1 reports, calls 2 to 20 count up
      // to 20 and reset, so calls 1, 21, 41 report, and only those can request an abort.
      bool bAbort = false;
      if (current < total)
      {
        if (counter == 0)
        {
          if (this.Upload_ProgressChanged != null) this.Upload_ProgressChanged((ulong)current, 0, ref bAbort);
          counter++;
        }
        else
        {
          counter++;
          if (counter == 20) counter = 0;
        }
        if (bAbort)
        {
          // abort
          tokenSource.Cancel();
          if( task != null )
          {
            try
            {
              // Same abort sequence as the timer tick, but with a 3-second wait.
              Task.WaitAny( new[] { task }, new TimeSpan(0,0,3) );
              task = null;
              VideoInsert_RespsonseReceived( null );
            }
            catch
            {
            }
          }
        }
      }
      else
      {
        // When current reaches total, finish is raised with an empty string.
        if (this.Upload_Uploadfinished != null) this.Upload_Uploadfinished(string.Empty);
      }
    }

    /// <summary>
    /// VideoInsert_RespsonseReceiveds the specified obj.
    /// </summary>
    /// <param name="obj">The obj.</param>
    private void VideoInsert_RespsonseReceived(string obj)
    {
      // Reached from the task's normal end, its WebException path and both abort paths; filestream
      // must already be open.
      if (timer != null) timer.Stop();
      timer = null;
      filestream.Dispose();
      // Upload_Finished Callback
      if (this.Upload_Uploadfinished != null) this.Upload_Uploadfinished(obj == null ? string.Empty : @"https://vimeo.com/" + obj);
      task = null;
    }

    private void Authorize(AutorizationWindow win)
    {
      // Waits in 100 ms steps while pumping the dispatcher, so the sign-in window, shown through
      // this same UI thread's dispatcher, can open and raise closed; the verifier is read only
      // after that.
      auReset.Reset();

      // auReset is reset above so a signal left from an earlier sign-in cannot end the wait at
      // once; the closed handler is attached before oauthStart so the close is not missed.
      var nav = win.GetWindow();
      nav.closed += (sender,e) =>
          {
            auReset.Set();
          };
      win.oauthStart();
      while (!auReset.WaitOne(new TimeSpan(0, 0, 0, 0, 100)))
      {
        GarsavelVimeo.DispatcherHelper.DoEvents();
      }
      // The verifier is exchanged for an access token; AuthrizeProc's Login then checks whether
      // that worked.
      string access_token =  nav.VerifierKey;
      win.Vimeo_Client.GetAccessToken(access_token);
    }

    /// <summary>
    /// Stays set until Reset, which Authorize does on each entry.
    /// </summary>
    ManualResetEvent auReset = new ManualResetEvent(false);

    #endregion

    #region PlugIn Event Handlers

    #endregion
    /// <summary>GarsavelVimeoUploader.Cancel_Click.</summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The e.</param>
    private void Click_Cancel(object sender, RoutedEventArgs e)
    {
      (this.Parent as Window).DialogResult = false;
    }

		/// <summary>
		/// Saves the privacy and download choices as JSON with the keys "privates", "downloadable"
		/// and "ID", which the constructor reads back. It also switches the password box: shown for
		/// index 4, a warning only for 3, hidden otherwise. Any exception is swallowed.
		/// </summary>
		private void SectedChanged(object sender, RoutedEventArgs e)
    {
      try
      {
        var ret = new Dictionary<string, string>();
        if( this.Private.SelectedIndex == 4 )
        {
          this.PassLabel.Text = BraveTec.Properties.Resources.RES_strPassword;
          this.PassLabel.Visibility = System.Windows.Visibility.Visible;
          this.passwordbox.Visibility = System.Windows.Visibility.Visible;
        }
        else if( this.Private.SelectedIndex == 3 )
        {
          this.PassLabel.Text = BraveTec.Properties.Resources.RES_strWarningChoose;
          this.PassLabel.Visibility = System.Windows.Visibility.Visible;
          this.passwordbox.Visibility = System.Windows.Visibility.Collapsed;
        }
        else
        {
          this.PassLabel.Visibility = System.Windows.Visibility.Collapsed;
          this.passwordbox.Visibility = System.Windows.Visibility.Collapsed;
        }
        // With nothing selected (-1) the key is omitted, so the constructor falls back to index 0.
        if( this.Private.SelectedIndex != -1 ) ret.Add("privates", this.Private.SelectedIndex.ToString() );
        // A checked box gives "True", which the constructor compares case-insensitively.
        ret.Add("downloadable", this.Downloadable.IsChecked.ToString() );
        ret.Add("ID", presetid );
        string result = Json.CreateJson( ret ).ToString();

        if (this.UpdateParameter != null) this.UpdateParameter(result);
      }
      catch
      {
      }
    }

    private void req_navigation(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
    {
      try
      {
        // Opens the link with the system's default handler.
        System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(e.Uri.AbsoluteUri));
      }
      catch (Exception ex)
      {
        GarsavelMessageBox box = new GarsavelMessageBox(BraveTec.Properties.Resources.RES_strError,
                    BraveTec.Properties.Resources.RES_strError, ex.Message,
                    System.Drawing.SystemIcons.Error, MessageBoxButton.OK, null, BraveTec.Properties.Resources.Culture, null, null, true);
        box.Show(true);
      }
      // Marks the event handled so the control does not also navigate to the link itself.
      e.Handled = true;
    }
  }
  #region New Functions

  #endregion
}
