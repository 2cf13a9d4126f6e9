/*
 * Rotates the image in the preview control by 90, 180 or 270 degrees from a context menu, then
 * refits it to the main window. Before any menu item is clicked, the preview, main window and
 * clear button must be supplied through the setters, because rotate uses all three. If the canvas
 * holds more than two children, the user is asked to confirm first. All AreaModel controls and the
 * main window's markers are then removed, and the clear button is disabled. The pixels are copied
 * into a GDI+ bitmap, rotated there and converted back to a WPF BitmapSource, whose size then sets
 * the scale transform and the canvas size.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Windows.Interop;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using EasyWxDesign;
using AntennaLayout;
using System.Printing;
using Image = System.Windows.Controls.Image;
using PixelFormat = System.Drawing.Imaging.PixelFormat;

public sealed class ImageRotator : MenuPanelController
{
    private Image preview;

    private MainWindow mainWindow;

    private Button clearButton;

    /// <summary>
    /// GDI handles from GetHbitmap are not freed by the garbage collector, so each rotation
    /// releases its handle through this call in a finally block.
    /// </summary>
    [DllImport("gdi32.dll")]
    private static extern bool DeleteObject(IntPtr hObject);

    #region ctor

    /// <summary>
    /// 初始化图片操作组件.
    /// </summary>
    public ImageRotator()
    {
    }

    #endregion
    /// <summary>
    /// 显示图片控件.
    /// </summary>
    /// <returns></returns>
    public Image GetPreview()
    {
        return preview;
    }

    /// <summary>
    /// 显示图片控件
    /// </summary>
    /// <param name="image"></param>
    public void SetPreview(Image image)
    {
        preview = image;
    }

    /// <summary>
    /// 主窗口
    /// </summary>
    /// <returns></returns>
    public MainWindow GetCanvas2()
    {
        return mainWindow;
    }

    /// <summary>
    /// 主窗口
    /// </summary>
    public void SetCanvas(MainWindow window)
    {
        mainWindow = window;
    }

    /// <summary>
    /// 暂存的按钮
    /// </summary>
    /// <returns></returns>
    public Button GetClearButton()
    {
        return clearButton;
    }

    /// <summary>
    /// 暂存的按钮
    /// </summary>
    public void SetClearButton(Button button)
    {
        clearButton = button;
    }
    /// <summary>
    /// 创建右键菜单
    /// </summary>
    public ContextMenu BuildContextMenu()
    {
        // Each item gets a localized header and a Click handler for one direction, in the order
        // right, 180 and left.
        ContextMenu i = new ContextMenu();

        MenuItem item = new MenuItem();
        item.Header = DesignState.LookupResource(StringResolver.Resolve(1491296333));
        item.Click += new RoutedEventHandler(RotateRight);
        i.Items.Add(item);

        item = new MenuItem();
        item.Header = DesignState.LookupResource(StringResolver.Resolve(1491296322));
        item.Click += new RoutedEventHandler(Rotate180);
        i.Items.Add(item);

        item = new MenuItem();
        item.Header = DesignState.LookupResource(StringResolver.Resolve(1491296371));
        item.Click += new RoutedEventHandler(RotateLeft);
        i.Items.Add(item);
        return i;
    }
    /// <summary>
    /// 右转90度
    /// </summary>
    private void RotateRight(object sender, RoutedEventArgs e)
    {
        try
        {
            rotate(RotateFlipType.Rotate90FlipNone);
            // rotate also returns normally when the user declines the dialog, so the flag is set
            // in that case too.
            DesignState.IsModified = true;
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.ToString());
        }
    }

    /// <summary>
    /// 180度
    /// </summary>
    private void Rotate180(object sender, RoutedEventArgs e)
    {
        try
        {
            rotate(RotateFlipType.Rotate180FlipNone);
            DesignState.IsModified = true;
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.ToString());
        }
    }

    /// <summary>
    /// 左转
    /// </summary>
    private void RotateLeft(object sender, RoutedEventArgs e)
    {
        try
        {
            rotate(RotateFlipType.Rotate270FlipNone);
            DesignState.IsModified = true;
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.ToString());
        }
    }

    /// <summary>
    /// 旋转
    /// </summary>
    /// <param name="type">旋转方向</param>
    private void rotate(RotateFlipType type)
    {
        //如果有添加过衰减区域，则先删除。然后再旋转
        if (GetCanvas().Children.Count > 2)
        {
            var result = new MessageDialog(DesignState.LookupResource(StringResolver.Resolve(1491296352)), DesignState.LookupResource(StringResolver.Resolve(1491296657)), DesignState.LookupResource(StringResolver.Resolve(1491296646)))
            { Width = 600, Owner = (Window)DesignState.GetSelectedItem() }.ShowDialog();
            // Declining leaves the areas, the markers and the image unchanged.
            if (result == false) return;
            // Walking from the end keeps the indices valid while RemoveAt shifts later items down.
            // Only ContentControls tagged with an AreaModel are removed.
            for (int i = GetCanvas().Children.Count - 1; i >= 0; i--)
            {
                if (!(GetCanvas().Children[i] is ContentControl item)) continue;
                if (item.Tag == null || !(item.Tag is AreaModel)) continue;
                GetCanvas().Children.RemoveAt(i);
            }
            GetCanvas2().GetMarkers().Clear();
            GetClearButton().IsEnabled = false;
        }
        //开始旋转
        var bitmapSource = (BitmapSource)GetPreview().Source;
        // Format32bppPArgb matches the byte layout of WPF's Pbgra32, so CopyPixels can write
        // straight into the locked buffer of Height times Stride bytes.
        var src = new System.Drawing.Bitmap(bitmapSource.PixelWidth, bitmapSource.PixelHeight, PixelFormat.Format32bppPArgb);
        var data = src.LockBits(new Rectangle(System.Drawing.Point.Empty, src.Size), ImageLockMode.WriteOnly, PixelFormat.Format32bppPArgb);
        new FormatConvertedBitmap(bitmapSource, System.Windows.Media.PixelFormats.Pbgra32, null, 0).CopyPixels(System.Windows.Int32Rect.Empty, data.Scan0, data.Height * data.Stride, data.Stride);
        src.UnlockBits(data);

        // Rotates in place. A 90 or 270 degree turn swaps the width and the height.
        src.RotateFlip(type);


        var hBitmap = src.GetHbitmap();
        BitmapSource bitmapDestination;
        try
        {
            // The finally block deletes the handle even if the conversion throws.
            bitmapDestination = Imaging.CreateBitmapSourceFromHBitmap(hBitmap,
                IntPtr.Zero,
                System.Windows.Int32Rect.Empty,
                BitmapSizeOptions.FromEmptyOptions());
        }
        finally
        {
            DeleteObject(hBitmap);
        }
        GetPreview().Source = bitmapDestination;

        var scale = calcScale(bitmapDestination);
        ScaleTransform(scale);
    }

    /// <summary>
    /// 设置比例缩放
    /// </summary>
    /// <param name="image"></param>
    /// <returns></returns>
    private double calcScale(BitmapSource image)
    {
        // The available area is the main window's actual size less fixed margins.
        var width = GetCanvas2().ActualWidth - 278;
        var height = GetCanvas2().ActualHeight - 230;

        double scale = 1;
        if (image != null)
        {
            // Example: 800x600 available and a 1600x900 image give xscale 0.5 and yscale 0.667, so
            // scale is 0.5. The width stays 800 and the height becomes 450. An image that already
            // fits keeps scale 1 and is never enlarged, and the canvas shrinks to its size.
            var xscale = width / image.Width;
            var yscale = height / image.Height;
            if (xscale < 1 || yscale < 1)
                scale = Math.Min(xscale, yscale);

            if (image.Width * scale < width)
                width = image.Width * scale;

            if (image.Height * scale < height)
                height = image.Height * scale;
        }

        // Scales only how the preview is rendered, while the canvas takes the scaled extent
        // computed above.
        GetPreview().RenderTransform = new ScaleTransform(scale, scale);

        GetCanvas().Width = width;
        GetCanvas().Height = height;
        return scale;
    }

    /// <summary>
    /// 缩放比例尺子
    /// </summary>
    private void ScaleTransform(double scale)
    {
        // Acts only when the content control holds a ScaleModel. It moves that control 20 units in
        // from the canvas's top and right edges and stores the new scale in OldScale.
        var model = GetContentControl().Tag as ScaleModel;
        if (model == null) return;
        //设置位置
        Canvas.SetLeft(GetContentControl(), GetCanvas().Width - GetContentControl().Width - 20);
        Canvas.SetTop(GetContentControl(), 20);
        model.OldScale = scale;
    }

}
