/*
 * Shows a read-only summary of one antenna. The caller hands over a content control with
 * SetTarget, and when the window loads, the AntennaModel stored in that control's Tag is turned
 * into localized text for the antenna type, the transmit power and the two axis marks. Nothing is
 * written back to the model; the window can only be dragged or closed. Any exception raised while
 * loading or closing is shown in a message box with its full text instead of propagating.
 */
using System;
using System.Windows;
using EasyWxDesign;

namespace AntennaLayout
{
    public sealed partial class AntennaInfoWindow : Window
    {
        public AntennaInfoWindow()
        {
            // No target is set here, so SetTarget must be called before the window is shown;
            // otherwise the Loaded handler finds nothing and the text fields keep whatever the
            // markup gives them.
            this.InitializeComponent();
        }

        // <summary>目标</summary>
        private System.Windows.Controls.ContentControl Target;

        public System.Windows.Controls.ContentControl GetTarget()
        {
            return Target;
        }

        /// <summary>
        /// Stores the control whose Tag carries the AntennaModel. It is read only when the window
        /// loads, so changing it afterwards does not refresh the text.
        /// </summary>
        public void SetTarget(System.Windows.Controls.ContentControl t)
        {
            this.Target = t;
        }

        #region 事件处理器

        /// <summary>窗口加载</summary>
        private void AntennaInfoWindow_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Both the target and its Tag must be present. The as-cast below also yields null
                // when the Tag holds some other type, so a wrong Tag silently leaves the window
                // unfilled.
                if (this.GetTarget() != null && this.GetTarget().Tag != null)
                {
                    AntennaModel model = this.GetTarget().Tag as AntennaModel;

                    if (model != null)
                    {
                        // Each type maps to one resource key, and the plain and A variants share a
                        // label: for example, Sub200 and Sub200A both show the Sub200 text. A type
                        // not listed here leaves AntennaText unchanged.
                        switch (model.AntennaType)
                        {
                            case DesignState.AntennaType.Antenna200:
                            case DesignState.AntennaType.Antenna200A:
                                AntennaText.Text = DesignState.LookupResource("Antenna200");
                                break;
                            case DesignState.AntennaType.Sub200:
                            case DesignState.AntennaType.Sub200A:
                                AntennaText.Text = DesignState.LookupResource("Sub200");
                                break;
                            case DesignState.AntennaType.Main200:
                            case DesignState.AntennaType.Main200A:
                                AntennaText.Text = DesignState.LookupResource("Main200");
                                break;
                            case DesignState.AntennaType.Sync200:
                                AntennaText.Text = DesignState.LookupResource("Sync200");
                                break;
                            case DesignState.AntennaType.StandAlone200:
                            case DesignState.AntennaType.StandAlone200A:
                                AntennaText.Text = DesignState.LookupResource("StandAlone200");
                                break;
                            case DesignState.AntennaType.Sub100:
                                AntennaText.Text = DesignState.LookupResource("Sub100");
                                break;
                            case DesignState.AntennaType.Main100:
                                AntennaText.Text = DesignState.LookupResource("Main100");
                                break;
                            case DesignState.AntennaType.StandAlone100:
                                AntennaText.Text = DesignState.LookupResource("StandAlone100");
                                break;
                            case DesignState.AntennaType.Sub152:
                                AntennaText.Text = DesignState.LookupResource("Sub152");
                                break;
                            case DesignState.AntennaType.Main152:
                                AntennaText.Text = DesignState.LookupResource("Main152");
                                break;
                            case DesignState.AntennaType.StandAlone152:
                                AntennaText.Text = DesignState.LookupResource("StandAlone152");
                                break;
                        }

                        // Power comes from the 200 setting when it is set. The 100 setting is used
                        // only when PowerSR200 is null, so a model carrying both shows just the
                        // 200 label.
                        if (model.PowerSR200 != null)
                        {
                            switch (model.PowerSR200)
                            {
                                case DesignState.PowerSR200.Max:
                                    PowerText.Text = DesignState.LookupResource("PowerMax200");
                                    break;
                                case DesignState.PowerSR200.High:
                                    PowerText.Text = DesignState.LookupResource("PowerHigh200");
                                    break;
                                case DesignState.PowerSR200.Middle:
                                    PowerText.Text = DesignState.LookupResource("PowerMedium200");
                                    break;
                                case DesignState.PowerSR200.Low:
                                    PowerText.Text = DesignState.LookupResource("PowerLow200");
                                    break;
                            }
                        }
                        else if (model.PowerSR100 != null)
                        {
                            switch (model.PowerSR100)
                            {
                                case DesignState.PowerSR100.Two:
                                    PowerText.Text = DesignState.LookupResource("PowerTwo100");
                                    break;
                                case DesignState.PowerSR100.One:
                                    PowerText.Text = DesignState.LookupResource("PowerOne100");
                                    break;
                                case DesignState.PowerSR100.Zero:
                                    PowerText.Text = DesignState.LookupResource("PowerZero100");
                                    break;
                                case DesignState.PowerSR100.MinusOne:
                                    PowerText.Text = DesignState.LookupResource("PowerMinusOne100");
                                    break;
                                case DesignState.PowerSR100.MinusTwo:
                                    PowerText.Text = DesignState.LookupResource("PowerMinusTwo100");
                                    break;
                            }
                        }


                        // Each axis flag chooses between the two mark resources. AsDown true puts
                        // the AxisUpMark text in DownText and false puts the AxisDownMark text
                        // there, and UpText follows the same swap driven by AsUp.
                        DownText.Text = model.AsDown ? DesignState.LookupResource("AxisUpMark") : DesignState.LookupResource("AxisDownMark");
                        UpText.Text = model.AsUp ? DesignState.LookupResource("AxisDownMark") : DesignState.LookupResource("AxisUpMark");
                    }
                }
            }
            catch (Exception ex)
            {
                // Shows the whole exception, stack trace included, rather than letting it
                // propagate out of the Loaded handler.
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>关闭</summary>
        private void Close_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Close is wrapped so that an exception raised while the window closes is reported
                // in a message box.
                this.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        private void AntennaInfoWindow_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Starts a drag of the whole window while the left button stays down, so it can be
            // moved from any point that raises this handler.
            this.DragMove();
        }

        #endregion
    }
}
