/*
 * Shows a browser window for Vimeo authorization and takes a verifier code that the user types or
 * pastes. SetUri loads the log-out page first and keeps the target address pending. The Navigated
 * handler then opens that address once and clears it. After that, a navigation to the Vimeo root
 * closes the window if the current page carries oauth_token, and otherwise returns to the target.
 * OK stores the box text for GetVerifierKey.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using BraveTec.Properties;

namespace SyvaTra
{
    /// <summary>
    /// GarsavelVimeoVerifier.xaml 相互作用ロジック
    /// </summary>
    public partial class GarsavelVimeoVerifier : Window
    {
        public GarsavelVimeoVerifier()
        {
            InitializeComponent();
            // initialize resource string
            VeriDesc.Text = BraveTec.Properties.Resources.RES_strVerifyDesc;
            Verilabel.Text = BraveTec.Properties.Resources.RES_strVeriCode;
            VeriOK.Content = BraveTec.Properties.Resources.RES_strVeriOK;
            // Clearing sUri makes the pending address open only once, and the null sUri also arms
            // the root check in Navigation_Browser.
            wb.Navigated += (sender, e) =>
            {
                if (sUri != null)
                {
                    wb.Navigate(sUri);
                    sUri = null;
                }
            };
            System.Windows.Controls.MenuItem cxmItemPaste = null;
            con = new System.Windows.Controls.ContextMenu();
            con.Opened += new System.Windows.RoutedEventHandler(this.CxmOpened);
            cxmItemPaste = new System.Windows.Controls.MenuItem();
            cxmItemPaste.Header = BraveTec.Properties.Resources.RES_strPasteMenu;
            cxmItemPaste.Click += new System.Windows.RoutedEventHandler(this.ClickPaste);
            cxmItemPaste.Name = "cxmItemPaste";
            con.Items.Add(cxmItemPaste);
            // CxmOpened reads Items[0], which relies on the paste item being the only entry added
            // to this menu.
            VeriBox.ContextMenu = con;
        }

        /// <summary>
        /// Paste の Click イベント処理
        /// </summary>
        /// <param name="sender">イベント発生元</param>
        /// <param name="args">ユーザー イベント データ</param>
        private void ClickPaste(object sender, System.Windows.RoutedEventArgs args)
        {
            VeriBox.Paste();
        }

        /// <summary>
        /// ContextMenu の Opened イベント処理
        /// </summary>
        /// <param name="sender">イベント発生元</param>
        /// <param name="args">ユーザー イベント データ</param>
        private void CxmOpened(object sender, System.Windows.RoutedEventArgs args)
        {
            // With no text on the clipboard, the paste item is disabled and cannot be clicked.
            if (System.Windows.Clipboard.ContainsText() == true)
            {
                ((System.Windows.Controls.MenuItem)this.con.Items[0]).IsEnabled = true;
            }
            else
            {
                ((System.Windows.Controls.MenuItem)this.con.Items[0]).IsEnabled = false;
            }
        }
        public void SetUri(Uri uri)
        {
            sUri = uri;
            naviUri = uri;
            // The log-out page loads first; when it finishes, the Navigated handler opens uri.
            wb.Navigate(new Uri(naviString));
        }

        private void Navigation_Browser(
            System.Object sender,
            NavigatingCancelEventArgs e)
        {
            // Both addresses are lower-cased, so the comparison ignores case; only the exact root
            // address matches, and deeper Vimeo pages pass through.
            String target_lc = e.Uri.OriginalString.ToLower();
            String vimeoc_lc = vimeoc.ToLower();

            if ((sUri == null) && (target_lc == vimeoc_lc))
            {
                var w = sender as WebBrowser;
                if (w != null)
                {
                    var s = w.Source.OriginalString.ToLower();
                    // If the page being left carries oauth_token, the flow ends; otherwise the
                    // browser returns to the authorization address.
                    if (s.Contains(@"oauth_token"))
                    {
                        Close();
                        return;
                    }
                }
                w.Navigate(naviUri);

            }

        }


        private void Vimeo_VeriClosed(object sender, EventArgs e)
        {
            // When no listener is set, closing does nothing further.
            if (ClosedHandle != null)
                ClosedHandle();
        }

        private void Veri_okClick(Object sender, RoutedEventArgs e)
        {
            // veri_key stays String.Empty until OK is pressed, so GetVerifierKey returns empty if
            // the window is closed any other way.
            veri_key = VeriBox.Text;
            DialogResult = true;
        }

        public String GetVerifierKey() { return veri_key; }

        private Uri sUri = null;
        private Uri naviUri = null;
        internal delegate void ClosedHander();
        internal ClosedHander ClosedHandle = null;
        private const String naviString = @"https://vimeo.com/log_out";
        private const String vimeoc = @"https://vimeo.com/";
        private ContextMenu con = null;
        private String veri_key = String.Empty;

    }
}
