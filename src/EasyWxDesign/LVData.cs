/*
 * Wraps one preview bitmap, Pic, for binding or display.
 */
using System.Windows.Media.Imaging;

namespace EasyWxDesign;

public sealed class LVData
{
    /// <summary>
    /// 预览图片
    /// </summary>
    public BitmapImage Pic { get; set; }
}
