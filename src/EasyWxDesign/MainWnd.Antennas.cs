/*
 * Runs three jobs on the main window: a microphone layout check, the creation and editing of
 * antenna controls inside area canvases, and an automatic antenna recommendation.
 * btnAnalysis_Click copies the counts typed into the _listInputMic up-down controls onto the
 * AreaModel in each _areaList control's Tag, pairing them by Number and Tag. It pre-checks those
 * counts, calls Arithmetic.MicPlace and puts a result element at index 0 of panelMicAnalysis. Each
 * area's inner Canvas keeps its title TextBlock as child 0, and antennas are the children after
 * it. Each antenna is a ContentControl that carries an AntennaModel in its Tag and is wired to an
 * AntennaMenu. Many handlers set Common.PROJECT_IS_CHANGED.
 */
using System;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Xceed.Wpf.Toolkit;
using WF = System.Windows.Forms;
using System.Windows.Markup;

namespace EasyWxDesign
{
    /// <summary>
    /// MainWnd.xaml 的交互逻辑
    /// </summary>
    public partial class MainWnd : Window, IComponentConnector, IStyleConnector
    {
        #region 布局分析

        /// <summary>
        /// 布局分析处理
        /// </summary>
        private void btnAnalysis_Click(object sender, RoutedEventArgs e)
        {
            // Any exception is shown in a message box with its full text instead of propagating
            // out of the click handler.
            try
            {
                // Takes out the result element left by the last run; every branch below inserts a
                // new one at index 0, so the panel keeps a single result on top.
                panelMicAnalysis.Children.RemoveAt(0);
                // Set when any area asks for microphones while its canvas holds nothing beyond its
                // first child.
                bool isErr = false;
                // Each area is paired with its up-down control by comparing AreaModel.Number with
                // the int stored in the control's Tag; an area with no matching control keeps its
                // previous MicCount.
                foreach (ContentControl cc in _areaList)
                {
                    AreaModel model = cc.Tag as AreaModel;
                    foreach (IntegerUpDown mic in _listInputMic)
                    {
                        if (model.Number == (int)mic.Tag)
                        {
                            // Convert.ToInt32 turns an empty (null) up-down value into 0, so a
                            // blank box counts as no microphones.
                            model.MicCount = Convert.ToInt32(mic.Value);
                            model.InputMicCount = model.MicCount;//记录用户输入的麦克风个数.
                            // Fewer than two children means the area canvas holds only its first
                            // child. For example, an area asking for 3 microphones with an empty
                            // canvas is flagged, while an area asking for 0 is never flagged.
                            if (((Canvas)cc.Content).Children.Count < 2 && model.MicCount > 0)
                            {
                                isErr = true;
                                cc.BorderBrush = Brushes.Red;
                            }
                            else
                            {
                                // Resets a red border left by an earlier failed run.
                                cc.BorderBrush = Brushes.LimeGreen;
                            }
                            // Stops at the first matching up-down control, so only one control is
                            // read for each area.
                            break;
                        }
                    }
                }
                // The whole list is scanned before reporting, so every failing area gets its red
                // border, not just the first one.
                if (isErr)
                {
                    // Fills the slot emptied at index 0 with a centred message, so the panel is
                    // not left without a result.
                    panelMicAnalysis.Children.Insert(0, new TextBlock() { Text = Common.GetWord("wID_1124"), FontSize = 14, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center });
                    ErrorDlg eDlg = new ErrorDlg(Common.GetWord("wID_1191"))
                    {
                        Owner = this
                    };
                    eDlg.ShowDialog();
                    // Sends the user back to tab 2 and returns early, which skips the report load,
                    // tab updates and project-changed flag below.
                    SetTabItemHeaderAndNavigation(2);
                    return;
                }
                else
                {
                    // isAlarm is checked first when the result is displayed, so an alarm hides the
                    // interaction state.
                    bool isAlarm = false;
                    bool? isInteract = null;
                    // MicPlace returns true when an area fails (MicErr is set). It reports
                    // extra conditions through isAlarm and isInteract. isInteract stays null when
                    // there is nothing to report on it.
                    if (new Arithmetic(canvasArea) { IsImportPrj = this._isImportPrj }.MicPlace(ref isAlarm, ref isInteract))
                    {
                        // Failing layout: a 2x2 grid whose first row holds the title, NG text and
                        // interaction text in one horizontal panel spanning both columns, and
                        // whose second row holds the advice text.
                        Grid microPhoneGrid = new Grid();
                        microPhoneGrid.RowDefinitions.Add(new RowDefinition());
                        microPhoneGrid.RowDefinitions.Add(new RowDefinition());
                        microPhoneGrid.ColumnDefinitions.Add(new ColumnDefinition());
                        microPhoneGrid.ColumnDefinitions.Add(new ColumnDefinition());

                        TextBlock resultTitleTextBlock = new TextBlock() { Text = Common.GetWord("wID_1122"), FontSize = 12, VerticalAlignment = VerticalAlignment.Center };
                        TextBlock resultNgTextBlock = new TextBlock() { Text = Common.GetWord("wID_1123"), FontSize = 12, Foreground = Brushes.Red, VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(10, 0, 0, 0) };
                        TextBlock interactTextBlock = new TextBlock() { FontSize = 12, VerticalAlignment = VerticalAlignment.Center };
                        TextBlock adviceTextBlock = new TextBlock() { FontSize = 12, Foreground = Brushes.Red, TextWrapping = TextWrapping.Wrap, VerticalAlignment = VerticalAlignment.Center, HorizontalAlignment = HorizontalAlignment.Center };

                        // With isAlarm set, only the advice gets text (wID_1185). The interaction
                        // text is filled only when there is no alarm and isInteract has a value.
                        // With neither, the interaction and advice blocks stay empty.
                        if (isAlarm)
                        {
                            adviceTextBlock.Text = Common.GetWord("wID_1185");
                        }
                        else if (isInteract.HasValue)
                        {
                            // true gives red interaction wording, false gives blue; both cases use
                            // the same advice text.
                            if (isInteract == true)
                            {
                                interactTextBlock.Text = Common.GetWord("wID_1197");
                                interactTextBlock.Foreground = Brushes.Red;
                            }
                            else
                            {
                                interactTextBlock.Text = Common.GetWord("wID_1196");
                                interactTextBlock.Foreground = Brushes.Blue;
                            }
                            adviceTextBlock.Text = Common.GetWord("wID_1128");
                        }

                        StackPanel microPhoneStackPanel = new StackPanel() { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Center };
                        Grid.SetColumnSpan(microPhoneStackPanel, 2);
                        microPhoneStackPanel.Children.Add(resultTitleTextBlock);
                        microPhoneStackPanel.Children.Add(resultNgTextBlock);
                        microPhoneStackPanel.Children.Add(interactTextBlock);
                        microPhoneGrid.Children.Add(microPhoneStackPanel);

                        Grid.SetRow(adviceTextBlock, 1);
                        Grid.SetColumn(adviceTextBlock, 0);
                        Grid.SetColumnSpan(adviceTextBlock, 2);
                        microPhoneGrid.Children.Add(adviceTextBlock);

                        panelMicAnalysis.Children.Insert(0, microPhoneGrid);

                        // Second pass after MicPlace: each area's MicErr flag decides whether its
                        // up-down control is painted red/white or restored to white/blue, using
                        // the same Number/Tag pairing.
                        foreach (ContentControl cc in _areaList)
                        {
                            AreaModel model = cc.Tag as AreaModel;
                            foreach (IntegerUpDown mic in _listInputMic)
                            {
                                if (model.Number == (int)mic.Tag)
                                {
                                    if (model.MicErr)
                                    {
                                        mic.Background = Brushes.Red;
                                        mic.Foreground = Brushes.White;
                                    }
                                    else
                                    {
                                        mic.Background = Brushes.White;
                                        mic.Foreground = Brushes.Blue;
                                    }
                                    break;
                                }
                            }
                        }
                    }
                    else//麦克风个数与布局对比有误
                    {
                        // The passing case uses a single row, with one message in each of the two
                        // columns.
                        Grid microPhoneGrid = new Grid();
                        microPhoneGrid.ColumnDefinitions.Add(new ColumnDefinition());
                        microPhoneGrid.ColumnDefinitions.Add(new ColumnDefinition());

                        TextBlock resultTitleTextBlock = new TextBlock() { Text = Common.GetWord("wID_1122"), FontSize = 12, VerticalAlignment = VerticalAlignment.Center, HorizontalAlignment = HorizontalAlignment.Center };
                        TextBlock resultOkTextBlock = new TextBlock() { Text = Common.GetWord("wID_1127"), FontSize = 12, Foreground = Brushes.Blue, VerticalAlignment = VerticalAlignment.Center, HorizontalAlignment = HorizontalAlignment.Center };

                        Grid.SetRow(resultTitleTextBlock, 0);
                        Grid.SetColumn(resultTitleTextBlock, 0);
                        microPhoneGrid.Children.Add(resultTitleTextBlock);//第1列显示 发现布局分析中麦克风个数不正确.

                        Grid.SetRow(resultOkTextBlock, 0);
                        Grid.SetColumn(resultOkTextBlock, 1);
                        microPhoneGrid.Children.Add(resultOkTextBlock);//第2列显示 请按照建议配置麦克风.

                        panelMicAnalysis.Children.Insert(0, microPhoneGrid);

                        // Colours left by an earlier failed analysis are reset, because no area
                        // failed here.
                        foreach (IntegerUpDown mic in _listInputMic)
                        //还原原先麦克风编辑框颜色.
                        {
                            mic.Background = Brushes.White;
                            mic.Foreground = Brushes.Blue;
                        }
                    }
                }
                // Runs only when the pre-check passed, whichever way MicPlace came out: the scroll
                // view returns to the top, the report is loaded and the tab headers are updated.
                svMic.ScrollToTop();
                ReportLoaded();
                SetTabItemHeaderAndNavigation(3, false);
                SetTabItemHeaderAndNavigation(1);
                // Marks the project as modified, so the new analysis result counts as a change.
                Common.PROJECT_IS_CHANGED = true;
            }
            catch (Exception err)
            {
                System.Windows.MessageBox.Show(err.ToString());
            }
        }

