/*
 * Saves the window's current state into a project folder. SaveSettings writes prj.config from the
 * stored application settings, the version string and the language. The other methods each build
 * one XElement and hand it back through a ref parameter. SaveCanvasImage also writes picCanvas.jpg
 * and AllPicWindow.xaml. Every file name is appended straight onto rootNodePath, so the path must
 * already end with a directory separator. ExportGridSettings and ExportManualState assign their
 * element only when their tab is enabled; otherwise the caller's value comes back unchanged.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Xml.Linq;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Threading;
using System.Windows.Media.Animation;
using System.Security.Cryptography;



using MessageBox = System.Windows.MessageBox;
using System.Windows.Forms;

using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;
using PixelFormat = System.Drawing.Imaging.PixelFormat;

namespace AntennaLayout
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public sealed partial class MainWindow : System.Windows.Window
    { 

        private void SaveSettings(string rootNodePath)
        {
            // The version text depends on the language code. Code 0 takes the executing assembly's
            // version number. Any other code takes the FileVersion string from the executable's
            // version resource, whose format can differ from the assembly version.
            string version = string.Empty;
            if (DesignState.GetLanguage() == 0)
            {
                version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
            else
            {
                // Application.ExecutablePath is the path of the executable that started the
                // process. If it has no version resource, FileVersion is null, and the versionInfo
                // element below is then written empty.
                FileVersionInfo fileVersion = FileVersionInfo.GetVersionInfo(System.Windows.Forms.Application.ExecutablePath);

                version = fileVersion.FileVersion;
            }
            // The saved tree is root → basicReduceValue (the reduce values plus the reduce mode),
            // loadSpeakers (one element per speaker setting, then the same set again with EN
            // suffixes), then verInfo, versionInfo, language and prj. XElement formats non-string
            // content with XmlConvert. A bool is therefore written as "true" or "false", and a
            // number in invariant-culture form regardless of the user's locale. verInfo is always
            // the literal 2, whatever the current state.
            XDocument xDocument = new XDocument(
                new XElement("root",
                    new XElement("basicReduceValue",
                        new XElement("appPtxLow", EasyWxDesign.Properties.Settings.Default.AppPtxLow),
                        new XElement("appPtxMiddle", EasyWxDesign.Properties.Settings.Default.AppPtxMiddle),

                        new XElement("appPtxLowEN", EasyWxDesign.Properties.Settings.Default.AppPtxLowEN),
                        new XElement("appPtxMiddleEN", EasyWxDesign.Properties.Settings.Default.AppPtxMiddleEN),


                        new XElement("appPtxHigh", EasyWxDesign.Properties.Settings.Default.AppPtxHigh),
                        new XElement("appPtxMax", EasyWxDesign.Properties.Settings.Default.AppPtxMax),
                        new XElement("appPtxMinusTwo", EasyWxDesign.Properties.Settings.Default.AppPtxMinusTwo),
                        new XElement("appPtxMinusOne", EasyWxDesign.Properties.Settings.Default.AppPtxMinusOne),
                        new XElement("appPtxZero", EasyWxDesign.Properties.Settings.Default.AppPtxZero),
                        new XElement("appPtxOne", EasyWxDesign.Properties.Settings.Default.AppPtxOne),
                        new XElement("appPtxTwo", EasyWxDesign.Properties.Settings.Default.AppPtxTwo),

                        new XElement("appDlimLow", EasyWxDesign.Properties.Settings.Default.AppDlimLow),
                        new XElement("appDlimMiddle", EasyWxDesign.Properties.Settings.Default.AppDlimMiddle),
                        new XElement("appDlimHigh", EasyWxDesign.Properties.Settings.Default.AppDlimHigh),
                        new XElement("appDlimMax", EasyWxDesign.Properties.Settings.Default.AppDlimMax),

                        new XElement("appDlimLowEN", EasyWxDesign.Properties.Settings.Default.AppDlimLowEN),
                        new XElement("appDlimMiddleEN", EasyWxDesign.Properties.Settings.Default.AppDlimMiddleEN),
                        new XElement("appDlimHighEN", EasyWxDesign.Properties.Settings.Default.AppDlimHighEN),
                        new XElement("appDlimMaxEN", EasyWxDesign.Properties.Settings.Default.AppDlimMaxEN),


                        new XElement("appDlimMinusTwo", EasyWxDesign.Properties.Settings.Default.AppDlimMinusTwo),
                        new XElement("appDlimMinusOne", EasyWxDesign.Properties.Settings.Default.AppDlimMinusOne),
                        new XElement("appDlimZero", EasyWxDesign.Properties.Settings.Default.AppDlimZero),
                        new XElement("appDlimOne", EasyWxDesign.Properties.Settings.Default.AppDlimOne),
                        new XElement("appDlimTwo", EasyWxDesign.Properties.Settings.Default.AppDlimTwo),
                        new XElement("appRlim2", EasyWxDesign.Properties.Settings.Default.AppRlim2),
                        new XElement("appRlim1", EasyWxDesign.Properties.Settings.Default.AppRlim1),

                        new XElement("appRl1_2", EasyWxDesign.Properties.Settings.Default.AppRl1_2),
                        new XElement("appRl2_2", EasyWxDesign.Properties.Settings.Default.AppRl2_2),
                        new XElement("appRl3_2", EasyWxDesign.Properties.Settings.Default.AppRl3_2),

                        new XElement("appRl1_1", EasyWxDesign.Properties.Settings.Default.AppRl1_1),
                        new XElement("appRl2_1", EasyWxDesign.Properties.Settings.Default.AppRl2_1),
                        new XElement("appRl3_1", EasyWxDesign.Properties.Settings.Default.AppRl3_1),

                        new XElement("appSlim2", EasyWxDesign.Properties.Settings.Default.AppSlim2),
                        new XElement("appSlim2en", EasyWxDesign.Properties.Settings.Default.AppSlim2en),
                        new XElement("appSlim1", EasyWxDesign.Properties.Settings.Default.AppSlim1),

                        new XElement("appManual1", EasyWxDesign.Properties.Settings.Default.AppManual1),
                        new XElement("appManual2", EasyWxDesign.Properties.Settings.Default.AppManual2),

                        new XElement("appManual1EN", EasyWxDesign.Properties.Settings.Default.AppManual1EN),
                        new XElement("appManual2EN", EasyWxDesign.Properties.Settings.Default.AppManual2EN),
                        new XElement("appReduceMode", EasyWxDesign.Properties.Settings.Default.AppReduceMode)),
                        new XElement("loadSpeakers",
                        new XElement("appSR202", EasyWxDesign.Properties.Settings.Default.AppSR202),
                        new XElement("appSP104", EasyWxDesign.Properties.Settings.Default.AppSP104),
                        new XElement("appSR204", EasyWxDesign.Properties.Settings.Default.AppSR204),
                        new XElement("appSE200", EasyWxDesign.Properties.Settings.Default.AppSE200),

                        new XElement("appSR202DNP", EasyWxDesign.Properties.Settings.Default.AppSR202DNP),
                        new XElement("appSR204DNP", EasyWxDesign.Properties.Settings.Default.AppSR204DNP),
                        new XElement("appSE200DNP", EasyWxDesign.Properties.Settings.Default.AppSE200DNP),

                        new XElement("appSA250", EasyWxDesign.Properties.Settings.Default.AppSA250),
                        new XElement("appSR102A", EasyWxDesign.Properties.Settings.Default.AppSR102A),
                        new XElement("appST200", EasyWxDesign.Properties.Settings.Default.AppST200),
                        new XElement("appST100", EasyWxDesign.Properties.Settings.Default.AppST100),
                        new XElement("appST400", EasyWxDesign.Properties.Settings.Default.AppST400),
                        new XElement("appST300", EasyWxDesign.Properties.Settings.Default.AppST300),
                        new XElement("appSZ200", EasyWxDesign.Properties.Settings.Default.AppSZ200),
                        new XElement("appSZ100", EasyWxDesign.Properties.Settings.Default.AppSZ100),
                        new XElement("appSA001", EasyWxDesign.Properties.Settings.Default.AppSA001),
                        new XElement("appST210", EasyWxDesign.Properties.Settings.Default.AppST210),
                        new XElement("appST250", EasyWxDesign.Properties.Settings.Default.AppST250),
                        new XElement("appST510", EasyWxDesign.Properties.Settings.Default.AppST510),
                        new XElement("appSM405", EasyWxDesign.Properties.Settings.Default.AppSM405),
                        new XElement("appST600", EasyWxDesign.Properties.Settings.Default.AppST600),
                        new XElement("appST700", EasyWxDesign.Properties.Settings.Default.AppST700),
                       
                        new XElement("appSZ600", EasyWxDesign.Properties.Settings.Default.AppSZ600),

                        new XElement("appSR202EN", EasyWxDesign.Properties.Settings.Default.AppSR202EN),
                        new XElement("appSP104EN", EasyWxDesign.Properties.Settings.Default.AppSP104EN),
                        new XElement("appSR204EN", EasyWxDesign.Properties.Settings.Default.AppSR204EN),
                        new XElement("appSE200EN", EasyWxDesign.Properties.Settings.Default.AppSE200EN),

                        new XElement("appSR202DNPEN", EasyWxDesign.Properties.Settings.Default.AppSR202DNPEN),
                        new XElement("appSR204DNPEN", EasyWxDesign.Properties.Settings.Default.AppSR204DNPEN),
                        new XElement("appSE200DNPEN", EasyWxDesign.Properties.Settings.Default.AppSE200DNPEN),

                        new XElement("appSA250EN", EasyWxDesign.Properties.Settings.Default.AppSA250EN),
                        new XElement("appSR102AEN", EasyWxDesign.Properties.Settings.Default.AppSR102AEN),
                        new XElement("appST200EN", EasyWxDesign.Properties.Settings.Default.AppST200EN),
                        new XElement("appST100EN", EasyWxDesign.Properties.Settings.Default.AppST100EN),
                        new XElement("appST400EN", EasyWxDesign.Properties.Settings.Default.AppST400EN),
                        new XElement("appST300EN", EasyWxDesign.Properties.Settings.Default.AppST300EN),
                        new XElement("appSZ200EN", EasyWxDesign.Properties.Settings.Default.AppSZ200EN),
                        new XElement("appSZ100EN", EasyWxDesign.Properties.Settings.Default.AppSZ100EN),
                        new XElement("appSA001EN", EasyWxDesign.Properties.Settings.Default.AppSA001EN),
                        new XElement("appST210EN", EasyWxDesign.Properties.Settings.Default.AppST210EN),
                        new XElement("appST250EN", EasyWxDesign.Properties.Settings.Default.AppST250EN),
                        new XElement("appST510EN", EasyWxDesign.Properties.Settings.Default.AppST510EN),
                        new XElement("appSM405EN", EasyWxDesign.Properties.Settings.Default.AppSM405EN),
                        new XElement("appST600EN", EasyWxDesign.Properties.Settings.Default.AppST600EN),
                        new XElement("appST700EN", EasyWxDesign.Properties.Settings.Default.AppST700EN),
                       
                        new XElement("appSZ600EN", EasyWxDesign.Properties.Settings.Default.AppSZ600EN)
                        
                        ),
                        new XElement("verInfo", 2),
                           new XElement("versionInfo", version),
                        new XElement("language", DesignState.GetLanguage()),
                    new XElement("prj", EasyWxDesign.Properties.Settings.Default.PrjScale)));
            // Plain concatenation means a rootNodePath of "out\" gives "out\prj.config", while
            // "out" gives "outprj.config" beside the folder. Save replaces any existing file with
            // the same name.
            xDocument.Save(rootNodePath + "prj.config");
        }



        /// <summary>
        /// 保存4个场景基本信息
        /// </summary>
        private void ExportTabStates(ref XElement element)
        {
            // The incoming element is discarded and replaced. There is one child per tab, in the
            // order main, area, antenna, export, and each records isEnable and IsSelected. The
            // child element names come from StringResolver, so the code that reads them back must
            // resolve the same ids.
            element = new XElement("set",
                     new XElement(StringResolver.Resolve(1491296695),
                         new XElement("isEnable", TabMain.IsEnabled),
                         new XElement("IsSelected", TabMain.IsSelected)),
                     new XElement(StringResolver.Resolve(1491296726),
                         new XElement("isEnable", AreaTab.IsEnabled),
                         new XElement("IsSelected", AreaTab.IsSelected)),
                     new XElement(StringResolver.Resolve(1491296705),
                         new XElement("isEnable", AntennaTab.IsEnabled),
                         new XElement("IsSelected", AntennaTab.IsSelected)),
                     new XElement(StringResolver.Resolve(1491296755),
                         new XElement("isEnable", ExportTab.IsEnabled),
                         new XElement("IsSelected", ExportTab.IsSelected)));

        }


        /// <summary>
        /// Saves the canvas picture and markup separately and returns a basicInfo element. The
        /// picture is written as JPEG and the canvas as XAML without its image source.
        /// </summary>
        private void SaveCanvasImage(string rootNodePath, ref XElement element)
        {
            System.Windows.Controls.Image image;
            System.Windows.Media.ImageSource cloneImage = null;
            // First() throws InvalidOperationException if the canvas has no Image child. When
            // there are several, only the first in child order is saved.
            image = DesignCanvas.Children.OfType<System.Windows.Controls.Image>().First();

            if (image.Source != null)
            {
                // A BitmapImage, the type produced by loading from a URI or stream, is encoded
                // directly with the WPF JPEG encoder.
                BitmapImage bitmapImage = image.Source as BitmapImage;
                if (bitmapImage != null)
                {
                    BitmapEncoder encoder = new JpegBitmapEncoder();
                    encoder.Frames.Add(BitmapFrame.Create(bitmapImage));
                    // File.Create overwrites an existing picCanvas.jpg. The using block closes the
                    // stream before the XAML file is written.
                    using (Stream stream = File.Create(rootNodePath + "picCanvas.jpg"))
                        encoder.Save(stream);
                }
                else
                {
                    // Any other source goes through a GDI+ Bitmap. The explicit cast throws
                    // InvalidCastException for sources that are not BitmapSource, such as
                    // drawing-based images.
                    var source = (BitmapSource)image.Source;
                    var bitmap = new Bitmap(source.PixelWidth, source.PixelHeight, PixelFormat.Format32bppPArgb);
                    // LockBits exposes the bitmap's pixel buffer. Scan0 is its first row and
                    // Stride is the byte length of one row, which includes padding.
                    var data = bitmap.LockBits(new Rectangle(Point.Empty, bitmap.Size), ImageLockMode.WriteOnly, PixelFormat.Format32bppPArgb);
                    // Int32Rect.Empty copies the whole source. The buffer size is Height × Stride;
                    // for example, a 100×50 image at 4 bytes per pixel has a stride of 400, giving
                    // 20000 bytes.
                    source.CopyPixels(Int32Rect.Empty, data.Scan0, data.Height * data.Stride, data.Stride);
                    // UnlockBits must come before Save so that GDI+ sees the copied pixels.
                    bitmap.UnlockBits(data);
                    bitmap.Save(rootNodePath + "picCanvas.jpg", ImageFormat.Jpeg);
                }
                //保存画布不改动原图
                cloneImage = image.Source.Clone();
                // With the source cleared, XamlWriter writes the Image element without its bitmap;
                // the picture itself is in picCanvas.jpg. When the source was already null, this
                // block is skipped and cloneImage stays null.
                image.Source = null;
            }
            using (FileStream allPicWindow = new FileStream(rootNodePath + "AllPicWindow.xaml", FileMode.Create))
            {
                // XamlWriter.Save serialises the whole canvas tree, with all children and their
                // current property values, into AllPicWindow.xaml. FileMode.Create truncates any
                // earlier file.
                XamlWriter.Save(DesignCanvas, allPicWindow);
            }
            //保存不改动原图
            image.Source = cloneImage;
            // basicInfo stores AddAreaButton.IsEnabled under isPhoneDarkModel and the window's
            // rendered ActualWidth and ActualHeight. These are layout results, so they are 0 if
            // the window has not been laid out yet.
            element= new XElement("basicInfo",
                          new XElement("isPhoneDarkModel", AddAreaButton.IsEnabled),
                    new XElement("width", this.ActualWidth),
                    new XElement("height", this.ActualHeight));
        }


        
        /// <summary>
        /// Writes one entry per area row of DetailsPanel, but only while the antenna tab is
        /// enabled; otherwise element is left untouched.
        /// </summary>
        private void ExportGridSettings(string rootNodePath, ref XElement element)
        {
            if (AntennaTab.IsEnabled == true)
            {

                var gridList = DetailsPanel.Children.OfType<Grid>();
                // The array has one slot per grid, but only grids that have neither 2 nor 3
                // children fill a slot, packed from index 0. With 5 grids, two of which have 2
                // children, slots 0–2 are filled and slots 3–4 stay null. XElement ignores null
                // content, so only the filled entries appear under speaker.
                var speakers = new XElement[DetailsPanel.Children.OfType<Grid>().Count()];
                int s = 0;
                bool isHasSpeaker = false;
                bool isHasBackSpeaker = false;
                foreach (var grid in gridList)
                {
                    // The flags are only ever set to true inside the loop. isUse becomes true if
                    // any grid has 2 or 3 children; isHasBackSpeaker becomes true only if some
                    // grid has exactly 3.
                    if (grid.Children.Count == 2)
                    {
                        isHasSpeaker = true;
                    }
                    else if (grid.Children.Count == 3)
                    {
                        isHasSpeaker = true;
                        isHasBackSpeaker = true;
                    }
                    else
                    {
                        // First() throws InvalidOperationException when a grid in this branch
                        // holds no IntegerUpDown, so every grid that reaches here must contain
                        // one.
                        var intUpDown = grid.Children.OfType<Xceed.Wpf.Toolkit.IntegerUpDown>().First();
                        if (intUpDown != null)
                        {

                            // The entry name is "s" followed by the control's Tag, so a Tag of 3
                            // gives "s3". The same Tag, read as an integer, locates the area
                            // control, whose Tag must hold an AreaModel to supply micCount.
                            // isSelected compares the brushes by reference, so it is true only
                            // when the background is exactly the shared Brushes.Red instance.
                            speakers[s] = new XElement("s" + intUpDown.Tag.ToString(),
                            new XElement("count", intUpDown.Value),
                            new XElement("micCount", (this.FindAreaControl(Convert.ToInt32(intUpDown.Tag)).Tag as EasyWxDesign.AreaModel).MicCount),
                            new XElement("isSelected", intUpDown.Background == System.Windows.Media.Brushes.Red));
                        }
                        // s advances only for grids handled in this branch. This is what keeps the
                        // filled slots contiguous at the front of the array.
                        s++;
                    }
                }
                // isEnable mirrors ApplyMicCountButton. The speakers array becomes the children of
                // a single speaker element.
                element = new XElement("speakers",
                    new XElement("isEnable", ApplyMicCountButton.IsEnabled),
                    new XElement("isUse", isHasSpeaker),
                    new XElement("isHasBackSpeaker", isHasBackSpeaker),
                    new XElement("speaker", speakers));

            }
        }







        /// <summary>
        /// Records the area-tab state only while that tab is enabled; otherwise element is left as
        /// the caller passed it.
        /// </summary>
        private void ExportManualState(string rootNodePath, ref XElement element)
        {
            if (AreaTab.IsEnabled==true)
            {
                // isPrincery and isDark compare StatusText with strings looked up from the current
                // language's resources, so the result follows whatever language is active at save
                // time. Both are false when the text matches neither string.
                element = new XElement("phone",
                            new XElement("isEnable", ButtonSix.IsEnabled),
                    new XElement("isPrincery", StatusText.Text == DesignState.LookupResource("Result_Recommend")),
                    new XElement("isDark", StatusText.Text == DesignState.LookupResource("PrinceryDeep"))
                    );
            }
        }


    }
}
