/*
 * Loads a background picture for the design canvas from a PDF, rotates that picture, and saves the
 * project from the File menu handlers. PdfImageLoad collects JPEG-encoded images from the PDF
 * through ExportImage, or from a user-chosen file when none are found, and passes the chosen one
 * to SetImageBackground. Rotate re-renders the first Image on canvasArea and then calls
 * InitScaleLocation to reset the scale control. Save builds a hidden scratch folder next to the
 * target file, fills it through CreateParamsFile and the section builders, then hands it to
 * CreateProjectFile and always deletes it afterwards. The methods share canvasArea, _prjFileName,
 * _imageFileName and Properties.Settings.Default.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.IO;
using System.Xml.Linq;
using Xceed.Wpf.Toolkit;
using Microsoft.Win32;
using PdfSharp.Pdf.IO;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Advanced;

#region EasyWxDesign名前空間
namespace EasyWxDesign
{
    /// <summary>
    /// MainWnd.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWnd : Window
    {
        /// <summary>
        /// PDFファイルから画像を読み込み
        /// </summary>
        /// <returns></returns>
        private double PdfImageLoad()
        {
            #region PDF画像データの読み込み
            // Import mode opens the document read-only for copying content out, which is all that
            // is needed to pull image streams from its pages.
            var PDF = PdfReader.Open(_imageFileName, PdfDocumentOpenMode.Import);
            var dataCollection = new System.Collections.ObjectModel.ObservableCollection<LVData>();
            // Only images listed in each page's own /Resources /XObject dictionary are visited;
            // pages without either dictionary are skipped rather than treated as an error.
            foreach (PdfPage page in PDF.Pages)
            {
                var resources = page.Elements.GetDictionary("/Resources");
                if (resources == null)
                    continue;

                var xObjects = resources.Elements.GetDictionary("/XObject");
                if (xObjects == null)
                    continue;

                foreach (var item in xObjects.Elements.Values)
                {
                    // Only indirect references are followed, so an XObject stored directly inside
                    // the dictionary is not examined; the referenced object must be a dictionary
                    // whose /Subtype is /Image to count as a picture.
                    PdfReference reference = item as PdfReference;
                    if (reference != null)
                    {
                        PdfDictionary xObject = reference.Value as PdfDictionary;

                        if (xObject != null && xObject.Elements.GetString("/Subtype") == "/Image")
                        {
                            // ExportImage returns null for any image that is not DCTDecode (JPEG)
                            // data, so such images never reach the list and do not count toward
                            // the choices below.
                            BitmapImage bmpImg = ExportImage(xObject);
                            if (bmpImg != null)
                            {
                                dataCollection.Add(new LVData { Pic = bmpImg });
                            }
                        }
                    }
                }
            }

            // With exactly one usable image there is nothing to choose, so it becomes the
            // background at once and the dialogs are skipped.
            if (dataCollection.Count == 1)
                return SetImageBackground(canvasArea, dataCollection[0].Pic);
            #endregion

            var selectImageDlg = new SelectImageDlg();
            // No usable image was found in the PDF, so the user is asked for a picture file
            // instead; GetImageFromFile adds what it loads to the same collection, so the count
            // checks below cover both sources.
            if (dataCollection.Count < 1)
            {
                #region 画像の導入を求めるダイアログを表示
                var getImageDlg = new GetImageDlg();

                getImageDlg.ImageFileName = _imageFileName;
                getImageDlg.ImageSafeFileName = _imageSafeFileName;
                getImageDlg.Owner = this;
                var result = getImageDlg.ShowDialog();
                if (result == true)
                {
                    GetImageFromFile(dataCollection, getImageDlg.FilePath);
                }
                #endregion
            }

            // Still empty, either because the dialog was cancelled or because nothing could be
            // loaded; 1 is returned and no background is set.
            if (dataCollection.Count == 0)
                return 1;
            if (dataCollection.Count == 1)
                return SetImageBackground(canvasArea, dataCollection[0].Pic);

            // Two or more candidates: the user picks one, and a cancelled dialog or a negative
            // SelectIndex falls through to the return of 1 below.
            selectImageDlg.SourceImage = dataCollection;
            selectImageDlg.Owner = this;
            var result1 = selectImageDlg.ShowDialog();

            if (result1 == true && selectImageDlg.SelectIndex > -1)
                return SetImageBackground(canvasArea, dataCollection[selectImageDlg.SelectIndex].Pic);

            return 1;


        }

        #region 画像の書き出し
        /// <summary>
        /// 画像の書き出し
        /// </summary>
        /// <param name="image"></param>
        /// <returns></returns>
        private BitmapImage ExportImage(PdfDictionary image)
        {
            // DCTDecode marks a stream that already holds a complete JPEG file, so its raw bytes
            // can be decoded by BitmapImage without further PDF filter handling; every other
            // filter leaves the result null.
            BitmapImage bmpImg = null;
            string filter = image.Elements.GetName("/Filter");
            if (filter == "/DCTDecode")
            {
                byte[] stream = image.Stream.Value;
                bmpImg = new BitmapImage();
                bmpImg.BeginInit();
                bmpImg.StreamSource = new MemoryStream(stream);
                bmpImg.EndInit();
            }

            return bmpImg;
        }
        #endregion

        #region 目盛りの初期化
        /// <summary>
        /// 目盛りの初期化
        /// </summary>
        /// <param name="scale"></param>
        private void InitScaleLocation(double scale)
        {
            // The first ContentControl on the canvas is taken as the scale control; First throws
            // if the canvas has none, so this must run only after that control exists.
            var scaleControl = canvasArea.Children.OfType<ContentControl>().First();

            // Places the control 20 units in from the right and top edges; for a canvas 1000 wide
            // and a control 150 wide, Left becomes 1000 - 150 - 20 = 830.
            Canvas.SetLeft(scaleControl, canvasArea.Width - scaleControl.Width - 20);
            Canvas.SetTop(scaleControl, 20);

            // The Tag carries the scale state: the value passed in (the result of
            // SetImageBackground in Rotate) as OldScale, and a standard length picked by the tool
            // language from the JP or EN default.
            scaleControl.Tag = new ScaleModel
            {
                OldScale = scale,
                StandardLength = Common.ToolLanguage == Common.Language.JP ?
                    Properties.Settings.Default.DefaultScale : Properties.Settings.Default.DefaultScaleEN
            };

            var scaleMenu = new ScaleMenu();
            scaleMenu.ScaleControl = scaleControl;

            scaleControl.ContextMenu = scaleMenu.CreateScaleMenu();

            // The project scale is reset to the same language default and persisted, so the next
            // CreateParamsFile writes this value into the settings file.
            Properties.Settings.Default.PrjScale = Common.ToolLanguage == Common.Language.JP ? Properties.Settings.Default.DefaultScale : Properties.Settings.Default.DefaultScaleEN;
            Properties.Settings.Default.Save();
        }
        #endregion

        #region 画像を回転させる
        /// <summary>
        /// 画像を回転させる
        /// </summary>
        /// <param name="rotateType">回転タイプ</param>
        private void Rotate(System.Drawing.RotateFlipType rotateType)
        {
            // Rotation goes through System.Drawing because RotateFlip handles every rotate and
            // flip combination; the WPF source is converted to Pbgra32 so its premultiplied BGRA
            // byte layout matches Format32bppPArgb in the locked GDI+ buffer.
            var image = canvasArea.Children.OfType<Image>().First();
            System.Windows.Media.Imaging.BitmapSource bitmapSourc = (System.Windows.Media.Imaging.BitmapSource)image.Source;
            System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(bitmapSourc.PixelWidth, bitmapSourc.PixelHeight,
                System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
            System.Drawing.Imaging.BitmapData data = bitmap.LockBits(new System.Drawing.Rectangle(System.Drawing.Point.Empty, bitmap.Size),
                System.Drawing.Imaging.ImageLockMode.WriteOnly,
                System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
            // Int32Rect.Empty copies the whole image, and the buffer size is height times stride
            // of the locked bitmap, so both sides agree on row padding.
            new FormatConvertedBitmap(bitmapSourc, PixelFormats.Pbgra32, null, 0).CopyPixels(System.Windows.Int32Rect.Empty, data.Scan0, data.Height * data.Stride, data.Stride);
            bitmap.UnlockBits(data);
            bitmap.RotateFlip(rotateType);
            // GetHbitmap creates a GDI object owned by the caller, so the handle is released with
            // DeleteObject once the new BitmapSource has been built from it, and the GDI+ bitmap
            // is disposed after that.
            IntPtr hBitmap = bitmap.GetHbitmap();
            var result = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(
                hBitmap,
                IntPtr.Zero,
                System.Windows.Int32Rect.Empty,
                System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
            DeleteObject(hBitmap);
            bitmap.Dispose();
            image.Source = result;

            // Rotating by 90 or 270 degrees swaps width and height, so the background is
            // recomputed and the scale control is placed again with the scale it returns.
            InitScaleLocation(SetImageBackground(canvasArea, image, result));
        }

        /// <summary>
        /// Native GDI call used only to free the HBITMAP made in Rotate.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);
        #endregion

        #region プロジェクトを保存
        /// <summary>
        /// プロジェクトを保存
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void miSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                #region プロジェクト未保存の場合
                // A project with no file name yet is treated as unsaved and the user is asked for
                // a destination; otherwise the existing file is overwritten without a dialog.
                if (string.IsNullOrEmpty(_prjFileName) && !File.Exists(_prjFileName))
                {
                    var sfd = new SaveFileDialog
                    {
                        Filter = PRJ_FILTER
                    };
                    var result = sfd.ShowDialog();
                    if (result == true)
                    {
                        // Save runs before the name and title are updated, so if it throws,
                        // control jumps to the catch and the window keeps its previous project
                        // name.
                        Save(sfd.FileName);

                        _prjFileName = sfd.FileName;
                        this.Title = Common.GetWord("wID_0006") + TITLE_SPACE + sfd.SafeFileName;
                    }
                }
                #endregion
                #region プロジェクトがすでに保存した状態で
                else
                {
                    Save(_prjFileName);
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Any failure during saving, including ones rethrown by Save, is reported to the
                // user with the full exception text instead of ending the application.
                System.Windows.MessageBox.Show(ex.ToString());
            }
        }
        #endregion

        #region プロジェクトの名前を付けて保存
        /// <summary>
        /// プロジェクトの名前を付けて保存
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void miSaveAs_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Save As always prompts, even for a project that already has a file, and on
                // success makes the new file the current project.
                var sfd = new SaveFileDialog
                {
                    Filter = PRJ_FILTER
                };

                var result = sfd.ShowDialog();
                if (result == true)
                {
                    Save(sfd.FileName);

                    _prjFileName = sfd.FileName;
                    this.Title = Common.GetWord("wID_0006") + TITLE_SPACE + sfd.SafeFileName;
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }
        }
        #endregion

        #region パソコンに保存
        /// <summary>
        /// パソコンに保存
        /// </summary>
        /// <param name="fileName">保存先のファイル名</param>
        private void Save(string fileName)
        {
            // The scratch folder is made in the target file's directory, found from the last
            // backslash; a name with no backslash makes Substring throw here, before the try, so
            // the exception goes straight to the calling menu handler.
            var path = fileName.Substring(0, fileName.LastIndexOf('\\'));
            try
            {
                #region 一時ファイルの作成
                // A random non-negative integer gives the scratch folder its name; it is hidden so
                // it is not noticed while it briefly exists.
                path = path + "\\" + new System.Random().Next().ToString();
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                    File.SetAttributes(path, FileAttributes.Hidden);
                }
                #endregion

                #region 設定ファイルを作成
                // The parameter file is written on every save, including the early-return path for
                // a project that has not started yet.
                CreateParamsFile(path);
                #endregion

                #region 未設定の場合
                // Before the project has started there is no tab, mapping or analysis state to
                // record, so only the parameter file is passed to CreateProjectFile.
                if (!_isPrjStart)
                {
                    CreateProjectFile(path, fileName);
                    return;
                }
                #endregion

                #region 設定ファイルの作成
                XElement xeTab = null;
                XElement xeMapping = null;
                XElement xeMicAnalysis = null;
                XElement xeAntenna = null;
                XElement xeReport = null;

                // Each builder fills its XElement through ref; builders that skip a disabled tab
                // leave their element null, and LINQ to XML ignores null content, so that section
                // is simply missing from the data file.
                SaveTabItemStatus(ref xeTab);
                CreateImageAndMappingFile(path, ref xeMapping);
                CreateMicAnalysisFile(path, ref xeMicAnalysis);
                CreateAntennaFile(path, ref xeAntenna);
                CreateReportFile(ref xeReport);
                #endregion

                var doc = new XDocument(new XElement(XE_DATA, xeTab, xeMapping, xeMicAnalysis, xeAntenna, xeReport));
                doc.Save(path + DATA_FILE);

                // CreateProjectFile must have finished reading the scratch folder before it
                // returns, because the finally block deletes the folder and everything in it.
                CreateProjectFile(path, fileName);

                // The changed flag is cleared only on this full path, not after the early return
                // for an unstarted project.
                Common.PROJECT_IS_CHANGED = false;
            }
            catch (Exception ex)
            {
                // Any failure is passed on to the menu handler; the finally block still removes
                // the scratch folder first.
                throw ex;
            }
            finally
            {
                // Runs on success, on the early return and on failure alike, so no scratch folder
                // is left beside the project file.
                if (Directory.Exists(path))
                        Directory.Delete(path, true);
            }
        }
        #endregion

        #region 設定ファイルを作成
        /// <summary>
        /// 設定ファイルを作成
        /// </summary>
        /// <param name="path"></param>
        private void CreateParamsFile(string path)
        {
            // Snapshots every application parameter from the user settings, both the Japanese and
            // EN variants, so a loaded project can use the values it was designed with. The price
            // section uses the product codes directly as element names, each with an EN twin, and
            // the current project scale is written last.
            var doc = new XDocument(new XElement(XE_SETTING,
                new XElement(XE_PARAMS,
                    new XElement(XE_PTX_LOW, Properties.Settings.Default.AppPtxLow),
                    new XElement(XE_PTX_MIDDLE, Properties.Settings.Default.AppPtxMiddle),
                    new XElement(XE_PTX_LOW_EN, Properties.Settings.Default.AppPtxLowEN),
                    new XElement(XE_PTX_MIDDLE_EN, Properties.Settings.Default.AppPtxMiddleEN),
                    new XElement(XE_PTX_HIGH, Properties.Settings.Default.AppPtxHigh),
                    new XElement(XE_PTX_MAX, Properties.Settings.Default.AppPtxMax),
                    new XElement(XE_PTX_MINUS_TWO, Properties.Settings.Default.AppPtxMinusTwo),
                    new XElement(XE_PTX_MINUS_ONE, Properties.Settings.Default.AppPtxMinusOne),
                    new XElement(XE_PTX_ZERO, Properties.Settings.Default.AppPtxZero),
                    new XElement(XE_PTX_ONE, Properties.Settings.Default.AppPtxOne),
                    new XElement(XE_PTX_TWO, Properties.Settings.Default.AppPtxTwo),
                    new XElement(XE_DLIM_LOW, Properties.Settings.Default.AppDlimLow),
                    new XElement(XE_DLIM_MIDDLE, Properties.Settings.Default.AppDlimMiddle),
                    new XElement(XE_DLIM_HIGH, Properties.Settings.Default.AppDlimHigh),
                    new XElement(XE_DLIM_MAX, Properties.Settings.Default.AppDlimMax),
                    new XElement(XE_DLIM_LOW_EN, Properties.Settings.Default.AppDlimLowEN),
                    new XElement(XE_DLIM_MIDDLE_EN, Properties.Settings.Default.AppDlimMiddleEN),
                    new XElement(XE_DLIM_HIGH_EN, Properties.Settings.Default.AppDlimHighEN),
                    new XElement(XE_DLIM_MAX_EN, Properties.Settings.Default.AppDlimMaxEN),
                    new XElement(XE_DLIM_MINUS_TWO, Properties.Settings.Default.AppDlimMinusTwo),
                    new XElement(XE_DLIM_MINUS_ONE, Properties.Settings.Default.AppDlimMinusOne),
                    new XElement(XE_DLIM_ZERO, Properties.Settings.Default.AppDlimZero),
                    new XElement(XE_DLIM_ONE, Properties.Settings.Default.AppDlimOne),
                    new XElement(XE_DLIM_TWO, Properties.Settings.Default.AppDlimTwo),
                    new XElement(XE_RLIM2, Properties.Settings.Default.AppRlim2),
                    new XElement(XE_RLIM1, Properties.Settings.Default.AppRlim1),
                    new XElement(XE_RL1_2, Properties.Settings.Default.AppRl1_2),
                    new XElement(XE_RL2_2, Properties.Settings.Default.AppRl2_2),
                    new XElement(XE_RL3_2, Properties.Settings.Default.AppRl3_2),
                    new XElement(XE_RL1_1, Properties.Settings.Default.AppRl1_1),
                    new XElement(XE_RL2_1, Properties.Settings.Default.AppRl2_1),
                    new XElement(XE_RL3_1, Properties.Settings.Default.AppRl3_1),
                    new XElement(XE_SLIM2, Properties.Settings.Default.AppSlim2),
                    new XElement(XE_SLIM2_EN, Properties.Settings.Default.AppSlim2en),
                    new XElement(XE_SLIM1, Properties.Settings.Default.AppSlim1),
                    new XElement(XE_MANUAL1, Properties.Settings.Default.AppManual1),
                    new XElement(XE_MANUAL2, Properties.Settings.Default.AppManual2),
                    new XElement(XE_MANUAL1_EN, Properties.Settings.Default.AppManual1EN),
                    new XElement(XE_MANUAL2_EN, Properties.Settings.Default.AppManual2EN),
                    new XElement(XE_REDUCE_MODE, Properties.Settings.Default.AppReduceMode)),
                new XElement(XE_PRICE,
                    new XElement("SR202", Properties.Settings.Default.AppSR202),
                    new XElement("SP104", Properties.Settings.Default.AppSP104),
                    new XElement("SR204", Properties.Settings.Default.AppSR204),
                    new XElement("SE200", Properties.Settings.Default.AppSE200),
                    new XElement("SA250", Properties.Settings.Default.AppSA250),
                    new XElement("SR102A", Properties.Settings.Default.AppSR102A),
                    new XElement("ST200", Properties.Settings.Default.AppST200),
                    new XElement("ST100", Properties.Settings.Default.AppST100),
                    new XElement("ST400", Properties.Settings.Default.AppST400),
                    new XElement("ST300", Properties.Settings.Default.AppST300),
                    new XElement("SZ200", Properties.Settings.Default.AppSZ200),
                    new XElement("SZ100", Properties.Settings.Default.AppSZ100),
                    new XElement("SA001", Properties.Settings.Default.AppSA001),
                    new XElement("ST210", Properties.Settings.Default.AppST210),
                    new XElement("ST250", Properties.Settings.Default.AppST250),
                    new XElement("ST510", Properties.Settings.Default.AppST510),
                    new XElement("SM405", Properties.Settings.Default.AppSM405),
                    new XElement("SR202EN", Properties.Settings.Default.AppSR202EN),
                    new XElement("SP104EN", Properties.Settings.Default.AppSP104EN),
                    new XElement("SR204EN", Properties.Settings.Default.AppSR204EN),
                    new XElement("SE200EN", Properties.Settings.Default.AppSE200EN),
                    new XElement("SA250EN", Properties.Settings.Default.AppSA250EN),
                    new XElement("SR102AEN", Properties.Settings.Default.AppSR102AEN),
                    new XElement("ST200EN", Properties.Settings.Default.AppST200EN),
                    new XElement("ST100EN", Properties.Settings.Default.AppST100EN),
                    new XElement("ST400EN", Properties.Settings.Default.AppST400EN),
                    new XElement("ST300EN", Properties.Settings.Default.AppST300EN),
                    new XElement("SZ200EN", Properties.Settings.Default.AppSZ200EN),
                    new XElement("SZ100EN", Properties.Settings.Default.AppSZ100EN),
                    new XElement("SA001EN", Properties.Settings.Default.AppSA001EN),
                    new XElement("ST210EN", Properties.Settings.Default.AppST210EN),
                    new XElement("ST250EN", Properties.Settings.Default.AppST250EN),
                    new XElement("ST510EN", Properties.Settings.Default.AppST510EN),
                    new XElement("SM405EN", Properties.Settings.Default.AppSM405EN)),
                new XElement(XE_SCALE, Properties.Settings.Default.PrjScale)));

            // The file-name constant is appended to the folder path with no separator added here.
            doc.Save(path + SETTING_FILE);
        }
        #endregion

        #region タブアイテムの状態を保存
        /// <summary>
        /// タブアイテムの状態を保存
        /// </summary>
        /// <param name="xe"></param>
        private void SaveTabItemStatus(ref XElement xe)
        {
            // Records whether each of the four tabs was enabled and selected, so a reopened
            // project can restore which steps were reachable and which one was showing.
            xe = new XElement(XE_TAB,
                new XElement(XE_TAB_MAPPING,
                    new XElement(XE_IS_ENABLED, tiMapping.IsEnabled),
                    new XElement(XE_IS_SELECTED, tiMapping.IsSelected)),
                new XElement(XE_TAB_ANTENNA,
                    new XElement(XE_IS_ENABLED, tiAntenna.IsEnabled),
                    new XElement(XE_IS_SELECTED, tiAntenna.IsSelected)),
                new XElement(XE_TAB_ANALYSIS,
                    new XElement(XE_IS_ENABLED, tiAnalysis.IsEnabled),
                    new XElement(XE_IS_SELECTED, tiAnalysis.IsSelected)),
                new XElement(XE_TAB_REPORT,
                    new XElement(XE_IS_ENABLED, tiReport.IsEnabled),
                    new XElement(XE_IS_SELECTED, tiReport.IsSelected)));
        }
        #endregion

        #region 画像とマップの情報を作成
        /// <summary>
        /// マップと画像
        /// </summary>
        /// <param name="path"></param>
        private void CreateImageAndMappingFile(string path, ref XElement xe)
        {
            ImageSource temp = null;
            // First throws if the canvas holds no Image, so the canvas must always contain one
            // when saving a started project.
            var image = canvasArea.Children.OfType<Image>().First();
            if (image.Source != null)
            {
                var bitmap = image.Source as BitmapImage;
                // A source that is not a BitmapImage, such as the bitmap built from an HBITMAP in
                // Rotate, cannot go through the BitmapImage path, so its pixels are copied into a
                // GDI+ bitmap and that bitmap is written as JPEG.
                if (bitmap == null)
                {
                    #region 画像をJPEGに変換して保存
                    BitmapSource img = (System.Windows.Media.Imaging.BitmapSource)image.Source;
                    System.Drawing.Bitmap bitmap1 = new System.Drawing.Bitmap(img.PixelWidth, img.PixelHeight,
                        System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
                    System.Drawing.Imaging.BitmapData data = bitmap1.LockBits(new System.Drawing.Rectangle(System.Drawing.Point.Empty, bitmap1.Size),
                        System.Drawing.Imaging.ImageLockMode.WriteOnly,
                        System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
                    img.CopyPixels(System.Windows.Int32Rect.Empty, data.Scan0, data.Height * data.Stride, data.Stride);
                    bitmap1.UnlockBits(data);
                    bitmap1.Save(path + IMAGE_FILE, System.Drawing.Imaging.ImageFormat.Jpeg);
                    #endregion
                }
                else
                {
                    #region 画像を保存
                    // A BitmapImage, as loaded from a PDF or file, is re-encoded to JPEG with
                    // WPF's own encoder.
                    BitmapEncoder encoder = new JpegBitmapEncoder();
                    encoder.Frames.Add(BitmapFrame.Create(bitmap));
                    using (var filestream = File.Create(path + IMAGE_FILE))
                    {
                        encoder.Save(filestream);
                    }
                    #endregion
                }

                // The source is detached before the canvas is serialized, keeping the picture out
                // of the mapping markup since it was already written as a separate JPEG; a clone
                // is kept so it can be put back afterwards.
                temp = image.Source.Clone();
                image.Source = null;
            }

            #region マップの情報を保存
            using (FileStream fs = new FileStream(path + MAPPING_FILE, FileMode.Create))
            {
                // XamlWriter writes the whole canvas with all its children, so the mapping file
                // holds the layout exactly as it is on screen at this moment.
                System.Windows.Markup.XamlWriter.Save(canvasArea, fs);
            }
            #endregion

            // Restores the picture; when there was no source, temp is still null and the image
            // stays empty as before.
            image.Source = temp;

            // The mapping section also stores the complete button state and the window's current
            // size so the layout can be shown at the same dimensions.
            xe = new XElement(XE_MAPPING,
                new XElement(XE_BTN_IS_ENABLED, btnComplete.IsEnabled),
                new XElement(XE_WINDOW_WIDTH, ActualWidth),
                new XElement(XE_WINDOW_HEIGHT, ActualHeight));
        }
        #endregion

        #region マイク位置の分析情報を作成
        /// <summary>
        /// マイク位置の分析情報を作成
        /// </summary>
        /// <param name="path"></param>
        private void CreateMicAnalysisFile(string path, ref XElement xe)
        {
            // Only an enabled analysis tab is recorded; otherwise xe stays null and Save leaves
            // the analysis section out.
            if (tiAnalysis.IsEnabled)
            {
                var grids = panelMicAnalysis.Children.OfType<Grid>();
                // The array is sized for every grid, but only area rows fill it, so trailing slots
                // stay null and are ignored when the array is added as content; five grids with
                // one result row give four area elements.
                var ar = new XElement[grids.Count()];
                int index = 0;
                var isChecked = false;
                var isNG = false;

                foreach (var grid in grids)
                {
                    // Grids with two or three children are result rows, not area rows: two means
                    // the check was run, three means it was run and gave an NG result. Each flag
                    // is only ever set to true, so any matching row sets it.
                    if (grid.Children.Count == 2)
                        isChecked = true;
                    else if (grid.Children.Count == 3)
                    {
                        isChecked = true;
                        isNG = true;
                    }
                    else
                    {
                        var iud = grid.Children.OfType<IntegerUpDown>().First();
                        if (iud != null)
                        {
                            // Each area becomes an element named XE_AREA followed by the control's
                            // Tag, so tag 3 gives XE_AREA plus "3", holding the entered count, the
                            // area's MicCount from its AreaModel, and whether the input is shown
                            // in the error colour.
                            ar[index] = new XElement(XE_AREA + iud.Tag.ToString(),
                                new XElement(XE_INPUT_COUNT, iud.Value),
                                new XElement(XE_COUNT, (GetArea(Convert.ToInt32(iud.Tag)).Tag as AreaModel).MicCount),
                                new XElement(XE_IS_ERR, iud.Background == Brushes.Red));
                        }
                        index++;
                    }
                }

                // The analysis section also stores the analysis button state together with the
                // overall checked and NG flags.
                xe = new XElement(XE_ANALYSIS, new XElement(XE_BTN_IS_ENABLED, btnAnalysis.IsEnabled),
                    new XElement(XE_IS_CHECKED, isChecked), new XElement(XE_IS_NG, isNG), new XElement(XE_MIC, ar));
            }
        }
        #endregion

        #region アンテナの情報を作成
        /// <summary>
        /// アンテナの情報を作成
        /// </summary>
        /// <param name="path"></param>
        private void CreateAntennaFile(string path, ref XElement xe)
        {
            // As with analysis, a disabled antenna tab adds nothing and the section is left out of
            // the data file.
            if (tiAntenna.IsEnabled)
            {
                // The two NG flags are read back from the error label by comparing its text with
                // two localized messages, so they depend on the label still showing the message
                // set by the antenna check.
                xe = new XElement(XE_ANTENNA, new XElement(XE_BTN_IS_ENABLED, btnAntennaOK.IsEnabled),
                    new XElement(XE_COMPLETE_IS_NG, lblErr.Text == Common.GetWord("wID_1121")),
                    new XElement(XE_RECOMMENDATION_IS_NG, lblErr.Text == Common.GetWord("wID_1148")));
            }
        }
        #endregion

    }
}
#endregion