        /// <summary>
        /// 统计区域内的麦克风数量.
        /// </summary>
        private void InitBtnAnalysisText()
        {
            // Counting starts only when canvasArea has more than two children.
            if (canvasArea.Children.Count > 2)
            {
                int microPhoneCount = 0;
                for (int i = 0; i < canvasArea.Children.Count; i++)
                {
                    // Only ContentControls with content are counted. The content is cast to
                    // Canvas, so an area whose content is not a Canvas throws here.
                    if (canvasArea.Children[i] is ContentControl cc && cc.Content != null)
                    {//统计所有区域内的麦克风数量.遍历区域，去除缓存麦克风的影响。
                        // Each area adds its canvas child count minus one for the first child. For
                        // example, a canvas holding its first child plus 3 items adds 3.
                        microPhoneCount += ((Canvas)cc.Content).Children.Count - 1;
                    }
                }
            }
        }

        #endregion

        #region Antenna control AntennaDefinition

        /// <summary>
        /// Clears all twelve antenna-type radio buttons. CreateAntennaControl falls to its final
        /// else branch when none is checked, so after this call a new antenna would get a
        /// stand-alone type.
        /// </summary>
        private void RadioButtonUnchecked()
        {
            rbtnAntenna200.IsChecked = false;
            rbtnSub200.IsChecked = false;
            rbtnMain200.IsChecked = false;
            rbtnSync200.IsChecked = false;
            rbtnStandAlone200.IsChecked = false;
            rbtnAntenna200A.IsChecked = false;
            rbtnSub200A.IsChecked = false;
            rbtnMain200A.IsChecked = false;
            rbtnStandAlone200A.IsChecked = false;
            rbtnSub100.IsChecked = false;
            rbtnMain100.IsChecked = false;
            rbtnStandAlone100.IsChecked = false;
        }

