using System.Windows.Media.Imaging;

/// <summary>
/// Holds the preview bitmap shown for the floor plan.
/// </summary>
public sealed class ImageHolder
{
    /// <summary>
    /// 预览图片
    /// </summary>
    public BitmapImage PreviewBitmap { get; set; }
}
