/*
 * Restores a saved project from a folder path into the main window. ImportData reads the project's
 * XML data file into tab, window-size, analysis, antenna and report values through its ref
 * parameters, and those are the inputs ImportMapping takes. ImportMapping loads the saved drawing
 * canvas, swaps it into the window, and then runs InitForMapping, ImportAnalysis (which uses
 * InitForAnalysis, AddMicToPanel, ImportAntenna and ImportReport) and InitForAntenna in that
 * order. These steps share canvasArea, _areaList and _listInputMic: InitForAnalysis rebuilds the
 * area and input lists from the canvas, and InitForAntenna then walks the areas in _areaList.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Shapes;
using System.Windows.Media;
using Microsoft.Win32;
using Xceed.Wpf.Toolkit;
using System.Windows.Controls.Primitives;

namespace EasyWxDesign
{
    /// <summary>
    /// MainWnd.ImportLoad.cs
    /// </summary>
    public partial class MainWnd : Window
    {
        /// <summary>
        /// インポートデータ
        /// </summary>
        /// <param name="path"></param>
        private void ImportData(string path, ref Dictionary<string, Dictionary<string, bool>> dicTab, ref bool? btnMappingEnabled, ref double? width, ref double? height, ref Dictionary<string, object> dicAnalysis, ref Dictionary<string, bool> dicAntenna, ref Dictionary<string, string> dicReport)
        {
            // データファイル
            string strFileName = path + DATA_FILE;
            // If the data file is absent, nothing is assigned, so every ref argument keeps the
            // value the caller passed in.
            if(File.Exists(strFileName))
            {
                // ロード
                XDocument doc = XDocument.Load(strFileName);

                // tabタグ（Excel出力の可否）
                XElement eleTab = doc.Root.Element(XE_TAB);
                // dicTab is always replaced when the file exists. The tab element and all four of
                // its child elements are required; a missing one makes the Element(...).Value
                // chain throw.
                dicTab = new Dictionary<string, Dictionary<string, bool>>();
                // Key=配置図
                XElement eleTabLoad = eleTab.Element(XE_TAB_MAPPING);
                // Each tab entry is a fresh two-key dictionary (enabled and selected), parsed with
                // Convert.ToBoolean, so the stored text must be "True" or "False" in any letter
                // case.
                Dictionary<string, bool> dicTabLoad = new Dictionary<string, bool>();
                dicTabLoad.Add(XE_IS_ENABLED, Convert.ToBoolean(eleTabLoad.Element(XE_IS_ENABLED).Value));
                dicTabLoad.Add(XE_IS_SELECTED, Convert.ToBoolean(eleTabLoad.Element(XE_IS_SELECTED).Value));
                dicTab.Add(XE_TAB_MAPPING, dicTabLoad);
                // Key=エリア濃淡度
                eleTabLoad = eleTab.Element(XE_TAB_ANALYSIS);
                dicTabLoad = new Dictionary<string, bool>();
                dicTabLoad.Add(XE_IS_ENABLED, Convert.ToBoolean(eleTabLoad.Element(XE_IS_ENABLED).Value));
                dicTabLoad.Add(XE_IS_SELECTED, Convert.ToBoolean(eleTabLoad.Element(XE_IS_SELECTED).Value));
                dicTab.Add(XE_TAB_ANALYSIS, dicTabLoad);
                // Key=アンテナ配置
                eleTabLoad = eleTab.Element(XE_TAB_ANTENNA);
                if (Convert.ToBoolean(eleTabLoad.Element(XE_IS_ENABLED).Value)) dicTabLoad[XE_IS_ENABLED] = true;
                // A new dictionary is needed here because the previous one is already stored in
                // dicTab under the analysis key.
                dicTabLoad = new Dictionary<string, bool>();
                dicTabLoad.Add(XE_IS_ENABLED, Convert.ToBoolean(eleTabLoad.Element(XE_IS_ENABLED).Value));
                dicTabLoad.Add(XE_IS_SELECTED, Convert.ToBoolean(eleTabLoad.Element(XE_IS_SELECTED).Value));
                dicTab.Add(XE_TAB_ANTENNA, dicTabLoad);
                // Key=報告書出力
                eleTabLoad = eleTab.Element(XE_TAB_REPORT);
                dicTabLoad = new Dictionary<string, bool>();
                dicTabLoad.Add(XE_IS_ENABLED, Convert.ToBoolean(eleTabLoad.Element(XE_IS_ENABLED).Value));
                dicTabLoad.Add(XE_IS_SELECTED, Convert.ToBoolean(eleTabLoad.Element(XE_IS_SELECTED).Value));
                dicTab.Add(XE_TAB_REPORT, dicTabLoad);

                // マッピング
                XElement eleMapping = doc.Root.Element(XE_MAPPING);
                // The mapping, analysis, antenna and report sections are optional: when one is
                // missing, the matching ref argument keeps its incoming value instead of being
                // reset.
                if (eleMapping != null)
                {
                    // A null btnMappingEnabled, meaning no mapping section, is later treated as
                    // false by ImportMapping.
                    btnMappingEnabled = Convert.ToBoolean(eleMapping.Element(XE_BTN_IS_ENABLED).Value);
                    if (eleMapping.Element(XE_WINDOW_WIDTH) != null && eleMapping.Element(XE_WINDOW_HEIGHT) != null)
                    {
                        // The saved size replaces the current one only when both saved values are
                        // strictly larger. With a current size of 800x600, a saved 1024x768 is
                        // taken, but a saved 1024x500 is not. If width or height is null, the
                        // lifted comparison is false and nothing changes.
                        if (Convert.ToDouble(eleMapping.Element(XE_WINDOW_WIDTH).Value) > width && Convert.ToDouble(eleMapping.Element(XE_WINDOW_HEIGHT).Value) > height)
                        {
                            width = Convert.ToDouble(eleMapping.Element(XE_WINDOW_WIDTH).Value);
                            height = Convert.ToDouble(eleMapping.Element(XE_WINDOW_HEIGHT).Value);
                        }
                    }
                }

                // 解析
                XElement eleAnalysis = doc.Root.Element(XE_ANALYSIS);
                if (eleAnalysis != null)
                {
                    // The three flags are stored as boxed bools, while the per-area mic values
                    // further down stay as raw strings and are converted only where they are read.
                    dicAnalysis = new Dictionary<string, object>();
                    dicAnalysis.Add(XE_BTN_IS_ENABLED, Convert.ToBoolean(eleAnalysis.Element(XE_BTN_IS_ENABLED).Value));
                    dicAnalysis.Add(XE_IS_CHECKED, Convert.ToBoolean(eleAnalysis.Element(XE_IS_CHECKED).Value));
                    dicAnalysis.Add(XE_IS_NG, Convert.ToBoolean(eleAnalysis.Element(XE_IS_NG).Value));

                    Dictionary<string, object> dicMic = new Dictionary<string, object>();
                    // Every child of the mic element becomes one entry keyed by its element name.
                    // AddMicToPanel later looks these entries up as XE_AREA plus the area number.
                    foreach (XElement eleMic in eleAnalysis.Element(XE_MIC).Elements())
                    {
                        Dictionary<string, object> dicMicOne = new Dictionary<string, object>();
                        dicMicOne.Add(XE_COUNT, eleMic.Element(XE_COUNT).Value);
                        // The input-count element is optional, but the key is always added,
                        // holding null when the element is absent, so readers must check for null
                        // rather than only for the key.
                        if (eleMic.Element(XE_INPUT_COUNT) != null)
                            dicMicOne.Add(XE_INPUT_COUNT, eleMic.Element(XE_INPUT_COUNT).Value);
                        else
                            dicMicOne.Add(XE_INPUT_COUNT, null);
                        dicMicOne.Add(XE_IS_ERR, eleMic.Element(XE_IS_ERR).Value);

                        // When element names repeat, the first one wins and later duplicates are
                        // silently skipped.
                        if (!dicMic.ContainsKey(eleMic.Name.LocalName))
                            dicMic.Add(eleMic.Name.LocalName, dicMicOne);
                    }
                    dicAnalysis.Add(XE_MIC, dicMic);
                }

                // アンテナ
                XElement eleAntenna = doc.Root.Element(XE_ANTENNA);
                if (eleAntenna != null)
                {
                    // All three antenna flags are required once the antenna section exists.
                    dicAntenna = new Dictionary<string, bool>();
                    dicAntenna.Add(XE_BTN_IS_ENABLED, Convert.ToBoolean(eleAntenna.Element(XE_BTN_IS_ENABLED).Value));
                    dicAntenna.Add(XE_COMPLETE_IS_NG, Convert.ToBoolean(eleAntenna.Element(XE_COMPLETE_IS_NG).Value));
                    dicAntenna.Add(XE_RECOMMENDATION_IS_NG, Convert.ToBoolean(eleAntenna.Element(XE_RECOMMENDATION_IS_NG).Value));
                }

                // 報告書
                XElement eleReport = doc.Root.Element(XE_REPORT);
                if (eleReport != null)
                {
                    dicReport = new Dictionary<string, string>();
                    // Each report child is stored by name with its text value. Unlike the mic
                    // loop, a duplicate name here makes Dictionary.Add throw ArgumentException.
                    foreach (XElement l_eleReport in eleReport.Elements())
                    {
                        dicReport.Add(l_eleReport.Name.LocalName, l_eleReport.Value);
                    }
                }
            }
        }

        /// <summary>
        /// マッピングインポート
        /// </summary>
        private void ImportMapping(string path, bool? btnMappingEnabled, double? width, double? height, Dictionary<string, object> dicAnalysis, Dictionary<string, bool> dicAntenna, Dictionary<string, string> dicReport)
        {
            // The mapping file must exist for anything to happen. When present, the mic file is
            // preferred, then the antenna file, then the mapping file, so the canvas is loaded
            // from the most advanced saved stage available.
            if (File.Exists(path + MAPPING_FILE))
            {
                FileStream fs;

                if (File.Exists(path + MIC_FILE))
                    fs = new FileStream(path + MIC_FILE, FileMode.Open);
                else if (File.Exists(path + ANTENNA_FILE))
                    fs = new FileStream(path + ANTENNA_FILE, FileMode.Open);
                else if (File.Exists(path + MAPPING_FILE))
                    fs = new FileStream(path + MAPPING_FILE, FileMode.Open);
                else
                    throw new Exception();

                // The using block disposes the stream once the canvas is built, even if loading or
                // setup throws.
                using (fs)
                {
                    // 配置図読み込み
                    Canvas loadedCanvas = Common.LoadCanvas(fs);

                    // 初期化
                    Init();

                    // The loaded canvas is read before Init() is called, so an exception from
                    // LoadCanvas leaves the current window state as it was. canvasArea is assigned
                    // only after Init() runs.
                    canvasArea = loadedCanvas;

                    miAreaSetting.IsEnabled = true;
                    // 背景イメージあり
                    if (File.Exists(path + IMAGE_FILE))
                    {
                        // The background image is referenced from the project folder, and the
                        // saved window size is applied only when a background image exists and
                        // both dimensions are non-null.
                        _imageFileName = path + IMAGE_FILE;
                        _imageSafeFileName = IMAGE_SAFE_FILE;
                        if (width != null && height != null)
                        {
                            this.Width = Convert.ToDouble(width);
                            this.Height = Convert.ToDouble(height);
                        }
                    }
                    // 背景イメージなし
                    else
                        _isNotImage = true;
                    // This flag marks the current project as imported rather than newly created.
                    _isImportPrj = true;

                    SetTabItemHeaderAndNavigation(0);
                    SetTabItemNoEnabled();

                    // The previous canvas is detached from the grid before the loaded one is
                    // added. Mouse handlers are attached to the new canvas because it was built
                    // from the file and has none.
                    grdArea.Children.Clear();
                    grdArea.Children.Add(canvasArea);
                    canvasArea.MouseLeftButtonDown += new MouseButtonEventHandler(canvasArea_MouseLeftButtonDown);
                    canvasArea.MouseRightButtonDown += new MouseButtonEventHandler(canvasArea_MouseRightButtonDown);
                    canvasArea.MouseMove += new MouseEventHandler(canvasArea_MouseMove);
                    canvasArea.PreviewMouseWheel += new MouseWheelEventHandler(canvasArea_PreviewMouseWheel);
                }

                // 背景設定
                CanvasBackgroundInit();
                // 配置図更新
                InitForMapping();

                // The nullable value is compared with true, so both null and false disable the
                // button.
                btnComplete.IsEnabled = btnMappingEnabled == true ? true : false;

                // When analysis data exists, this rebuilds _areaList from the canvas, and
                // InitForAntenna below then iterates that rebuilt list.
                ImportAnalysis(path, dicAnalysis, dicAntenna, dicReport);

                InitForAntenna();

                // First throws InvalidOperationException if the canvas has no ContentControl
                // child. The first one found receives ScaleStyle and a ScaleMenu context menu.
                ContentControl scaleControl = canvasArea.Children.OfType<ContentControl>().First<ContentControl>();
                ScaleMenu menu = new ScaleMenu();
                menu.ScaleControl = scaleControl;
                scaleControl.Style = this.FindResource("ScaleStyle") as Style;
                scaleControl.ContextMenu = menu.CreateScaleMenu();
            }
        }

        /// <summary>
        /// マッピング初期化
        /// </summary>
        private void InitForMapping()
        {
            // This is set when any area holds at least one ContentControl child, and it drives the
            // enabled state of both show/hide buttons after the loop.
            bool bHasAntenna = false;
            foreach (ContentControl areaControl in _areaList)
            {
                AreaModel area = areaControl.Tag as AreaModel;
                // An ID of 0 is replaced with the area's Number. _maxAreaID is only raised, so
                // afterwards it is at least the largest ID among the listed areas.
                if (area.ID == 0) area.ID = area.Number;
                if (area.ID > _maxAreaID) _maxAreaID = area.ID;
                // A missing type is derived from IsSR200: true gives SR200, and false or null
                // gives SR152.
                if (area.AreaType == null) area.AreaType = area.IsSR200 == true ? Common.AreaType.SR200 : Common.AreaType.SR152;
                areaControl.Template = this.FindResource("AreaTemplate") as ControlTemplate;
                // Each area gets its template, key handler and a new AreaMenu wired to the shared
                // buttons and the canvas. The menu receives _areaList itself, not a copy.
                areaControl.KeyDown += new KeyEventHandler(Area_KeyDown);
                AreaMenu menu = new AreaMenu();
                menu.SenderControl = areaControl;
                menu.CanvasDrawing = canvasArea;
                menu.AreaList = _areaList;
                menu.BtnComplete = btnComplete;
                menu.MainMenu = miAreaSetting;
                menu.BtnAnttenaOK = btnAntennaOK;
                menu.btnShowHideCoverArea = btnShowHideCoverArea;
                menu.btnShowHideCoverArea1 = btnShowHideCoverArea1;
                areaControl.ContextMenu = menu.CreateMenu();

                Canvas cv = areaControl.Content as Canvas;
                if (cv.Children.OfType<ContentControl>().Count() > 0) bHasAntenna = true;

                // Only the four known types get a background colour; any other type keeps the
                // background it was loaded with.
                if (area.AreaType == Common.AreaType.SR200A)
                    areaControl.Background = Brushes.Aquamarine;
                else if (area.AreaType == Common.AreaType.SR200)
                    areaControl.Background = new SolidColorBrush(Color.FromRgb(0x78, 0x78, 0xde));
                else if (area.AreaType == Common.AreaType.SR152)
                    areaControl.Background = Brushes.Plum;
                else if (area.AreaType == Common.AreaType.SR100)
                    areaControl.Background = new SolidColorBrush(Color.FromRgb(0xff, 0xcc, 0x99));

                // The first child of the area's canvas must be the label TextBlock. The two
                // localized words looked up here are stripped from its text before the shared font
                // settings are applied.
                TextBlock txt = (areaControl.Content as Canvas).Children[0] as TextBlock;
                txt.Text = txt.Text.Replace(Common.GetWord("wID_1059"), "").Replace(Common.GetWord("wID_1060"), "");
                txt.FontWeight = Common.AreaFontWeight;
                txt.FontSize = Common.AreaFontSize;

            }
            // Both show/hide buttons are set on every call, so importing a drawing without
            // antennas also disables them.
            if (bHasAntenna)
            {
                btnShowHideCoverArea.IsEnabled = true;
                btnShowHideCoverArea1.IsEnabled = true;
            }
            else
            {
                btnShowHideCoverArea.IsEnabled = false;
                btnShowHideCoverArea1.IsEnabled = false;
            }

        }

        /// <summary>
        /// 解析インポート設定
        /// </summary>
        /// <param name="path"></param>
        /// <param name="dicAnalysis"></param>
        /// <param name="dicAntenna"></param>
        /// <param name="dicReport"></param>
        private void ImportAnalysis(string path, Dictionary<string, object> dicAnalysis, Dictionary<string, bool> dicAntenna, Dictionary<string, string> dicReport)
        {
            // Without analysis data, the antenna settings are still applied, after
            // MicAnalysisLoaded(), but the report is never imported and the analysis buttons are
            // left as they are.
            if (dicAnalysis == null)
            {
                if (dicAntenna != null)
                {
                    MicAnalysisLoaded();
                    ImportAntenna(path, dicAntenna);
                }
                return;
            }

            // マイク解析
            InitForAnalysis(dicAnalysis);

            // The input-complete button mirrors the analysis button's enabled state.
            btnAnalysis.IsEnabled = Convert.ToBoolean(dicAnalysis[XE_BTN_IS_ENABLED]);
            btnInputComplete.IsEnabled = btnAnalysis.IsEnabled;

            // アンテナ
            if (dicAntenna != null)
            {
                ImportAntenna(path, dicAntenna);
            }

            // 報告書
            if (Convert.ToBoolean(dicAnalysis[XE_IS_CHECKED]))
            {
                // The report is restored only when the analysis was checked and report data was
                // found.
                if (dicReport != null)
                {
                    ImportReport(dicReport);
                }
            }
        }

        /// <summary>
        /// 解析初期化
        /// </summary>
        private void InitForAnalysis(Dictionary<string, object> dicAnalysis)
        {
            // Both lists start empty and are refilled below from the canvas, so earlier entries
            // are dropped.
            _areaList = new List<ContentControl>();
            _listInputMic = new List<IntegerUpDown>();

            // There are three header variants. Checked with NG gives a two-row grid with red text;
            // checked without NG gives a single row with blue text; not checked gives a single
            // centred TextBlock.
            if (Convert.ToBoolean(dicAnalysis[XE_IS_CHECKED]))
            {
                if (Convert.ToBoolean(dicAnalysis[XE_IS_NG]))
                {
                    //解析結果
                    Grid gridTitle = new Grid();
                    gridTitle.RowDefinitions.Add(new RowDefinition());
                    gridTitle.RowDefinitions.Add(new RowDefinition());
                    gridTitle.ColumnDefinitions.Add(new ColumnDefinition());
                    gridTitle.ColumnDefinitions.Add(new ColumnDefinition());
                    
                    TextBlock txbTitle1 = new TextBlock() { Text = Common.GetWord("wID_1122"), FontSize = 14, VerticalAlignment = VerticalAlignment.Center, HorizontalAlignment = HorizontalAlignment.Center };
                    TextBlock txbTitle2 = new TextBlock() { Text = Common.GetWord("wID_1123"), FontSize = 14, Foreground = Brushes.Red, VerticalAlignment = VerticalAlignment.Center, HorizontalAlignment = HorizontalAlignment.Center };
                    TextBlock txbTitle3 = new TextBlock() { Text = Common.GetWord("wID_1128"), FontSize = 14, Foreground = Brushes.Red, TextWrapping = TextWrapping.Wrap, VerticalAlignment = VerticalAlignment.Center, HorizontalAlignment = HorizontalAlignment.Center };

                    Grid.SetRow(txbTitle1, 0);
                    Grid.SetColumn(txbTitle1, 0);
                    gridTitle.Children.Add(txbTitle1);

                    Grid.SetRow(txbTitle2, 0);
                    Grid.SetColumn(txbTitle2, 1);
                    gridTitle.Children.Add(txbTitle2);

                    Grid.SetRow(txbTitle3, 1);
                    Grid.SetColumn(txbTitle3, 0);
                    Grid.SetColumnSpan(txbTitle3, 2);
                    gridTitle.Children.Add(txbTitle3);

                    // Inserting at index 0 keeps the header above the per-area rows that
                    // AddMicToPanel appends later in this method.
                    panelMicAnalysis.Children.Insert(0, gridTitle);
                }
                else
                {
                    Grid gridTitle = new Grid();
                    gridTitle.ColumnDefinitions.Add(new ColumnDefinition());
                    gridTitle.ColumnDefinitions.Add(new ColumnDefinition());

                    TextBlock txbTitle1 = new TextBlock() { Text = Common.GetWord("wID_1122"), FontSize = 14, VerticalAlignment = VerticalAlignment.Center, HorizontalAlignment = HorizontalAlignment.Center };
                    TextBlock txbTitle2 = new TextBlock() { Text = Common.GetWord("wID_1127"), FontSize = 14, Foreground = Brushes.Blue, VerticalAlignment = VerticalAlignment.Center, HorizontalAlignment = HorizontalAlignment.Center };

                    Grid.SetRow(txbTitle1, 0);
                    Grid.SetColumn(txbTitle1, 0);
                    gridTitle.Children.Add(txbTitle1);

                    Grid.SetRow(txbTitle2, 0);
                    Grid.SetColumn(txbTitle2, 1);
                    gridTitle.Children.Add(txbTitle2);

                    panelMicAnalysis.Children.Insert(0, gridTitle);
                }
            }
            else
            {
                // Here the text is appended rather than inserted, so it lands after any children
                // the panel already holds.
                panelMicAnalysis.Children.Add(new TextBlock() { Text = Common.GetWord("wID_1124"), FontSize = 14, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center });
            }

            // Any ContentControl whose Tag is an AreaModel is treated as an area. Every other
            // ContentControl gets ScaleStyle, its context menu removed, and a centred transform
            // origin.
            foreach (ContentControl cont in canvasArea.Children.OfType<ContentControl>())
            {
                if (cont.Tag != null && cont.Tag is AreaModel)
                {
                    // エリア
                    cont.Template = this.FindResource("AreaTemplate") as ControlTemplate;
                    cont.KeyDown += new KeyEventHandler(Area_KeyDown);
                    _areaList.Add(cont);

                    // エリアの子供
                    Canvas cv = cont.Content as Canvas;
                    // Inside an area, ContentControl children are antennas. Every other child is
                    // expected to be a TextBlock, and a child of another type would make txbTitle
                    // null and throw on .Text.
                    for (int i = 0; i < cv.Children.Count; i++)
                    {
                        ContentControl wxAntennaControl = cv.Children[i] as ContentControl;
                        if (wxAntennaControl != null)
                        {
                            // アンテナ（皿）
                            wxAntennaControl.Template = this.FindResource("AntennaTemplate") as ControlTemplate;
                        }
                        else
                        {
                            //エリア名
                            TextBlock txbTitle = cv.Children[i] as TextBlock;
                            // アンテナ（パネル）に入力液晶追加
                            _listInputMic.Add(AddMicToPanel(dicAnalysis, txbTitle.Text.Split('\n')[0], (cont.Tag as AreaModel).Number));
                        }
                    }
                }
                else
                {
                    // スケール

                    cont.Style = this.FindResource("ScaleStyle") as Style;
                    // Setting ContextMenu to null removes any context menu the control was loaded
                    // with.
                    cont.ContextMenu = null;
                    cont.RenderTransformOrigin = new Point(0.5, 0.5);
                }
            }
        }

        /// <summary>
        /// アンテナ（パネル）に入力液晶追加
        /// </summary>
        /// <param name="dicAnalysis"></param>
        /// <param name="areaName"></param>
        /// <param name="areaNumber"></param>
        /// <returns></returns>
        private IntegerUpDown AddMicToPanel(Dictionary<string, object> dicAnalysis, string areaName, int areaNumber)
        {
            // The row is 60 high with 5-unit padding rows at the top and bottom. The name sits in
            // the first column of row 1, and the label, input and unit text share row 2 across the
            // three columns.
            Grid grid = new Grid() { Height = 60 };
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(5) });
            grid.RowDefinitions.Add(new RowDefinition());
            grid.RowDefinitions.Add(new RowDefinition());
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(5) });
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(DLIM_MAX) });
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(30) });

            TextBlock txb = new TextBlock() { Text = areaName, FontSize = 14, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };
            grid.Children.Add(txb);
            Grid.SetRow(txb, 1);
            Grid.SetColumn(txb, 0);

            TextBlock txb2 = new TextBlock() { Text = Common.GetWord("wID_1125"), FontSize = 14, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };
            grid.Children.Add(txb2);
            Grid.SetRow(txb2, 2);
            Grid.SetColumn(txb2, 0);

            // The spinner is hidden and negatives are blocked by Minimum = 0. Tag carries the area
            // number.
            IntegerUpDown txt = new IntegerUpDown() { ShowButtonSpinner = false, Minimum = 0, FontSize = 14, Tag = areaNumber };
            // For area number 3, the key is XE_AREA followed by "3". A missing key throws
            // KeyNotFoundException, so every area on the canvas needs a matching mic entry.
            Dictionary<string, object> dicAnalysisArea = (dicAnalysis[XE_MIC] as Dictionary<string, object>)[XE_AREA + areaNumber] as Dictionary<string, object>;
            // Colours are applied only when the analysis was checked. The error flag is the raw
            // string from the file, converted here, so the error state gives red on white and
            // anything else gives blue on white.
            if (Convert.ToBoolean(dicAnalysis[XE_IS_CHECKED]))
            {
                if (Convert.ToBoolean(dicAnalysisArea[XE_IS_ERR]))
                {
                    txt.Background = Brushes.Red;
                    txt.Foreground = Brushes.White;
                }
                else
                {
                    txt.Background = Brushes.White;
                    txt.Foreground = Brushes.Blue;
                }
            }
            // The user-entered count is preferred over the stored count. ImportData always adds
            // the input-count key, so the null check is what makes the fallback happen. For
            // example, an input of 12 with a count of 10 shows 12.
            if (dicAnalysisArea.ContainsKey(XE_INPUT_COUNT) && dicAnalysisArea[XE_INPUT_COUNT] != null)
                txt.Text = dicAnalysisArea[XE_INPUT_COUNT].ToString();
            else if (dicAnalysisArea.ContainsKey(XE_COUNT) && dicAnalysisArea[XE_COUNT] != null)
                txt.Text = dicAnalysisArea[XE_COUNT].ToString();
            else
                txt.Text = "";
            // The handler is subscribed after Text is set, so the initial value loaded from the
            // file does not reach Txt_ValueChanged.
            txt.ValueChanged += new RoutedPropertyChangedEventHandler<object>(Txt_ValueChanged);
            grid.Children.Add(txt);
            Grid.SetRow(txt, 2);
            Grid.SetColumn(txt, 1);

            TextBlock txb3 = new TextBlock() { Text = Common.GetWord("wID_1126"), FontSize = 14, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };
            grid.Children.Add(txb3);
            Grid.SetRow(txb3, 2);
            Grid.SetColumn(txb3, 2);

            panelMicAnalysis.Children.Add(grid);

            return txt;
        }

        /// <summary>
        /// アンテナ設定インポート
        /// </summary>
        /// <param name="path"></param>
        /// <param name="dicAntenna"></param>
        private void ImportAntenna(string path, Dictionary<string, bool> dicAntenna)
        {
            // The labels are shown when either NG flag is set. When both are set, the completion
            // message wins over the recommendation message.
            if (dicAntenna[XE_COMPLETE_IS_NG] || dicAntenna[XE_RECOMMENDATION_IS_NG])
            {
                lblErr.Text = dicAntenna[XE_COMPLETE_IS_NG] ? Common.GetWord("wID_1121") : Common.GetWord("wID_1148");
                lblCheck.Visibility = Visibility.Visible;
                lblNG.Visibility = Visibility.Visible;
                lblErr.Visibility = Visibility.Visible;
            }
            else
            {
                lblCheck.Visibility = Visibility.Collapsed;
                lblNG.Visibility = Visibility.Collapsed;
                lblErr.Visibility = Visibility.Collapsed;
            }

            // The OK button follows the saved flag, although InitForAntenna may later enable it if
            // any antenna is present.
            btnAntennaOK.IsEnabled = dicAntenna[XE_BTN_IS_ENABLED];
        }

        /// <summary>
        /// アンテナ配置初期化
        /// </summary>
        private void InitForAntenna()
        {

            // This is set when any area has an antenna. It can only enable btnAntennaOK, never
            // disable it.
            bool bHasAntenna = false;
            // エリア
            foreach (ContentControl areaControl in _areaList)
            {
                // アンテナ
                IEnumerable<ContentControl> wxAntennaList = (areaControl.Content as Canvas).Children.OfType<ContentControl>();

                int count = wxAntennaList.Count();
                if (count > 0)
                {
                    bHasAntenna = true;
                }
                // Antennas are renumbered from 1 in child order within each area, so the saved
                // numbering is replaced by position.
                for (int i = 0; i < count; i++)
                {
                    ContentControl control = wxAntennaList.ElementAt(i);
                    control.Template = this.FindResource("AntennaTemplate") as ControlTemplate;
                    Grid grid = control.Content as Grid;
                    // An antenna whose content is a bare StackPanel is upgraded to a Grid, with
                    // the StackPanel at index 0 and a MoveThumb at index 1. This matches the
                    // layout the else branch and the font loop below rely on.
                    if (grid == null)
                    {
                        StackPanel sp = control.Content as StackPanel;
                        // Content is cleared first because a WPF element can have only one logical
                        // parent, and the StackPanel must be detached before the new Grid can take
                        // it.
                        control.Content = null;
                        Grid g = new Grid { Children = { sp } };
                        MoveThumb move = new MoveThumb();
                        move.Cursor = Cursors.SizeAll;
                        move.Template = this.FindResource("AntennaMoveTemplate") as ControlTemplate;
                        move.DataContext = control;
                        g.Children.Add(move);
                        grid = g;
                        control.Content = g;
                    }
                    else
                    {
                        // An existing Grid must already have its MoveThumb at index 1, which gets
                        // a fresh template and DataContext.
                        MoveThumb move = grid.Children[1] as MoveThumb;
                        move.Template = this.FindResource("AntennaMoveTemplate") as ControlTemplate;
                        move.DataContext = control;

                        // An Ellipse as the last child means the coverage range was saved as
                        // shown. The flag is set and the range is redrawn for this antenna.
                        if (grid.Children[grid.Children.Count - 1] is Ellipse)
                        {
                            _IsShowAreaCoverage = true;
                            Common.Draw_Antenna_RSSI_Valid_Range(control);
                        }
                    }

                    // Child 0 must be the StackPanel, and only its TextBlocks get the shared area
                    // font settings.
                    foreach (TextBlock txt in (grid.Children[0] as StackPanel).Children.OfType<TextBlock>())
                    {
                        txt.FontWeight = Common.AreaFontWeight;
                        txt.FontSize = Common.AreaFontSize;
                    }

                    AntennaMenu menu = new AntennaMenu();
                    menu.ParentControl = areaControl;
                    menu.SenderControl = control;
                    menu.CanvasDrawing = areaControl.Content as Canvas;
                    menu.BtnAnttenaOK = btnAntennaOK;
                    menu.btnShowHideCoverArea = btnShowHideCoverArea;
                    menu.btnShowHideCoverArea1 = btnShowHideCoverArea1;
                    menu.CanvasAntenna = canvasArea;
                    menu.MainMenu = miAntennaSetting;
                    // IsCreateAntenna is true only while CreateAntennaMenu runs, then it is reset
                    // on the menu the antenna keeps.
                    menu.IsCreateAntenna = true;
                    control.ContextMenu = menu.CreateAntennaMenu();
                    menu.IsCreateAntenna = false;

                    // Handlers are attached here because the controls come from the loaded file
                    // without them. Each call adds them again, so calling this twice on the same
                    // controls doubles the handlers.
                    control.MouseRightButtonDown += new MouseButtonEventHandler(Antenna_MouseButtonDown);
                    control.KeyDown += new KeyEventHandler(Antenna_KeyDown);

                    (control.Tag as AntennaModel).Number = i + 1;
                    (control.Tag as AntennaModel).AreaID = (areaControl.Tag as AreaModel).ID;
                    
                    // This runs after Number and AreaID are assigned, so it sees the renumbered
                    // position and the area's current ID.
                    SetAntennaLvl(control);
                }
            }

            // If no area has an antenna, btnAntennaOK keeps whatever state ImportAntenna or
            // earlier code gave it.
            if (bHasAntenna)
            {
                btnAntennaOK.IsEnabled = true;
            }
        }
    }
}