        /// <summary>
        /// 创建天线信号控件
        /// </summary>
        ContentControl CreateAntennaControl(double x, double y, ContentControl parentControl, Canvas canvas)
        {
            // Both coverage show/hide buttons are enabled as soon as any antenna control is
            // created.
            btnShowHideCoverArea.IsEnabled = true;
            btnShowHideCoverArea1.IsEnabled = true;
            // The antenna's visual tree is a Grid holding a StackPanel (ellipse plus three text
            // blocks) and, on top, a MoveThumb that drags the control.
            ContentControl ret = new ContentControl()
            {
                Template = FindResource("AntennaTemplate") as ControlTemplate,
            };
            StackPanel sp = new StackPanel() { Orientation = Orientation.Horizontal };

            sp.Children.Add(new Ellipse());

            TextBlock tbLeft = new TextBlock()
            {
                Foreground = Brushes.Red,
                Height = 16,
                FontWeight = Common.AreaFontWeight,
                FontSize = Common.AreaFontSize
            };
            TextBlock tbRight = new TextBlock()
            {
                Text = Common.GetWord("wID_1114"),
                Foreground = Brushes.Red,
                Height = 16,
                FontWeight = Common.AreaFontWeight,
                FontSize = Common.AreaFontSize
            };

            // In English mode both side labels are cleared. tbLeft gets no text anywhere else in
            // this method.
            if (Common.ToolLanguage == Common.Language.EN)
            {
                tbLeft.Text = null;
                tbRight.Text = null;
            }

            // tbPower starts empty; this method never sets its text.
            TextBlock tbPower = new TextBlock()
            {
                Foreground = Brushes.Red,
                Height = 16,
                FontWeight = Common.AreaFontWeight,
                FontSize = Common.AreaFontSize
            };
            AntennaModel am = new AntennaModel();
            // parentControl must carry an AreaModel in its Tag. It decides the 100/152 variants
            // below and supplies AreaNumber and AreaID.
            AreaModel areaModel = parentControl.Tag as AreaModel;
            // The first checked button in this order wins. Every 200 and 200A type gets
            // PowerSR200.Middle and leaves PowerSR100 unset.
            if (rbtnAntenna200.IsChecked == true)
            {
                am.AntennaType = Common.AntennaType.Antenna200;
                am.PowerSR200 = Common.PowerSR200.Middle;
            }
            else if (rbtnSub200.IsChecked == true)
            {
                am.AntennaType = Common.AntennaType.Sub200;
                am.PowerSR200 = Common.PowerSR200.Middle;
            }
            else if (rbtnMain200.IsChecked == true)
            {
                am.AntennaType = Common.AntennaType.Main200;
                am.PowerSR200 = Common.PowerSR200.Middle;
            }
            else if (rbtnSync200.IsChecked == true)
            {
                am.AntennaType = Common.AntennaType.Sync200;
                am.PowerSR200 = Common.PowerSR200.Middle;
            }
            else if (rbtnStandAlone200.IsChecked == true)
            {
                am.AntennaType = Common.AntennaType.StandAlone200;
                am.PowerSR200 = Common.PowerSR200.Middle;
            }
            else if (rbtnAntenna200A.IsChecked == true)
            {
                am.AntennaType = Common.AntennaType.Antenna200A;
                am.PowerSR200 = Common.PowerSR200.Middle;
            }
            else if (rbtnSub200A.IsChecked == true)
            {
                am.AntennaType = Common.AntennaType.Sub200A;
                am.PowerSR200 = Common.PowerSR200.Middle;
            }
            else if (rbtnMain200A.IsChecked == true)
            {
                am.AntennaType = Common.AntennaType.Main200A;
                am.PowerSR200 = Common.PowerSR200.Middle;
            }
            else if (rbtnStandAlone200A.IsChecked == true)
            {
                am.AntennaType = Common.AntennaType.StandAlone200A;
                am.PowerSR200 = Common.PowerSR200.Middle;
            }
            else if (rbtnSub100.IsChecked == true)
            {
                // For the 100-series buttons the area type picks the variant. An SR152 area gets
                // the matching 152 type with PowerSR200.Middle; any other area gets the 100 type
                // with PowerSR100.MinusOne. For example, Sub100 checked inside an SR152 area
                // creates Sub152.
                if (areaModel.AreaType == Common.AreaType.SR152)
                {
                    am.AntennaType = Common.AntennaType.Sub152;
                    am.PowerSR200 = Common.PowerSR200.Middle;
                }
                else
                {
                    am.AntennaType = Common.AntennaType.Sub100;
                    am.PowerSR100 = Common.PowerSR100.MinusOne;
                }
            }
            else if (rbtnMain100.IsChecked == true)
            {
                if (areaModel.AreaType == Common.AreaType.SR152)
                {
                    am.AntennaType = Common.AntennaType.Main152;
                    am.PowerSR200 = Common.PowerSR200.Middle;
                }
                else
                {
                    am.AntennaType = Common.AntennaType.Main100;
                    am.PowerSR100 = Common.PowerSR100.MinusOne;
                }
            }
            else
            {
                // Reached when rbtnStandAlone100 is checked or when no button is checked at all.
                if (areaModel.AreaType == Common.AreaType.SR152)
                {
                    am.AntennaType = Common.AntennaType.StandAlone152;
                    am.PowerSR200 = Common.PowerSR200.Middle;
                }
                else
                {
                    am.AntennaType = Common.AntennaType.StandAlone100;
                    am.PowerSR100 = Common.PowerSR100.MinusOne;
                }
            }
            sp.Children.Add(tbLeft);
            sp.Children.Add(tbRight);
            sp.Children.Add(tbPower);
            Grid g = new Grid();
            g.Children.Add(sp);
            g.Height = 16;
            // The thumb's DataContext points at ret, which is how a drag finds the antenna control
            // to move.
            MoveThumb mt = new MoveThumb() { Cursor = Cursors.SizeAll };
            mt.Template = FindResource("AntennaMoveTemplate") as ControlTemplate;
            mt.DataContext = ret;
            g.Children.Add(mt);
            ret.Content = g;
            am.LocationX = x;
            am.LocationY = y;
            am.AreaNumber = areaModel.Number;
            am.AreaID = areaModel.ID;
            // The antenna number is the canvas child count before ret is added; ret is not added
            // in this method. For example, a canvas holding its title and two antennas gives
            // Number 3.
            am.Number = canvas.Children.Count;

            // AntennaModel lives in Tag; the menu, dialogs and coverage drawing read the antenna's
            // data from there.
            ret.Tag = am;

            AntennaMenu menu = new AntennaMenu();
            menu.ParentControl = parentControl;
            menu.SenderControl = ret;
            menu.CanvasDrawing = canvas;
            menu.BtnAnttenaOK = btnAntennaOK;
            menu.btnShowHideCoverArea = btnShowHideCoverArea;
            menu.btnShowHideCoverArea1 = btnShowHideCoverArea1;
            menu.CanvasAntenna = canvasArea;
            menu.MainMenu = miAntennaSetting;
            // IsCreateAntenna is true only while CreateAntennaMenu builds the context menu and is
            // cleared right after.
            menu.IsCreateAntenna = true;
            ret.ContextMenu = menu.CreateAntennaMenu();
            menu.IsCreateAntenna = false;
            // Right-button press selects the antenna and fills the main menu, key presses move or
            // delete it, and Loaded draws its coverage.
            ret.MouseRightButtonDown += Antenna_MouseButtonDown;
            ret.KeyDown += Antenna_KeyDown;
            ret.Loaded += Antenna_Control_Loaded;
            return ret;
        }

