/*
 * Handles the main window's menu commands, window closing and canvas mouse input for area and
 * antenna layout, and fills the report panel from a dictionary of strings. Report import writes
 * each value twice: once to an on-screen label or numeric box, and once to _dicSysAmount, which
 * every import creates anew. Confirmed settings dialogs, scale edits and antenna placement set
 * Common.PROJECT_IS_CHANGED, and closing or exiting reads it to decide whether to offer a save.
 * Canvas mouse handlers first clear all selections and the area menu, then either place an antenna
 * when a placement radio button is checked or select the clicked area. Most handlers catch any
 * exception and show its full text in a message box.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace EasyWxDesign
{
    /// <summary>
    /// MainWnd.xaml 的互動邏輯
    /// </summary>
    public partial class MainWnd : Window
    {
        #region 設定天線階數
        /// <summary>
        /// Colours an antenna's marker by its power level: High is lime green, Middle is orange and
        /// Low is red. The same mapping applies to Sub100, Sub200 and Sub152. Any other antenna
        /// type or level leaves the current fill as it is.
        /// </summary>
        private void SetAntennaLvl(ContentControl antCtrl)
        {
            // Expects this layout: the control's Content is a Grid, the Grid's first child is a
            // StackPanel, and the StackPanel's first child is the Polygon that gets filled. A
            // different layout makes one of these casts yield null and the later member access
            // throws.
            var stack = (antCtrl.Content as Grid).Children[0] as StackPanel;
            AntennaModel md = antCtrl.Tag as AntennaModel;
            if (md.AntennaType == Common.AntennaType.Sub100)
            {
                // The three branches below are identical for each antenna type, so a colour change
                // must be made in all three places.
                if (md.Alvl == Common.PowerLvl.High)
                    (stack.Children[0] as System.Windows.Shapes.Polygon).Fill = Brushes.LimeGreen;
                else if (md.Alvl == Common.PowerLvl.Middle)
                    (stack.Children[0] as System.Windows.Shapes.Polygon).Fill = Brushes.Orange;
                else if (md.Alvl == Common.PowerLvl.Low)
                    (stack.Children[0] as System.Windows.Shapes.Polygon).Fill = Brushes.Red;
            }
            else if (md.AntennaType == Common.AntennaType.Sub200)
            {
                if (md.Alvl == Common.PowerLvl.High)
                    (stack.Children[0] as System.Windows.Shapes.Polygon).Fill = Brushes.LimeGreen;
                else if (md.Alvl == Common.PowerLvl.Middle)
                    (stack.Children[0] as System.Windows.Shapes.Polygon).Fill = Brushes.Orange;
                else if (md.Alvl == Common.PowerLvl.Low)
                    (stack.Children[0] as System.Windows.Shapes.Polygon).Fill = Brushes.Red;
            }
            else if (md.AntennaType == Common.AntennaType.Sub152)
            {
                if (md.Alvl == Common.PowerLvl.High)
                    (stack.Children[0] as System.Windows.Shapes.Polygon).Fill = Brushes.LimeGreen;
                else if (md.Alvl == Common.PowerLvl.Middle)
                    (stack.Children[0] as System.Windows.Shapes.Polygon).Fill = Brushes.Orange;
                else if (md.Alvl == Common.PowerLvl.Low)
                    (stack.Children[0] as System.Windows.Shapes.Polygon).Fill = Brushes.Red;
            }
        }
        #endregion

        #region 匯出報表
        #region 匯入報表
        /// <summary>
        /// Restores the report view from key/value text. Keys read with the plain indexer (ST200,
        /// SR202, SR204, SE200, SA250, SR102A, TTL) must be present, or a KeyNotFoundException is
        /// thrown. Most other keys are optional: ToIntNull and ToInt turn a missing key into an
        /// empty box and a zero amount. Every non-empty value must be whole-number text, except TTL
        /// in English mode, or Convert throws.
        /// </summary>
        private void ImportReport(Dictionary<string, string> dicReport)
        {
            //感測器數量為空時，判定為無使用報表
            if (string.IsNullOrEmpty(dicReport["ST200"]))
            {
                //讀取無報表時介面
                ReportLoaded();
                // An empty ST200 means no report exists, so the panel is neither cleared nor
                // refilled and _dicSysAmount keeps its earlier contents.
                return;
            }
            //畫面清空
            InitMicPanel(panelMicReport, true);
            // The panel is cleared and the view rows reset before any value is written, so old
            // report controls do not mix with the newly imported values.
            SetViewRows();

            // A fresh dictionary is needed because each key below is added with Add, which throws
            // on a duplicate key. Reusing the old instance would fail on the second import.
            _dicSysAmount = new Dictionary<string, double>();
            lblSR202.Text = dicReport["SR202"];
            _dicSysAmount.Add("SR202", Convert.ToInt32(dicReport["SR202"]));
            lblSR204.Text = dicReport["SR204"];
            _dicSysAmount.Add("SR204", Convert.ToInt32(dicReport["SR204"]));
            lblSE200.Text = dicReport["SE200"];
            _dicSysAmount.Add("SE200", Convert.ToInt32(dicReport["SE200"]));
            lblSA250.Text = dicReport["SA250"];
            _dicSysAmount.Add("SA250", Convert.ToInt32(dicReport["SA250"]));

            // Numeric boxes get null for zero or missing values, which leaves them blank, while
            // the amount dictionary always gets a number. For example, "0" gives a blank txtST200
            // and stores 0 for ST200.
            txtST200.Value = ToIntNull(dicReport, "ST200");
            _dicSysAmount.Add("ST200", ToInt(dicReport, "ST200"));
            txtST400.Value = ToIntNull(dicReport, "ST400");
            _dicSysAmount.Add("ST400", ToInt(dicReport, "ST400"));
            txtSZ200.Value = ToIntNull(dicReport, "SZ200");
            _dicSysAmount.Add("SZ200", ToInt(dicReport, "SZ200"));
            txtSA001.Value = ToIntNull(dicReport, "SA001");
            _dicSysAmount.Add("SA001", ToInt(dicReport, "SA001"));
            txtST210.Value = ToIntNull(dicReport, "ST210");
            _dicSysAmount.Add("ST210", ToInt(dicReport, "ST210"));
            txtST250.Value = ToIntNull(dicReport, "ST250");
            _dicSysAmount.Add("ST250", ToInt(dicReport, "ST250"));
            txtST510.Value = ToIntNull(dicReport, "ST510");
            _dicSysAmount.Add("ST510", ToInt(dicReport, "ST510"));
            txtSM405.Value = ToIntNull(dicReport, "SM405");
            _dicSysAmount.Add("SM405", ToInt(dicReport, "SM405"));
            txtSP104.Value = ToIntNull(dicReport, "SP104");
            _dicSysAmount.Add("SP104", ToInt(dicReport, "SP104"));

            lblSR102A.Text = dicReport["SR102A"];
            _dicSysAmount.Add("SR102A", Convert.ToInt32(dicReport["SR102A"]));
            txtSP104R1.Value = ToIntNull(dicReport, "SP104R1");
            _dicSysAmount.Add("SP104R1", ToInt(dicReport, "SP104R1"));

            txtST210SR152.Value = ToIntNull(dicReport, "ST210SR152");
            _dicSysAmount.Add("ST210SR152", ToInt(dicReport, "ST210SR152"));
            txtST250SR152.Value = ToIntNull(dicReport, "ST250SR152");
            _dicSysAmount.Add("ST250SR152", ToInt(dicReport, "ST250SR152"));
            txtST510SR152.Value = ToIntNull(dicReport, "ST510SR152");
            _dicSysAmount.Add("ST510SR152", ToInt(dicReport, "ST510SR152"));
            // SR152 is optional here. If the key is missing, the label shows "0" and ToInt stores
            // 0.
            lblSR152.Text = (dicReport.ContainsKey("SR152")) ? dicReport["SR152"] : "0";
            _dicSysAmount.Add("SR152", ToInt(dicReport, "SR152"));

            //無欄位ToInt不擋
            txtST100.Value = ToIntNull(dicReport, "ST100");
            _dicSysAmount.Add("ST100", ToInt(dicReport, "ST100"));
            //無欄位ToInt不擋
            txtST300.Value = ToIntNull(dicReport, "ST300");
            _dicSysAmount.Add("ST300", ToInt(dicReport, "ST300"));

            txtSZ100.Value = ToIntNull(dicReport, "SZ100");
            _dicSysAmount.Add("SZ100", ToInt(dicReport, "SZ100"));

            //小數2位
            if (Common.ToolLanguage == Common.Language.EN)
            {
                // English mode keeps two decimals. For example, "1234.5" is shown as "1234.50" and
                // stored as 1234.5.
                lblAmount.Text = Convert.ToDouble(dicReport["TTL"]).ToString("f2");
                _dicSysAmount.Add("TTL", Convert.ToDouble(dicReport["TTL"]));
            }
            else
            {
                // Other languages parse TTL as a whole number and show it with group separators.
                // For example, "1234567" is shown as "1,234,567" under a culture that uses commas.
                // The long value is widened to double when it is stored.
                lblAmount.Text = Convert.ToInt64(dicReport["TTL"]).ToString("N0");
                _dicSysAmount.Add("TTL", Convert.ToInt64(dicReport["TTL"]));
            }

            // The four A-suffixed label values are optional. When one is missing, its label is
            // blanked and 0 is stored, so _dicSysAmount always ends up with all four keys.
            if (dicReport.ContainsKey("SR202A"))
            {
                lblSR202A.Text = dicReport["SR202A"];
                _dicSysAmount.Add("SR202A", Convert.ToInt32(dicReport["SR202A"]));
            }
            else
            {
                lblSR202A.Text = "";
                _dicSysAmount.Add("SR202A", 0);
            }
            if (dicReport.ContainsKey("SR204A"))
            {
                lblSR204A.Text = dicReport["SR204A"];
                _dicSysAmount.Add("SR204A", Convert.ToInt32(dicReport["SR204A"]));
            }
            else
            {
                lblSR204A.Text = "";
                _dicSysAmount.Add("SR204A", 0);
            }
            if (dicReport.ContainsKey("SE200A"))
            {
                lblSE200A.Text = dicReport["SE200A"];
                _dicSysAmount.Add("SE200A", Convert.ToInt32(dicReport["SE200A"]));
            }
            else
            {
                lblSE200A.Text = "";
                _dicSysAmount.Add("SE200A", 0);
            }
            if (dicReport.ContainsKey("SA250A"))
            {
                lblSA250A.Text = dicReport["SA250A"];
                _dicSysAmount.Add("SA250A", Convert.ToInt32(dicReport["SA250A"]));
            }
            else
            {
                lblSA250A.Text = "";
                _dicSysAmount.Add("SA250A", 0);
            }
            // These A-type counts use the same null-or-number rule as the boxes above: zero or
            // missing leaves the box blank and stores 0.
            txtST200A.Value = ToIntNull(dicReport, "ST200A");
            _dicSysAmount.Add("ST200A", ToInt(dicReport, "ST200A"));
            txtST400A.Value = ToIntNull(dicReport, "ST400A");
            _dicSysAmount.Add("ST400A", ToInt(dicReport, "ST400A"));
            txtST210A.Value = ToIntNull(dicReport, "ST210A");
            _dicSysAmount.Add("ST210A", ToInt(dicReport, "ST210A"));
            txtST250A.Value = ToIntNull(dicReport, "ST250A");
            _dicSysAmount.Add("ST250A", ToInt(dicReport, "ST250A"));
            txtST510A.Value = ToIntNull(dicReport, "ST510A");
            _dicSysAmount.Add("ST510A", ToInt(dicReport, "ST510A"));
            txtSM405A.Value = ToIntNull(dicReport, "SM405A");
            _dicSysAmount.Add("SM405A", ToInt(dicReport, "SM405A"));
            txtSZ200A.Value = ToIntNull(dicReport, "SZ200A");
            _dicSysAmount.Add("SZ200A", ToInt(dicReport, "SZ200A"));
        }
        /// <summary>
        /// Returns null when the key is missing, its value is empty or it parses to 0, and the
        /// parsed number otherwise. A non-numeric value throws FormatException from
        /// Convert.ToInt32. The value is parsed twice when it is non-zero.
        /// </summary>
        private int? ToIntNull(Dictionary<string, string> dic, string key)
        {
            return (dic.ContainsKey(key) && !string.IsNullOrEmpty(dic[key]) && Convert.ToInt32(dic[key]) != 0) ? Convert.ToInt32(dic[key]) : new int?();
        }
        /// <summary>
        /// Like ToIntNull, but a missing or empty value gives 0 instead of null, so zero is
        /// returned as it is. This is the value stored in _dicSysAmount.
        /// </summary>
        private int ToInt(Dictionary<string, string> dic, string key)
        {
            return (dic.ContainsKey(key) && !string.IsNullOrEmpty(dic[key])) ? Convert.ToInt32(dic[key]) : 0;
        }
        #endregion
        #endregion

        #region Menu相關
        #region 參數設定
        /// <summary>
        /// Opens the parameter dialog as a modal child of this window and passes on whether the
        /// current project was imported.
        /// </summary>
        private void miSetParameters_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var dlg = new SetParameterDlg() { IsImportPrj = _isImportPrj, Owner = this };
                var res = dlg.ShowDialog();
                if (res == true)
                {
                    // Only a confirmed dialog (ShowDialog returned true) marks the project as
                    // changed. Cancelling or closing the dialog returns false and leaves the flag
                    // alone.
                    Common.PROJECT_IS_CHANGED = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
        #endregion

        #region 價格設定
        private void miSetPrice_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var dlg = new SetPriceDlg() { IsImportPrj = _isImportPrj, Owner = this };
                var res = dlg.ShowDialog();
                if (res == true)
                {
                    Common.PROJECT_IS_CHANGED = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
        #endregion

        #region AP操作說明
        /// <summary>
        /// Opens the operation manual. The English build of the file name is used when the tool
        /// language is English.
        /// </summary>
        private void miManual1_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string path = Common.MANUAL_DIRECTORY + Properties.Settings.Default.AppManual1;
                if (Common.ToolLanguage == Common.Language.EN)
                    path = Common.MANUAL_DIRECTORY + Properties.Settings.Default.AppManual1EN;
                // If the configured manual file is missing, the default manual for the same
                // language is tried. If that is missing too, nothing happens and no message is
                // shown.
                if (System.IO.File.Exists(path))
                {
                    Process.Start(path);
                }
                else
                {
                    // The fallback path uses the same language rule as the first path, so an
                    // English user never falls back to the non-English default.
                    path = Common.MANUAL_DIRECTORY + Properties.Settings.Default.DefaultManual1;
                    if (Common.ToolLanguage == Common.Language.EN)
                        path = Common.MANUAL_DIRECTORY + Properties.Settings.Default.DefaultManual1EN;
                    if (System.IO.File.Exists(path))
                    {
                        Process.Start(path);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
        #endregion

        #region AP安裝說明
        private void miManual2_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string path = Common.MANUAL_DIRECTORY + Properties.Settings.Default.AppManual2;
                if (Common.ToolLanguage == Common.Language.EN)
                    path = Common.MANUAL_DIRECTORY + Properties.Settings.Default.AppManual2EN;
                if (System.IO.File.Exists(path))
                {
                    Process.Start(path);
                }
                else
                {
                    path = Common.MANUAL_DIRECTORY + Properties.Settings.Default.DefaultManual2;
                    if (Common.ToolLanguage == Common.Language.EN)
                        path = Common.MANUAL_DIRECTORY + Properties.Settings.Default.DefaultManual2EN;
                    if (System.IO.File.Exists(path))
                    {
                        Process.Start(path);
                    }
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
        #endregion

        #region 離開AP
        #region 關閉
        /// <summary>
        /// Runs on every close request. When the project has unsaved changes, the user chooses Yes
        /// (save, then exit), Cancel (stay open) or another answer (exit without saving). An
        /// unchanged project closes normally. The saving paths end with Environment.Exit(0), which
        /// ends the process at once instead of finishing the normal close.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            bool isSaving = false;
            try
            {
                //刪除temp目錄
                string _tempDir = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "temp\\";
                // The temp folder under the application base is deleted first, on every close
                // attempt, even if the close is later cancelled.
                if (System.IO.Directory.Exists(_tempDir))
                {
                    System.IO.Directory.Delete(_tempDir, true);
                }

                if (Common.PROJECT_IS_CHANGED)
                {
                    var result = new SavePrjDlg().ShowDialog();
                    //儲存建案後關閉
                    if (result == System.Windows.Forms.DialogResult.Yes)
                    {
                        isSaving = true;
                        // When no project file name has been set, a save dialog asks for a path.
                        // Otherwise the project is saved to its current file without asking.
                        if (string.IsNullOrEmpty(_prjFileName) && !System.IO.File.Exists(_prjFileName))
                        {
                            var sfd = new SaveFileDialog()
                            {
                                Filter = PRJ_FILTER
                            };
                            if (sfd.ShowDialog() == true)
                            {
                                Save(sfd.FileName);
                                // The process exits only after Save returns, so an exception in
                                // Save reaches the catch block while isSaving is true.
                                Environment.Exit(0);
                            }
                            else
                            {
                                e.Cancel = true;
                            }
                        }
                        else
                        {
                            Save(_prjFileName);
                            Environment.Exit(0);
                        }
                    }
                    //取消
                    else if (result == System.Windows.Forms.DialogResult.Cancel)
                    {
                        // Setting e.Cancel keeps the window open with its unsaved changes.
                        e.Cancel = true;
                    }
                    //不儲存建案後關閉
                    else
                    {
                        // Any answer other than Yes or Cancel discards the changes and ends the
                        // process.
                        Environment.Exit(0);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                // If the failure happened after the user chose to save, the close is cancelled so
                // the unsaved work stays open. Any other failure still exits, unless the close had
                // already been cancelled.
                if (isSaving)
                {
                    e.Cancel = true;
                }
                else if (!e.Cancel)
                {
                    Environment.Exit(0);
                }
            }
        }
        #endregion

        #region Menu離開
        /// <summary>
        /// The menu version of closing. Unlike Window_Closing, it does not delete the temp folder
        /// itself. Cancelling the save dialog or the prompt does nothing, so the window stays open.
        /// </summary>
        private void miExit_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                //專案未修改直接離開
                if (Common.PROJECT_IS_CHANGED)
                {
                    // Yes saves and exits, and No exits without saving. Cancel matches neither
                    // branch, so nothing happens.
                    var result = new SavePrjDlg().ShowDialog();
                    //儲存建案後關閉
                    if (result == System.Windows.Forms.DialogResult.Yes)
                    {
                        if (string.IsNullOrEmpty(_prjFileName) && !System.IO.File.Exists(_prjFileName))
                        {
                            var sfd = new SaveFileDialog()
                            {
                                Filter = PRJ_FILTER
                            };
                            // If the save dialog is dismissed, nothing is saved and no exit
                            // happens.
                            if (sfd.ShowDialog() == true)
                            {
                                Save(sfd.FileName);
                                Environment.Exit(0);
                            }
                        }
                        else
                        {
                            Save(_prjFileName);
                            Environment.Exit(0);
                        }
                    }
                    //不儲存建案後關閉
                    else if (result == System.Windows.Forms.DialogResult.No)
                    {
                        Environment.Exit(0);
                    }
                }
                else
                {
                    Environment.Exit(0);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
        #endregion
        #endregion

        #region 版本資訊
        /// <summary>
        /// English mode shows the assembly version. Other languages show the file version of the
        /// running executable, which can differ from the assembly version.
        /// </summary>
        private void miVersion_Click(object sender, RoutedEventArgs e)
        {
            string version;
            if (Common.ToolLanguage == Common.Language.EN)
                version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            else
                version = System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Windows.Forms.Application.ExecutablePath).FileVersion;
            // The localized word wID_1013 is both the caption and the text prefix, joined to the
            // version with a full-width colon.
            MessageBox.Show(Common.GetWord("wID_1013") + "：" + version, Common.GetWord("wID_1013"), MessageBoxButton.OK, MessageBoxImage.Asterisk);
        }
        #endregion
        #endregion

        #region 區域及話筒設定及天線配置
        #region Page畫面大小變動
        /// <summary>
        /// Keeps the drawing area in step with the window size. When the canvas holds a background
        /// image and exactly one ContentControl (the scale bar), both are refitted. The canvas must
        /// contain at least one Image, or First() throws.
        /// </summary>
        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {
                //Canvas情境大小改變時同時改變背景、Scale、地圖
                if (canvasArea.Children.OfType<ContentControl>().Count() == 1 && canvasArea.Children.OfType<Image>().First().Source != null)
                {
                    // SetImageBackground's return value is handed to SetScaleLocation, so the
                    // background is redrawn before the scale bar is repositioned against it.
                    SetScaleLocation(canvasArea, canvasArea.Children.OfType<ContentControl>().First(), SetImageBackground(canvasArea, null), true);
                }
                // With no map loaded, only the blank background is refreshed and there is no scale
                // bar to move.
                if (canvasArea.Children.OfType<Image>().First().Source == null)
                {
                    SetImageBackground(canvasArea, null);
                }
                // The border fills the window minus fixed margins, plus 2. For example, a 1280×800
                // window gives a 1004×572 border.
                borderArea.Width = ActualWidth - 278 + 2;
                borderArea.Height = ActualHeight - 230 + 2;
                ScaleRateInit();
                svCanvas.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
                svCanvas.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
        #endregion

        #region 滑鼠按下橫尺控制項
        /// <summary>
        /// Clicking the scale bar clears every other selection and selects the bar. A double-click
        /// also opens the scale dialog for the first ContentControl on the canvas.
        /// </summary>
        private void Scale_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // These four clearing steps come before SetControlSelected, so exactly one
                // control, the scale bar, ends up selected.
                CheckControlIsSelected();
                SetAllControlsNotSelected(canvasArea);
                SetAllAntennaNotSelected();
                AreaSettingMainMenuClear();

                SetControlSelected(sender);
                if (e.ClickCount == 2)
                {
                    var _scale = canvasArea.Children.OfType<ContentControl>().First();
                    var dlg = new SetScaleDlg() { ScaleControl = _scale, Owner = this };
                    var res = dlg.ShowDialog();
                    if (res == true)
                    {
                        //存比例尺
                        Properties.Settings.Default.PrjScale = Convert.ToDouble(dlg.txtScale.Value);
                        // Saving the settings persists the entered scale beyond this session, and
                        // the next line also applies it to the current scale bar's model.
                        Properties.Settings.Default.Save();

                        (_scale.Tag as ScaleModel).StandardLength = Convert.ToDouble(dlg.txtScale.Value);

                        // Tab 0 is reloaded on every confirmed scale change, so the layout is
                        // rebuilt with the new length.
                        SetTabItemHeaderAndNavigation(0);//每次都重新載入

                        // A scale change turns off the analysis, antenna and report tabs. Results
                        // computed with the previous scale stay unreachable through these tabs
                        // until they are enabled again.
                        tiAnalysis.IsEnabled = false;
                        tiAntenna.IsEnabled = false;
                        tiReport.IsEnabled = false;
                        Common.PROJECT_IS_CHANGED = true;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
        #endregion

        #region 滑鼠按下區域控制項
        /// <summary>
        /// Handles a press on an area's body canvas, whose DataContext is the area's
        /// ContentControl. When an antenna radio button is checked, the press places an antenna
        /// after type and capacity checks. Otherwise a left double-click opens the area's info
        /// dialog, and any other press selects the area and rebuilds its menu.
        /// </summary>
        private void Area_MouseButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                CheckControlIsSelected();
                SetAllControlsNotSelected(canvasArea);
                SetAllAntennaNotSelected();
                AreaSettingMainMenuClear();

                //天線設置中選擇直接返回
                if (rbtnAntenna200.IsChecked == true
                    || rbtnMain200.IsChecked == true
                    || rbtnSub200.IsChecked == true
                    || rbtnSync200.IsChecked == true
                    || rbtnStandAlone200.IsChecked == true
                    || rbtnAntenna200A.IsChecked == true
                    || rbtnMain200A.IsChecked == true
                    || rbtnSub200A.IsChecked == true
                    || rbtnStandAlone200A.IsChecked == true
                    || rbtnSub100.IsChecked == true
                    || rbtnMain100.IsChecked == true
                    || rbtnStandAlone100.IsChecked == true)
                {
                    // The area's Content canvas is where the new antenna is added, and its Tag
                    // holds the AreaModel that the type checks use.
                    var _area = (sender as Canvas).DataContext as ContentControl;
                    var bodyCanvas = _area.Content as Canvas;
                    var _item = _area.Tag as AreaModel;
                    // 100-series antennas may only go into SR100 or SR152 areas. A rejection
                    // unchecks all placement buttons and shows error wID_0036.
                    if ((rbtnSub100.IsChecked == true
                        || rbtnMain100.IsChecked == true
                        || rbtnStandAlone100.IsChecked == true)
                        && (_item.AreaType != Common.AreaType.SR100
                        && _item.AreaType != Common.AreaType.SR152))
                    {
                        RadioButtonUnchecked();
                        var dlgE = new ErrorDlg(Common.GetWord("wID_0036")) { Owner = this };
                        dlgE.ShowDialog();
                        return;
                    }
                    // The reverse rule: SR100 and SR152 areas accept only 100-series antennas, so
                    // any other type is refused with the same error.
                    if (rbtnSub100.IsChecked != true
                        && rbtnMain100.IsChecked != true
                        && rbtnStandAlone100.IsChecked != true
                        && (_item.AreaType == Common.AreaType.SR100
                        || _item.AreaType == Common.AreaType.SR152))
                    {
                        //不能配置歷史區域
                        RadioButtonUnchecked();
                        var dlgE = new ErrorDlg(Common.GetWord("wID_0036")) { Owner = this };
                        dlgE.ShowDialog();
                        return;
                    }
                    // A-type antennas cannot be placed in SR200 areas.
                    if ((rbtnAntenna200A.IsChecked == true
                        || rbtnSub200A.IsChecked == true
                        || rbtnMain200A.IsChecked == true
                        || rbtnStandAlone200A.IsChecked == true)
                        && _item.AreaType == Common.AreaType.SR200)
                    {
                        RadioButtonUnchecked();
                        var dlgE = new ErrorDlg(Common.GetWord("wID_0036")) { Owner = this };
                        dlgE.ShowDialog();
                        return;
                    }
                    // A-type placement also needs the area's pair-mode channel count to pass
                    // Common.CheckPairModeAntennaCount. When it fails, placement is refused with
                    // error wID_1299.
                    if (rbtnAntenna200A.IsChecked == true
                        || rbtnSub200A.IsChecked == true
                        || rbtnMain200A.IsChecked == true
                        || rbtnStandAlone200A.IsChecked == true)
                    {
                        //輔機通道已滿禁止配置A型
                        if (!Common.CheckPairModeAntennaCount(bodyCanvas))
                        {
                            RadioButtonUnchecked();
                            var dlgE = new ErrorDlg(Common.GetWord("wID_1299")) { Owner = this };
                            dlgE.ShowDialog();
                            return;
                        }
                    }

                    // The antenna confirm button is enabled only after every check has passed.
                    btnAntennaOK.IsEnabled = true;

                    //新增天線水平＆垂直位置
                    double x = e.GetPosition(bodyCanvas).X, y = e.GetPosition(bodyCanvas).Y;
                    // CreateAntennaLocation may move the click point through the ref parameters,
                    // depending on whether the area is a border area. The adjusted x and y are
                    // used for both creating and placing the antenna.
                    CreateAntennaLocation(bodyCanvas, ref x, ref y, _item.IsBorder);

                    //新增天線及其位置
                    var newAnt = CreateAntennaControl(x, y, _area, bodyCanvas);
                    // The antenna is placed on the canvas at the adjusted coordinates. It is added
                    // to the area's own canvas, not to canvasArea.
                    Canvas.SetLeft(newAnt, x);
                    Canvas.SetTop(newAnt, y);
                    bodyCanvas.Children.Add(newAnt);

                    // The radio buttons are cleared after each antenna, so every placement needs a
                    // fresh selection.
                    RadioButtonUnchecked();
                    Common.PROJECT_IS_CHANGED = true;
                    // The press that places an antenna does not also start the area's MoveThumb drag.
                    e.Handled = true;
                }
                else
                {
                    // With no placement button checked, the press either inspects or selects the
                    // area.
                    var _area = (sender as Canvas).DataContext as ContentControl;
                    // A left double-click opens the area info dialog and returns before selection,
                    // so the area menu is not rebuilt.
                    if (e.ChangedButton == MouseButton.Left && e.ClickCount == 2)
                    {
                        // Get the working area of the screen under the mouse.
                        System.Drawing.Rectangle workingArea = System.Windows.Forms.Screen.FromPoint(System.Windows.Forms.Control.MousePosition).WorkingArea;
                        var areaInfo = new AreaInfoDlg() { SenderControl = _area, Owner = this };
                        // Centres the dialog using the working area's width and height. For
                        // example, a 1920×1040 working area and a 600×400 dialog give Left 660 and
                        // Top 320.
                        areaInfo.Left = (workingArea.Width / 2) - (areaInfo.Width / 2);
                        areaInfo.Top = (workingArea.Height / 2) - (areaInfo.Height / 2);
                        areaInfo.ShowDialog();
                        return;
                    }

                    // A single press selects the area and fills miAreaSetting with its commands.
                    // The AreaMenu receives the canvas, the area list and the buttons that its
                    // commands enable or toggle.
                    SetControlSelected(sender);
                    new AreaMenu()
                    {
                        SenderControl = _area,
                        CanvasDrawing = canvasArea,
                        AreaList = _areaList,
                        BtnComplete = btnComplete,
                        MainMenu = miAreaSetting,
                        BtnAnttenaOK = btnAntennaOK,
                        btnShowHideCoverArea=btnShowHideCoverArea,
                        btnShowHideCoverArea1 = btnShowHideCoverArea1
                    }.CreateMainMenu(miAreaSetting);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        #region 區域主功能列清除
        /// <summary>
        /// Resets the area menu to its first item and disables and empties the antenna submenu. It
        /// runs before every new selection, so commands for an earlier area do not remain.
        /// </summary>
        private void AreaSettingMainMenuClear()
        {
            //區域主功能列清除
            if (miAreaSetting.Items.Count > 1)
            {
                //保留第一個，其他清除
                for (int i = miAreaSetting.Items.Count - 1; i > 0; i--)
                {
                    // Removes items from the end down to index 1, so the indexes still to be
                    // visited stay valid. For example, with 4 items it removes 3, then 2, then 1.
                    miAreaSetting.Items.RemoveAt(i);
                }
            }
            //移轉到第二層的項目都要刪除
            miAntennaSetting.IsEnabled = false;
            // The antenna submenu is disabled and emptied on every clear, so items moved into it
            // from an earlier selection do not remain.
            miAntennaSetting.Items.Clear();
        }
        #endregion
        #endregion
        #endregion
    }
}
