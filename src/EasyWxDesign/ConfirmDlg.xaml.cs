/*
 * Shows a message with two buttons and reports the choice through DialogResult: Button_Click_1
 * sets true and Button_Click_2 sets false. For a window opened with ShowDialog, this closes it and
 * returns that value. The three-argument constructor also relabels both buttons, and pressing on
 * the rectangle drags the window.
 */
using System.Windows;
using System.Windows.Controls;

namespace EasyWxDesign
{
    public partial class ConfirmDlg : Window
    {
        public ConfirmDlg(string message)
        {
            InitializeComponent();

            this.MessageText.Text = message;
        }

        public ConfirmDlg(string message, string leftButtonName, string rightButtonName)
        {
            InitializeComponent();

            this.MessageText.Text = message;
            this.OkButton.Content = leftButtonName;
            this.CancelButton.Content = rightButtonName;
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void Rectangle_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.DragMove();
        }
    }
}
