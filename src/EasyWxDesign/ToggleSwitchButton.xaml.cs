/*
 * Draws a switch whose IsChecked dependency property drives its look. Every change moves the
 * thumb, shows or hides the check mark, and then calls the handlers registered through AddChecked
 * or AddUnchecked, depending on the new value. A left-button release on the control flips the
 * value.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace EasyWxDesign
{
    /// <summary>
    /// ToggleSwitchButton.xaml 的交互逻辑
    /// </summary>
    public sealed partial class ToggleSwitchButton : UserControl
    {
        public ToggleSwitchButton()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Plain delegate fields rather than routed events, so handlers are reachable only through
        /// the Add and Remove methods and are called directly, not routed through the tree.
        /// </summary>
        private RoutedEventHandler Checked;

        private RoutedEventHandler Unchecked;

        public void AddChecked(RoutedEventHandler handler)
        {
            this.Checked += handler;
        }

        public void RemoveChecked(RoutedEventHandler handler)
        {
            this.Checked -= handler;
        }

        public void AddUnchecked(RoutedEventHandler handler)
        {
            this.Unchecked += handler;
        }

        public void RemoveUnchecked(RoutedEventHandler handler)
        {
            this.Unchecked -= handler;
        }

        public bool IsChecked
        {
            get { return (bool)this.GetValue(IsCheckedProperty); }
            set { this.SetValue(IsCheckedProperty, value); }
        }

        public static readonly DependencyProperty IsCheckedProperty =
            DependencyProperty.Register("IsChecked", typeof(bool), typeof(ToggleSwitchButton), new PropertyMetadata(false, (s, e) =>
            {
                // The callback runs only when the stored value actually changes, so assigning the
                // current value neither updates the visuals nor calls any handler.
                if (s is ToggleSwitchButton toggle) toggle.OnIsCheckedChanged(e);

            }));

        private void OnIsCheckedChanged(DependencyPropertyChangedEventArgs e)
        {
            CheckMark.Visibility = this.IsChecked ? Visibility.Visible : Visibility.Collapsed;
            ThumbBorder.HorizontalAlignment = this.IsChecked ? System.Windows.HorizontalAlignment.Right : System.Windows.HorizontalAlignment.Left;

            if (this.IsChecked && null != this.Checked)
                this.Checked(this, new RoutedEventArgs());

            if (!this.IsChecked && null != this.Unchecked)
                this.Unchecked(this, new RoutedEventArgs());
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            // Marked handled so the release does not bubble to parent elements.
            e.Handled = true;

            this.IsChecked = !this.IsChecked;

            base.OnMouseLeftButtonUp(e);
        }
    }
}