        /// <summary>
        /// 天线控件加载时
        /// </summary>
        private void Antenna_Control_Loaded(object sender, RoutedEventArgs e)
        {
            ContentControl cc = sender as ContentControl;
            // Coverage is drawn when the control loads, and only while _IsShowAreaCoverage is set.
            if (_IsShowAreaCoverage)
            {
                Common.Draw_Antenna_RSSI_Valid_Range(cc);
            }
        }

        /// <summary>
        /// 鼠标事件相应
        /// </summary>
        private void Antenna_MouseButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Clears selection on the area canvas and inside every area canvas before this
                // antenna is selected, so only one control shows as selected.
                CheckControlIsSelected();
                SetAllControlsNotSelected(canvasArea);
                SetAllAntennaNotSelected();
                AreaSettingMainMenuClear();
                ContentControl cc = sender as ContentControl;
                // When the sender is not a ContentControl, it is treated as a Rectangle whose
                // DataContext is the antenna control.
                if (cc == null)
                {
                    cc = (sender as System.Windows.Shapes.Rectangle).DataContext as ContentControl;
                }
                // A left double-click opens the info dialog and returns before any selection or
                // menu building.
                if (e.ChangedButton == MouseButton.Left && e.ClickCount == 2)
                {
                    System.Drawing.Rectangle rect = WF.Screen.FromPoint(WF.Control.MousePosition).WorkingArea;
                    AntennaInfoDlg dlg = new AntennaInfoDlg() { SenderControl = cc, Owner = this };
                    // Centres the dialog on the working-area size of the screen under the mouse.
                    // For example, a 1920-wide area and a 400-wide dialog give Left 760.
                    dlg.Left = rect.Width / 2 - dlg.Width / 2;
                    dlg.Top = rect.Height / 2 - dlg.Height / 2;
                    dlg.ShowDialog();
                    return;
                }
                SetControlSelected(sender);
                AntennaMenu menu = new AntennaMenu() { SenderControl = cc };
                // The antenna sits in an area's inner Canvas whose Parent is the area
                // ContentControl, so the menu derives the drawing canvas and the area from this
                // chain.
                menu.CanvasDrawing = menu.SenderControl.Parent as Canvas;
                menu.ParentControl = menu.CanvasDrawing.Parent as ContentControl;
                menu.BtnAnttenaOK = btnAntennaOK;
                menu.btnShowHideCoverArea = btnShowHideCoverArea;
                menu.btnShowHideCoverArea1 = btnShowHideCoverArea1;
                menu.CanvasAntenna = canvasArea;
                menu.MainMenu = miAntennaSetting;
                // IsCreateMenu is true only while CreateMainMenu fills miAntennaSetting.
                menu.IsCreateMenu = true;
                menu.CreateMainMenu(miAntennaSetting);
                miAntennaSetting.IsEnabled = true;
                menu.IsCreateMenu = false;
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// 创建天线坐标
        /// </summary>
        private void CreateAntennaLocation(Canvas canvas, ref double x, ref double y, bool isBorder)
        {
            // Clamps only the upper bounds, keeping the icon inside the canvas. With ActualWidth
            // 300 and an icon width of 16, x = 290 becomes 282. The bottom margin is 5 rather than
            // 2.
            if (x > canvas.ActualWidth - ANTENNA_ICON_WIDTH - 2)
            {
                x = canvas.ActualWidth - ANTENNA_ICON_WIDTH - 2;
            }
            if (y > canvas.ActualHeight - ANTENNA_ICON_WIDTH - 5)
            {
                y = canvas.ActualHeight - ANTENNA_ICON_WIDTH - 5;
            }
        }

