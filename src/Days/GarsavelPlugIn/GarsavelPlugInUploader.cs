using System;
using System.Globalization;
using System.Windows.Media.Imaging;

namespace Days.GarsavelPlugIn
{
    public delegate void UpdateParameterHandler(String json);
    public delegate void Upload_StartedHandler(String name);
    /// <summary>
    /// Byte counts, bytesent out of bytotal. bCancel is passed by ref, so a value a handler writes
    /// is seen by the code raising the event.
    /// </summary>
    public delegate void Upload_ProgressChangedHandler(ulong bytesent, ulong bytotal, ref Boolean bCancel);
    public delegate void Upload_UploadfinishedHandler(String context);
    public delegate void Upload_SelectedItemHander(String uri);

    /// <summary>
    /// Host-facing upload contract. Inputs arrive through the Set methods, each returning a
    /// Boolean. Execute is void, so progress and completion reach the host only through the events
    /// declared here.
    /// </summary>
    public interface IGarsavelPlugInUploader
    {

        /// <summary>
        /// UpdateParameter イベントを起こす
        /// </summary>
        event UpdateParameterHandler UpdateParameter;

        /// <summary>
        /// Upload_Started イベントを起こす
        /// </summary>
        event Upload_StartedHandler Upload_Started;

        /// <summary>
        /// Upload_ProgressChanged イベントを起こす
        /// </summary>
        event Upload_ProgressChangedHandler Upload_ProgressChanged;
        

        /// <summary>
        /// Upload_Uploadfinished イベントを起こす
        /// </summary>
        event Upload_UploadfinishedHandler Upload_Uploadfinished;

        /// <summary>
        /// Upload_SelectedItem  イベントを起こす
        /// </summary>
        event Upload_SelectedItemHander Upload_SelectedItem;

        /// <summary>
        /// アプリの開始時に呼ばれる
        /// </summary>
        /// <param name="name"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        Boolean Entry(String name, System.Globalization.CultureInfo culture);
        
        /// <summary>
        /// プラグインのコントロールを返す
        /// </summary>
        /// <param name="json">未設定でNullをセットする</param>
        /// <returns></returns>
        Object GetControl(String json);

        /// <summary>
        /// プラグインの設定画面のコントロールを返す
        /// </summary>
        /// <param name="json">未設定でNullをセットする</param>
        /// <returns></returns>
        Object GetSettingControl(String json);

        String GetServiceName();

        /// <summary>
        /// ユーザーのアカウントIdを返す
        /// </summary>
        /// <returns></returns>
        String GetUserID();

        Boolean SetUploadFileName(Object videoName);
        Boolean SetThumbnail(BitmapSource Bitmap);
        Boolean SetComment(String com);
        Boolean SetDuration(String duration);

        void Execute();

    }
}
