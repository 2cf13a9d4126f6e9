/*
 * Main window of the layout designer: the user opens an image or PDF page, or starts a blank page,
 * which is shown on DesignCanvas with a scale marker, then works through four tabs whose panels
 * SelectTabIndex swaps in and out. Open and New share one sequence: ConfirmSave, then
 * ResetDocument clears every document field, then the new source fields are set and
 * RefreshPageView reads them to load the picture and collect the area controls. The fields
 * imagePath, sourceFilterIndex, isBlankDocument, gridVisible and isAlternateSource carry the
 * document state between these methods. Saving writes settings, XML and images into a hidden
 * temporary folder beside the target, packs that folder into the chosen file, and then deletes it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using Microsoft.Win32;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Advanced;
using PdfSharp.Pdf.IO;
using EasyWxDesign;
using Settings = EasyWxDesign.Properties.Settings;

namespace AntennaLayout
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    
    public sealed partial class MainWindow : Window
    {
        /// <summary>
        /// Set to true by ResetDocument and to false by BuildDetailsPanel when it gets a null lock
        /// map. In tab 0 it chooses between the two text boxes. In SaveProject, false means only
        /// the settings are packed.
        /// </summary>
        private bool isAlternateSource;
        /// <summary>
        /// ResetDocument clears this flag. While it is false, RefreshPageView places the scale
        /// marker on every load.
        /// </summary>
        private bool gridVisible;
        //保存的工程文件路径
        private string currentFilePath;
        //新建的白页
        private bool isBlankDocument;
        /// <summary>
        /// Full path and short file name taken from the open dialog. Both are null for a blank
        /// page. imageName is passed to the PDF splitter window.
        /// </summary>
        private string imagePath;
        private string imageName;
        //文件类型的下标 1为PDF 其他为图片
        private int sourceFilterIndex;
        private Point? lastMousePosition;
        private System.Windows.Shapes.Rectangle selectionRectangle;
        private bool hasFocusedControl;
        private List<Xceed.Wpf.Toolkit.IntegerUpDown> antennaUpDowns;
        private Dictionary<string, double> measurements;
        private bool editable;
        private List<ContentControl> areaControls;
        private int areaCounter;
        private bool hasSr200A;
        private bool hasSr200;
        private bool hasOtherArea;
        private bool hasSr100;
        private bool hasNonSr100;
        /// <summary>
        /// Static, so it is shared by every window instance. ResetDocument clears it for each new
        /// document.
        /// </summary>
        public static bool HasEllipseShape;
        private bool isExporting;
        /// <summary>
        /// Starts at 1, meaning no zoom.
        /// </summary>
        private double currentScale = 1d;
        private GridLength rowHeight = new GridLength(22d);

        /// <summary>
        /// 构造函数和组件初始化函数
        /// </summary>
        public MainWindow()
        {
            // Builds the XAML tree. The named controls used by every other method exist only after
            // this call.
            InitializeComponent();

        }

        /// <summary>
        /// Read only by OnWindowLoaded, so SetEditable must be called before the window loads for
        /// the change to show.
        /// </summary>
        public bool IsEditable()
        {
            return editable;
        }

        public void SetEditable(bool e)
        {
            editable = e;
        }

        /// <summary>
        /// Stores the caller's list itself, not a copy. RefreshPageView later replaces it with a
        /// new list, and ResetDocument sets it to null.
        /// </summary>
        public void SetMarkers(List<ContentControl> markers)
        {
            areaControls = markers;
        }

        /// <summary>
        /// Can return null after ResetDocument until RefreshPageView has run again.
        /// </summary>
        public List<ContentControl> GetMarkers()
        {
            return areaControls;
        }

        private void OnWindowLoaded(object sender, RoutedEventArgs e)
        {
            // Editable mode unlocks the five text boxes and shows the extra menu item and the four
            // buttons. Otherwise they keep the state given in the XAML.
            if (IsEditable())
            {
                MenuItemThree.Visibility = Visibility.Visible;
                TextInputOne.IsReadOnly = false;
                TextInputTwo.IsReadOnly = false;
                TextInputFour.IsReadOnly = false;
                TextInputThree.IsReadOnly = false;
                TextInputFive.IsReadOnly = false;
                ButtonOne.Visibility = Visibility.Visible;
                ButtonThree.Visibility = Visibility.Visible;
                ButtonTwo.Visibility = Visibility.Visible;
                ButtonFour.Visibility = Visibility.Visible;
            }
            // The scale is reset to 1 on every load, whatever the language.
            DesignState.SetScale(1d);
            // For English, options and panels used only in the Chinese layout are hidden.
            if (DesignState.GetLanguage() == DesignState.Language.English)
            {
                DesignState.SetScale(1d);
                RadioOptionTwo.Visibility = Visibility.Collapsed;
                SwatchOne.Visibility = Visibility.Collapsed;
                RadioOptionFour.Visibility = Visibility.Collapsed;
                SwatchThree.Visibility = Visibility.Collapsed;
                RadioOptionThree.Visibility = Visibility.Collapsed;
                SwatchTwo.Visibility = Visibility.Collapsed;
                // Setting a row height to zero removes the row's space. Hiding its contents alone
                // would leave an empty gap in the grid.
                GridThree.RowDefinitions[3].Height = new GridLength(0);
                GridThree.RowDefinitions[5].Height = new GridLength(0);
                GridThree.RowDefinitions[7].Height = new GridLength(0);
                GridFive.RowDefinitions[5].Height = new GridLength(0);
                PanelThree.Visibility = Visibility.Collapsed;
                LabelFourteen.Visibility = Visibility.Collapsed;
                PanelFour.Visibility = Visibility.Collapsed;
                PanelFive.Visibility = Visibility.Collapsed;
                PanelSix.Visibility = Visibility.Collapsed;
                PanelSeven.Visibility = Visibility.Collapsed;
                LabelFifteen.Visibility = Visibility.Collapsed;
                PanelEight.Visibility = Visibility.Collapsed;
                PanelNine.Visibility = Visibility.Collapsed;
                PanelTen.Visibility = Visibility.Collapsed;
                LabelThirteen.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 保存当前选项页的文字设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnSaveSettingsClicked(object sender, RoutedEventArgs e)
        {
            try
            {
                // Each language writes to its own set of settings keys; the English keys end in
                // _en. Tab 0 stores whichever of the two text boxes is visible, matching the
                // choice SelectTabIndex made. A tab index outside 0..3 changes no key, but Save
                // still runs.
                if (DesignState.GetLanguage() == DesignState.Language.Chinese)
                {
                    switch (MainTabs.SelectedIndex)
                    {
                        case 0:
                            if (TextInputOne.Visibility == Visibility.Visible)
                            {
                                Settings.Default.wID_0015 = TextInputOne.Text;
                            }
                            else
                            {
                                Settings.Default.wID_0023 = TextInputTwo.Text;
                            }
                            break;
                        case 1:
                            Settings.Default.wID_0039 = TextInputThree.Text;
                            break;
                        case 2:
                            Settings.Default.wID_0030 = TextInputFour.Text;
                            break;
                        case 3:
                            Settings.Default.wID_0040 = TextInputFive.Text;
                            break;
                    }
                }
                else if (DesignState.GetLanguage() == DesignState.Language.English)
                {
                    switch (MainTabs.SelectedIndex)
                    {
                        case 0:
                            if (TextInputOne.Visibility == Visibility.Visible)
                            {
                                Settings.Default.wID_0015_en = TextInputOne.Text;
                            }
                            else
                            {
                                Settings.Default.wID_0023_en = TextInputTwo.Text;
                            }
                            break;
                        case 1:
                            Settings.Default.wID_0039_en = TextInputThree.Text;
                            break;
                        case 2:
                            Settings.Default.wID_0030_en = TextInputFour.Text;
                            break;
                        case 3:
                            Settings.Default.wID_0040_en = TextInputFive.Text;
                            break;
                    }
                }
                // Persists the settings for both languages after the switch has run.
                Settings.Default.Save();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// 切换选项页时触发事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnTabSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Clears the drag selection and area type choices first, so they do not carry over
                // into the next tab's panel.
                ClearSelectionRectangle(null, null);
                UncheckAreaTypes();
                // Re-runs the panel switch for the newly selected index and highlights its header.
                SelectTab(MainTabs.SelectedIndex);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// 根据状态设置各选项页是否可用并切换到相应的项
        /// </summary>
        /// <param name="openOrClose"></param>
        private void BuildDetailsPanel(Dictionary<string, Dictionary<string, bool>> openOrClose)
        {
            //初始值
            int activeIndex = 0;
            // With no lock map, tab 0 is opened and isAlternateSource is cleared.
            if (openOrClose == null)
            {
                isAlternateSource = false;
            }
            else
            {
                // Each tab's IsEnabled comes from a two-level lookup by resolved keys. A missing
                // key throws KeyNotFoundException, which is not caught here.
                TabMain.IsEnabled = openOrClose[StringResolver.Resolve(1491296695)][StringResolver.Resolve(1491296678)];
                AreaTab.IsEnabled = openOrClose[StringResolver.Resolve(1491296726)][StringResolver.Resolve(1491296678)];
                AntennaTab.IsEnabled = openOrClose[StringResolver.Resolve(1491296705)][StringResolver.Resolve(1491296678)];
                ExportTab.IsEnabled = openOrClose[StringResolver.Resolve(1491296755)][StringResolver.Resolve(1491296678)];

                //锁定其中一个选项
                if (openOrClose[StringResolver.Resolve(1491296726)][StringResolver.Resolve(1491296739)])
                {
                    activeIndex = 2;
                }
                else if (openOrClose[StringResolver.Resolve(1491296705)][StringResolver.Resolve(1491296739)])
                {
                    activeIndex = 1;
                }
                else if (openOrClose[StringResolver.Resolve(1491296755)][StringResolver.Resolve(1491296739)])
                {
                    activeIndex = 3;
                }
            }
            // SelectTabIndex enables the chosen tab even if the lock map has just disabled it.
            SelectTab(activeIndex);
        }

        /// <summary>
        /// 切换选项页 每切换一次就操作TabControl的Item项
        /// </summary>
        /// <param name="activeIndex">当前激活的项</param>
        public void SelectTab(int activeIndex)
        {
            // Always passes isUI as true, so the header is highlighted and the tab is selected.
            SelectTabIndex(activeIndex, true);
        }

        /// <summary>
        /// 切换选项页 每切换一次就操作TabControl的Item项
        /// </summary>
        /// <param name="activeIndex">当前激活的项</param>
        /// <param name="isUI"></param>
        private void SelectTabIndex(int activeIndex, bool isUI)
        {
            //Item项个数
            for (int i = 0; i < MainTabs.Items.Count; i++)
            {
                //转换为TabItem项
                TabItem tabItem = MainTabs.Items[i] as TabItem;
                // Every tab header must be a Border; otherwise `as` gives null and the BorderBrush
                // assignments throw.
                Border border = tabItem.Header as Border;
                //切换的项
                if (i == activeIndex)
                {
                    // The active tab is always enabled. With isUI false it is only enabled, not
                    // highlighted or selected. Other tabs lose their highlight but keep their
                    // enabled state.
                    tabItem.IsEnabled = true;
                    if (isUI)
                    {
                        //边框颜色
                        border.BorderBrush = Brushes.CornflowerBlue;
                        //激活状态
                        tabItem.IsSelected = true;
                    }

                }
                else
                {
                    //边框颜色
                    border.BorderBrush = Brushes.Transparent;
                }
            }

            //更换TabItem操作的界面
            switch (activeIndex)
            {
                case 0:
                    ScrollerTwo.Visibility = Visibility.Collapsed;
                    GridFour.Visibility = Visibility.Collapsed;
                    GridFive.Visibility = Visibility.Collapsed;
                    GridSix.Visibility = Visibility.Collapsed;
                    // With gridVisible true and isAlternateSource false, only TextInputOne shows
                    // and the canvas is hidden. With isAlternateSource true, TextInputTwo and the
                    // canvas show. If both flags are false, the visibility left by the previous
                    // tab stays as it was.
                    if (gridVisible && !isAlternateSource)
                    {
                        TextInputOne.Visibility = Visibility.Visible;
                        TextInputTwo.Visibility = Visibility.Collapsed;
                        CanvasScroller.Visibility = Visibility.Collapsed;
                        GridThree.Visibility = Visibility.Collapsed;
                    }
                    else if (isAlternateSource)
                    {
                        TextInputOne.Visibility = Visibility.Collapsed;
                        TextInputTwo.Visibility = Visibility.Visible;
                        CanvasScroller.Visibility = Visibility.Visible;
                        GridThree.Visibility = Visibility.Visible;
                    }
                    break;
                case 1:
                    CanvasScroller.Visibility = Visibility.Visible;
                    ScrollerTwo.Visibility = Visibility.Collapsed;
                    GridThree.Visibility = Visibility.Collapsed;
                    GridFour.Visibility = Visibility.Visible;
                    GridFive.Visibility = Visibility.Collapsed;
                    GridSix.Visibility = Visibility.Collapsed;
                    // Counts channels on each entry into tab 1, so the panel reflects the current
                    // areas.
                    CountExtraChannels();
                    break;
                case 2:
                    CanvasScroller.Visibility = Visibility.Visible;
                    ScrollerTwo.Visibility = Visibility.Collapsed;
                    GridThree.Visibility = Visibility.Collapsed;
                    GridFour.Visibility = Visibility.Collapsed;
                    GridFive.Visibility = Visibility.Visible;
                    GridSix.Visibility = Visibility.Collapsed;
                    break;
                case 3:
                    CanvasScroller.Visibility = Visibility.Collapsed;
                    ScrollerTwo.Visibility = Visibility.Visible;
                    GridThree.Visibility = Visibility.Collapsed;
                    GridFour.Visibility = Visibility.Collapsed;
                    GridFive.Visibility = Visibility.Collapsed;
                    GridSix.Visibility = Visibility.Visible;
                    // Before the export panel shows, the canvas is selected, area positions are
                    // refreshed and the item list is rebuilt, so the export works from the current
                    // layout.
                    SelectItem(DesignCanvas);
                    RefreshAreaPositions();
                    ResetItemList();
                    break;
            }
        }

        //当前选中项之后的TabItem设为不可用
        private void DisableTabsAfterSelected()
        {
            // Disables every tab after the selected one and leaves earlier tabs as they are. With
            // tab 0 selected and four tabs, tabs 1 to 3 are disabled.
            for (int i = MainTabs.SelectedIndex + 1; i < MainTabs.Items.Count; i++)
            {
                (MainTabs.Items[i] as TabItem).IsEnabled = false;
            }
        }
        


        /// <summary>
        /// 打开文件点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnOpenFileClicked(object sender, RoutedEventArgs e)
        {
            // Compared with ShowDialog's bool? result, so the branch runs only when the dialog
            // returns true; both cancel and null skip it.
            bool moveView = true;
            try
            {
                // If ConfirmSave returns false, the open is cancelled and the current document is
                // left untouched.
                if (!ConfirmSave())
                {
                    return;
                }
                OpenFileDialog openFileDialog = new OpenFileDialog();
                openFileDialog.Filter = StringResolver.Resolve(1491296530);
                if (openFileDialog.ShowDialog() == moveView)
                {
                    if (!string.IsNullOrEmpty(openFileDialog.FileName) || File.Exists(openFileDialog.FileName))
                    {
                        Title = DesignState.LookupResource(StringResolver.Resolve(1491296629));
                        //清空
                        ResetDocument();
                        // Must follow ResetDocument, which sets these fields to null.
                        // RefreshPageView then reads them to choose between PDF and image loading.
                        imagePath = openFileDialog.FileName;
                        imageName = openFileDialog.SafeFileName;
                        sourceFilterIndex = openFileDialog.FilterIndex;
                        //显示图片
                        RefreshPageView();
                        //切换选项
                        SelectTab(0);
                        //判断是否可用
                        DisableTabsAfterSelected();
                        EditMenuItem.IsEnabled = true;
                        // A freshly opened document counts as unsaved, so ConfirmSave will prompt
                        // before it is replaced.
                        DesignState.IsModified = true;
                    }
                }


            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// 新建空白项目点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnNewDocumentClicked(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same sequence as opening a file, but with no image path.
                if (!ConfirmSave())
                {
                    return;
                }
                Title = DesignState.LookupResource(StringResolver.Resolve(1491296629));
                //清空
                ResetDocument();
                //修改标志位
                isBlankDocument = true;
                //显示图片
                RefreshPageView();
                //切换选项
                SelectTab(0);
                //判断是否可用
                DisableTabsAfterSelected();
                EditMenuItem.IsEnabled = true;
                DesignState.IsModified = true;
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// 清空画布目的为了重绘
        /// </summary>
        private void ResetDocument()
        {
            //工具 标记位恢复最初
            ButtonFive.IsEnabled = false;
            // Returns tools, flags and panels to their state for an empty document before a new
            // one loads.
            ClearMicCountButton.IsEnabled = false;
            HasEllipseShape = false;
            //标志位初始化
            gridVisible = false;
            currentFilePath = null;
            // Every new document starts in the isAlternateSource layout for tab 0.
            isAlternateSource = true;
            imagePath = null;
            imageName = null;
            isBlankDocument = false;
            sourceFilterIndex = 0;
            ClearAreas();
            ResetZoom();
            //比例尺组件恢复初始大小和角度
            ContentControl scaleMarker = DesignCanvas.Children.OfType<ContentControl>().First();
            scaleMarker.Width = 76;
            scaleMarker.Height = 100;
            RotateTransform rotateTransform = scaleMarker.RenderTransform as RotateTransform;
            // Reuses an existing RotateTransform. If RenderTransform holds anything else, a new
            // RotateTransform replaces it, so the angle can be reset to 0.
            if (rotateTransform == null)
            {
                rotateTransform = new RotateTransform();
                scaleMarker.RenderTransform = rotateTransform;
            }
            rotateTransform.Angle = 0;
            scaleMarker.InvalidateMeasure();
            // Area list and antenna spinners are dropped. RefreshPageView rebuilds the area list.
            areaControls = null;
            antennaUpDowns = null;
            areaCounter = 0;
            ResetItemList();
            EditMenuItem2.Items.Clear();
            EditMenuItem2.IsEnabled = false;
            DetailsPanel.Children.Clear();
            PanelEleven.Children.Clear();
            // Clearing the undo stack keeps undo from reaching into the previous document.
            DesignState.RevokeStack.Clear();
            AddAreaButton.IsEnabled = false;
            ApplyMicCountButton.IsEnabled = false;
            // ApplyButton mirrors ApplyMicCountButton, which was just disabled, so both end up
            // disabled.
            ApplyButton.IsEnabled = ApplyMicCountButton.IsEnabled;
            ButtonSix.IsEnabled = false;
            if (DesignState.GetLanguage() == DesignState.Language.English)
            {
                PanelOne.Visibility = Visibility.Collapsed;
                GridSeven.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 将图片呈现在Canvas上并记录区域组件
        /// </summary>
        private void RefreshPageView()
        {
            ImageRotator imageRotator;
            // Stays 1 when there is neither an image path nor a blank page, or when the PDF loader
            // returns 1.
            double scale = 1;
            //比例尺组件
            ContentControl scaleMarker = DesignCanvas.Children.OfType<ContentControl>().First();
            // The marker is hidden while the picture loads and shown again at the end in every
            // case.
            scaleMarker.Visibility = Visibility.Hidden;
            //文件路径不为空
            if (!string.IsNullOrEmpty(imagePath))
            {
                //PDF类型文件
                if (sourceFilterIndex == 1)
                {
                    scale = LoadPdfPagesScale();
                }
                //图片类型文件
                else
                {
                    scale = LoadImageFileScale();
                }
                imageRotator = new ImageRotator();
                Image image = DesignCanvas.Children.OfType<Image>().First();
                imageRotator.SetPreview(image);
                imageRotator.SetCanvas(DesignCanvas);
                imageRotator.SetCanvas(this);
                imageRotator.SetContentControl(scaleMarker);
                imageRotator.SetClearButton(AddAreaButton);
                // Each load builds a new context menu for the image from the rotator.
                image.ContextMenu = imageRotator.BuildContextMenu();
                // Sizes the canvas border from the window: width minus 276, height minus 228. A
                // 1280×720 window gives a 1004×492 border.
                CanvasBorder.Width = ActualWidth - 278 + 2;
                CanvasBorder.Height = ActualHeight - 230 + 2;
                // After ResetDocument gridVisible is false, so every open places the marker using
                // the new scale.
                if (!gridVisible)
                {
                    PlaceScaleMarker(scale);
                }
            }
            //新建的白页
            else if (isBlankDocument)
            {
                // With a null image the helper fits a blank page and still returns a scale for the
                // marker.
                scale = FitCanvasToImageWithOptions(DesignCanvas, null, true);
                if (!gridVisible)
                {
                    PlaceScaleMarker(scale);
                }
            }
            scaleMarker.Visibility = Visibility.Visible;
            //每加载一次图像需要保存
            areaControls = new List<ContentControl>();
            foreach (ContentControl item in DesignCanvas.Children.OfType<ContentControl>())
            {
                //区域标注范围
                if (item.Tag != null && item.Tag is AreaModel)
                {
                    areaControls.Add(item);
                }
            }
        }

        /// <summary>
        /// Canvas中的Image组件加载来自图片文件的图像
        /// </summary>
        /// <returns></returns>
        private double LoadImageFileScale()
        {
            BitmapImage bim = new BitmapImage();
            bim.BeginInit();
            // OnLoad reads the whole file during EndInit, so the file is not kept open after
            // loading.
            bim.CacheOption = BitmapCacheOption.OnLoad;
            bim.UriSource = new Uri(imagePath);
            bim.EndInit();
            // Returns the scale computed by FitCanvasToImage for this bitmap.
            return FitCanvasToImage(DesignCanvas, bim);
        }

        /// <summary>
        /// 从目录中读取PDF转换出的图片 读取后删除该目录
        /// </summary>
        /// <param name="dataCollection"></param>
        /// <param name="outFilePath"></param>
        private void LoadImagesFromFolder(ObservableCollection<ImageHolder> dataCollection, string outFilePath)
        {
            try
            {
                // Reads the matching files in a subfolder of the splitter's working directory, in
                // order of creation time, so the picker lists pages in the order the files were
                // written.
                foreach (FileInfo fileInfo in new DirectoryInfo(outFilePath + StringResolver.Resolve(1491296498)).GetFiles(StringResolver.Resolve(1491296618)).OrderBy(t => t.CreationTime))
                {
                    BitmapImage bim = new BitmapImage();
                    bim.BeginInit();
                    // OnLoad decodes each file at once. This is needed because the folder is
                    // deleted in the finally block below.
                    bim.CacheOption = BitmapCacheOption.OnLoad;
                    bim.UriSource = new Uri(fileInfo.FullName);
                    bim.EndInit();
                    //存入图片集合对象
                    dataCollection.Add(new ImageHolder()
                    {
                        PreviewBitmap = bim
                    });
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // The whole working directory is removed whether loading succeeded or failed.
                if (Directory.Exists(outFilePath))
                {
                    Directory.Delete(outFilePath, true);
                }
            }
        }

        /// <summary>
        /// 从PDF文件中读取图片 只涉及PDF文件
        /// </summary>
        /// <returns>缩放比例</returns>
        private double LoadPdfPagesScale()
        {
            // Import mode opens the PDF read-only for taking out its objects.
            PdfDocument pdfDocument = PdfReader.Open(imagePath, PdfDocumentOpenMode.Import);
            ObservableCollection<ImageHolder> imagelists = new ObservableCollection<ImageHolder>();
            foreach (PdfPage pdfPage in pdfDocument.Pages)
            {
                //内容抽取
                PdfDictionary pdfDictionary = pdfPage.Elements.GetDictionary(StringResolver.Resolve(1491296926));
                if (pdfDictionary == null)
                {
                    continue;
                }
                PdfDictionary pdfDictionary2 = pdfDictionary.Elements.GetDictionary(StringResolver.Resolve(1491296905));
                if (pdfDictionary2 == null)
                {
                    continue;
                }
                foreach (PdfItem pdfItem in pdfDictionary2.Elements.Values)
                {
                    PdfReference pdfReference = pdfItem as PdfReference;
                    if (pdfReference == null)
                    {
                        continue;
                    }
                    PdfDictionary pdfDictionary3 = pdfReference.Value as PdfDictionary;
                    if (pdfDictionary3 == null)
                    {
                        continue;
                    }
                    if (pdfDictionary3.Elements.GetString(StringResolver.Resolve(1491296958)) != StringResolver.Resolve(1491296943))
                    {
                        continue;
                    }
                    BitmapImage bitmapImage = DecodeImageXObject(pdfDictionary3);
                    if (bitmapImage == null)
                    {
                        continue;
                    }
                    //存入图片集合对象
                    imagelists.Add(new ImageHolder()
                    {
                        PreviewBitmap = bitmapImage
                    });
                }
            }
            // Exactly one embedded picture is fitted at once, with no dialog.
            if (imagelists.Count == 1)
            {
                return FitCanvasToImage(DesignCanvas, imagelists[0].PreviewBitmap);
            }
            // Created before it is known to be needed; it is only shown when there are several
            // pictures.
            ItemPickerWindow selectImageWindow = new ItemPickerWindow();
            //没有可直接读取的图片 拆分PDF页面
            if (imagelists.Count < 1)
            {
                SplitterWindow optionWindow = new SplitterWindow();
                optionWindow.SetInputPath(imagePath);
                optionWindow.SetFileName(imageName);
                optionWindow.Owner = this;
                bool? result = optionWindow.ShowDialog();
                if (result == true)
                {
                    this.LoadImagesFromFolder(imagelists, optionWindow.GetWorkingDirectory());
                }
            }
            // Nothing found or the splitter cancelled: the canvas is left unchanged and the scale
            // defaults to 1.
            if (imagelists.Count == 0)
            {
                return 1;
            }
            //数组中只有一个 直接显示
            if (imagelists.Count == 1)
            {
                return FitCanvasToImage(DesignCanvas, imagelists[0].PreviewBitmap);
            }
            //从窗口中得到选择的index
            selectImageWindow.SetItems(imagelists);
            selectImageWindow.Owner = this;
            bool? result1 = selectImageWindow.ShowDialog();
            if (result1 == true && selectImageWindow.GetSelectedIndex() > -1)
            {
                return FitCanvasToImage(DesignCanvas, imagelists[selectImageWindow.GetSelectedIndex()].PreviewBitmap);
            }
            return 1;
        }

        /// <summary>
        /// 从Pdf的Dictionary对象得到BitmapImage对象
        /// </summary>
        /// <param name="dictionary"></param>
        /// <returns></returns>
        private BitmapImage DecodeImageXObject(PdfDictionary dictionary)
        {
            BitmapImage bitmapImage = null;
            // Only an object whose name element matches the resolved value is turned into a
            // bitmap; otherwise null is returned and the caller skips it. The stream bytes go to
            // BitmapImage as they are, so they must be in a format WPF can decode by itself.
            if (dictionary.Elements.GetName(StringResolver.Resolve(1491296930)) == StringResolver.Resolve(1491296976))
            {
                byte[] bytes = dictionary.Stream.Value;
                bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                bitmapImage.StreamSource = new MemoryStream(bytes);
                bitmapImage.EndInit();
            }

            return bitmapImage;
        }

        /// <summary>
        /// 初始化右上角比例尺组件
        /// </summary>
        /// <param name="scale">比例值</param>
        private void PlaceScaleMarker(double scale)
        {
            // Puts the marker 20 px from the top and right edges. With a 1000 px canvas and a 76
            // px marker, its left edge is at 904.
            ContentControl areaZoomComponent = DesignCanvas.Children.OfType<ContentControl>().First();
            Canvas.SetLeft(areaZoomComponent, DesignCanvas.Width - areaZoomComponent.Width - 20);
            Canvas.SetTop(areaZoomComponent, 20);
            // The Tag keeps the scale of this load together with the standard length from the
            // default setting for the current language.
            areaZoomComponent.Tag = new ScaleModel()
            {
                OldScale = scale,
                StandardLength = DesignState.GetLanguage() == DesignState.Language.Chinese ? Settings.Default.DefaultScale : Settings.Default.DefaultScaleEN
            };
            RotateMenu rotateMenu = new RotateMenu();
            rotateMenu.SetTargetControl(areaZoomComponent);
            // A new rotate menu is attached on each placement, targeting this marker.
            areaZoomComponent.ContextMenu = rotateMenu.CreateRotateMenu();
            // Each placement also resets the saved project scale to the language default and
            // writes it to the settings.
            Settings.Default.PrjScale = DesignState.GetLanguage() == DesignState.Language.Chinese ? Settings.Default.DefaultScale : Settings.Default.DefaultScaleEN;
            Settings.Default.Save();
        }

        /// <summary>
        /// Frees the GDI handle made by Bitmap.GetHbitmap, which the garbage collector does not
        /// release.
        /// </summary>
        [DllImport("gdi32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// 旋转图像 并重新计算缩放比例
        /// </summary>
        /// <param name="rtf"></param>
        private void RotateImage(System.Drawing.RotateFlipType rtf)
        {
            // WPF has no in-place rotate for this image source. The bitmap is encoded as BMP into
            // memory, loaded as a System.Drawing.Bitmap, rotated or flipped, then turned back into
            // a BitmapSource through an HBITMAP.
            Image image = DesignCanvas.Children.OfType<Image>().First();
            BitmapSource bitmapSource = (BitmapSource)image.Source;
            System.Drawing.Bitmap bitmap = null;
            MemoryStream stream = new MemoryStream();
            try
            {
                //通过内存流做类型转换
                BmpBitmapEncoder enc = new BmpBitmapEncoder();
                enc.Frames.Add(BitmapFrame.Create(bitmapSource));
                enc.Save(stream);
                bitmap = new System.Drawing.Bitmap(stream);
            }
            finally
            {
                stream.Dispose();
            }
            bitmap.RotateFlip(rtf);
            //image获取加载
            IntPtr hBitmap = bitmap.GetHbitmap();
            BitmapSource bitmapSourcei;
            try
            {
                bitmapSourcei = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            }
            finally
            {
                DeleteObject(hBitmap);
                bitmap.Dispose();
            }
            image.Source = bitmapSourcei;
            // The scale is recomputed for the new pixel size; a 90° turn swaps width and height.
            // The marker is then placed again and its Tag is reset.
            double scale = ApplyImageScale(DesignCanvas, image, bitmapSourcei);
            PlaceScaleMarker(scale);
        }

        /// <summary>
        /// 菜单栏保存按钮点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnSaveClicked(object sender, RoutedEventArgs e)
        {
            bool moveView = true;
            try
            {
                // With no saved path yet, the user is asked for a file. Otherwise the current file
                // is overwritten without a prompt.
                if (string.IsNullOrEmpty(this.currentFilePath) && !File.Exists(this.currentFilePath))
                {
                    SaveFileDialog saveFileDialog = new SaveFileDialog();
                    saveFileDialog.Filter = StringResolver.Resolve(1491296963);
                    if (saveFileDialog.ShowDialog() == moveView)
                    {
                        this.SaveProject(saveFileDialog.FileName);
                        // Path and title change only after SaveProject returns, so a failed save
                        // keeps the previous path.
                        this.currentFilePath = saveFileDialog.FileName;
                        Title = DesignState.LookupResource(StringResolver.Resolve(1491296629)) + StringResolver.Resolve(1491296797) + saveFileDialog.SafeFileName;
                    }
                }
                else
                {
                    this.SaveProject(this.currentFilePath);
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// 另存按钮点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnSaveAsClicked(object sender, RoutedEventArgs e)
        {
            bool moveView = true;
            try
            {
                // Always asks for a target. A successful save makes it the current file.
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.Filter = StringResolver.Resolve(1491296963);
                if (saveFileDialog.ShowDialog() == moveView)
                {
                    this.SaveProject(saveFileDialog.FileName);
                    this.currentFilePath = saveFileDialog.FileName;
                    Title = DesignState.LookupResource(StringResolver.Resolve(1491296629)) + StringResolver.Resolve(1491296797) + saveFileDialog.SafeFileName;
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// 输出压缩文件 先写入临时目录 再打包为指定文件
        /// </summary>
        /// <param name="Saveoutput">保存的路径</param>
        private void SaveProject(string Saveoutput)
        {
            // Expects a full path that contains a backslash, as the save dialog supplies. The
            // directory part is taken up to the last backslash.
            string outFilePath = Saveoutput.Substring(0, Saveoutput.LastIndexOf('\\'));
            try
            {
                //建立目录
                outFilePath = outFilePath + StringResolver.Resolve(1491296786) + new Random().Next().ToString();
                if (!Directory.Exists(outFilePath))
                {
                    Directory.CreateDirectory(outFilePath);
                    File.SetAttributes(outFilePath, FileAttributes.Hidden);
                }

                // Settings are written in both branches.
                SaveSettings(outFilePath);

                // Without isAlternateSource, only the settings are packed, and the modified flag
                // is not cleared.
                if (!isAlternateSource)
                {
                    CreateArchive(outFilePath, Saveoutput);
                    return;
                }

                XElement xtabStates = null, xcanvasImage = null;
                XElement xgridSettings = null, xmanualState = null;
                XElement xareaObject = null;

                // Each step fills its element through ref. An element left null is ignored by the
                // XElement constructor, so it is simply missing from the file.
                ExportTabStates(ref xtabStates);
                SaveCanvasImage(outFilePath, ref xcanvasImage);
                ExportGridSettings(outFilePath, ref xgridSettings);
                ExportManualState(outFilePath, ref xmanualState);
                BuildXml(ref xareaObject);

                //新建XDocument
                XDocument xDoc = new XDocument(
                new XElement(StringResolver.Resolve(1491296778), xtabStates, xcanvasImage, xgridSettings, xmanualState, xareaObject));
                //XML文档输出
                xDoc.Save(outFilePath + StringResolver.Resolve(1491296831));

                //打包outFilePath成指定类型的文件
                CreateArchive(outFilePath, Saveoutput);
                //修改标志位
                DesignState.IsModified = false;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Runs in every case, including the early return, so only the packed file remains.
                if (Directory.Exists(outFilePath))
                {
                    Directory.Delete(outFilePath, true);
                }
            }
        }
    }
}