        /// <summary>
        /// 按键相应
        /// </summary>
        private void Antenna_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                ContentControl cc = sender as ContentControl;
                Canvas parentCanvas = cc.Parent as Canvas;
                if (cc != null)
                {
                    // Arrow keys and Delete go to Window_KeyDown first, then act here only if this
                    // antenna is selected. Other keys fall through untouched.
                    if (e.Key == Key.Left || e.Key == Key.Right || e.Key == Key.Up || e.Key == Key.Down || e.Key == Key.Delete)
                    {
                        Window_KeyDown(sender, e);
                        if (Selector.GetIsSelected(cc))
                        {
                            if (e.Key == Key.Left)
                            {
                                // Each move pushes the control onto the revoke stack before its
                                // position changes.
                                RevokeStackPush(cc);
                                double left = Canvas.GetLeft(cc) - 1;
                                // Left movement stops at 2 pixels from the canvas edge.
                                Canvas.SetLeft(cc, left < 2 ? 2 : left);
                            }
                            else if (e.Key == Key.Right)
                            {
                                RevokeStackPush(cc);
                                double left = Canvas.GetLeft(cc) + 1;
                                // Right movement stops at the same x limit that
                                // CreateAntennaLocation uses.
                                Canvas.SetLeft(cc, left > parentCanvas.ActualWidth - ANTENNA_ICON_WIDTH - 2 ? parentCanvas.ActualWidth - ANTENNA_ICON_WIDTH - 2 : left);
                            }
                            else if (e.Key == Key.Up)
                            {
                                RevokeStackPush(cc);
                                double top = Canvas.GetTop(cc) - 1;
                                // Upward movement stops at -1, one pixel above the canvas top.
                                Canvas.SetTop(cc, top < -1 ? -1 : top);
                            }
                            else if (e.Key == Key.Down)
                            {
                                RevokeStackPush(cc);
                                double top = Canvas.GetTop(cc) + 1;
                                // The downward limit is the canvas height minus the control
                                // height, plus one. With a 200 canvas and a 16 control, top 185 is
                                // allowed as is, and anything larger snaps to 185.
                                Canvas.SetTop(cc, top > parentCanvas.ActualHeight - cc.ActualHeight ? parentCanvas.ActualHeight - cc.ActualHeight + 1 : top);
                            }
                            else if (e.Key == Key.Delete)
                            {
                                AntennaMenu menu = new AntennaMenu() { SenderControl = cc };
                                menu.CanvasDrawing = menu.SenderControl.Parent as Canvas;
                                menu.ParentControl = menu.CanvasDrawing.Parent as ContentControl;
                                menu.BtnAnttenaOK = btnAntennaOK;
                                menu.btnShowHideCoverArea = btnShowHideCoverArea;
                                menu.btnShowHideCoverArea1 = btnShowHideCoverArea1;
                                menu.CanvasAntenna = canvasArea;
                                menu.MainMenu = miAntennaSetting;
                                // Delete goes through AntennaMenu.Delete_Click with the same
                                // wiring the context menu gets, passing null sender and args.
                                menu.Delete_Click(null, null);
                            }
                            // After a move or delete while the antenna tab is enabled, navigation
                            // returns to tab 2 and the analysis and report tabs are disabled.
                            if (tiAntenna.IsEnabled == true)
                            {
                                SetTabItemHeaderAndNavigation(2);
                                tiAnalysis.IsEnabled = false;
                                tiReport.IsEnabled = false;
                            }
                            Common.PROJECT_IS_CHANGED = true;
                            e.Handled = true;
                        }
                    }
                }
                // Set for every key that reaches here, including keys that were ignored above.
                Common.PROJECT_IS_CHANGED = true;
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }
        }

        #endregion

        /// <summary>
        /// Clears selection inside each area's canvas; a null area list leaves everything as it is.
        /// </summary>
        private void SetAllAntennaNotSelected()
        {
            if (_areaList != null)
            {
                foreach (ContentControl cc in _areaList)
                {
                    Canvas canvas = cc.Content as Canvas;
                    if (canvas != null)
                    {
                        SetAllControlsNotSelected(canvas);
                    }
                }
            }
        }

        /// <summary>
        /// 初始化区域的异步显示
        /// </summary>
        private void InitAsync()
        {
            // For each area: clears Async, keeps only the first line of the title, re-measures it
            // at unbounded size, and centres it horizontally at the bottom. For example, an area
            // 200×150 with a 60×16 title puts it at left 70, top 134.
            foreach (ContentControl cc in _areaList)
            {
                AreaModel model = cc.Tag as AreaModel;
                TextBlock txbTitle = (cc.Content as Canvas).Children[0] as TextBlock;
                model.Async = null;
                txbTitle.Text = txbTitle.Text.Split('\n')[0];
                txbTitle.Measure(new System.Windows.Size(double.PositiveInfinity, double.PositiveInfinity));
                System.Windows.Size size = txbTitle.DesiredSize;
                Canvas.SetLeft(txbTitle, (cc.Width - size.Width) / 2);
                Canvas.SetTop(txbTitle, cc.Height - size.Height);
            }
        }

        private void btnRecommendation_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // OK stays disabled unless the result below re-enables it.
                btnAntennaOK.IsEnabled = false;
                InitAreaAndErrMsg(true);
                // With no radio button checked, later antenna creation uses the fallback type.
                RadioButtonUnchecked();
                // Undo history is dropped because every area's antennas are about to be replaced.
                Common.REVOKE_CONTROLS_STACK.Clear();
                InitAsync();
                int count = 0;
                Common.RecommendationErr er = Common.RecommendationErr.OK;
                Arithmetic arithmetic = new Arithmetic(canvasArea) { IsImportPrj = this._isImportPrj };
                // Each recommended area's antennas are added to the matching area control, and
                // count totals the antennas created across all areas.
                foreach (RecAreaModel model in arithmetic.Recommendation())
                {
                    ContentControl cc = GetArea(model.Number);
                    if (cc != null)
                    {
                        foreach (AntennaModel am in model.ListAntenna)
                        {
                            CreateAntenna(cc, am);
                            count++;
                        }
                    }
                    // An area reporting AntennaNG or BorderNG is painted red. er keeps the last
                    // such error, so when areas report different errors the later one picks the
                    // message.
                    if (model.RecErr == Common.RecommendationErr.AntennaNG || model.RecErr == Common.RecommendationErr.BorderNG)
                    {
                        cc.BorderBrush = Brushes.Red;
                        er = model.RecErr;
                    }
                }
                // OK is enabled on a clean result only when at least one antenna was created. For
                // example, a clean result with zero antennas leaves it disabled.
                if (er == Common.RecommendationErr.OK && count > 0)
                {
                    btnAntennaOK.IsEnabled = true;
                }
                // On either error the message labels are shown, a dialog is raised, and OK is
                // enabled after the dialog closes.
                if (er == Common.RecommendationErr.AntennaNG)
                {
                    lblErr.Text = Common.GetWord("wID_1121");
                    lblCheck.Visibility = System.Windows.Visibility.Visible;
                    lblNG.Visibility = System.Windows.Visibility.Visible;
                    lblErr.Visibility = System.Windows.Visibility.Visible;
                    ErrorDlg eDlg = new ErrorDlg(Common.GetWord("wID_1181"))
                    {
                        Owner = this
                    };
                    eDlg.ShowDialog();
                    btnAntennaOK.IsEnabled = true;
                }
                else if (er == Common.RecommendationErr.BorderNG)
                {
                    lblErr.Text = Common.GetWord("wID_1148");
                    lblCheck.Visibility = System.Windows.Visibility.Visible;
                    lblNG.Visibility = System.Windows.Visibility.Visible;
                    lblErr.Visibility = System.Windows.Visibility.Visible;
                    ErrorDlg eDlg = new ErrorDlg(Common.GetWord("wID_1181"))
                    {
                        Owner = this
                    };
                    eDlg.ShowDialog();
                    btnAntennaOK.IsEnabled = true;
                }
                Common.PROJECT_IS_CHANGED = true;
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// The parameterless form keeps existing antennas.
        /// </summary>
        private void InitAreaAndErrMsg()
        {
            InitAreaAndErrMsg(false);//默认为false不清空天线.
        }

        private void InitAreaAndErrMsg(bool isClearAnts)
        {
            // Hides the check, NG and error labels and clears the error text before areas are
            // reset.
            lblCheck.Visibility = Visibility.Collapsed;
            lblNG.Visibility = Visibility.Collapsed;
            lblErr.Visibility = Visibility.Collapsed;
            lblErr.Text = null;
            if (canvasArea.Children != null)
            {
                for (int i = 0; i < canvasArea.Children.Count; i++)
                {
                    // Only ContentControls tagged with an AreaModel count as areas; each gets its
                    // border reset to LimeGreen.
                    if (canvasArea.Children[i] is ContentControl cc && cc.Tag != null && cc.Tag is AreaModel)
                    {
                        cc.BorderBrush = Brushes.LimeGreen;
                        if (isClearAnts)
                        {
                            //每次重新布局时,都删除原先布局下面天线.
                            Canvas canvasDraw = cc.Content as Canvas;
                            // Keeps child 0 (the title) and removes everything after it. For
                            // example, 4 children leave 1.
                            canvasDraw.Children.RemoveRange(1, canvasDraw.Children.Count - 1);
                        }
                    }
                }
            }
        }
    }
}
