/*
 * Edits the four edge loss values of an AreaModel held in the Tag of the control passed to
 * SetTarget. Loading copies them into the four numeric boxes. Confirming converts the box values
 * to double, writes them straight back into that same model and closes with a true DialogResult.
 * Cancelling only sets DialogResult to false, so the model changes only on confirm.
 */
using System;
using System.Windows;
using EasyWxDesign;

namespace AntennaLayout
{
    public sealed partial class AreaLossDialog : Window
    {
        public AreaLossDialog()
        {
            this.InitializeComponent();
        }

        // <summary>目标</summary>
        private System.Windows.Controls.ContentControl Target;

        public System.Windows.Controls.ContentControl GetTarget()
        {
            return Target;
        }

        public void SetTarget(System.Windows.Controls.ContentControl t)
        {
            this.Target = t;
        }

        #region 事件处理器

        /// <summary>窗口加载</summary>
        private void AreaLossDialog_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // When the Tag is missing or is not an AreaModel, the boxes keep their defaults,
                // and confirming later writes nothing.
                if (this.GetTarget() != null && this.GetTarget().Tag != null)
                {
                    AreaModel model = this.GetTarget().Tag as AreaModel;

                    if (model != null)
                    {
                        this.LossTopBox.Value = model.LossTop;
                        this.LossBottomBox.Value = model.LossBottom;
                        this.LossRightBox.Value = model.LossRight;
                        this.LossLeftBox.Value = model.LossLeft;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>确定修改</summary>
        private void ConfirmChange_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.GetTarget() != null && this.GetTarget().Tag != null)
                {
                    AreaModel model = this.GetTarget().Tag as AreaModel;

                    if (model != null)
                    {
                        // Writes into the shared model object itself, so the caller sees the new
                        // values through the control's Tag without copying anything back.
                        model.LossTop = Convert.ToDouble(this.LossTopBox.Value);
                        model.LossBottom = Convert.ToDouble(this.LossBottomBox.Value);
                        model.LossRight = Convert.ToDouble(this.LossRightBox.Value);
                        model.LossLeft = Convert.ToDouble(this.LossLeftBox.Value);
                    }
                }

                // Set even when no model was found, so a true result does not by itself mean
                // values were stored. A failing conversion skips this line and keeps the dialog
                // open, with any earlier fields already written.
                this.DialogResult = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>取消</summary>
        private void De_CanCelDelete_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void AreaLossDialog_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        #endregion
    }
}
