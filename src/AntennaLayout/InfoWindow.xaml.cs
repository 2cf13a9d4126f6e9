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
namespace AntennaLayout
{
    /// <summary>
    /// AreaDetailsWindow.xaml 的交互逻辑
    /// </summary>
    public sealed partial class AreaDetailsWindow : Window
    {
        private ContentControl selectedItem;

        /// <summary>
	    /// 初始化 <see cref="AreaDetailsWindow"/> 的实例。 
	    /// </summary>
	    public AreaDetailsWindow()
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

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Does nothing when no item was set or its Tag is not an AreaModel, leaving every
                // text empty.
                if (GetSelectedItem() != null && GetSelectedItem().Tag != null)
                {
                    var areaModel = GetSelectedItem().Tag as AreaModel;
                    if (areaModel != null)
                    {
                        var areaType = areaModel.AreaType;
                        // SR200A, SR200 and SR152 each get their own label; any other area type
                        // falls back to one shared label.
                        if (areaType == DesignState.AreaType.SR200A)
                        {
                            areaTypeText.Text = DesignState.LookupResource(StringResolver.Resolve(1491299331));
                        }
                        else if (areaType == DesignState.AreaType.SR200)
                        {
                            areaTypeText.Text = DesignState.LookupResource(StringResolver.Resolve(1491299376));
                        }
                        else if (areaType == DesignState.AreaType.SR152)
                        {
                            areaTypeText.Text = DesignState.LookupResource(StringResolver.Resolve(1491299361));
                        }
                        else
                        {
                            areaTypeText.Text = DesignState.LookupResource(StringResolver.Resolve(1491299414));
                        }

                        borderText.Text = areaModel.IsBorder ? DesignState.LookupResource(StringResolver.Resolve(1491299444)) : DesignState.LookupResource(StringResolver.Resolve(1491299399));

                        // A MicLocation outside these five values leaves micLocationText empty.
                        switch (areaModel.MicLocation)
                        {
                            case DesignState.MicLocation.All:
                                micLocationText.Text = DesignState.LookupResource(StringResolver.Resolve(1491299429));
                                break;
                            case DesignState.MicLocation.Top:
                                micLocationText.Text = DesignState.LookupResource(StringResolver.Resolve(1491299738));
                                break;
                            case DesignState.MicLocation.Bottom:
                                micLocationText.Text = DesignState.LookupResource(StringResolver.Resolve(1491299723));
                                break;
                            case DesignState.MicLocation.Right:
                                micLocationText.Text = DesignState.LookupResource(StringResolver.Resolve(1491299768));
                                break;
                            case DesignState.MicLocation.Left:
                                micLocationText.Text = DesignState.LookupResource(StringResolver.Resolve(1491299753));
                                break;
                        }

                        // Each loss value gets the same unit suffix appended.
                        lossTopText.Text = areaModel.LossTop + DesignState.LookupResource(StringResolver.Resolve(1491299806));
                        lossBottomText.Text = areaModel.LossBottom + DesignState.LookupResource(StringResolver.Resolve(1491299806));
                        lossRightText.Text = areaModel.LossRight + DesignState.LookupResource(StringResolver.Resolve(1491299806));
                        lossLeftText.Text = areaModel.LossLeft + DesignState.LookupResource(StringResolver.Resolve(1491299806));
                    }
                }
            }
            catch (Exception ex)
            {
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
        /// Without a title bar, left-dragging anywhere on the window moves it.
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }
    }

}
