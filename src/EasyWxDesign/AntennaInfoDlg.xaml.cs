/*
 * Shows the settings of one antenna in a read-only dialog, taking them from the AntennaModel
 * stored in the Tag of the control that opened it. The caller sets SenderControl before showing
 * the window. On Loaded, the model's type, output power and downstairs/upstairs flags are turned
 * into localized words through Common.GetWord and written into four text blocks. Nothing is
 * written back to the model. A button closes the window, and the left mouse button drags it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace EasyWxDesign
{
    /// <summary>
    /// AntennaInfoDlg.xaml 的交互逻辑
    /// </summary>
    public partial class AntennaInfoDlg : Window
    {
        public AntennaInfoDlg()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Control whose Tag carries the AntennaModel to display. It is read only in Window_Loaded,
        /// so it must be assigned before the window is shown. If it is null, or its Tag is missing
        /// or not an AntennaModel, every text block keeps its XAML default.
        /// </summary>
        public ContentControl SenderControl { get; set; }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (SenderControl != null)
                {
                    if (SenderControl.Tag != null)
                    {
                        // The as cast yields null instead of throwing when Tag holds some other
                        // type, so the null check below quietly skips filling the dialog.
                        AntennaModel model = SenderControl.Tag as AntennaModel;
                        if (model != null)
                        {
                            // Each 200/200A pair maps to the same word, so the dialog shows no
                            // difference between them. The 100 and 152 series each have their own
                            // words. Any type not listed here falls to default and leaves tbType
                            // unchanged.
                            switch (model.AntennaType)
                            {
                                case Common.AntennaType.Antenna200:
                                case Common.AntennaType.Antenna200A:  //天线
                                    this.tbType.Text = Common.GetWord("wID_1081");
                                    break;
                                case Common.AntennaType.Sub200:
                                case Common.AntennaType.Sub200A:   //下天线
                                    this.tbType.Text = Common.GetWord("wID_1082");
                                    break;
                                case Common.AntennaType.Main200:
                                case Common.AntennaType.Main200A:   //上天线
                                    this.tbType.Text = Common.GetWord("wID_1083");
                                    break;
                                case Common.AntennaType.Sync200:   //同步天线
                                    this.tbType.Text = Common.GetWord("wID_1084");
                                    break;
                                case Common.AntennaType.StandAlone200:
                                case Common.AntennaType.StandAlone200A:   //独立天线
                                    this.tbType.Text = Common.GetWord("wID_1156");
                                    break;
                                case Common.AntennaType.Sub100:   //下天线
                                    this.tbType.Text = Common.GetWord("wID_1085");
                                    break;
                                case Common.AntennaType.Main100:   //上天线
                                    this.tbType.Text = Common.GetWord("wID_1086");
                                    break;
                                case Common.AntennaType.StandAlone100:   //独立天线
                                    this.tbType.Text = Common.GetWord("wID_1157");
                                    break;
                                case Common.AntennaType.Sub152:   //下天线
                                    this.tbType.Text = Common.GetWord("wID_1404");
                                    break;
                                case Common.AntennaType.Main152:   //上天线
                                    this.tbType.Text = Common.GetWord("wID_1405");
                                    break;
                                case Common.AntennaType.StandAlone152:   //独立天线
                                    this.tbType.Text = Common.GetWord("wID_1406");
                                    break;
                                default:
                                    break;
                            }

                            // The two power fields are alternatives, and PowerSR200 is checked
                            // first. If both are set, only the SR200 level is shown. If neither is
                            // set, or the value is not one of the listed cases, tbOutput keeps its
                            // default.
                            if (model.PowerSR200 != null)  //功率
                            {
                                switch (model.PowerSR200)
                                {
                                    case Common.PowerSR200.Max:  //最大
                                        this.tbOutput.Text = Common.GetWord("wID_1169");
                                        break;
                                    case Common.PowerSR200.High:  //高
                                        this.tbOutput.Text = Common.GetWord("wID_1170");
                                        break;
                                    case Common.PowerSR200.Middle:  //中
                                        this.tbOutput.Text = Common.GetWord("wID_1171");
                                        break;
                                    case Common.PowerSR200.Low:  //低
                                        this.tbOutput.Text = Common.GetWord("wID_1172");
                                        break;
                                    default:
                                        break;
                                }
                            }
                            else if (model.PowerSR100 != null)  //功率
                            {
                                // Each of the five named SR100 levels maps to its own word.
                                switch (model.PowerSR100)
                                {
                                    case Common.PowerSR100.Two:  //2级
                                        this.tbOutput.Text = Common.GetWord("wID_1173");
                                        break;
                                    case Common.PowerSR100.One:  //1级
                                        this.tbOutput.Text = Common.GetWord("wID_1174");
                                        break;
                                    case Common.PowerSR100.Zero:  //0级
                                        this.tbOutput.Text = Common.GetWord("wID_1175");
                                        break;
                                    case Common.PowerSR100.MinusOne:  //-1级
                                        this.tbOutput.Text = Common.GetWord("wID_1176");
                                        break;
                                    case Common.PowerSR100.MinusTwo:  //-2级
                                        this.tbOutput.Text = Common.GetWord("wID_1177");
                                        break;
                                    default:
                                        break;
                                }
                            }

                            // Unlike type and output, both floor blocks are always set once a
                            // model is found, because each flag chooses between two words. For
                            // example, AsDown true with AsUp false gives the wID_1098 and wID_1101
                            // words.
                            this.tbFloorDown.Text = model.AsDown ? Common.GetWord("wID_1098") : Common.GetWord("wID_1099");  //楼下：开   楼下：关

                            this.tbFloorUp.Text = model.AsUp ? Common.GetWord("wID_1100") : Common.GetWord("wID_1101"); //楼上：开  楼上：关
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception while filling shows the full exception text in a message box. The
                // window stays open with whatever fields were set before the failure.
                MessageBox.Show(ex.ToString());
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Close ends the dialog; the model was never changed, so there is nothing to save.
                this.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove moves the window with the mouse. It needs the left button held down, which
            // this handler's event ensures.
            this.DragMove();
        }
    }
}
