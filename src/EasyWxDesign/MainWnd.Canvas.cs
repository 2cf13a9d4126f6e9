/*
 * Canvas helpers of the main window. They build print report rows in a grid, fit a background
 * image into the design canvas and size the canvas to match, and move the scale marker when the
 * zoom changes. They also manage selection and focus of placed controls, restyle scale and area
 * controls, and undo building and antenna operations with Ctrl+Z. SetImageBackground returns the
 * scale it applied, and SetScaleLocation uses that value to move the scale control in proportion;
 * the ScaleModel's OldScale carries the previous scale from one call to the next. Undo shares
 * Common.REVOKE_CONTROLS_STACK: RevokeStackPush records a position, and Window_KeyDown pops one
 * record per keystroke and restores it.
 */
using Microsoft.Win32;
using System;
using System.IO;
using System.Linq;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using Window = System.Windows.Window;
using MessageBox = System.Windows.MessageBox;
using System.Xml.Linq;
using System.Windows.Markup;
using ICSharpCode.SharpZipLib.Zip;

namespace EasyWxDesign
{
    /// <summary>
    /// MainWnd.xaml 的交互逻辑
    /// </summary>
    public partial class MainWnd : Window
    {
        /// <summary>
        /// Appends one row to the grid and fills columns 2, 3, 4 and 6 with name, type, number and
        /// unit; columns 0, 1 and 5 of the row get nothing. When isTextBox is true the number is an
        /// editable TextBox instead of a fixed label, and its edits are not read back by this
        /// method.
        /// </summary>
        private void AddPrintDataRow(Grid grid, string name, string type, string number, string unitString, bool isTextBox)
        {
            grid.RowDefinitions.Add(new RowDefinition() { Height = _heightReport });
            // The index is taken after the Add, so it points at the row just created; a grid with
            // 3 rows gets its new cells in row 3.
            int row = grid.RowDefinitions.Count - 1;

            TextBlock lblName = GetPrintLable(name);
            Grid.SetRow(lblName, row);
            Grid.SetColumn(lblName, 2);
            grid.Children.Add(lblName);

            TextBlock lblType = GetPrintLable(type);
            Grid.SetRow(lblType, row);
            Grid.SetColumn(lblType, 3);
            grid.Children.Add(lblType);

            if (isTextBox)
            {
                // Right-aligned like the label variant below, so numbers line up in column 4
                // whichever kind is used.
                TextBox txtNumber = new TextBox()
                {
                    Text = number,
                    FontSize = 14,
                    HorizontalAlignment = System.Windows.HorizontalAlignment.Right,
                    VerticalAlignment = System.Windows.VerticalAlignment.Center,
                    BorderBrush = System.Windows.Media.Brushes.Black
                };
                Grid.SetRow(txtNumber, row);
                Grid.SetColumn(txtNumber, 4);
                grid.Children.Add(txtNumber);
            }
            else
            {
                TextBlock lblNumber = GetPrintLable(number);
                lblNumber.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
                Grid.SetRow(lblNumber, row);
                Grid.SetColumn(lblNumber, 4);
                grid.Children.Add(lblNumber);
            }

            TextBlock lblUnit = GetPrintLable(unitString);
            // The unit is left-aligned in column 6 while the number is right-aligned in column 4,
            // so both sit against the column between them.
            lblUnit.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            Grid.SetRow(lblUnit, row);
            Grid.SetColumn(lblUnit, 6);
            grid.Children.Add(lblUnit);
        }

        /// <summary>
        /// Shared label factory with font size 14 and vertical centering, matching the TextBox font
        /// size so cells in one row align.
        /// </summary>
        private TextBlock GetPrintLable(string text)
        {
            return new TextBlock()
            {
                Text = text,
                FontSize = 14,
                VerticalAlignment = System.Windows.VerticalAlignment.Center
            };
        }

