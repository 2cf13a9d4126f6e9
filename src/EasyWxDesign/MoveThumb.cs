/*
 * Lets the user drag designer items on a Canvas through a Thumb whose DataContext is the item's
 * ContentControl. Drag start pushes the item's position onto Common.REVOKE_CONTROLS_STACK. Each
 * delta moves the item, with the change rotated when the item has a RotateTransform and the result
 * clamped to the parent canvas. Drag completion peeks that record, pops it if the item did not
 * move, and otherwise updates tab states, stores antenna coordinates and marks the project
 * changed. Start must therefore push before completion peeks.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace EasyWxDesign
{
    public class MoveThumb : Thumb
    {

        /// <summary>
        /// Items whose Tag is not an AreaModel or ScaleModel are clamped at the right edge with
        /// this fixed width instead of their own width.
        /// </summary>
        private const int _antennaIconWidth = 10;
        public MoveThumb()
        {
            this.DragDelta += new DragDeltaEventHandler(this.MoveThumb_DragDelta);
            this.DragCompleted += new DragCompletedEventHandler(this.MoveThumb_DragCompleted);
            this.DragStarted += new DragStartedEventHandler(this.MoveThumb_DragStarted);
        }

        /// <summary>
        /// When true only the deltas are ignored; the start and completion handlers still push and
        /// check undo records.
        /// </summary>
        public bool Unmovable { get; set; }

        private void MoveThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            try
            {
                if (Unmovable)
                    return;
                ContentControl designerItem = this.DataContext as ContentControl;
                if (designerItem != null)
                {
                    double left = Canvas.GetLeft(designerItem);
                    // An unset (NaN) Canvas.Top falls back to the rendered offset; all three
                    // handlers use the same fallback, so recorded and compared tops agree.
                    double top = double.IsNaN(Canvas.GetTop(designerItem)) ? VisualTreeHelper.GetOffset(designerItem).Y : Canvas.GetTop(designerItem);
                    if (designerItem.Parent is Canvas parent)
                    {
                        Point point = new Point(e.HorizontalChange, e.VerticalChange);
                        if (designerItem.RenderTransform is RotateTransform rt)//안테나회전시 좌표계산 수정
                            point = rt.Transform(point);

                        double leftNew = left + point.X;
                        double topNew = top + point.Y;
                        // Without explicit Width/Height, the rendered ActualWidth/ActualHeight are
                        // used for clamping.
                        if (double.IsNaN(designerItem.Width) || double.IsNaN(designerItem.Height))
                        {
                            leftNew = CorrectNewLeft(parent, leftNew, designerItem.ActualWidth, designerItem);
                            topNew = CorrectNewTop(parent, topNew, designerItem.ActualHeight, designerItem);
                        }
                        else
                        {
                            leftNew = CorrectNewLeft(parent, leftNew, designerItem.Width, designerItem);
                            topNew = CorrectNewTop(parent, topNew, designerItem.Height, designerItem);
                        }
                        Canvas.SetLeft(designerItem, leftNew);
                        Canvas.SetTop(designerItem, topNew);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Keeps the bottom inside the canvas and the top at least -1. With canvas height 500, item
        /// height 100 and topNew 450, an area or scale overflows and snaps to 398. Another item may
        /// overhang by 2 and instead snaps to 401.
        /// </summary>
        private double CorrectNewTop(Canvas parent, double topNew, double height, ContentControl designerItem)
        {
            double top;
            if (designerItem.Tag is AreaModel || designerItem.Tag is ScaleModel)
            {
                top = topNew + height > parent.ActualHeight ? parent.ActualHeight - height - 2 : topNew;
            }
            else
            {
                top = topNew + height > parent.ActualHeight + 2 ? parent.ActualHeight - height + 1 : topNew;
            }
            return top < 0 ? -1 : top;
        }

        /// <summary>
        /// Clamps left into the range 2 to canvas width minus width minus 2. For non-area items the
        /// width is always 10, whatever is passed. With canvas 300, an antenna at 295 becomes 288
        /// and one at -5 becomes 2.
        /// </summary>
        private double CorrectNewLeft(Canvas parent, double leftNew, double width, ContentControl designerItem)
        {
            double left;
            if (designerItem.Tag is AreaModel || designerItem.Tag is ScaleModel)
            {
                left = leftNew + width > parent.ActualWidth ? parent.ActualWidth - width - 2 : leftNew;
            }
            else
            {
                left = leftNew + _antennaIconWidth > parent.ActualWidth ? parent.ActualWidth - _antennaIconWidth - 2 : leftNew;//안테나 너비 강제 10 (안테나 DesignerItem너비와 같아야함)
            }
            return left < 2 ? 2 : left;
        }

        private void MoveThumb_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            try
            {
                ContentControl designerItem = this.DataContext as ContentControl;
                if (designerItem.Content != null)
                {
                    // Record pushed by the start handler. If the item ended where it started, it
                    // is popped, so a click without movement leaves no undo entry and does not set
                    // PROJECT_IS_CHANGED.
                    RevokeModel item = Common.REVOKE_CONTROLS_STACK.Peek();
                    double left = Canvas.GetLeft(designerItem);
                    double top = double.IsNaN(Canvas.GetTop(designerItem)) ? VisualTreeHelper.GetOffset(designerItem).Y : Canvas.GetTop(designerItem);

                    if (item.Left == left && item.Top == top)
                    {
                        Common.REVOKE_CONTROLS_STACK.Pop();
                        return;
                    }
                    MainWnd w = Window.GetWindow(designerItem) as MainWnd;
                    AntennaModel addAntennaModelItem = designerItem.Tag as AntennaModel;
                    // Moving a non-antenna item sends the window to tab 0 and disables the
                    // analysis, antenna and report tabs. Moving an antenna goes to tab 2 only
                    // while the antenna tab is still enabled.
                    if (addAntennaModelItem == null)
                    {
                        w.SetTabItemHeaderAndNavigation(0);
                        w.tiAnalysis.IsEnabled = false;
                        w.tiAntenna.IsEnabled = false;
                        w.tiReport.IsEnabled = false;
                    }
                    else if (w.tiAntenna.IsEnabled)//비활성화면 이동후 안내메시지 출력X
                    {
                        w.SetTabItemHeaderAndNavigation(2);
                        w.tiAnalysis.IsEnabled = false;
                        w.tiReport.IsEnabled = false;
                    }
                    if (addAntennaModelItem != null)//안테나위치정보 저장
                    {
                        addAntennaModelItem.LocationX = left;
                        addAntennaModelItem.LocationY = top;
                        // Requires the item's parent Canvas to be the content of a ContentControl
                        // that is itself placed on a Canvas. Any other hierarchy throws here, and
                        // the exception is shown in a message box.
                        ContentControl cc = ((designerItem.Parent as Canvas).Parent as ContentControl);
                        addAntennaModelItem.LocationByMainCanvasX = Canvas.GetLeft(cc) + addAntennaModelItem.LocationX;
                        addAntennaModelItem.LocationByMainCanvasY = Canvas.GetTop(cc) + addAntennaModelItem.LocationY;
                    }
                }
                Common.PROJECT_IS_CHANGED = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        private void MoveThumb_DragStarted(object sender, DragStartedEventArgs e)
        {
            try
            {

                ContentControl designerItem = this.DataContext as ContentControl;
                if (designerItem.Content != null)
                {
                    // IsArea starts true and is cleared below for non-area tags. A ScaleModel item
                    // therefore records IsArea false, with area number and ID left at 0.
                    RevokeModel item = new RevokeModel()
                    {
                        IsArea = true,
                        IsMove = true,
                        RemovedControl = designerItem,
                        Left = Canvas.GetLeft(designerItem),
                        Top = double.IsNaN(Canvas.GetTop(designerItem)) ? VisualTreeHelper.GetOffset(designerItem).Y : Canvas.GetTop(designerItem)
                    };
                    AreaModel area = designerItem.Tag as AreaModel;
                    if (area != null)
                    {
                        item.AreaNumber = area.Number;
                        item.AreaID = area.ID;
                    }
                    else
                    {
                        item.IsArea = false;
                        // Area number and ID are copied only when the Tag is an AntennaModel.
                        if (designerItem.Tag is AntennaModel antenna)
                        {
                            item.AreaNumber = antenna.AreaNumber;
                            item.AreaID = antenna.AreaID;
                        }
                    }
                    // Pushed for every drag of an item with content; the completion handler either
                    // pops the entry or keeps it as an undo step.
                    Common.REVOKE_CONTROLS_STACK.Push(item);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }

        }

    }
}
