/*
 * Dialog that shows a scale length for the ScaleModel stored in a caller-supplied control's Tag,
 * falling back to a per-language default setting when no length is set yet. OK and Cancel only set
 * DialogResult, and nothing is written back to the model here.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace EasyWxDesign
{
    /// <summary>
    /// SetScaleDlg.xaml の相互作用ロジック
    /// </summary>
    public partial class SetScaleDlg : Window
    {
        /// <summary>
        /// Must be set before the window loads, and its Tag must hold a ScaleModel, or loading
        /// reports an exception in a message box.
        /// </summary>
        public ContentControl ScaleControl { get; set; }

        public SetScaleDlg()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                ScaleModel curScale = this.ScaleControl.Tag as ScaleModel;
                // A length of zero or less counts as unset: the JP tool language uses
                // DefaultScale, and any other language uses DefaultScaleEN.
                if (curScale.StandardLength > 0)
                {
                    this.txtScale.Value = curScale.StandardLength;
                }
                else
                {
                    this.txtScale.Value = Common.ToolLanguage == Common.Language.JP ? Properties.Settings.Default.DefaultScale : Properties.Settings.Default.DefaultScaleEN;
                }
                // The loaded value also becomes the control's DefaultValue.
                this.txtScale.DefaultValue = this.txtScale.Value;
            }
            catch (Exception err)
            {
                MessageBox.Show(err.ToString());
            }
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button held, which this handler guarantees, so the
            // borderless window can be dragged from any point.
            DragMove();
        }
    }
}