        /// <summary>
        /// Any value change only raises the project-changed flag; an exception is shown in a
        /// message box rather than propagated.
        /// </summary>
        private void txt_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            try
            {
                Common.PROJECT_IS_CHANGED = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        #region 获取随机目录

        /// <summary>
        /// Builds path + "temp\" + a non-negative random integer, so path must already end with a
        /// separator: "C:\prj\" gives "C:\prj\temp\12345". If that directory exists it recurses
        /// with a new number until one is free, then creates it (with any missing parents) and
        /// marks it hidden. The returned path has no trailing separator.
        /// </summary>
        private string GetRandomDirectory(string path)
        {
            string directory = path + @"temp\" + new Random().Next().ToString();

            if (System.IO.Directory.Exists(directory))
            {
                return GetRandomDirectory(path);
            }

            System.IO.Directory.CreateDirectory(directory);
            System.IO.File.SetAttributes(directory, FileAttributes.Hidden);
            return directory;
        }

        #endregion

        #region 设置背景图

        /// <summary>
        /// Passing isNone = false means a null bi keeps the image's current source instead of
        /// clearing it.
        /// </summary>
        private double SetImageBackground(Canvas canvas, BitmapImage bi)
        {
            return SetImageBackground(canvas, bi, false);
        }

        /// <summary>
        /// Fits the background into the available area and shrinks the canvas to the image. With
        /// isNone false and bi null the current source is reused; otherwise bi is assigned, so
        /// isNone true with null clears the background and leaves the canvas at full available size
        /// with scale 1. The image is only ever shrunk, never enlarged, and the smaller ratio keeps
        /// its aspect. Returns the applied scale.
        /// </summary>
        private double SetImageBackground(Canvas canvas, BitmapImage bi, bool isNone)
        {
            bool isOtherSource = false;
            // The first Image child of the canvas is treated as the background.
            Image imageControl = canvas.Children.OfType<Image>().First();
            if (imageControl == null) return 1.0;

            if (!isNone && bi == null)
            {
                bi = imageControl.Source as BitmapImage;
                // Marks a source that exists but is not a BitmapImage, so the block further down
                // can fit it using the generic ImageSource size.
                isOtherSource = bi == null && imageControl.Source != null;
            }
            else
                imageControl.Source = bi;

            // The available area follows the window's current ActualWidth/ActualHeight minus fixed
            // amounts, so the result depends on the window size at the time of the call.
            double maxWidth = this.ActualWidth - 278;
            double maxHeight = this.ActualHeight - 230;
            double scale = 1.0;
            if (bi != null)
            {
                double scaleX = maxWidth / bi.Width;
                double scaleY = maxHeight / bi.Height;
                // Example: available 1000x500, image 2000x800 gives scaleX 0.5 and scaleY 0.625,
                // so scale 0.5 and the canvas becomes 1000x400. An image of 600x400 gives ratios
                // above 1 and keeps scale 1.
                if (scaleX < 1 || scaleY < 1)
                    scale = Math.Min(scaleX, scaleY);

                // While importing a project, the OldScale stored in the scale control's ScaleModel
                // overrides the fitted value, and the limits become the image size times that
                // scale, so the canvas matches the saved zoom.
                if (_isImportPrj)
                {
                    ContentControl ctrlScale = canvas.Children.OfType<ContentControl>().First();
                    if (ctrlScale != null && ctrlScale.Tag is ScaleModel)
                    {
                        scale = (ctrlScale.Tag as ScaleModel).OldScale;
                        maxWidth = bi.Width * scale;
                        maxHeight = bi.Height * scale;
                    }
                }

                // Clips the canvas to the scaled image so no empty margin remains; in the 600x400
                // case the canvas becomes 600x400 instead of 1000x500.
                if (bi.Width * scale < maxWidth)
                    maxWidth = bi.Width * scale;
                if (bi.Height * scale < maxHeight)
                    maxHeight = bi.Height * scale;
            }

            // Same fitting for a non-BitmapImage source. Because bi is null here, it starts from
            // the full available area.
            if (isOtherSource)
            {
                double scaleX = maxWidth / imageControl.Source.Width;
                double scaleY = maxHeight / imageControl.Source.Height;
                if (scaleX < 1 || scaleY < 1)
                    scale = Math.Min(scaleX, scaleY);
                if (imageControl.Source.Width * scale < maxWidth)
                    maxWidth = imageControl.Source.Width * scale;
                if (imageControl.Source.Height * scale < maxHeight)
                    maxHeight = imageControl.Source.Height * scale;
            }

            // The scale is a render transform, which does not change the Image's layout size, so
            // the canvas Width and Height are set explicitly to the visible size.
            imageControl.RenderTransform = new ScaleTransform(scale, scale);
            canvas.Width = maxWidth;
            canvas.Height = maxHeight;

            return scale;
        }

        /// <summary>
        /// Variant for a given Image and any BitmapSource. It uses the same fit-and-shrink rule but
        /// has no import override, and it does not assign bi to imageControl.
        /// </summary>
        private double SetImageBackground(Canvas canvas, Image imageControl, BitmapSource bi)
        {
            double maxWidth = this.ActualWidth - 278;
            double maxHeight = this.ActualHeight - 230;
            double scale = 1.0;

            if (bi != null)
            {
                double scaleX = maxWidth / bi.Width;
                double scaleY = maxHeight / bi.Height;
                if (scaleX < 1 || scaleY < 1)
                    scale = Math.Min(scaleX, scaleY);
                if (bi.Width * scale < maxWidth)
                    maxWidth = bi.Width * scale;
                if (bi.Height * scale < maxHeight)
                    maxHeight = bi.Height * scale;
            }

            imageControl.RenderTransform = new ScaleTransform(scale, scale);
            canvas.Width = maxWidth;
            canvas.Height = maxHeight;

            return scale;
        }
        #endregion

        #region 设置比例尺位置

        /// <param name="canvas"></param>
        /// <param name="scale">设置后的比例</param>
        private void SetScaleLocation(Canvas canvas, double scale)
        {
            // Selects ContentControls tagged with a ScaleModel; the loop breaks after the first,
            // so only one scale control is moved.
            var ctrlQuery = from ctrl in canvas.Children.OfType<ContentControl>()
                            where ctrl.Tag != null && ctrl.Tag is ScaleModel
                            select ctrl;
            foreach (var item in ctrlQuery)
            {
                SetScaleLocation(canvas, item, scale, false);
                break;
            }
        }

        /// <summary>
        /// Keeps the scale control at the same relative spot after a zoom change. With a
        /// background, dividing the position by OldScale gives the unscaled coordinate, which is
        /// then multiplied by the new scale: left 200, old 0.5, new 0.25 gives 100. Import reads
        /// the attached Canvas.Left/Top; otherwise the rendered offset from VisualTreeHelper is
        /// used, which has a value even when those properties are unset.
        /// </summary>
        private void SetScaleLocation(Canvas canvas, ContentControl ctrlScale, double scale, bool isImport)
        {
            Image imageControl = canvas.Children.OfType<Image>().First();
            if (imageControl == null) return;

            if (imageControl.Source != null)
            {
                ScaleModel scaleModel = ctrlScale.Tag as ScaleModel;
                if (scaleModel != null)
                {
                    if (isImport)
                    {
                        double l = Canvas.GetLeft(ctrlScale) / scaleModel.OldScale * scale;
                        double t = Canvas.GetTop(ctrlScale) / scaleModel.OldScale * scale;
                        Canvas.SetLeft(ctrlScale, l);
                        Canvas.SetTop(ctrlScale, t);
                    }
                    else
                    {
                        Vector result = VisualTreeHelper.GetOffset(ctrlScale);
                        double l = result.X / scaleModel.OldScale * scale;
                        double t = result.Y / scaleModel.OldScale * scale;
                        Canvas.SetLeft(ctrlScale, l);
                        Canvas.SetTop(ctrlScale, t);
                    }
                    // Stores the new scale so the next call converts from it rather than from the
                    // earlier one.
                    scaleModel.OldScale = scale;
                }
            }
            else
            {
                if (isImport)
                {
                    // Without a background, positions follow the ratio of the requested canvas
                    // size to its size from the last layout: Width 800 against ActualWidth 1000
                    // gives 0.8, so left 250 becomes 200.
                    double scaleX = canvas.Width / canvas.ActualWidth;
                    double scaleY = canvas.Height / canvas.ActualHeight;

                    double left = Canvas.GetLeft(ctrlScale) * scaleX;
                    double top = Canvas.GetTop(ctrlScale) * scaleY;
                    Canvas.SetLeft(ctrlScale, left);
                    Canvas.SetTop(ctrlScale, top);
                }
                else
                {
                    double scaleX = canvas.Width / canvas.ActualWidth;
                    double scaleY = canvas.Height / canvas.ActualHeight;

                    Vector result = VisualTreeHelper.GetOffset(ctrlScale);

                    double left = result.X * scaleX;
                    double top = result.Y * scaleY;

                    Canvas.SetLeft(ctrlScale, left);
                    Canvas.SetTop(ctrlScale, top);
                }
            }
        }

        #endregion

        #region 设置控件为选中状态(当前选中状态,但未选中)
        /// <summary>
        /// 设置控件为选中状态(当前选中状态,但未选中)
        /// </summary>
        private void SetControlSelected(object sender)
        {
            // A ContentControl is selected directly. For a Grid, Canvas or Rectangle the control
            // is taken from its DataContext. Focus is set as well, since CheckControlIsSelected
            // detects selection through IsFocused.
            Control ctrl = sender as ContentControl;
            if (ctrl != null)
            {
                Selector.SetIsSelected(ctrl, true);
                ctrl.Focus();
                return;
            }

            Grid grid = sender as Grid;
            if (grid != null)
            {
                ctrl = grid.DataContext as Control;
                Selector.SetIsSelected(ctrl, true);
                ctrl.Focus();
                return;
            }

            Canvas cnvs = sender as Canvas;
            if (cnvs != null)
            {
                ctrl = cnvs.DataContext as Control;
                Selector.SetIsSelected(ctrl, true);
                ctrl.Focus();
                return;
            }

            Rectangle rect = sender as Rectangle;
            if (rect != null)
            {
                ctrl = rect.DataContext as Control;
                Selector.SetIsSelected(ctrl, true);
                ctrl.Focus();
            }
        }
        #endregion

        #region 设置所有控件为非选中状态

        /// <summary>
        /// Clears IsSelected on the direct Control children of the canvas only; controls nested
        /// inside area canvases are not touched.
        /// </summary>
        private void SetAllControlsNotSelected(Canvas canvas)
        {
            SetAllControlsSelected(canvas, false);
        }

        private void SetAllControlsSelected(Canvas canvas, bool isSelected)
        {
            for (int i = 0; i < canvas.Children.Count; i++)
            {
                Control ctrl = canvas.Children[i] as Control;
                if (ctrl != null)
                {
                    Selector.SetIsSelected(ctrl, isSelected);
                }
            }
        }
        #endregion

        #region 检测是否有控件被选中(通过FocusManager)

        /// <summary>
        /// Sets _isSelected to true when any focused control is found, either directly on
        /// canvasArea or inside the canvas content of an area in _areaList. When nothing is focused
        /// the flag is left as it was, not set to false.
        /// </summary>
        private void CheckControlIsSelected()
        {
            for (int i = 0; i < canvasArea.Children.Count; i++)
            {
                Control ctrl = canvasArea.Children[i] as Control;
                if (ctrl != null && ctrl.IsFocused)
                {
                    _isSelected = true;
                    return;
                }
            }

            if (_areaList != null)
            {
                foreach (ContentControl item in _areaList)
                {
                    Canvas cnvs = item.Content as Canvas;
                    if (cnvs != null)
                    {
                        for (int i = 0; i < cnvs.Children.Count; i++)
                        {
                            Control ctrl = cnvs.Children[i] as Control;
                            if (ctrl != null && ctrl.IsFocused)
                            {
                                _isSelected = true;
                                return;
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region 设置控件的额外属性 刷新时使用 加载的时候没法用,不会弹出对话框
        /// <summary>
        /// 设置控件的额外属性 刷新时使用 加载的时候没法用,不会弹出对话框
        /// </summary>
        private void InitScaleControl(Canvas canvas)
        {
            // Only the first scale control is restyled. Its context menu is removed, and the
            // render origin moves to its center so transforms on it pivot there.
            foreach (var item in canvas.Children.OfType<ContentControl>())
            {
                if (item.Tag != null && item.Tag is ScaleModel)
                {
                    item.Style = this.FindResource("ScaleStyle") as Style;
                    item.ContextMenu = null;
                    item.RenderTransformOrigin = new Point(0.5, 0.5);
                    break;
                }
            }
        }

        /// <summary>
        /// Every area control gets AreaTemplate and loses its context menu.
        /// </summary>
        private void InitAreaControls(Canvas canvas)
        {
            var query = from ctrl in canvas.Children.OfType<ContentControl>()
                        where ctrl.Tag != null && ctrl.Tag is AreaModel
                        select ctrl;
            foreach (var item in query)
            {
                item.Template = this.FindResource("AreaTemplate") as ControlTemplate;
                item.ContextMenu = null;
            }
        }

        /// <summary>
        /// Linear search of canvasArea for the area whose AreaModel.Number equals number; returns
        /// the first match, or null if there is none.
        /// </summary>
        private ContentControl GetArea(int number)
        {
            foreach (ContentControl item in canvasArea.Children.OfType<ContentControl>())
            {
                if (item.Tag != null)
                {
                    AreaModel Area = item.Tag as AreaModel;
                    if (Area != null && Area.Number == number)
                    {
                        return item;
                    }
                }
            }
            return null;
        }
        #endregion

        #region 撤销建筑和天线操作
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Reacts only to Ctrl with no other modifier plus Z, and only while the design
                // canvas is visible and the report is collapsed. Each keystroke pops and undoes
                // exactly one record.
                if (e.KeyboardDevice.Modifiers == ModifierKeys.Control && e.Key == Key.Z && svCanvas.Visibility == System.Windows.Visibility.Visible
                    && svReport.Visibility == System.Windows.Visibility.Collapsed)
                {
                    if (Common.REVOKE_CONTROLS_STACK.Count > 0)
                    {
                        RevokeModel revModel = Common.REVOKE_CONTROLS_STACK.Pop();
                        if (revModel.IsArea)
                        {
                            if (revModel.IsMove)
                            {
                                // Area move: the area is found by ID, and the recorded Left/Top is
                                // restored when it differs. Top falls back to the rendered offset
                                // when Canvas.Top is unset (NaN), the same rule RevokeStackPush
                                // uses when recording.
                                var query = from areaCtrl in _areaList
                                            where (areaCtrl.Tag as AreaModel).ID == revModel.AreaID
                                            select areaCtrl;
                                double left = Canvas.GetLeft(query.First());
                                double top = double.IsNaN(Canvas.GetTop(query.First())) ? VisualTreeHelper.GetOffset(query.First()).Y : Canvas.GetTop(query.First());
                                if (revModel.Left != left || revModel.Top != top)
                                {
                                    Canvas.SetLeft(query.First(), revModel.Left);
                                    Canvas.SetTop(query.First(), revModel.Top);
                                }
                            }
                            else
                            {
                                // Re-inserting a removed area: each area numbered at or above the
                                // recorded number moves up by one and gets its label rewritten.
                                // The position of the equal-numbered area becomes the insertion
                                // index: areas 1, 2, 3 with recorded number 2 become 1, 3, 4, and
                                // the control goes in at index 1. With no equal number it is
                                // appended.
                                int index = _areaList.Count;
                                for (int i = _areaList.Count - 1; i >= 0; i--)
                                {
                                    AreaModel area = _areaList[i].Tag as AreaModel;
                                    if (area.Number >= revModel.AreaNumber)
                                    {
                                        if (area.Number == revModel.AreaNumber) index = i;
                                        area.Number++;
                                        Canvas areaCnvs = _areaList[i].Content as Canvas;
                                        if (areaCnvs != null && areaCnvs.Children.Count > 0)
                                        {
                                            TextBlock txtName = areaCnvs.Children[0] as TextBlock;
                                            if (txtName != null)
                                            {
                                                if (!area.IsBorder)
                                                    txtName.Text = Common.GetWord("wID_1054") + area.Number;
                                                else
                                                    txtName.Text = Common.GetWord("wID_1054") + area.Number;
                                            }
                                        }
                                    }
                                }
                                _areaList.Insert(index, revModel.RemovedControl);
                                canvasArea.Children.Add(revModel.RemovedControl);
                                btnComplete.IsEnabled = true;
                            }

                            // After an area undo the view returns to tab 0 and the analysis,
                            // antenna and report tabs are disabled.
                            SetTabItemHeaderAndNavigation(0);
                            tiAnalysis.IsEnabled = false;
                            tiAntenna.IsEnabled = false;
                            tiReport.IsEnabled = false;
                        }
                        else//天线
                        {
                            // Antenna undo works inside the canvas of the area whose ID matches
                            // the record. A move restores the position of the antenna with the
                            // same Number. A removal shifts each antenna numbered at or above the
                            // removed one up by one, then adds the control back: 1, 2, 3 with
                            // removed 2 become 1, 3, 4 plus the restored 2.
                            Canvas areaCnvs = _areaList.Where(areaCtrl => (areaCtrl.Tag as AreaModel).ID == revModel.AreaID).First().Content as Canvas;
                            AntennaModel removedCtrlModel = revModel.RemovedControl.Tag as AntennaModel;
                            if (revModel.IsMove)
                            {
                                for (int i = 0; i < areaCnvs.Children.Count; i++)
                                {
                                    ContentControl antenna = areaCnvs.Children[i] as ContentControl;
                                    if (antenna != null && (antenna.Tag as AntennaModel).Number == removedCtrlModel.Number)
                                    {
                                        Canvas.SetLeft(antenna, revModel.Left);
                                        Canvas.SetTop(antenna, revModel.Top);
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                for (int i = 0; i < areaCnvs.Children.Count; i++)
                                {
                                    ContentControl antenna = areaCnvs.Children[i] as ContentControl;
                                    if (antenna != null)
                                    {
                                        AntennaModel antennaModel = antenna.Tag as AntennaModel;
                                        if (antennaModel.Number >= removedCtrlModel.Number)
                                        {
                                            antennaModel.Number++;
                                        }
                                    }
                                }
                                areaCnvs.Children.Add(revModel.RemovedControl);
                                btnAntennaOK.IsEnabled = true;
                            }

                            // After an antenna undo the view moves to tab 2, and analysis and
                            // report are disabled.
                            SetTabItemHeaderAndNavigation(2);
                            tiAnalysis.IsEnabled = false;
                            tiReport.IsEnabled = false;
                        }
                        // Every undo, for area or antenna, marks the project changed and clears
                        // the selection of both antennas and areas.
                        Common.PROJECT_IS_CHANGED = true;
                        SetAllAntennaNotSelected();
                        SetAllControlsNotSelected(canvasArea);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Records the control's current position, so it must be called before the control moves
        /// for undo to put it back. Records made here always have IsMove true. IsArea is switched
        /// off when the Tag is not an AreaModel, and the area number and ID then come from the
        /// AntennaModel.
        /// </summary>
        private void RevokeStackPush(ContentControl movedCtrl)
        {
            RevokeModel revModel = new RevokeModel()
            {
                IsArea = true,
                IsMove = true,
                RemovedControl = movedCtrl,
                Left = Canvas.GetLeft(movedCtrl),
                Top = double.IsNaN(Canvas.GetTop(movedCtrl)) ? VisualTreeHelper.GetOffset(movedCtrl).Y : Canvas.GetTop(movedCtrl),
            };

            AreaModel area = movedCtrl.Tag as AreaModel;
            if (area != null)
            {
                revModel.AreaNumber = area.Number;
                revModel.AreaID = area.ID;
            }
            else
            {
                revModel.IsArea = false;
                revModel.AreaNumber = (movedCtrl.Tag as AntennaModel).AreaNumber;
                revModel.AreaID = (movedCtrl.Tag as AntennaModel).AreaID;
            }
            Common.REVOKE_CONTROLS_STACK.Push(revModel);
        }
        #endregion
    }
}
