using System;

namespace Days.GarsavelPlugIn
{
    /// <summary>
    /// retrieveAllFiles is called when a screen is needed, and GetMultimediaFile when none is. The
    /// Boolean it returns tells the host whether to fetch and convert (true) or only fetch and skip
    /// conversion (false).
    /// </summary>
    public interface IGarsavelPlugInDownloader
    {
        /// <summary>
        /// プラグイン開始エントリ
        /// </summary>
        /// <returns>成功です</returns>
        Boolean Entry();

        /// <summary>
        /// ダウンロードファイルリストを取得
        /// 画面表示が必要な場合に呼び出される。
        /// ホストアプリの呼出メソッドは、ancestorBrowseyoutube
        /// </summary>
        /// <returns>成功かどうかを戻します</returns>
        Boolean retrieveAllFiles();

        /// <summary>
        /// マルチメディアファイルを取得
        /// 画面表示の必要がない場合に呼び出される。
        /// ホストアプリの呼出メソッドは request.multmediadwnload
        /// </summary>
        /// <param name="download_folder">ダウンロードするフォルダのパス</param>
        /// <returns>
        /// 処理を実施するように、アンセストに求めるか、どうかを判定します
        /// True：取得・ファイル変換を実施するように、アンセストに求めます。
        /// False：ファイルの取得のみ実施し、取得後はアンセスト側に変換処理をしない通知をします。
        /// </returns>
        Boolean GetMultimediaFile(String download_folder);

        /// <summary>
        /// 保存先のフォルダのパス
        /// </summary>
        /// <returns>保存先のフォルダのパス</returns>
        String GetDestinationFolder();
    }
}
