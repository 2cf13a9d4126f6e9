/*
 * Lets the user draw rectangular areas on canvasArea with two left clicks, and then manage them.
 * After one of the four type radio buttons is chosen, the first click starts a translucent preview
 * rectangle that follows the mouse. The second click replaces it with a templated ContentControl
 * that carries an AreaModel in its Tag and an AreaMenu context menu. _pointPrev and _recTemp mark
 * a drawing in progress, and _areaList holds the created area controls, whose count supplies each
 * new area's number. The rest handles key nudging or deletion of a selected area, Ctrl+wheel zoom,
 * the scale dialog, and a per-area mic-count input panel whose values are written back into each
 * AreaModel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
namespace EasyWxDesign
{
    /// <summary>
    ///MainWnd.xaml 的交互逻辑
    /// </summary>
    public partial class MainWnd : Window
    {
        #region 事件响应
        /// <summary>
        ///鼠标左键按下
        /// </summary> 
        private void canvasArea_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                //双击不处理或者区域添加时不允许双击
                if (e.ClickCount > 1)
                {
                    // A double click ends here, before any deselection or drawing step runs.
                    return;
                }
                // Every single click first clears the selection of all controls and antennas and
                // clears the area-setting menu, so a click on empty canvas also works as "deselect
                // all".
                SetAllControlsNotSelected(canvasArea);
                SetAllAntennaNotSelected();
                AreaSettingMainMenuClear();
                //未选择场景类型
                if (rbtn200A.IsChecked != true && rbtn200.IsChecked != true && rbtn100.IsChecked != true && rbtn152.IsChecked != true)
                {
                    // With no area type chosen, the click only deselects and no drawing starts.
                    return;
                }
                // A null _pointPrev means no drawing is in progress, so this click records the
                // anchor point and the next click finishes the area.
                if (!_pointPrev.HasValue)
                {
                    _pointPrev = e.GetPosition(canvasArea);
                    #region 添加区域选框
                    // The preview gets no size here; canvasArea_MouseMove sets its Width, Height
                    // and top-left corner as the mouse moves.
                    Rectangle recTemp = new Rectangle()
                    {
                        Stroke = Brushes.LimeGreen,
                        Opacity = .6
                    };
                    // These fill colours match the ones in CreateAreaControl, so the finished area
                    // looks like its preview.
                    if (rbtn200A.IsChecked == true)
                    {
                        recTemp.Fill = Brushes.Aquamarine;
                    }
                    else if (rbtn200.IsChecked == true)
                    {
                        recTemp.Fill = new SolidColorBrush(Color.FromRgb(120, 120, 222));
                    }
                    else if (rbtn152.IsChecked == true)
                    {
                        recTemp.Fill = Brushes.Plum;
                    }
                    else
                    {
                        recTemp.Fill = new SolidColorBrush(Color.FromRgb(255, 204, 153));
                    }
                    Canvas.SetLeft(recTemp, _pointPrev.Value.X);
                    Canvas.SetTop(recTemp, _pointPrev.Value.Y);
                    canvasArea.Children.Add(recTemp);
                    // The preview is kept in _recTemp so that MouseMove can resize it, a right
                    // click can remove it, and CreateAreaControl can copy its size.
                    _recTemp = recTemp;
                    #endregion
                }
                else
                {
                    //鼠标同一位置点击不添加
                    Point pointCurr = e.GetPosition(canvasArea);
                    // A second click at exactly the anchor point is ignored, and the drawing stays
                    // in progress.
                    if (_pointPrev.Value.X == pointCurr.X && _pointPrev.Value.Y == pointCurr.Y)
                    {
                        return;
                    }
                    // Only the preview leaves the canvas here. CreateAreaControl still reads
                    // _recTemp's Width and Height and the radio buttons, so those are reset only
                    // after it returns.
                    canvasArea.Children.Remove(_recTemp);
                    #region 添加区域
                    ContentControl areaCtrl = CreateAreaControl();
                    // The new area takes the preview's left and top, which MouseMove set to the
                    // smaller corner of the dragged rectangle.
                    Canvas.SetLeft(areaCtrl, Canvas.GetLeft(_recTemp));
                    Canvas.SetTop(areaCtrl, Canvas.GetTop(_recTemp));
                    canvasArea.Children.Add(areaCtrl);
                    #endregion
                    //还原初始状态
                    _pointPrev = null;
                    _recTemp = null;
                    // Clearing the type buttons means the next click only deselects until a type
                    // is chosen again.
                    rbtn200A.IsChecked = false;
                    rbtn200.IsChecked = false;
                    rbtn152.IsChecked = false;
                    rbtn100.IsChecked = false;
                    //按下“完成”之前，tabItem不可选择
                    btnComplete.IsEnabled = true;
                    // Because the set of areas changed, the later tabs are disabled and
                    // btnComplete must be pressed again to rebuild them.
                    tiAnalysis.IsEnabled = false;
                    tiAntenna.IsEnabled = false;
                    tiReport.IsEnabled = false;
                    Common.PROJECT_IS_CHANGED = true;
                }

            }
            catch (Exception ex)
            {
                // Any exception in the handler is shown as its full text in a message box, and the
                // window stays open.
                MessageBox.Show(ex.ToString());
            }
        }
        /// <summary>
        ///创建区域控件
        /// </summary>
        private ContentControl CreateAreaControl()
        {
            #region 区域控件
            // The size is copied from the preview rectangle. FindResource throws if "AreaTemplate"
            // cannot be found, and that exception reaches the caller's catch.
            ContentControl areaCtrl = new ContentControl()
            {
                Width = _recTemp.Width,
                Height = _recTemp.Height,
                Opacity = 0.6,
                BorderBrush = Brushes.LimeGreen,
                Template = this.FindResource("AreaTemplate") as ControlTemplate,//设置控件模板
                SnapsToDevicePixels = true
            };
            // The background follows the same type-to-colour mapping as the preview fill.
            if (rbtn200A.IsChecked == true)
            {
                areaCtrl.Background = Brushes.Aquamarine;
            }
            else if (rbtn200.IsChecked == true)
            {
                areaCtrl.Background = new SolidColorBrush(Color.FromRgb(120, 120, 222));
            }
            else if (rbtn152.IsChecked == true)
            {
                areaCtrl.Background = Brushes.Plum;
            }
            else
            {
                areaCtrl.Background = new SolidColorBrush(Color.FromRgb(255, 204, 153));
            }
            // The control is added to _areaList before the label is built, so _areaList.Count is
            // already this area's 1-based number; for example, the third area drawn gets 3.
            _areaList.Add(areaCtrl);
            //展示区域编号的Canvas
            Canvas canvasContent = new Canvas();

            #region 区域编号显示位置：区域中点，竖直方向编号始终在下边

            // The label text is the localized word followed by the area number.
            TextBlock txb = new TextBlock()
            {
                Text = Common.GetWord("wID_1054") + _areaList.Count,
                TextAlignment = TextAlignment.Center,
                Margin = new Thickness(2),
                IsHitTestVisible = false,
                FontWeight = Common.AreaFontWeight,
                FontSize = Common.AreaFontSize
            };
            // The label is measured with unlimited space to get its natural size before layout, so
            // it can be positioned by hand.
            txb.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            Size size = txb.DesiredSize;
            // MicAnalysisLoaded reads Children[0] of this canvas as the label, so the TextBlock
            // must stay the first child.
            canvasContent.Children.Add(txb);
            // This centres the label horizontally and puts it at the bottom. For an area 200 by
            // 100 with a 40 by 20 label, left is (200-40)/2 = 80 and top is 100-20 = 80.
            Canvas.SetLeft(txb, (areaCtrl.Width - size.Width) / 2);
            Canvas.SetTop(txb, areaCtrl.Height - size.Height);

            #endregion

   
            areaCtrl.Content = canvasContent;
            #endregion

            #region 区域属性设置
            // ID comes from a counter that this file only increments, while Number is the position
            // in _areaList. The two can differ, for example after ClearAllArea empties the list
            // without touching the counter.
            _maxAreaID++;
            AreaModel areaModel = new AreaModel()
            {
                ID = _maxAreaID,
                Number = _areaList.Count,
                MicLocation = Common.MicLocation.All,
                LossTop = Properties.Settings.Default.DefaultTransitLoss,
                LossBottom = Properties.Settings.Default.DefaultTransitLoss,
                LossRight = Properties.Settings.Default.DefaultTransitLoss,
                LossLeft = Properties.Settings.Default.DefaultTransitLoss
            };
            // The AreaType follows the same radio-button priority as the colours, with SR100 as
            // the fallback.
            if (rbtn200A.IsChecked == true)
            {
                areaModel.AreaType = Common.AreaType.SR200A;
            }
            else if (rbtn200.IsChecked == true)
            {
                areaModel.AreaType = Common.AreaType.SR200;
            }
            else if (rbtn152.IsChecked == true)
            {
                areaModel.AreaType = Common.AreaType.SR152;
            }
            else
            {
                areaModel.AreaType = Common.AreaType.SR100;
            }


            // The model travels in Tag, and later handlers get it back with "Tag as AreaModel".
            areaCtrl.Tag = areaModel;
            #endregion
            #region 区域右键菜单
            // The menu gets the canvas, the area list, the buttons and the main menu item so its
            // handlers can act on them directly.
            AreaMenu areaMenu = new AreaMenu()
            {
                SenderControl = areaCtrl,
                CanvasDrawing = canvasArea,
                AreaList = _areaList,
                BtnComplete = btnComplete,
                MainMenu = miAreaSetting,
            };
            // The menu is built before BtnAnttenaOK and the two show/hide buttons are assigned to
            // the AreaMenu.
            areaCtrl.ContextMenu = areaMenu.CreateMenu();
            areaMenu.BtnAnttenaOK = btnAntennaOK;
            #endregion

            areaMenu.btnShowHideCoverArea = btnShowHideCoverArea;
            areaMenu.btnShowHideCoverArea1 = btnShowHideCoverArea1;
            //键盘按键事件
            areaCtrl.KeyDown += Area_KeyDown;
            // The caller positions the returned control and adds it to the canvas.
            return areaCtrl;
        }
        /// <summary>
        /// Handles keys on an area control: arrows move it one pixel inside the canvas and Delete
        /// removes it.
        /// </summary>
        private void Area_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                
                ContentControl areaCtrl = sender as ContentControl;
                // Only a selected area reacts; an unselected area ignores the key.
                if (areaCtrl != null && Selector.GetIsSelected(areaCtrl))
                {
                    // Every key is first forwarded to the window's own key handler, whether or not
                    // it is handled below.
                    Window_KeyDown(sender, e);
                    if (e.Key == Key.Left || e.Key == Key.Right || e.Key == Key.Up || e.Key == Key.Down || e.Key==Key.Delete)
                    {
                        if (e.Key == Key.Left)
                        {
                            // RevokeStackPush is called with the area before each move.
                            RevokeStackPush(areaCtrl);
                            // Moving left clamps at 0, so a left edge of 0.5 becomes 0 rather than
                            // -0.5.
                            double l = Canvas.GetLeft(areaCtrl) - 1;//将当前Area移动1个像素...
                            Canvas.SetLeft(areaCtrl, l < 0 ? 0 : l);
                        }
                        else if (e.Key == Key.Right)
                        {
                            RevokeStackPush(areaCtrl);
                            double l = Canvas.GetLeft(areaCtrl) + 1;//将当前Area移动1个像素...
                            // The right edge is clamped to canvas width minus area width minus 2.
                            // With an 800-wide canvas and a 100-wide area, the largest left value
                            // is 698.
                            Canvas.SetLeft(areaCtrl, l > canvasArea.Width - areaCtrl.Width-2 ? canvasArea.Width - areaCtrl.Width-2 : l);
                        }
                        else if (e.Key == Key.Up)
                        {
                            RevokeStackPush(areaCtrl);
                            double t = Canvas.GetTop(areaCtrl) - 1;//将当前Area移动1个像素...
                            // A step that would go above the top edge sets the top to -2.
                            Canvas.SetTop(areaCtrl, t < 0 ? -2 : t);
                        }
                        else if (e.Key == Key.Down)
                        {
                            RevokeStackPush(areaCtrl);
                            double t = Canvas.GetTop(areaCtrl) + 1;//将当前Area移动1个像素...
                            // The bottom clamp mirrors the right one: canvas height minus area
                            // height minus 2.
                            Canvas.SetTop(areaCtrl, t > canvasArea.Height - areaCtrl.Height-2 ? canvasArea.Height - areaCtrl.Height-2 : t);
                        }
                        else if(e.Key==Key.Delete)
                        {
                            // Delete builds a fresh AreaMenu with the same references used in
                            // CreateAreaControl and calls its Delete_Click directly, passing null
                            // sender and args.
                            AreaMenu areaMenu = new AreaMenu()
                        {
                            SenderControl = areaCtrl,
                            CanvasDrawing = canvasArea,
                            AreaList = _areaList,
                            BtnComplete = btnComplete,
                            MainMenu = miAreaSetting,
                            BtnAnttenaOK = btnAntennaOK,
                            btnShowHideCoverArea = btnShowHideCoverArea,
                            btnShowHideCoverArea1 = btnShowHideCoverArea1
                        };
                            areaMenu.Delete_Click(null,null);
                        }
                        // After any arrow or Delete key, navigation returns to tab 0, the later
                        // tabs are disabled, the project is marked changed and e.Handled stops
                        // further routing.
                        SetTabItemHeaderAndNavigation(0);
                        tiAnalysis.IsEnabled = false;
                        tiAntenna.IsEnabled = false;
                        tiReport.IsEnabled = false;
                        Common.PROJECT_IS_CHANGED = true;
                        e.Handled = true;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
        /// <summary>
        ///鼠标右键按下
        ///释放鼠标左键按下时的状态，鼠标右键按下若已经存在临时矩形“_recTemp”，则删除;释放场景类型选择
        /// </summary> 
        private void canvasArea_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A right click cancels any drawing in progress: the anchor is cleared, the preview is
            // removed and no area type stays chosen.
            _pointPrev = null;
            if (_recTemp != null)
            {
                canvasArea.Children.Remove(_recTemp);
                _recTemp = null;
            }
            rbtn200A.IsChecked = false;
            rbtn200.IsChecked = false;
            rbtn152.IsChecked = false;
           rbtn100.IsChecked = false;
        }
        /// <summary>
        ///鼠标移动
        ///左键按下时的状态下绘制实时的矩形框
        /// </summary> 
        private void canvasArea_MouseMove(object sender, MouseEventArgs e)
        {
            // This runs only while a preview exists, that is, between the first and second left
            // click.
            if (_recTemp != null)
            {
                double left = 0;
                double top = 0;
                double width = 0;
                double height = 0;
                Point pointCurr = e.GetPosition(canvasArea);
                Point pointPrev = _pointPrev.Value;
                //计算裁剪框的大小和左上角坐标
                if (pointCurr.X > pointPrev.X)
                {
                    // Sorting the corners keeps width and height non-negative whatever the drag
                    // direction. Anchor (100,50) with mouse at (40,80) gives left 40, width 60,
                    // top 50, height 30.
                    left = pointPrev.X;
                    width = pointCurr.X - pointPrev.X;
                }
                else
                {
                    left = pointCurr.X;
                    width = pointPrev.X - pointCurr.X;
                }
                if (pointCurr.Y > pointPrev.Y)
                {
                    top = pointPrev.Y;
                    height = pointCurr.Y - pointPrev.Y;
                }
                else
                {
                    top = pointCurr.Y;
                    height = pointPrev.Y - pointCurr.Y;
                }
                _recTemp.Width = width;
                _recTemp.Height = height;
                Canvas.SetLeft(_recTemp, left);
                Canvas.SetTop(_recTemp, top);
            }
        }
        /// <summary>
        ///鼠标滚轮
        ///（按住CTRL）按下 放大 ，否则缩小
        /// </summary>
        private void canvasArea_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                // Zoom reacts only while a Ctrl key is held.
                if (!Keyboard.IsKeyDown(Key.LeftCtrl) && !Keyboard.IsKeyDown(Key.RightCtrl))
                {
                    return;
                }
                TransformGroup transformGroup = canvasArea.RenderTransform as TransformGroup;
                // Each wheel event changes the scale by 0.1, whatever the size of Delta.
                if (e.Delta > 0)
                {
                    _scaleRate += 0.1;
                }
                else
                {
                    _scaleRate -= 0.1;
                }
                // Zoom cannot go below 100 %: 1.0 minus 0.1 gives 0.9, which resets to 1 and
                // removes the transform.
                if (_scaleRate < 1)
                {
                    ScaleRateInit();
                    return;
                }
                svCanvas.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
                svCanvas.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
                // An existing group is cleared so it holds exactly one ScaleTransform, built from
                // the absolute rate rather than stacked on an earlier one.
                if (transformGroup == null)
                {
                    transformGroup = new TransformGroup();
                }
                else
                {
                    transformGroup.Children.Clear();
                }
                // The scale centre is the middle of the canvas, with 2 taken off the width and
                // height.
                transformGroup.Children.Add(new ScaleTransform(_scaleRate, _scaleRate, (canvasArea.Width - 2) / 2, (canvasArea.Height - 2) / 2));
                canvasArea.RenderTransform = transformGroup;
                // A RenderTransform does not change layout size, so grdArea is enlarged by the
                // same factor to give the scroll viewer a matching scroll range. At 1.5, a
                // 602-wide border gives a 900-wide grid.
                grdArea.Height = (borderArea.Height - 2) * _scaleRate;
                grdArea.Width = (borderArea.Width - 2) * _scaleRate;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        private void canvasArea_LostFocus(object sender, RoutedEventArgs e)
        {
            // _isSelected works as a one-shot flag: when it is set, one focus loss skips the
            // deselection and clears the flag.
            if (!_isSelected)
            {
                //天线状态重置;
                SetAllAntennaNotSelected();
                //区域状态重置
                SetAllControlsNotSelected(canvasArea);
            }
            else
            {
                _isSelected = false;
            }

        }
        /// <summary>
        ///缩放比例“_scaleRate”初始化
        /// </summary>
        private void ScaleRateInit()
        {
            // Restores the unzoomed state: the grid goes back to the border size minus 2,
            // scrollbars are disabled and the transform is removed.
            grdArea.Width = borderArea.Width - 2;
            grdArea.Height = borderArea.Height - 2;
            _scaleRate = 1;
            svCanvas.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
            svCanvas.VerticalScrollBarVisibility = ScrollBarVisibility.Disabled;
            canvasArea.RenderTransform = null;
        }

        #endregion


        private void ClearAllArea()
        {
            // The area controls are removed from the canvas and _areaList is set to null, so a new
            // list must be assigned before CreateAreaControl adds to it again.
            if (_areaList != null)
            {
                foreach (ContentControl areaCtrl in _areaList)
                {
                    canvasArea.Children.Remove(areaCtrl);
                }
                _areaList = null;
            }
        }
        /// <summary>
        /// 设置比例尺
        /// </summary> 
        private void miScaleSetting_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SetScaleDlg scaleDlg = new SetScaleDlg();
                // The scale control is taken as the first ContentControl on the canvas, so it must
                // come before every area control in Children. First throws if there is none.
                ContentControl scaleCtrl = canvasArea.Children.OfType<ContentControl>().First();
                scaleDlg.ScaleControl = scaleCtrl;
                scaleDlg.Owner = this;
                if (scaleDlg.ShowDialog() == true)
                {
                    Properties.Settings.Default.PrjScale = Convert.ToDouble(scaleDlg.txtScale.Text);
                    Properties.Settings.Default.Save();
                    (scaleCtrl.Tag as ScaleModel).StandardLength = Convert.ToDouble(scaleDlg.txtScale.Text);
                    Common.PROJECT_IS_CHANGED = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }

        }
        /// <summary>
        ///区域设置完成 进行区域分析
        /// </summary> 
        private void btnComplete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // InitAsync runs before the mic panel is rebuilt from the current areas.
                InitAsync();
                MicAnalysisLoaded();
                SetTabItemHeaderAndNavigation(2, false);
                SetTabItemHeaderAndNavigation(1);
                (tabControl.Items[3] as TabItem).IsEnabled = false;
                Common.PROJECT_IS_CHANGED = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        ///mic设置完成的响应事件
        ///区域分析
        /// </summary> 
        private void MicAnalysisLoaded()
        {
            try
            {
                // The input list and panel are rebuilt from scratch on each call, so inputs from
                // an earlier run are dropped and _listInputMic matches the current areas.
                _listInputMic = new List<Xceed.Wpf.Toolkit.IntegerUpDown>();
                panelMicAnalysis.Children.Clear();
                panelMicAnalysis.Children.Add(new TextBlock()
                {
                    Text = Common.GetWord("wID_1124"),
                    FontSize = 14,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center
                });
                foreach (ContentControl areaCtrl in _areaList)
                {
                    if (areaCtrl != null && areaCtrl.Content != null)
                    {
                        Canvas cas = areaCtrl.Content as Canvas;
                        // Areas without a canvas content or without children are skipped and get
                        // no input row.
                        if (cas != null && cas.Children.Count > 0)
                        {
                            TextBlock txbContent = cas.Children[0] as TextBlock;
                            // The area name is the first line of the label text, and Children[0]
                            // is assumed to be that TextBlock.
                            _listInputMic.Add(AddMicToPanel(txbContent.Text.Split('\n')[0], areaCtrl.Tag as AreaModel));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
        /// <summary>
        ///在AreaPanel中添加区域输入框
        /// </summary> 
        private Xceed.Wpf.Toolkit.IntegerUpDown AddMicToPanel(string areaName, AreaModel areaModel)
        {
            // Four rows, with 5-pixel spacers at top and bottom, and three columns: a star-sized
            // text column, a 45-pixel input column and a 38-pixel unit column.
            Grid grid = new Grid()
            {
                Height = 60
            };
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(5) });
            grid.RowDefinitions.Add(new RowDefinition());
            grid.RowDefinitions.Add(new RowDefinition());
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(5) });
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(45) });
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(38) });

            TextBlock txbArea = new TextBlock()
            {
                Text = areaName,
                FontSize = 14,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center
            };
            grid.Children.Add(txbArea);
            Grid.SetRow(txbArea, 1);
            Grid.SetColumn(txbArea, 0);

            TextBlock txbContent = new TextBlock()
            {
                Text = Common.GetWord("wID_1125"),
                FontSize = 14,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center
            };
            grid.Children.Add(txbContent);
            Grid.SetRow(txbContent, 2);
            Grid.SetColumn(txbContent, 0);

            // Tag holds the area Number, which Txt_ValueChanged and btnInputComplete_Click use to
            // match the input back to its area.
            Xceed.Wpf.Toolkit.IntegerUpDown txt = new Xceed.Wpf.Toolkit.IntegerUpDown()
            {
                ShowButtonSpinner = false,
                Minimum = 0,
                FontSize = 14,                
                Tag = areaModel.Number
            };
            // A count already stored in the model is shown again, and the analysis buttons are
            // enabled as soon as any area has one.
            if (areaModel.InputMicCount > 0)
            {
                txt.Value = areaModel.InputMicCount;
                btnAnalysis.IsEnabled = true;
                btnInputComplete.IsEnabled = btnAnalysis.IsEnabled;
            }
            // The handler is attached after the initial Value is set, so filling in a stored count
            // does not raise it.
            txt.ValueChanged += new RoutedPropertyChangedEventHandler<object>(Txt_ValueChanged);
            grid.Children.Add(txt);
            Grid.SetRow(txt, 2);
            Grid.SetColumn(txt, 1);

            TextBlock txbMic = new TextBlock()
            {
                Text = Common.GetWord("wID_1126"),
                FontSize = 14,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center
            };
            grid.Children.Add(txbMic);
            Grid.SetRow(txbMic, 2);
            Grid.SetColumn(txbMic, 2);

            panelMicAnalysis.Children.Add(grid);
            return txt;
        }
        public void Txt_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            try
            {
                bool isEnabled = false;
                // The buttons are enabled when at least one input holds a non-zero value.
                foreach (Xceed.Wpf.Toolkit.IntegerUpDown txt in _listInputMic)
                {
                    if (txt.Value != null && txt.Value != 0)
                    {
                        isEnabled = true;
                        // GetArea is called with the Number stored in the input's Tag.
                        AreaModel areaModel = GetArea(Convert.ToInt32(txt.Tag)).Tag as AreaModel;
                        // Only non-zero inputs are written back, so clearing an input to empty or
                        // 0 leaves that area's InputMicCount unchanged here.
                        areaModel.InputMicCount = txt.Value == null ? 0 : Convert.ToInt32(txt.Value);
                    }
                }
                btnAnalysis.IsEnabled = isEnabled;
                btnInputComplete.IsEnabled = btnAnalysis.IsEnabled;
                Common.PROJECT_IS_CHANGED = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }

        }
        private void btnShowHideCoverArea_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Each click flips the flag between showing and hiding coverage.
                if (_IsShowAreaCoverage)
                {
                    _IsShowAreaCoverage = false;
                }
                else
                {
                    _IsShowAreaCoverage = true;
                }
                foreach (ContentControl ctrl in _areaList)
                {
                    // Inside each area's canvas, every ContentControl child gets its range drawn
                    // or removed, and the label TextBlock is skipped.
                    foreach (var v in (ctrl.Content as Canvas).Children)
                    {
                        if (v is ContentControl)
                        {
                            if (_IsShowAreaCoverage)
                            {
                                Common.Draw_Antenna_RSSI_Valid_Range(v as ContentControl);
                            }
                            else
                            {
                                Common.Remove_Antenna_RSSI_Valid_Range(v as ContentControl);
                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
        private void btnInputComplete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Each area is matched to its input by comparing Number with the input's Tag.
                foreach (ContentControl area in _areaList)
                {
                    AreaModel areaModel = area.Tag as AreaModel;
                    foreach (Xceed.Wpf.Toolkit.IntegerUpDown txt in _listInputMic)
                    {
                        if (areaModel.Number == Convert.ToInt32(txt.Tag))
                        {
                            // Convert.ToInt32 turns an empty input into 0, so MicCount and
                            // InputMicCount both become 0 for that area.
                            areaModel.MicCount = Convert.ToInt32(txt.Value);
                            areaModel.InputMicCount = areaModel.MicCount;
                        }
                    }
                }
                // Navigation to tab index 2 happens after every area's counts are stored.
                SetTabItemHeaderAndNavigation(2);

                Common.PROJECT_IS_CHANGED = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
    }
}
