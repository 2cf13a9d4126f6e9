/*
 * Dialog that edits the four loss margins of the AreaModel stored in a caller-supplied control's
 * Tag. Loading copies the model's values into the four fields. OK writes them back and then closes
 * with a true result, while Cancel closes with false and leaves the model untouched.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace EasyWxDesign
{
    /// <summary>
    /// TransitLossDlg.xaml の相互作用ロジック
    /// </summary>
    public partial class TransitLossDlg : Window
    {
        public ContentControl SenderControl { get; set; }

        public TransitLossDlg()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // If SenderControl is missing or its Tag is not an AreaModel, the fields keep
                // their XAML values and no error is shown.
                if (this.SenderControl != null)
                {
                    if (this.SenderControl.Tag != null)
                    {
                        AreaModel aModel = this.SenderControl.Tag as AreaModel;
                        if (aModel != null)
                        {
                            this.txtLossTop.Value = aModel.LossTop;
                            this.txtLossBottom.Value = aModel.LossBottom;
                            this.txtLossRight.Value = aModel.LossRight;
                            this.txtLossLeft.Value = aModel.LossLeft;
                        }
                    }
                }
            }
            catch(Exception err)
            {
                MessageBox.Show(err.ToString());
            }
        }

        /// <summary>
        /// When no AreaModel is attached, OK still returns true without writing anything.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.SenderControl != null)
                {

                    if (this.SenderControl.Tag != null)
                    {
                        AreaModel aModel = this.SenderControl.Tag as AreaModel;
                        if (aModel != null)
                        {
                            // Fields are written in the order top, bottom, right, left, so a
                            // conversion that throws on one field leaves the fields before it
                            // already written. In that case the error is shown and the dialog
                            // stays open, because DialogResult is only set afterwards.
                            aModel.LossTop = Convert.ToDouble(this.txtLossTop.Value);
                            aModel.LossBottom = Convert.ToDouble(this.txtLossBottom.Value);
                            aModel.LossRight = Convert.ToDouble(this.txtLossRight.Value);
                            aModel.LossLeft = Convert.ToDouble(this.txtLossLeft.Value);
                        }
                    }
                }
                // Setting DialogResult closes a dialog that was opened with ShowDialog.
                DialogResult = true;
            }
            catch (Exception err)
            {
                MessageBox.Show(err.ToString());
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }
    }
}
