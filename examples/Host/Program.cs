// Example host: does the video editor's part for the plug-in in BraveTec.dll and no more.
// Usage: Host <video file>
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Days.GarsavelPlugIn;

namespace Host
{
    /// <summary>
    /// Main loads each plug-in type named by BraveTec, answers its service-information requests
    /// from one dictionary, shows its settings and upload windows, then runs the upload.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// The same name goes into the starting preset JSON and to Entry, and the ID also goes to
        /// SetUsedServicePreset.
        /// </summary>
        const string PresetName = "Vimeo";
        const string PresetID = "1";

        [STAThread]
        static void Main(string[] args)
        {
            // Exactly one argument, the path of the video to upload, is expected.
            if (args.Length != 1)
            {
                Console.WriteLine("Usage: Host <video file>");
                return;
            }
            // The plug-in shows its sign-in window through Application.Current.Dispatcher;
            // the Application lives until Main returns, not until that window closes.
            new Application { ShutdownMode = ShutdownMode.OnExplicitShutdown };

            // Shared by every plug-in instance created below, so a value one stores is seen by the
            // next.
            var services = new Dictionary<string, string>();
            var types = new List<string>();
            // The list starts empty, so it ends up holding only the type names BraveTec adds.
            new BraveTec.BraveTec().GetPlugInType(ref types);
            foreach (string type in types)
            {
                // One object is created per type name and then cast to three interfaces.
                object plugIn = typeof(BraveTec.BraveTec).Assembly.CreateInstance(type);
                var info = (IGarsavelPlugInInterface)plugIn;
                Console.WriteLine("{0} ({1}, {2}): {3}", info.GetPlugInName(), info.GetPlugInVenderName(), info.GetPlugInVersionInfo(), info.GetPlugInDescription());

                var host = (IGarsavelHostInterface)plugIn;
                // A name never stored reads as string.Empty instead of throwing.
                host.GetServiceInformation += name => services.ContainsKey(name) ? services[name] : string.Empty;
                host.SetServiceInformation += (name, context) => services[name] = context;

                var uploader = (IGarsavelPlugInUploader)plugIn;
                string preset = "{\"ID\":\"" + PresetID + "\",\"Name\":\"" + PresetName + "\"}";
                // Later calls to GetSettingControl and GetControl get the last JSON the plug-in
                // sent here, not the starting preset.
                uploader.UpdateParameter += json =>
                {
                    Console.WriteLine("UpdateParameter: " + json);
                    preset = json;
                };
                uploader.Entry(PresetName, CultureInfo.CurrentCulture);
                ((dynamic)plugIn).SetUsedServicePreset(PresetID);

                object setting = uploader.GetSettingControl(preset);
                // A null control means there is nothing to set, so no settings window is shown.
                if (setting != null)
                    new Window { Title = uploader.GetServiceName(), Content = setting, SizeToContent = SizeToContent.WidthAndHeight }.ShowDialog();

                uploader.SetUploadFileName(new List<string> { args[0] });
                uploader.SetComment(string.Empty);
                uploader.SetDuration(string.Empty);
                uploader.SetThumbnail(info.GetPlugInIconSource() as BitmapSource);
                uploader.Upload_Started += name => Console.WriteLine("Upload started: " + name);
                // The handler never sets cancel, so progress never stops the upload.
                uploader.Upload_ProgressChanged += (ulong sent, ulong total, ref bool cancel) => Console.WriteLine("Sent: " + sent);
                uploader.Upload_Uploadfinished += link => Console.WriteLine("Upload finished: " + link);
                var window = new Window { Title = uploader.GetServiceName(), Content = uploader.GetControl(preset), SizeToContent = SizeToContent.WidthAndHeight };
                // The upload only runs when the plug-in's window closes with a true dialog result.
                if (window.ShowDialog() == true)
                {
                    // Execute blocks until the upload ends, so it runs beside the dispatcher, which
                    // keeps the uploader's progress timer ticking.
                    var frame = new DispatcherFrame();
                    new Thread(() =>
                    {
                        uploader.Execute();
                        // Clearing Continue ends the PushFrame below once Execute has returned.
                        frame.Continue = false;
                    }).Start();
                    // The main thread runs its dispatcher here until the upload thread ends the
                    // frame.
                    Dispatcher.PushFrame(frame);
                }
            }
        }
    }
}
