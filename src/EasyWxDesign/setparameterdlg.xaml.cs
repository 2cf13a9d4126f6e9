/*
 * Lets the user edit a set of numeric limits, two manual file names, a reduce-mode switch and the
 * tool language, and saves them to the application's user settings. On load the controls are
 * filled either from the project keys (Prj*) or from the application keys (App*), depending on
 * IsImportPrj. Some of those keys have separate English variants that are chosen by
 * Common.ToolLanguage. After filling, the loaded values are copied into private fields. The OK
 * handler compares those fields with the controls, so nothing is written unless something differs.
 * On confirmation every value is written to both the App* and the Prj* keys and then saved.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using EasyWxDesign.Properties;

using Microsoft.Win32;
using System.IO;

namespace EasyWxDesign
{
    /// <summary>
    /// SetParameterDlg.xaml の相互作用ロジック
    /// </summary>
    public partial class SetParameterDlg : Window
    {
        /// <summary>
        /// Baseline copies of every control's value, taken at the end of Window_Loaded and read
        /// only by IsChangeValue. They stay null until loading reaches that point.
        /// </summary>
        private double? _ptxL = null;
        private double? _ptxM = null;
        private double? _ptxH = null;
        private double? _ptxMax = null;
        private double? _ptxMinusTwo = null;
        private double? _ptxMinusOne = null;
        private double? _ptxZero = null;
        private double? _ptxOne = null;
        private double? _ptxTwo = null;
        private double? _dlimL = null;
        private double? _dlimM = null;
        private double? _dlimH = null;
        private double? _dlimMax = null;
        private double? _dlimMinusTwo = null;
        private double? _dlimMinusOne = null;
        private double? _dlimZero = null;
        private double? _dlimOne = null;
        private double? _dlimTwo = null;
        private double? _rlim2 = null;
        private double? _rlim1 = null;
        private double? _rl1_2 = null;
        private double? _rl2_2 = null;
        private double? _rl3_2 = null;
        private double? _rl1_1 = null;
        private double? _rl2_1 = null;
        private double? _rl3_1 = null;
        private double? _slim2 = null;
        private double? _slim1 = null;
        /// <summary>
        /// Baseline manual file names, as they stood in the two text boxes after loading.
        /// </summary>
        private string _manual1 = null;
        private string _manual2 = null;
        /// <summary>
        /// Baseline state of the reduce-mode switch after loading.
        /// </summary>
        private bool _isReduceMode = false;
        /// <summary>
        /// Baseline combo index. Stored as nullable so that, before loading, it compares unequal to
        /// any real index, including -1.
        /// </summary>
        private int? _comboBoxLanguageSelectedIndex = null;

        /// <summary>
        /// Chooses the load source in Window_Loaded: true reads the Prj* keys, false reads the App*
        /// keys. It has to be set before the window loads, because it is read only once, in
        /// Window_Loaded.
        /// </summary>
        public bool IsImportPrj { get; set; }

        public SetParameterDlg()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns true as soon as any control differs from the baseline fields, checking them in a
        /// fixed order. A value that is edited and then typed back to its loaded value counts as
        /// unchanged: a baseline of 1.5 against a control showing 1.5 gives false for that field.
        /// </summary>
        private bool IsChangeValue()
        {
            // The nullable comparison treats null against null as equal and null against a number
            // as unequal. So if loading failed before the baseline was taken, every control
            // holding a value counts as changed.
            if (_ptxL != txtPtxL.Value)
            {
                return true;
            }
            if (_ptxM != txtPtxM.Value)
            {
                return true;
            }
            if (_ptxH != txtPtxH.Value)
            {
                return true;
            }
            if (_ptxMax != txtPtxMax.Value)
            {
                return true;
            }
            if (_ptxMinusTwo != txtPtxMinusTwo.Value)
            {
                return true;
            }
            if (_ptxMinusOne != txtPtxMinusOne.Value)
            {
                return true;
            }
            if (_ptxZero != txtPtxZero.Value)
            {
                return true;
            }
            if (_ptxOne != txtPtxOne.Value)
            {
                return true;
            }
            if (_ptxTwo != txtPtxTwo.Value)
            {
                return true;
            }
            if (_dlimL != txtDlimL.Value)
            {
                return true;
            }
            if (_dlimM != txtDlimM.Value)
            {
                return true;
            }
            if (_dlimH != txtDlimH.Value)
            {
                return true;
            }
            if (_dlimMax != txtDlimMax.Value)
            {
                return true;
            }
            if (_dlimMinusTwo != txtDlimMinusTwo.Value)
            {
                return true;
            }
            if (_dlimMinusOne != txtDlimMinusOne.Value)
            {
                return true;
            }
            if (_dlimZero != txtDlimZero.Value)
            {
                return true;
            }
            if (_dlimOne != txtDlimOne.Value)
            {
                return true;
            }
            if (_dlimTwo != txtDlimTwo.Value)
            {
                return true;
            }
            if (_rlim2 != txtRlim2.Value)
            {
                return true;
            }
            if (_rlim1 != txtRlim1.Value)
            {
                return true;
            }
            if (_rl1_2 != txtRl1_2.Value)
            {
                return true;
            }
            if (_rl2_2 != txtRl2_2.Value)
            {
                return true;
            }
            if (_rl3_2 != txtRl3_2.Value)
            {
                return true;
            }
            if (_rl1_1 != txtRl1_1.Value)
            {
                return true;
            }
            if (_rl2_1 != txtRl2_1.Value)
            {
                return true;
            }
            if (_rl3_1 != txtRl3_1.Value)
            {
                return true;
            }
            if (_slim2 != txtSlim2.Value)
            {
                return true;
            }
            if (_slim1 != txtSlim1.Value)
            {
                return true;
            }
            // String inequality is ordinal and case-sensitive, so a file name that differs only in
            // letter case counts as a change.
            if (_manual1 != txtManual1.Text)
            {
                return true;
            }
            if (_manual2 != txtManual2.Text)
            {
                return true;
            }
            if (_isReduceMode != chkRecModel.IsChecked)
            {
                return true;
            }
            // The baseline index was read back after Window_Loaded set it from
            // Common.ToolLanguage. Only a user change of the combo makes this true.
            if (_comboBoxLanguageSelectedIndex != comboBoxLanguage.SelectedIndex)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// OKボタン押下時処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Flow: skip everything if nothing changed, otherwise ask for confirmation, then write
            // the values to both key sets, set the language and save. Any exception is shown in a
            // message box and leaves the dialog open, because DialogResult is never set.
            try
            {
                // With no change, no confirmation is asked and nothing is written. The caller gets
                // false, the same as Cancel.
                if (!this.IsChangeValue())
                {
                    // 変更なしで閉じる
                    this.DialogResult = false;
                    return;
                }

                // The confirmation text is looked up by a word key through Common.GetWord. The
                // confirm dialog is owned by the main window, not by this dialog.
                ConfirmDlg dlg = new ConfirmDlg(Common.GetWord("wID_0018"));
                dlg.Width = 400;
                dlg.Owner = Common.MainWindow;

                bool? result = dlg.ShowDialog();

                // Only an explicit yes proceeds. False or null closes this dialog with false and
                // nothing written.
                if (result == true)
                {
                    // In English mode these six values go to the *EN keys, otherwise to the base
                    // keys. The other language's keys are left as they were, so each language
                    // keeps its own low, middle and limit values.
                    if (Common.ToolLanguage == Common.Language.EN)
                    {
                        Settings.Default.AppPtxLowEN = Convert.ToDouble(txtPtxL.Value);
                        Settings.Default.AppPtxMiddleEN = Convert.ToDouble(txtPtxM.Value);
                        Settings.Default.AppDlimLowEN = Convert.ToDouble(txtDlimL.Value);
                        Settings.Default.AppDlimMiddleEN = Convert.ToDouble(txtDlimM.Value);
                        Settings.Default.AppDlimHighEN = Convert.ToDouble(txtDlimH.Value);
                        Settings.Default.AppDlimMaxEN = Convert.ToDouble(txtDlimMax.Value);
                    }
                    else
                    {
                        Settings.Default.AppPtxLow = Convert.ToDouble(txtPtxL.Value);
                        Settings.Default.AppPtxMiddle = Convert.ToDouble(txtPtxM.Value);
                        Settings.Default.AppDlimLow = Convert.ToDouble(txtDlimL.Value);
                        Settings.Default.AppDlimMiddle = Convert.ToDouble(txtDlimM.Value);
                        Settings.Default.AppDlimHigh = Convert.ToDouble(txtDlimH.Value);
                        Settings.Default.AppDlimMax = Convert.ToDouble(txtDlimMax.Value);
                    }
                    // These application keys are shared by both languages and are written the same
                    // way in either mode.
                    Settings.Default.AppPtxHigh = Convert.ToDouble(txtPtxH.Value);
                    Settings.Default.AppPtxMax = Convert.ToDouble(txtPtxMax.Value);
                    Settings.Default.AppPtxMinusTwo = Convert.ToDouble(txtPtxMinusTwo.Value);
                    Settings.Default.AppPtxMinusOne = Convert.ToDouble(txtPtxMinusOne.Value);
                    Settings.Default.AppPtxZero = Convert.ToDouble(txtPtxZero.Value);
                    Settings.Default.AppPtxOne = Convert.ToDouble(txtPtxOne.Value);
                    Settings.Default.AppPtxTwo = Convert.ToDouble(txtPtxTwo.Value);
                    Settings.Default.AppDlimMinusTwo = Convert.ToDouble(txtDlimMinusTwo.Value);
                    Settings.Default.AppDlimMinusOne = Convert.ToDouble(txtDlimMinusOne.Value);
                    Settings.Default.AppDlimZero = Convert.ToDouble(txtDlimZero.Value);
                    Settings.Default.AppDlimOne = Convert.ToDouble(txtDlimOne.Value);
                    Settings.Default.AppDlimTwo = Convert.ToDouble(txtDlimTwo.Value);
                    Settings.Default.AppRlim2 = Convert.ToDouble(txtRlim2.Value);
                    Settings.Default.AppRlim1 = Convert.ToDouble(txtRlim1.Value);
                    Settings.Default.AppRl1_2 = Convert.ToDouble(txtRl1_2.Value);
                    Settings.Default.AppRl2_2 = Convert.ToDouble(txtRl2_2.Value);
                    Settings.Default.AppRl3_2 = Convert.ToDouble(txtRl3_2.Value);
                    Settings.Default.AppRl1_1 = Convert.ToDouble(txtRl1_1.Value);
                    Settings.Default.AppRl2_1 = Convert.ToDouble(txtRl2_1.Value);
                    Settings.Default.AppRl3_1 = Convert.ToDouble(txtRl3_1.Value);
                    // Like the six values above, the Slim2 limit has an English-only key.
                    // Convert.ToInt32 rounds a fractional value to the nearest even integer, so
                    // 2.5 is stored as 2 and 3.5 as 4.
                    if (Common.ToolLanguage == Common.Language.EN)
                    {
                        Settings.Default.AppSlim2en = Convert.ToInt32(txtSlim2.Value);
                    }
                    else
                    {
                        Settings.Default.AppSlim2 = Convert.ToInt32(txtSlim2.Value);
                    }
                    // Slim1 uses the same rounding as Slim2, but one key serves both languages.
                    Settings.Default.AppSlim1 = Convert.ToInt32(txtSlim1.Value);
                    // In English mode only the EN manual keys are written. Otherwise the shared
                    // manual keys are written.
                    if (Common.ToolLanguage == Common.Language.EN)
                    {
                        Settings.Default.AppManual1EN = txtManual1.Text;
                        Settings.Default.AppManual2EN = txtManual2.Text;
                    }
                    else
                    {
                        Settings.Default.AppManual1 = txtManual1.Text;
                        Settings.Default.AppManual2 = txtManual2.Text;
                    }
                    // The switch state is written as read, with no conversion.
                    Settings.Default.AppReduceMode = chkRecModel.IsChecked;

                    // The same values are also copied into the project keys, so a later
                    // import-mode load shows what was just confirmed. Unlike the application keys,
                    // the project keys have no English split except for Slim2.
                    Settings.Default.PrjPtxLow = Convert.ToDouble(txtPtxL.Value);
                    Settings.Default.PrjPtxMiddle = Convert.ToDouble(txtPtxM.Value);
                    Settings.Default.PrjPtxHigh = Convert.ToDouble(txtPtxH.Value);
                    Settings.Default.PrjPtxMax = Convert.ToDouble(txtPtxMax.Value);
                    Settings.Default.PrjPtxMinusTwo = Convert.ToDouble(txtPtxMinusTwo.Value);
                    Settings.Default.PrjPtxMinusOne = Convert.ToDouble(txtPtxMinusOne.Value);
                    Settings.Default.PrjPtxZero = Convert.ToDouble(txtPtxZero.Value);
                    Settings.Default.PrjPtxOne = Convert.ToDouble(txtPtxOne.Value);
                    Settings.Default.PrjPtxTwo = Convert.ToDouble(txtPtxTwo.Value);
                    Settings.Default.PrjDlimLow = Convert.ToDouble(txtDlimL.Value);
                    Settings.Default.PrjDlimMiddle = Convert.ToDouble(txtDlimM.Value);
                    Settings.Default.PrjDlimHigh = Convert.ToDouble(txtDlimH.Value);
                    Settings.Default.PrjDlimMax = Convert.ToDouble(txtDlimMax.Value);
                    Settings.Default.PrjDlimMinusTwo = Convert.ToDouble(txtDlimMinusTwo.Value);
                    Settings.Default.PrjDlimMinusOne = Convert.ToDouble(txtDlimMinusOne.Value);
                    Settings.Default.PrjDlimZero = Convert.ToDouble(txtDlimZero.Value);
                    Settings.Default.PrjDlimOne = Convert.ToDouble(txtDlimOne.Value);
                    Settings.Default.PrjDlimTwo = Convert.ToDouble(txtDlimTwo.Value);
                    Settings.Default.PrjRlim2 = Convert.ToDouble(txtRlim2.Value);
                    Settings.Default.PrjRlim1 = Convert.ToDouble(txtRlim1.Value);
                    Settings.Default.PrjRl1_2 = Convert.ToDouble(txtRl1_2.Value);
                    Settings.Default.PrjRl2_2 = Convert.ToDouble(txtRl2_2.Value);
                    Settings.Default.PrjRl3_2 = Convert.ToDouble(txtRl3_2.Value);
                    Settings.Default.PrjRl1_1 = Convert.ToDouble(txtRl1_1.Value);
                    Settings.Default.PrjRl2_1 = Convert.ToDouble(txtRl2_1.Value);
                    Settings.Default.PrjRl3_1 = Convert.ToDouble(txtRl3_1.Value);
                    if (Common.ToolLanguage == Common.Language.EN)
                    {
                        Settings.Default.PrjSlim2en = Convert.ToInt32(txtSlim2.Value);
                    }
                    else
                    {
                        Settings.Default.PrjSlim2 = Convert.ToInt32(txtSlim2.Value);
                    }
                    Settings.Default.PrjSlim1 = Convert.ToInt32(txtSlim1.Value);
                    // The project manual keys always take the text boxes, whatever the language.
                    // In English mode they therefore receive the EN file names.
                    Settings.Default.PrjManual1 = txtManual1.Text;
                    Settings.Default.PrjManual2 = txtManual2.Text;
                    Settings.Default.PrjReduceMode = chkRecModel.IsChecked;

                    // Index 1 selects English. Any other index, including -1 when nothing is
                    // selected, falls back to Japanese.
                    if (comboBoxLanguage.SelectedIndex == 1)
                    {
                        Settings.Default.Language = "en-US";
                    }
                    else
                    {
                        Settings.Default.Language = "ja-JP";
                    }

                    // Until this call the assignments above exist only in memory. If an earlier
                    // conversion throws, the keys already assigned keep their new in-memory
                    // values, but this save is not reached.
                    EasyWxDesign.Properties.Settings.Default.Save();
                    // Setting DialogResult on a modal WPF window closes it and returns this value
                    // from ShowDialog.
                    this.DialogResult = true;
                }
                else
                {
                    this.DialogResult = false;
                }
            }
            catch (Exception ex)
            {
                // The full exception text is shown. The dialog stays open so the user can correct
                // the input or cancel.
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// キャンセルボタン押下時処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closes without writing any setting, whatever the controls hold.
            this.DialogResult = false;
        }

        /// <summary>
        /// ボタンデフォルトに戻す押下時処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDefault_Click(object sender, RoutedEventArgs e)
        {
            // Refills every control from the Default* keys, using the English variants for the six
            // language-specific values and for Slim2 in English mode. Nothing is saved here.
            // Because the baseline fields are left untouched, any default that differs from the
            // loaded value makes OK treat the dialog as changed.
            try
            {
                if (Common.ToolLanguage == Common.Language.EN)
                {
                    txtPtxL.Value = Settings.Default.DefaultPtxLowEN;
                    txtPtxM.Value = Settings.Default.DefaultPtxMiddleEN;
                    txtDlimL.Value = Settings.Default.DefaultDlimLowEN;
                    txtDlimM.Value = Settings.Default.DefaultDlimMiddleEN;
                    txtDlimH.Value = Settings.Default.DefaultDlimHighEN;
                    txtDlimMax.Value = Settings.Default.DefaultDlimMaxEN;
                    txtSlim2.Value = Settings.Default.DefaultSlim2EN;
                }
                else
                {
                    txtPtxL.Value = Settings.Default.DefaultPtxLow;
                    txtPtxM.Value = Settings.Default.DefaultPtxMiddle;
                    txtDlimL.Value = Settings.Default.DefaultDlimLow;
                    txtDlimM.Value = Settings.Default.DefaultDlimMiddle;
                    txtDlimH.Value = Settings.Default.DefaultDlimHigh;
                    txtDlimMax.Value = Settings.Default.DefaultDlimMax;
                    txtSlim2.Value = Settings.Default.DefaultSlim2;
                }
                txtPtxH.Value = Settings.Default.DefaultPtxHigh;
                txtPtxMax.Value = Settings.Default.DefaultPtxMax;
                txtPtxMinusTwo.Value = Settings.Default.DefaultPtxMinusTwo;
                txtPtxMinusOne.Value = Settings.Default.DefaultPtxMinusOne;
                txtPtxZero.Value = Settings.Default.DefaultPtxZero;
                txtPtxOne.Value = Settings.Default.DefaultPtxOne;
                txtPtxTwo.Value = Settings.Default.DefaultPtxTwo;
                txtDlimMinusTwo.Value = Settings.Default.DefaultDlimMinusTwo;
                txtDlimMinusOne.Value = Settings.Default.DefaultDlimMinusOne;
                txtDlimZero.Value = Settings.Default.DefaultDlimZero;
                txtDlimOne.Value = Settings.Default.DefaultDlimOne;
                txtDlimTwo.Value = Settings.Default.DefaultDlimTwo;
                txtRlim2.Value = Settings.Default.DefaultRlim2;
                txtRlim1.Value = Settings.Default.DefaultRlim1;
                txtRl1_2.Value = Settings.Default.DefaultRl1_2;
                txtRl2_2.Value = Settings.Default.DefaultRl2_2;
                txtRl3_2.Value = Settings.Default.DefaultRl3_2;
                txtRl1_1.Value = Settings.Default.DefaultRl1_1;
                txtRl2_1.Value = Settings.Default.DefaultRl2_1;
                txtRl3_1.Value = Settings.Default.DefaultRl3_1;
                txtSlim1.Value = Settings.Default.DefaultSlim1;
                // The shared manual defaults are set first. In English mode the next block
                // overwrites them with the EN defaults.
                txtManual1.Text = Settings.Default.DefaultManual1;
                txtManual2.Text = Settings.Default.DefaultManual2;
                if (Common.ToolLanguage == Common.Language.EN)
                {
                    txtManual1.Text = Settings.Default.DefaultManual1EN;
                    txtManual2.Text = Settings.Default.DefaultManual2EN;
                }
                // The reduce-mode default has no language variant.
                chkRecModel.IsChecked = Settings.Default.DefaultReduceMode;
            }
            catch (Exception ex)
            {
                // On failure, the controls already reset keep their default values while the rest
                // keep what they had.
                MessageBox.Show(ex.ToString());
            }
        }
        /// <summary>
        /// Routes the first manual button to the shared picker with its own text box as the target.
        /// </summary>
        private void btnManual1_Click(object sender, RoutedEventArgs e)
        {
            this.SetManualFile(this.txtManual1);
        }
        /// <summary>
        /// Routes the second manual button to the shared picker with its own text box as the
        /// target.
        /// </summary>
        private void btnManual2_Click(object sender, RoutedEventArgs e)
        {
            this.SetManualFile(this.txtManual2);
        }
        /// <summary>
        /// Lets the user pick a PDF, copies it into Common.MANUAL_DIRECTORY and puts only its file
        /// name into the given text box. Cancelling the file dialog leaves the text box unchanged.
        /// </summary>
        private void SetManualFile(TextBox txt)
        {
            try
            {
                OpenFileDialog ofd = new OpenFileDialog();
                // Only files with the .pdf extension are offered in the dialog.
                ofd.Filter = "PDF File|*.pdf";
                bool? result = ofd.ShowDialog();

                if (result == true)
                {
                    // The guard returns quietly if the chosen path is empty or the file is no
                    // longer there.
                    if (string.IsNullOrEmpty(ofd.FileName) || !File.Exists(ofd.FileName))
                    {
                        return;
                    }
                    // The manual folder is created on first use, so File.Copy has a destination.
                    if (!Directory.Exists(Common.MANUAL_DIRECTORY))
                    {
                        Directory.CreateDirectory(Common.MANUAL_DIRECTORY);
                    }
                    var fileSource = ofd.FileName;
                    // The destination is built by plain concatenation, so MANUAL_DIRECTORY has to
                    // end with a path separator. For example, picking a file named guide.pdf gives
                    // MANUAL_DIRECTORY followed directly by guide.pdf.
                    var fileDest = Common.MANUAL_DIRECTORY + ofd.SafeFileName;
                    // When the user picked a file that is already in the manual folder, source and
                    // destination match, and the copy is skipped so the file is not copied onto
                    // itself. The comparison is case-sensitive.
                    if (string.Compare(fileSource, fileDest) != 0)
                    {
                        // Overwrite is enabled, so an existing manual with the same name is
                        // replaced by the newly chosen file.
                        File.Copy(ofd.FileName, Common.MANUAL_DIRECTORY + ofd.SafeFileName, true);
                    }
                    // Only the bare file name is kept. That name, relative to the manual folder,
                    // is what OK later saves.
                    txt.Text = ofd.SafeFileName;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// ウィンドウロード時処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Fills every control from one key set, then records the baseline used by
            // IsChangeValue. On an exception the message is shown, some controls may stay unfilled
            // and the baseline fields stay null.
            try
            {
                // Import mode reads the project keys. Among them only Slim2 has an English
                // variant, and the manual names come from the shared project keys in either
                // language.
                if (this.IsImportPrj)
                {
                    txtPtxL.Value = Settings.Default.PrjPtxLow;
                    txtPtxM.Value = Settings.Default.PrjPtxMiddle;
                    txtPtxH.Value = Settings.Default.PrjPtxHigh;
                    txtPtxMax.Value = Settings.Default.PrjPtxMax;
                    txtPtxMinusTwo.Value = Settings.Default.PrjPtxMinusTwo;
                    txtPtxMinusOne.Value = Settings.Default.PrjPtxMinusOne;
                    txtPtxZero.Value = Settings.Default.PrjPtxZero;
                    txtPtxOne.Value = Settings.Default.PrjPtxOne;
                    txtPtxTwo.Value = Settings.Default.PrjPtxTwo;
                    txtDlimL.Value = Settings.Default.PrjDlimLow;
                    txtDlimM.Value = Settings.Default.PrjDlimMiddle;
                    txtDlimH.Value = Settings.Default.PrjDlimHigh;
                    txtDlimMax.Value = Settings.Default.PrjDlimMax;
                    txtDlimMinusTwo.Value = Settings.Default.PrjDlimMinusTwo;
                    txtDlimMinusOne.Value = Settings.Default.PrjDlimMinusOne;
                    txtDlimZero.Value = Settings.Default.PrjDlimZero;
                    txtDlimOne.Value = Settings.Default.PrjDlimOne;
                    txtDlimTwo.Value = Settings.Default.PrjDlimTwo;
                    txtRlim2.Value = Settings.Default.PrjRlim2;
                    txtRlim1.Value = Settings.Default.PrjRlim1;
                    txtRl1_2.Value = Settings.Default.PrjRl1_2;
                    txtRl2_2.Value = Settings.Default.PrjRl2_2;
                    txtRl3_2.Value = Settings.Default.PrjRl3_2;
                    txtRl1_1.Value = Settings.Default.PrjRl1_1;
                    txtRl2_1.Value = Settings.Default.PrjRl2_1;
                    txtRl3_1.Value = Settings.Default.PrjRl3_1;
                    if (Common.ToolLanguage == Common.Language.EN)
                    {
                        txtSlim2.Value = Settings.Default.PrjSlim2en;
                    }
                    else
                    {
                        txtSlim2.Value = Settings.Default.PrjSlim2;
                    }
                    txtSlim1.Value = Settings.Default.PrjSlim1;
                    txtManual1.Text = Settings.Default.PrjManual1;
                    txtManual2.Text = Settings.Default.PrjManual2;
                    chkRecModel.IsChecked = Settings.Default.PrjReduceMode;

                    // The combo reflects the current Common.ToolLanguage, not the saved Language
                    // setting. Index 1 is English and index 0 is Japanese, matching the mapping
                    // used when OK writes the language.
                    if (Common.ToolLanguage == Common.Language.EN)
                    {
                        comboBoxLanguage.SelectedIndex = 1;
                    }
                    else
                    {
                        comboBoxLanguage.SelectedIndex = 0;
                    }
                }
                else
                {
                    // Application mode uses the same language split as the OK handler: six values,
                    // plus Slim2, have English keys.
                    if (Common.ToolLanguage == Common.Language.EN)
                    {
                        txtPtxL.Value = Settings.Default.AppPtxLowEN;
                        txtPtxM.Value = Settings.Default.AppPtxMiddleEN;
                        txtDlimL.Value = Settings.Default.AppDlimLowEN;
                        txtDlimM.Value = Settings.Default.AppDlimMiddleEN;
                        txtDlimH.Value = Settings.Default.AppDlimHighEN;
                        txtDlimMax.Value = Settings.Default.AppDlimMaxEN;
                    }
                    else
                    {
                        txtPtxL.Value = Settings.Default.AppPtxLow;
                        txtPtxM.Value = Settings.Default.AppPtxMiddle;
                        txtDlimL.Value = Settings.Default.AppDlimLow;
                        txtDlimM.Value = Settings.Default.AppDlimMiddle;
                        txtDlimH.Value = Settings.Default.AppDlimHigh;
                        txtDlimMax.Value = Settings.Default.AppDlimMax;
                    }
                    txtPtxH.Value = Settings.Default.AppPtxHigh;
                    txtPtxMax.Value = Settings.Default.AppPtxMax;
                    txtPtxMinusTwo.Value = Settings.Default.AppPtxMinusTwo;
                    txtPtxMinusOne.Value = Settings.Default.AppPtxMinusOne;
                    txtPtxZero.Value = Settings.Default.AppPtxZero;
                    txtPtxOne.Value = Settings.Default.AppPtxOne;
                    txtPtxTwo.Value = Settings.Default.AppPtxTwo;
                    txtDlimMinusTwo.Value = Settings.Default.AppDlimMinusTwo;
                    txtDlimMinusOne.Value = Settings.Default.AppDlimMinusOne;
                    txtDlimZero.Value = Settings.Default.AppDlimZero;
                    txtDlimOne.Value = Settings.Default.AppDlimOne;
                    txtDlimTwo.Value = Settings.Default.AppDlimTwo;
                    txtRlim2.Value = Settings.Default.AppRlim2;
                    txtRlim1.Value = Settings.Default.AppRlim1;
                    txtRl1_2.Value = Settings.Default.AppRl1_2;
                    txtRl2_2.Value = Settings.Default.AppRl2_2;
                    txtRl3_2.Value = Settings.Default.AppRl3_2;
                    txtRl1_1.Value = Settings.Default.AppRl1_1;
                    txtRl2_1.Value = Settings.Default.AppRl2_1;
                    txtRl3_1.Value = Settings.Default.AppRl3_1;
                    if (Common.ToolLanguage == Common.Language.EN)
                    {
                        txtSlim2.Value = Settings.Default.AppSlim2en;
                    }
                    else
                    {
                        txtSlim2.Value = Settings.Default.AppSlim2;
                    }
                    txtSlim1.Value = Settings.Default.AppSlim1;
                    // The shared manual names are loaded first, and in English mode they are
                    // overwritten by the EN names.
                    txtManual1.Text = Settings.Default.AppManual1;
                    txtManual2.Text = Settings.Default.AppManual2;
                    if (Common.ToolLanguage == Common.Language.EN)
                    {
                        txtManual1.Text = Settings.Default.AppManual1EN;
                        txtManual2.Text = Settings.Default.AppManual2EN;
                    }
                    chkRecModel.IsChecked = Settings.Default.AppReduceMode;

                    if (Common.ToolLanguage == Common.Language.EN)
                    {
                        comboBoxLanguage.SelectedIndex = 1;
                    }
                    else
                    {
                        comboBoxLanguage.SelectedIndex = 0;
                    }
                }
                // The baseline is read back from the controls after all of them are filled, so it
                // holds exactly what the controls show. It must follow the filling above; if it
                // came earlier, every loaded value would look like a user change.
                _ptxL = txtPtxL.Value;
                _ptxM = txtPtxM.Value;
                _ptxH = txtPtxH.Value;
                _ptxMax = txtPtxMax.Value;
                _ptxMinusTwo = txtPtxMinusTwo.Value;
                _ptxMinusOne = txtPtxMinusOne.Value;
                _ptxZero = txtPtxZero.Value;
                _ptxOne = txtPtxOne.Value;
                _ptxTwo = txtPtxTwo.Value;
                _dlimL = txtDlimL.Value;
                _dlimM = txtDlimM.Value;
                _dlimH = txtDlimH.Value;
                _dlimMax = txtDlimMax.Value;
                _dlimMinusTwo = txtDlimMinusTwo.Value;
                _dlimMinusOne = txtDlimMinusOne.Value;
                _dlimZero = txtDlimZero.Value;
                _dlimOne = txtDlimOne.Value;
                _dlimTwo = txtDlimTwo.Value;
                _rlim2 = txtRlim2.Value;
                _rlim1 = txtRlim1.Value;
                _rl1_2 = txtRl1_2.Value;
                _rl2_2 = txtRl2_2.Value;
                _rl3_2 = txtRl3_2.Value;
                _rl1_1 = txtRl1_1.Value;
                _rl2_1 = txtRl2_1.Value;
                _rl3_1 = txtRl3_1.Value;
                _slim2 = txtSlim2.Value;
                _slim1 = txtSlim1.Value;
                _manual1 = txtManual1.Text;
                _manual2 = txtManual2.Text;
                _isReduceMode = chkRecModel.IsChecked;
                _comboBoxLanguageSelectedIndex = comboBoxLanguage.SelectedIndex;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
        /// <summary>
        /// The language choice is only read when OK is pressed, so a selection change needs no
        /// handling here.
        /// </summary>
        private void comboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // 何もしない
        }
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove lets the borderless-style window be moved by pressing the left button
            // anywhere the press reaches the window. It runs until the button is released.
            this.DragMove();
        }
        /// <summary>
        /// The switch is flipped here in the preview handler. The press then bubbles to
        /// Window_MouseLeftButtonDown, whose DragMove takes the mouse-up, so the switch's own
        /// mouse-up flip does not follow.
        /// </summary>
        private void chkRecModel_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.chkRecModel.IsChecked = !this.chkRecModel.IsChecked;
        }
    }
}
