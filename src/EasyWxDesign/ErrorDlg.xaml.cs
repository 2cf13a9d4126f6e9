using System.Windows;
using EasyWxDesign;
using Xceed.Wpf.Toolkit;

namespace EasyWxDesign
{
    public sealed partial class ErrorDlg : Window
    {
        /// <summary>
        /// Read-only viewer whose message is shown as raw text in a TextBox, so markup is not
        /// rendered.
        /// </summary>
        public ErrorDlg(string message)
        {
            InitializeComponent();
            this.ContentBox.Text = message;
        }

        private void TextViewerWindow_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The whole window surface acts as a drag handle; DragMove must run while the left
            // button is down.
            this.DragMove();
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
