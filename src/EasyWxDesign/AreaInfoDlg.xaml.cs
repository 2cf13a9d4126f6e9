/*
 * Shows a read-only summary of one area's settings. The caller sets the source control through
 * SenderControl or SetSelectedItem before the window loads. Window_Loaded then reads the AreaModel
 * stored in that control's Tag and fills the text blocks with localized labels for the area type,
 * the border flag, the microphone location and the four loss values. Closing and left-button
 * dragging are the only other actions. Any exception raised while filling or closing is shown in a
 * message box instead of propagating.
 */
using System;
using System.Drawing.Drawing2D;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media.Effects;
using ButtonControl = System.Windows.Controls.Button;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Interop;
using Microsoft.Win32;
using EasyWxDesign;
namespace EasyWxDesign
{
    /// <summary>
    /// AreaInfoDlg.xaml 的交互逻辑
    /// </summary>
    public sealed partial class AreaInfoDlg : Window
    {
        /// <summary>
        /// Control whose Tag carries the AreaModel. It is read once when the window loads, so it
        /// must be set before showing the dialog, and setting it later does not refresh the text.
        /// </summary>
        private ContentControl selectedItem;

        /// <summary>
	    /// 初始化 <see cref="AreaInfoDlg"/> 的实例。 
	    /// </summary>
	    public AreaInfoDlg()
        {
            InitializeComponent();
        }

        public ContentControl GetSelectedItem()
        {
            return selectedItem;
        }

        public void SetSelectedItem(ContentControl value)
        {
            selectedItem = value;
        }

        /// <summary>
        /// Wraps the same field as GetSelectedItem and SetSelectedItem, so either form sets the
        /// dialog's source.
        /// </summary>
        public ContentControl SenderControl { get => GetSelectedItem(); set => SetSelectedItem(value); }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // A null control, a null Tag or a Tag that is not an AreaModel leaves every text
                // block as defined in XAML, with no error shown.
                if (GetSelectedItem() != null && GetSelectedItem().Tag != null)
                {
                    var areaModel = GetSelectedItem().Tag as AreaModel;
                    if (areaModel != null)
                    {
                        var areaType = areaModel.AreaType;
                        // Any area type other than the three checked here gets the label in the
                        // final branch.
                        if (areaType == Common.AreaType.SR200A)
                        {
                            areaTypeText.Text = Common.GetWord(StringResolver.Resolve(1491299331));
                        }
                        else if (areaType == Common.AreaType.SR200)
                        {
                            areaTypeText.Text = Common.GetWord(StringResolver.Resolve(1491299376));
                        }
                        else if (areaType == Common.AreaType.SR152)
                        {
                            areaTypeText.Text = Common.GetWord(StringResolver.Resolve(1491299361));
                        }
                        else
                        {
                            areaTypeText.Text = Common.GetWord(StringResolver.Resolve(1491299414));
                        }

                        borderText.Text = areaModel.IsBorder ? Common.GetWord(StringResolver.Resolve(1491299444)) : Common.GetWord(StringResolver.Resolve(1491299399));

                        // A MicLocation value outside these five cases leaves micLocationText
                        // unchanged.
                        switch (areaModel.MicLocation)
                        {
                            case Common.MicLocation.All:
                                micLocationText.Text = Common.GetWord(StringResolver.Resolve(1491299429));
                                break;
                            case Common.MicLocation.Top:
                                micLocationText.Text = Common.GetWord(StringResolver.Resolve(1491299738));
                                break;
                            case Common.MicLocation.Bottom:
                                micLocationText.Text = Common.GetWord(StringResolver.Resolve(1491299723));
                                break;
                            case Common.MicLocation.Right:
                                micLocationText.Text = Common.GetWord(StringResolver.Resolve(1491299768));
                                break;
                            case Common.MicLocation.Left:
                                micLocationText.Text = Common.GetWord(StringResolver.Resolve(1491299753));
                                break;
                        }

                        // Each loss number is joined to the same localized suffix, so a LossTop of
                        // 3 shows as "3" followed by that text.
                        lossTopText.Text = areaModel.LossTop + Common.GetWord(StringResolver.Resolve(1491299806));
                        lossBottomText.Text = areaModel.LossBottom + Common.GetWord(StringResolver.Resolve(1491299806));
                        lossRightText.Text = areaModel.LossRight + Common.GetWord(StringResolver.Resolve(1491299806));
                        lossLeftText.Text = areaModel.LossLeft + Common.GetWord(StringResolver.Resolve(1491299806));
                    }
                }
            }
            catch (Exception ex)
            {
                // Shows the full exception text, including the stack trace, and keeps the dialog
                // open.
                MessageBox.Show(ex.ToString());
            }
        }


        private void Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }


        /// <summary>
        /// Lets the user move the window by dragging it with the left mouse button.
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }
    }

}
