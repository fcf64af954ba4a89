// Stand-in for the host's GarsavelMessageBox (GarsavelCommonControl): a plain window with the
// title, the message, the detail and an OK button. The arguments the host's version takes beyond
// those are accepted and not used.
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace Days.GarsavelCommonControl
{
    public class GarsavelMessageBox : Window
    {
        public GarsavelMessageBox(string title, string message, string detail, System.Drawing.Icon icon,
            MessageBoxButton button, string option, CultureInfo culture, object arg1, object arg2, bool flag)
        {
            Title = title;
            SizeToContent = SizeToContent.WidthAndHeight;
            var ok = new Button { Content = "OK", IsDefault = true, IsCancel = true, Width = 75, Margin = new Thickness(0, 10, 0, 0) };
            ok.Click += (sender, e) => Close();
            var panel = new StackPanel { Margin = new Thickness(10), MaxWidth = 480 };
            panel.Children.Add(new TextBlock { Text = message, FontWeight = FontWeights.Bold, TextWrapping = TextWrapping.Wrap });
            panel.Children.Add(new TextBlock { Text = detail, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 6, 0, 0) });
            panel.Children.Add(ok);
            Content = panel;
        }

        /// <summary>
        /// Shows the box as a dialog when modal is true.
        /// </summary>
        public void Show(bool modal)
        {
            if (modal)
                ShowDialog();
            else
                Show();
        }
    }
}
