/*
 * Gives the background drawing a context menu that rotates it by 90, 180 or 270 degrees. Each menu
 * item calls Rotate, which, when the canvas holds more than two children and the user confirms,
 * first removes every area control and clears the window's area list. It then rotates the pixels
 * through a GDI+ bitmap and puts the result back in ImageControl. SetImageBackground then refits
 * the image to the window, and SetScaleLocation stores the resulting zoom ratio on the scale
 * control. ImageControl and ParentWnd are used on every rotation, and BtnComplete only when areas
 * are cleared, so they must be set before a menu item is clicked.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Interop;
using System.Runtime.InteropServices;
using System.Windows;
using System.Drawing;

namespace EasyWxDesign
{
    public class ImageMenu : BaseMenu
    {
        public System.Windows.Controls.Image ImageControl { get; set; }

        public MainWnd ParentWnd { get; set; }

        public Button BtnComplete { get; set; }

        /// <summary>
        /// A new menu is built on each call. Item headers are looked up by resource key through
        /// Common.GetWord, so they follow whichever language resources are loaded.
        /// </summary>
        public ContextMenu CreateMenu()
        {
            ContextMenu menu = new ContextMenu();
            MenuItem menuItem1 = new MenuItem();
            menuItem1.Header = Common.GetWord("wID_1144"); //"Rotate 90 Right";
            menuItem1.Click += new System.Windows.RoutedEventHandler(this.Item90_Click);

            MenuItem menuItem2 = new MenuItem();
            menuItem2.Header = Common.GetWord("wID_1145"); //"Rotate 180";
            menuItem2.Click += new System.Windows.RoutedEventHandler(this.Item180_Click);

            MenuItem menuItem3 = new MenuItem();
            menuItem3.Header = Common.GetWord("wID_1146"); //"Rotate 90 Left";
            menuItem3.Click += new System.Windows.RoutedEventHandler(this.Item270_Click);

            menu.Items.Add(menuItem1);
            menu.Items.Add(menuItem2);
            menu.Items.Add(menuItem3);
            return menu;
        }

        private void Item90_Click(object sender, RoutedEventArgs e)
        {
            // The project is flagged as changed only after Rotate returns without throwing. Any
            // exception is shown as full text in a message box instead of propagating.
            try
            {
                Rotate(System.Drawing.RotateFlipType.Rotate90FlipNone);
                Common.PROJECT_IS_CHANGED = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
        private void Item180_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Rotate(System.Drawing.RotateFlipType.Rotate180FlipNone);
                Common.PROJECT_IS_CHANGED = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
        private void Item270_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Rotate(System.Drawing.RotateFlipType.Rotate270FlipNone);
                Common.PROJECT_IS_CHANGED = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);

        private void Rotate(System.Drawing.RotateFlipType rotateType)
        {
            if (this.CanvasDrawing.Children.Count > 2)
            {
                // Declining the dialog returns before anything is changed, so the image and the
                // areas stay as they were.
                if (!new ConfirmDlg(Common.GetWord("wID_1147"), Common.GetWord("wID_9000"), Common.GetWord("wID_1409")) //To reflect the new image, all output(changeable area, base station, prohibited area) and RSSI range are deleted!\nIs processing it continued?
                {
                    Width = 600,
                    Owner = Common.MainWindow
                }.ShowDialog() == false)
                {
                    return;
                }

                // The loop runs backwards so that RemoveAt does not shift the indices of children
                // not yet visited. Only ContentControls tagged with an AreaModel are removed;
                // other children stay.
                for (var i = this.CanvasDrawing.Children.Count - 1; i >= 0; i--)
                {
                    var ctrl = this.CanvasDrawing.Children[i] as System.Windows.Controls.ContentControl;

                    if (ctrl != null && ctrl.Tag != null && ctrl.Tag is AreaModel)
                    {
                        this.CanvasDrawing.Children.RemoveAt(i);
                    }
                }
                // The window's area list is cleared together with the controls, so the two stay in
                // step.
                this.ParentWnd.AreaList.Clear();
                BtnComplete.IsEnabled = false;
            }

            var bitmapSource = (BitmapSource)ImageControl.Source;
            // A premultiplied 32-bit format matches the 4-byte stride that CopyPixels writes into.
            // The source is converted to that format first.
            var bmp = new System.Drawing.Bitmap(bitmapSource.PixelWidth, bitmapSource.PixelHeight,
                                                System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
            var data = bmp.LockBits(
                           new System.Drawing.Rectangle(System.Drawing.Point.Empty, bmp.Size),
                           System.Drawing.Imaging.ImageLockMode.WriteOnly,
                           System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
            // Int32Rect.Empty copies the whole image. The buffer size is the locked bitmap's row
            // count times its stride.
            new FormatConvertedBitmap(bitmapSource, System.Windows.Media.PixelFormats.Pbgra32, null, 0).CopyPixels(
                Int32Rect.Empty,
                data.Scan0,
                data.Height * data.Stride,
                data.Stride);
            bmp.UnlockBits(data);

            // For 90 and 270 degrees the width and height swap, so the refit below works from the
            // rotated dimensions.
            bmp.RotateFlip(rotateType);

            var hBitmap = bmp.GetHbitmap();
            var rotatedBitmapSource = Imaging.CreateBitmapSourceFromHBitmap(
                hBitmap,
                IntPtr.Zero,
                System.Windows.Int32Rect.Empty,
                System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
            // GetHbitmap allocates a GDI handle that the garbage collector does not free, so it is
            // deleted once the BitmapSource has been built from it.
            DeleteObject(hBitmap);
            bmp.Dispose();
            ImageControl.Source = rotatedBitmapSource;

            SetScaleLocation(SetImageBackground(rotatedBitmapSource));
        }

        /// <summary>
        /// Shrinks the image to fit the space left beside the toolbox and below the tab control,
        /// never enlarges it, sizes the canvas to the shown image, and returns the ratio. Example:
        /// with 1000 by 600 available and a 2000 by 1000 image, the ratios are 0.5 and 0.6, so the
        /// ratio is 0.5. The width stays 1000 and the height becomes 500.
        /// </summary>
        private double SetImageBackground(BitmapSource bi)
        {
            double width = ParentWnd.ActualWidth - Common.TOOLBOX_WIDTH;
            double height = ParentWnd.ActualHeight - Common.TABCONTROL_HEIGHT;

            double ratio = 1;

            if (bi != null)
            {
                double zoomWidthRatio = width / bi.Width;
                double zoomHeightRatio = height / bi.Height;

                // If the image already fits both ways, the ratio stays 1 and the canvas shrinks to
                // the image's own size.
                if (zoomWidthRatio < 1 || zoomHeightRatio < 1)
                {
                    ratio = Math.Min(zoomWidthRatio, zoomHeightRatio);
                }

                if (bi.Width * ratio < width)
                {
                    width = bi.Width * ratio;
                }
                if (bi.Height * ratio < height)
                {
                    height = bi.Height * ratio;
                }
            }
            ImageControl.RenderTransform = new System.Windows.Media.ScaleTransform(ratio, ratio);

            CanvasDrawing.Width = width;
            CanvasDrawing.Height = height;

            return ratio;
        }

        /// <summary>
        /// Set the location of scale.
        /// </summary>
        /// <param name="scale">
        /// Zoom ratio of the background image.
        /// </param>
        private void SetScaleLocation(double scale)
        {
            // Does nothing unless SenderControl carries a ScaleModel. Otherwise it places that
            // control 20 units in from the canvas's right edge and top and records the new zoom
            // ratio as OldScale.
            var scaleModel = SenderControl.Tag as ScaleModel;
            if (scaleModel != null)
            {
                System.Windows.Controls.Canvas.SetLeft(SenderControl, CanvasDrawing.Width - SenderControl.Width - 20);
                System.Windows.Controls.Canvas.SetTop(SenderControl, 20);

                scaleModel.OldScale = scale;
            }

        }
    }
}
