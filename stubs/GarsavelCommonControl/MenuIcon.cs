// Stand-in for the host's MenuIcon control (GarsavelCommonControl): a button that shows Tex
// and raises Clicked.
using System.Windows;
using System.Windows.Controls;

namespace Days.GarsavelCommonControl
{
    public class MenuIcon : Button
    {
        public event RoutedEventHandler Clicked;

        public string Tex
        {
            get { return Content as string; }
            set { Content = value; }
        }

        protected override void OnClick()
        {
            base.OnClick();
            if (null != Clicked)
                Clicked(this, new RoutedEventArgs());
        }
    }
}
