using System;
using System.Windows.Media;

namespace Days.GarsavelPlugIn
{
    /// <summary>
    /// Common contract every plug-in exposes to the host. GetPlugInType returns a code from 0 to 4
    /// (upload, download, image, audio, subtitle). GetCapabilities returns a bit mask read bit by
    /// bit. For example, bits 0 and 5 set give 1 + 32 = 0x21: a 64-bit build that shows its menu in
    /// the tool menu.
    /// </summary>
    public interface IGarsavelPlugInInterface
    {
        /// <summary>
        /// 対象プラグイン推奨名称取得処理
        /// </summary>
        /// <returns>文字列</returns>
        String GetValidPlugIn();

        /// <summary>
        /// プラグイン名称取得処理
        /// </summary>
        /// <returns>文字列</returns>
        String GetPlugInName();
        /// <summary>
        /// プラグイン名称取得処理
        /// </summary>
        /// <returns>文字列</returns>
        String GetPlugInMatchedName();

        /// <summary>
        /// プラグイン種別取得処理
        /// </summary>
        /// <returns>整数</returns>
        /// <remarks>
        /// 0 : UPLOAD系
        /// 1 : DOWNLOAD系
        /// 2 : 画像系
        /// 3 : 音声系
        /// 4 : 字幕系
        /// </remarks>
        int GetPlugInType();

        /// <summary>
        /// プラグイン説明取得処理
        /// </summary>
        /// <returns>文字列</returns>
        String GetPlugInDescription();

        /// <summary>
        /// プラグイン用アイコンハンドル取得
        /// </summary>
        /// <returns>アイコンのハンドル</returns>
        ImageSource GetPlugInIconSource();

        /// <summary>
        /// プラグイン制作者取得処理
        /// </summary>
        /// <returns>文字列</returns>
        String GetPlugInVenderName();

        /// <summary>
        /// プラグインバージョン取得処理
        /// </summary>
        /// <returns>文字列</returns>
        String GetPlugInVersionInfo();

        /// <summary>
        /// プラグイン特別要件取得処理
        /// </summary>
        /// <returns>数値</returns>
        /// <remarks>
        /// 
        /// [ビット値]
        /// 
        ///  0 : 対応OS (32/64) (0:32bit, 1:64bit)
        ///  1 : 制限事項1 無制限機能（無制限動作無償提供OK一部オフラインOK）
        ///  2 : 制限事項2 無料オンライン限定機能有効（無制限動作無償OK・ネットワークOFF無効）
        ///  3 : 制限事項3 シリアル有料機能（ネットワークに接続して動作）
        ///  4 : 制限事項4 有料機能市場サポートサービスが開始していない（開始済みの場合１）
        ///  5 : EDIUSツールメニューに製品メニューを表示
        ///  6 : Ingestメニューから呼び出し可能
        /// </remarks>
        long GetCapabilities();
    }
}
