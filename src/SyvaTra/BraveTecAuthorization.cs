/*
 * Starts a Vimeo OAuth sign-in. AutorizationWindow gets an unauthorized request token, builds the
 * authorization URL and wraps it in a StartNaviGation. oauthStart runs StartNaviGation.Run on a
 * new thread, which shows a topmost verifier dialog on the application's dispatcher and keeps its
 * verifier key when the dialog returns true. MakeOauthJson packs the user's id, display name and
 * token pair into a JSON string.
 */
using Microsoft.CSharp;

using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Threading;
using System.Windows;

namespace SyvaTra
{
    internal class AutorizationWindow
    {

        Vimeo.API.VimeoClient vc = new Vimeo.API.VimeoClient("YOUR_CONSUMER_KEY", "YOUR_CONSUMER_SECRET", "write");
        StartNaviGation navi = null;

        public AutorizationWindow()
        {
            vc.GetUnauthorizedRequestToken();
            string url = vc.GenerateAuthorizationUrl();
            navi = new StartNaviGation(url, "Vimeo");
        }

        internal StartNaviGation GetWindow()
        {

            return navi;
        }

        internal void oauthStart()
        {
            Thread t = new Thread(navi.Run);
            t.IsBackground = false;
            t.Name = "VimeoOauth";
            // This thread only blocks in Dispatcher.Invoke until the dialog closes, because the
            // window itself is created on the application's dispatcher thread.
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
        }

        internal Vimeo.API.VimeoClient Vimeo_Client
        {
            get
            {
                return vc;
            }
        }


        internal string MakeOauthJson()
        {
            Dictionary<String, String> Json = new Dictionary<String, String>();

            Json.Add("ID", vc.Me.id.ToString());
            Json.Add("userID", vc.Me.display_name);
            Json.Add("token_secret", vc.TokenSecret);
            Json.Add("token", vc.Token);
            return Days.Tools.Json.CreateJson(Json).ToString();
        }
    }

    class StartNaviGation
    {




        /// <summary>
        /// Static, so each new StartNaviGation overwrites the URI used by every instance.
        /// </summary>
        static Uri ur = null;
        internal event RoutedEventHandler closed;
        GarsavelVimeoVerifier win = null;
        string Dname = null;

        string veri_key = String.Empty;
        public StartNaviGation(string uri, string service)
        {
            ur = new Uri(uri);

            Dname = service;
        }

        public void Run()
        {

            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                win = new GarsavelVimeoVerifier();
                win.Topmost = true;
                win.SetUri(ur);
                win.ShowDialog();
                if (win.DialogResult == true)
                {
                    veri_key = win.GetVerifierKey();
                }

                // Raised whether or not the dialog succeeded, so a handler must be attached before
                // Run. On cancel, VerifierKey stays empty.
                closed(null, null);

            }
     ));
        }

        internal String VerifierKey
        {
            get
            {
                return veri_key;
            }
        }
    }
}
