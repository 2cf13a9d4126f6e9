/*
 * Lets the user view and edit a fixed list of product prices and store them in application
 * settings. Common.ToolLanguage picks one of two parallel control sets: with EN the double-valued
 * controls ending in DB are shown and used, otherwise the integer-valued controls are. On load the
 * active set is filled from the Prj settings when IsImportPrj is true, or from the App settings
 * otherwise, and each value is copied into a matching private field as a snapshot. OK compares the
 * controls with that snapshot, asks for confirmation, then writes the active language's App
 * settings and the shared Prj settings before saving. Default only refills the controls; nothing
 * is stored until OK is confirmed.
 */
using EasyWxDesign.Properties;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace EasyWxDesign
{
    /// <summary>
    /// 设置价格对话框窗口
    /// </summary>
    public partial class SetPriceDlg : Window
    {
        /// <summary>
        /// 是否导入工程
        /// </summary>
        public bool IsImportPrj { get; set; }
        #region 产品报价 人民币
        /// <summary>
        /// Each field in this region holds an integer control's value as it stood right after
        /// Window_Loaded filled it. IsChangeValue compares each field with its control to decide
        /// whether OK has anything to save. The fields stay null unless Window_Loaded runs with a
        /// non-EN language. They are never refreshed after loading, so values put in by
        /// btnDefault_Click still count as changes.
        /// </summary>
        private int? _SR202 = null;

        private int? _SP104 = null;

        private int? _SR204 = null;

        private int? _SE200 = null;

        private int? _SA250 = null;

        private int? _SR102A = null;

        private int? _ST200 = null;

        private int? _ST100 = null;

        private int? _ST400 = null;

        private int? _ST300 = null;

        private int? _ST210 = null;

        private int? _ST250 = null;

        private int? _ST510 = null;

        private int? _SM405 = null;

        private int? _SZ200 = null;

        private int? _SZ100 = null;

        private int? _SA001 = null;

        /// <summary>
        /// Unlike the other fields in this region, this snapshot is double? while its control is
        /// filled with integers. Window_Loaded converts the value on the way in, and IsChangeValue
        /// compares through C#'s lifted numeric conversion, so a snapshot of 5.0 and a control
        /// value of 5 count as equal.
        /// </summary>
        private double? _SR152 = null;
        #endregion


        #region 产品报价 USD
        /// <summary>
        /// Snapshots of the DB-suffixed controls, filled only when Common.ToolLanguage is EN. They
        /// play the same role as the integer fields above, stay null in the other language and are
        /// not refreshed after loading.
        /// </summary>
        private double? _SR202DB = null;

        private double? _SP104DB = null;

        private double? _SR204DB = null;

        private double? _SE200DB = null;

        private double? _SA250DB = null;

        private double? _SR102ADB = null;

        private double? _ST200DB = null;

        private double? _ST100DB = null;

        private double? _ST400DB = null;

        private double? _ST300DB = null;

        private double? _ST210DB = null;

        private double? _ST250DB = null;

        private double? _ST510DB = null;

        private double? _SM405DB = null;

        private double? _SZ200DB = null;

        private double? _SZ100DB = null;

        private double? _SA001DB = null;

        private double? _SR152DB = null;
        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        public SetPriceDlg()
        {
            // Only builds the XAML controls; no prices are loaded here. IsImportPrj can therefore
            // still be set after construction, as long as it is set before the window's Loaded
            // event fires, for example before ShowDialog is called.
            InitializeComponent();
        }

        /// <summary>
        /// 判断是否改动
        /// </summary>
        /// <returns></returns>
        private bool IsChangeValue()
        {
            // Returns true as soon as any control in the current language's set differs from its
            // snapshot, and false only when every one matches. Only the visible set is checked, so
            // the hidden set's never-loaded values cannot cause a false change. Comparisons use C#
            // lifted nullable operators: two nulls are equal, and a null against a number is
            // unequal. For example, snapshot 120 against control 120 matches, but changing the
            // control to 125 returns true at that field without checking the rest.
            if (Common.ToolLanguage == Common.Language.EN)
            {
                if (_SR202DB != this.txtSR202DB.Value)
                {
                    return true;
                }

                if (_SP104DB != this.txtSP104DB.Value)
                {
                    return true;
                }

                if (_SR204DB != this.txtSR204DB.Value)
                {
                    return true;
                }

                if (_SE200DB != this.txtSE200DB.Value)
                {
                    return true;
                }

                if (_SA250DB != this.txtSA250DB.Value)
                {
                    return true;
                }

                if (_SR102ADB != this.txtSR102ADB.Value)
                {
                    return true;
                }

                // Here and in the integer branch the order of checks affects only which mismatch
                // ends the loop early, not the result.
                if (_SR152DB != this.txtSR152DB.Value)
                {
                    return true;
                }

                if (_ST200DB != this.txtST200DB.Value)
                {
                    return true;
                }

                if (_ST100DB != this.txtST100DB.Value)
                {
                    return true;
                }

                if (_ST400DB != this.txtST400DB.Value)
                {
                    return true;
                }

                if (_ST300DB != this.txtST300DB.Value)
                {
                    return true;
                }

                if (_ST210DB != this.txtST210DB.Value)
                {
                    return true;
                }

                if (_ST250DB != this.txtST250DB.Value)
                {
                    return true;
                }

                if (_ST510DB != this.txtST510DB.Value)
                {
                    return true;
                }

                if (_SM405DB != this.txtSM405DB.Value)
                {
                    return true;
                }

                if (_SZ200DB != this.txtSZ200DB.Value)
                {
                    return true;
                }

                if (_SZ100DB != this.txtSZ100DB.Value)
                {
                    return true;
                }

                if (_SA001DB != this.txtSA001DB.Value)
                {
                    return true;
                }
            }
            else
            {
                // The integer branch checks the same eighteen prices as the EN branch. This list
                // must stay in step with Window_Loaded and btnOK_Click: a price loaded but missing
                // here would never be seen as changed, and one missing from the save would never
                // be stored.
                if (_SR202 != this.txtSR202.Value)
                {
                    return true;
                }

                if (_SP104 != this.txtSP104.Value)
                {
                    return true;
                }

                if (_SR204 != this.txtSR204.Value)
                {
                    return true;
                }

                if (_SE200 != this.txtSE200.Value)
                {
                    return true;
                }

                if (_SA250 != this.txtSA250.Value)
                {
                    return true;
                }

                if (_SR102A != this.txtSR102A.Value)
                {
                    return true;
                }

                // The double? snapshot is compared with the integer control value; both are
                // widened to double first.
                if (_SR152 != this.txtSR152.Value)
                {
                    return true;
                }

                if (_ST200 != this.txtST200.Value)
                {
                    return true;
                }

                if (_ST100 != this.txtST100.Value)
                {
                    return true;
                }

                if (_ST400 != this.txtST400.Value)
                {
                    return true;
                }

                if (_ST300 != this.txtST300.Value)
                {
                    return true;
                }

                if (_ST210 != this.txtST210.Value)
                {
                    return true;
                }

                if (_ST250 != this.txtST250.Value)
                {
                    return true;
                }

                if (_ST510 != this.txtST510.Value)
                {
                    return true;
                }

                if (_SM405 != this.txtSM405.Value)
                {
                    return true;
                }

                if (_SZ200 != this.txtSZ200.Value)
                {
                    return true;
                }

                if (_SZ100 != this.txtSZ100.Value)
                {
                    return true;
                }

                if (_SA001 != this.txtSA001.Value)
                {
                    return true;
                }
            }

            // Reached only when every field in the active set matched its snapshot.
            return false;
        }

        /// <summary>
        /// OK按钮单击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Any exception from the conversions, the confirmation dialog or Settings.Save is
            // shown in a message box and leaves DialogResult unset, so the dialog stays open.
            // Settings assigned before the failure remain changed on Settings.Default but are not
            // saved by this call.
            try
            {
                // With nothing changed, the dialog closes with false and skips the confirmation.
                // Callers therefore get false whenever nothing was saved, just as they do on
                // cancel or a declined confirmation.
                if (!IsChangeValue())
                {
                    DialogResult = false;
                    return;
                }

                // The confirmation is modal and owned by Common.MainWindow, with its text looked
                // up through Common.GetWord. Only a true result goes on to write settings.
                ConfirmDlg dlg = new ConfirmDlg(Common.GetWord("wID_0018"));
                dlg.Width = 400;
                dlg.Owner = Common.MainWindow;
                if (dlg.ShowDialog() == true)
                {
                    if (Common.ToolLanguage == Common.Language.EN)
                    {
                        Settings.Default.AppSR202EN = Convert.ToDouble(this.txtSR202DB.Value);
                        Settings.Default.AppSP104EN = Convert.ToDouble(this.txtSP104DB.Value);
                        Settings.Default.AppSR204EN = Convert.ToDouble(this.txtSR204DB.Value);
                        Settings.Default.AppSE200EN = Convert.ToDouble(this.txtSE200DB.Value);
                        Settings.Default.AppSA250EN = Convert.ToDouble(this.txtSA250DB.Value);
                        Settings.Default.AppSR102AEN = Convert.ToDouble(this.txtSR102ADB.Value);
                        Settings.Default.AppSR152EN = Convert.ToDouble(this.txtSR152DB.Value);
                        Settings.Default.AppST200EN = Convert.ToDouble(this.txtST200DB.Value);
                        Settings.Default.AppST100EN = Convert.ToDouble(this.txtST100DB.Value);
                        Settings.Default.AppST400EN = Convert.ToDouble(this.txtST400DB.Value);
                        Settings.Default.AppST300EN = Convert.ToDouble(this.txtST300DB.Value);
                        Settings.Default.AppST210EN = Convert.ToDouble(this.txtST210DB.Value);
                        Settings.Default.AppST250EN = Convert.ToDouble(this.txtST250DB.Value);
                        Settings.Default.AppST510EN = Convert.ToDouble(this.txtST510DB.Value);
                        Settings.Default.AppSM405EN = Convert.ToDouble(this.txtSM405DB.Value);
                        Settings.Default.AppSZ200EN = Convert.ToDouble(this.txtSZ200DB.Value);
                        Settings.Default.AppSZ100EN = Convert.ToDouble(this.txtSZ100DB.Value);
                        Settings.Default.AppSA001EN = Convert.ToDouble(this.txtSA001DB.Value);
                        // The Prj settings are shared by both languages. Values written here keep
                        // their fractions, but a later non-EN load with IsImportPrj rounds them to
                        // integers.
                        Settings.Default.PrjSR202 = Convert.ToDouble(this.txtSR202DB.Value);
                        Settings.Default.PrjSP104 = Convert.ToDouble(this.txtSP104DB.Value);
                        Settings.Default.PrjSR204 = Convert.ToDouble(this.txtSR204DB.Value);
                        Settings.Default.PrjSE200 = Convert.ToDouble(this.txtSE200DB.Value);
                        Settings.Default.PrjSA250 = Convert.ToDouble(this.txtSA250DB.Value);
                        Settings.Default.PrjSR102A = Convert.ToDouble(this.txtSR102ADB.Value);
                        Settings.Default.PrjSR152 = Convert.ToDouble(this.txtSR152DB.Value);
                        Settings.Default.PrjST200 = Convert.ToDouble(this.txtST200DB.Value);
                        Settings.Default.PrjST100 = Convert.ToDouble(this.txtST100DB.Value);
                        Settings.Default.PrjST400 = Convert.ToDouble(this.txtST400DB.Value);
                        Settings.Default.PrjST300 = Convert.ToDouble(this.txtST300DB.Value);
                        Settings.Default.PrjST210 = Convert.ToDouble(this.txtST210DB.Value);
                        Settings.Default.PrjST250 = Convert.ToDouble(this.txtST250DB.Value);
                        Settings.Default.PrjST510 = Convert.ToDouble(this.txtST510DB.Value);
                        Settings.Default.PrjSM405 = Convert.ToDouble(this.txtSM405DB.Value);
                        Settings.Default.PrjSZ200 = Convert.ToDouble(this.txtSZ200DB.Value);
                        Settings.Default.PrjSZ100 = Convert.ToDouble(this.txtSZ100DB.Value);
                        Settings.Default.PrjSA001 = Convert.ToDouble(this.txtSA001DB.Value);
                    }
                    else
                    {
                        // The non-EN branch leaves the App...EN settings untouched, just as the EN
                        // branch leaves these integer App settings alone. Each language therefore
                        // keeps its own App prices, while the Prj prices are overwritten by
                        // whichever language saved last.
                        Settings.Default.AppSR202 = Convert.ToInt32(this.txtSR202.Value);
                        Settings.Default.AppSP104 = Convert.ToInt32(this.txtSP104.Value);
                        Settings.Default.AppSR204 = Convert.ToInt32(this.txtSR204.Value);
                        Settings.Default.AppSE200 = Convert.ToInt32(this.txtSE200.Value);
                        Settings.Default.AppSA250 = Convert.ToInt32(this.txtSA250.Value);
                        Settings.Default.AppSR102A = Convert.ToInt32(this.txtSR102A.Value);
                        // SR152 is stored as an integer like the others, even though its snapshot
                        // field is double?, so no fraction reaches this setting in non-EN mode.
                        Settings.Default.AppSR152 = Convert.ToInt32(this.txtSR152.Value);
                        Settings.Default.AppST200 = Convert.ToInt32(this.txtST200.Value);
                        Settings.Default.AppST100 = Convert.ToInt32(this.txtST100.Value);
                        Settings.Default.AppST400 = Convert.ToInt32(this.txtST400.Value);
                        Settings.Default.AppST300 = Convert.ToInt32(this.txtST300.Value);
                        Settings.Default.AppST210 = Convert.ToInt32(this.txtST210.Value);
                        Settings.Default.AppST250 = Convert.ToInt32(this.txtST250.Value);
                        Settings.Default.AppST510 = Convert.ToInt32(this.txtST510.Value);
                        Settings.Default.AppSM405 = Convert.ToInt32(this.txtSM405.Value);
                        Settings.Default.AppSZ200 = Convert.ToInt32(this.txtSZ200.Value);
                        Settings.Default.AppSZ100 = Convert.ToInt32(this.txtSZ100.Value);
                        Settings.Default.AppSA001 = Convert.ToInt32(this.txtSA001.Value);
                        // The same whole numbers are widened to double for the Prj settings; for
                        // example, 120 becomes 120.0. As above, a null control value would convert
                        // to 0.
                        Settings.Default.PrjSR202 = Convert.ToDouble(this.txtSR202.Value);
                        Settings.Default.PrjSP104 = Convert.ToDouble(this.txtSP104.Value);
                        Settings.Default.PrjSR204 = Convert.ToDouble(this.txtSR204.Value);
                        Settings.Default.PrjSE200 = Convert.ToDouble(this.txtSE200.Value);
                        Settings.Default.PrjSA250 = Convert.ToDouble(this.txtSA250.Value);
                        Settings.Default.PrjSR102A = Convert.ToDouble(this.txtSR102A.Value);
                        Settings.Default.PrjSR152 = Convert.ToDouble(this.txtSR152.Value);
                        Settings.Default.PrjST200 = Convert.ToDouble(this.txtST200.Value);
                        Settings.Default.PrjST100 = Convert.ToDouble(this.txtST100.Value);
                        Settings.Default.PrjST400 = Convert.ToDouble(this.txtST400.Value);
                        Settings.Default.PrjST300 = Convert.ToDouble(this.txtST300.Value);
                        Settings.Default.PrjST210 = Convert.ToDouble(this.txtST210.Value);
                        Settings.Default.PrjST250 = Convert.ToDouble(this.txtST250.Value);
                        Settings.Default.PrjST510 = Convert.ToDouble(this.txtST510.Value);
                        Settings.Default.PrjSM405 = Convert.ToDouble(this.txtSM405.Value);
                        Settings.Default.PrjSZ200 = Convert.ToDouble(this.txtSZ200.Value);
                        Settings.Default.PrjSZ100 = Convert.ToDouble(this.txtSZ100.Value);
                        Settings.Default.PrjSA001 = Convert.ToDouble(this.txtSA001.Value);
                    }

                    // Persists every assignment above in one call. DialogResult is set to true
                    // only after this returns, which closes the dialog and tells the caller that
                    // new prices are stored.
                    Settings.Default.Save();
                    DialogResult = true;
                }
                else
                {
                    // Declining the confirmation closes the dialog with false without writing any
                    // setting.
                    DialogResult = false;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// 取消按钮单击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a window opened with ShowDialog and makes ShowDialog
            // return false. No settings are touched.
            DialogResult = false;
        }

        /// <summary>
        /// 默认按钮单击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDefault_Click(object sender, RoutedEventArgs e)
        {
            // Replaces the active control set's values with the Default settings for the current
            // language, without saving; the user must still press OK. Because the snapshot fields
            // keep the loaded values, OK sees a change only when at least one default differs from
            // what was loaded. For example, loaded 150 and default 120 makes IsChangeValue return
            // true, so OK goes on to confirmation.
            try
            {
                if (Common.ToolLanguage == Common.Language.EN)
                {
                    this.txtSR202DB.Value = Settings.Default.DefaultSR202EN;
                    this.txtSP104DB.Value = Settings.Default.DefaultSP104EN;
                    this.txtSR204DB.Value = Settings.Default.DefaultSR204EN;
                    this.txtSE200DB.Value = Settings.Default.DefaultSE200EN;
                    this.txtSA250DB.Value = Settings.Default.DefaultSA250EN;
                    this.txtSR102ADB.Value = Settings.Default.DefaultSR102AEN;
                    this.txtSR152DB.Value = Settings.Default.DefaultSR152EN;
                    this.txtST200DB.Value = Settings.Default.DefaultST200EN;
                    this.txtST100DB.Value = Settings.Default.DefaultST100EN;
                    this.txtST400DB.Value = Settings.Default.DefaultST400EN;
                    this.txtST300DB.Value = Settings.Default.DefaultST300EN;
                    this.txtST210DB.Value = Settings.Default.DefaultST210EN;
                    this.txtST250DB.Value = Settings.Default.DefaultST250EN;
                    this.txtST510DB.Value = Settings.Default.DefaultST510EN;
                    this.txtSM405DB.Value = Settings.Default.DefaultSM405EN;
                    this.txtSZ200DB.Value = Settings.Default.DefaultSZ200EN;
                    this.txtSZ100DB.Value = Settings.Default.DefaultSZ100EN;
                    this.txtSA001DB.Value = Settings.Default.DefaultSA001EN;
                }
                else
                {
                    // Integer defaults for the non-EN set; the hidden DB-suffixed controls are not
                    // reset.
                    this.txtSR202.Value = Settings.Default.DefaultSR202;
                    this.txtSP104.Value = Settings.Default.DefaultSP104;
                    this.txtSR204.Value = Settings.Default.DefaultSR204;
                    this.txtSE200.Value = Settings.Default.DefaultSE200;
                    this.txtSA250.Value = Settings.Default.DefaultSA250;
                    this.txtSR102A.Value = Settings.Default.DefaultSR102A;
                    this.txtSR152.Value = Settings.Default.DefaultSR152;
                    this.txtST200.Value = Settings.Default.DefaultST200;
                    this.txtST100.Value = Settings.Default.DefaultST100;
                    this.txtST400.Value = Settings.Default.DefaultST400;
                    this.txtST300.Value = Settings.Default.DefaultST300;
                    this.txtST210.Value = Settings.Default.DefaultST210;
                    this.txtST250.Value = Settings.Default.DefaultST250;
                    this.txtST510.Value = Settings.Default.DefaultST510;
                    this.txtSM405.Value = Settings.Default.DefaultSM405;
                    this.txtSZ200.Value = Settings.Default.DefaultSZ200;
                    this.txtSZ100.Value = Settings.Default.DefaultSZ100;
                    this.txtSA001.Value = Settings.Default.DefaultSA001;
                }
            }
            catch (Exception ex)
            {
                // The dialog stays open, and any controls set before the failure keep their new
                // values.
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// 窗口加载事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Makes one control set visible, fills it, then snapshots it. This order matters
            // because IsChangeValue relies on the snapshot matching the filled values. An
            // exception skips the remaining steps, so snapshots may stay null, and a later OK
            // would then treat every control holding a number as changed.
            try
            {
                // The two values are always opposite, so exactly one set is visible; Collapsed
                // controls also take no layout space.
                Visibility rmbVisibility = Common.ToolLanguage == Common.Language.EN ? Visibility.Collapsed : Visibility.Visible;
                Visibility dbVisibility = Common.ToolLanguage == Common.Language.EN ? Visibility.Visible : Visibility.Collapsed;
                //人民币价格
                this.txtSR202.Visibility = rmbVisibility;
                this.txtSP104.Visibility = rmbVisibility;
                this.txtSR204.Visibility = rmbVisibility;
                this.txtSE200.Visibility = rmbVisibility;
                this.txtSA250.Visibility = rmbVisibility;
                this.txtSR102A.Visibility = rmbVisibility;
                this.txtSR152.Visibility = rmbVisibility;
                this.txtST200.Visibility = rmbVisibility;
                this.txtST100.Visibility = rmbVisibility;
                this.txtST400.Visibility = rmbVisibility;
                this.txtST300.Visibility = rmbVisibility;
                this.txtST210.Visibility = rmbVisibility;
                this.txtST250.Visibility = rmbVisibility;
                this.txtST510.Visibility = rmbVisibility;
                this.txtSM405.Visibility = rmbVisibility;
                this.txtSZ200.Visibility = rmbVisibility;
                this.txtSZ100.Visibility = rmbVisibility;
                this.txtSA001.Visibility = rmbVisibility;
                //美金价格
                this.txtSR202DB.Visibility = dbVisibility;
                this.txtSP104DB.Visibility = dbVisibility;
                this.txtSR204DB.Visibility = dbVisibility;
                this.txtSE200DB.Visibility = dbVisibility;
                this.txtSA250DB.Visibility = dbVisibility;
                this.txtSR102ADB.Visibility = dbVisibility;
                this.txtSR152DB.Visibility = dbVisibility;
                this.txtST200DB.Visibility = dbVisibility;
                this.txtST100DB.Visibility = dbVisibility;
                this.txtST400DB.Visibility = dbVisibility;
                this.txtST300DB.Visibility = dbVisibility;
                this.txtST210DB.Visibility = dbVisibility;
                this.txtST250DB.Visibility = dbVisibility;
                this.txtST510DB.Visibility = dbVisibility;
                this.txtSM405DB.Visibility = dbVisibility;
                this.txtSZ200DB.Visibility = dbVisibility;
                this.txtSZ100DB.Visibility = dbVisibility;
                this.txtSA001DB.Visibility = dbVisibility;
                //赋值
                if (Common.ToolLanguage == Common.Language.EN)
                {
                    // IsImportPrj selects the Prj settings instead of the App...EN values;
                    // btnOK_Click overwrites the Prj settings from either language.
                    if (IsImportPrj)//导入工程
                    {
                        this.txtSR202DB.Value = Settings.Default.PrjSR202;
                        this.txtSP104DB.Value = Settings.Default.PrjSP104;
                        this.txtSR204DB.Value = Settings.Default.PrjSR204;
                        this.txtSE200DB.Value = Settings.Default.PrjSE200;
                        this.txtSA250DB.Value = Settings.Default.PrjSA250;
                        this.txtSR102ADB.Value = Settings.Default.PrjSR102A;
                        this.txtSR152DB.Value = Settings.Default.PrjSR152;
                        this.txtST200DB.Value = Settings.Default.PrjST200;
                        this.txtST100DB.Value = Settings.Default.PrjST100;
                        this.txtST400DB.Value = Settings.Default.PrjST400;
                        this.txtST300DB.Value = Settings.Default.PrjST300;
                        this.txtST210DB.Value = Settings.Default.PrjST210;
                        this.txtST250DB.Value = Settings.Default.PrjST250;
                        this.txtST510DB.Value = Settings.Default.PrjST510;
                        this.txtSM405DB.Value = Settings.Default.PrjSM405;
                        this.txtSZ200DB.Value = Settings.Default.PrjSZ200;
                        this.txtSZ100DB.Value = Settings.Default.PrjSZ100;
                        this.txtSA001DB.Value = Settings.Default.PrjSA001;
                    }
                    else//程序默认值
                    {
                        this.txtSR202DB.Value = Settings.Default.AppSR202EN;
                        this.txtSP104DB.Value = Settings.Default.AppSP104EN;
                        this.txtSR204DB.Value = Settings.Default.AppSR204EN;
                        this.txtSE200DB.Value = Settings.Default.AppSE200EN;
                        this.txtSA250DB.Value = Settings.Default.AppSA250EN;
                        this.txtSR102ADB.Value = Settings.Default.AppSR102AEN;
                        this.txtSR152DB.Value = Settings.Default.AppSR152EN;
                        this.txtST200DB.Value = Settings.Default.AppST200EN;
                        this.txtST100DB.Value = Settings.Default.AppST100EN;
                        this.txtST400DB.Value = Settings.Default.AppST400EN;
                        this.txtST300DB.Value = Settings.Default.AppST300EN;
                        this.txtST210DB.Value = Settings.Default.AppST210EN;
                        this.txtST250DB.Value = Settings.Default.AppST250EN;
                        this.txtST510DB.Value = Settings.Default.AppST510EN;
                        this.txtSM405DB.Value = Settings.Default.AppSM405EN;
                        this.txtSZ200DB.Value = Settings.Default.AppSZ200EN;
                        this.txtSZ100DB.Value = Settings.Default.AppSZ100EN;
                        this.txtSA001DB.Value = Settings.Default.AppSA001EN;
                    }

                    // The snapshot is taken after filling so it holds exactly what the controls
                    // show. Taken earlier, the fields would be null and every field would look
                    // changed.
                    _SR202DB = this.txtSR202DB.Value;
                    _SP104DB = this.txtSP104DB.Value;
                    _SR204DB = this.txtSR204DB.Value;
                    _SE200DB = this.txtSE200DB.Value;
                    _SA250DB = this.txtSA250DB.Value;
                    _SR102ADB = this.txtSR102ADB.Value;
                    _SR152DB = this.txtSR152DB.Value;
                    _ST200DB = this.txtST200DB.Value;
                    _ST100DB = this.txtST100DB.Value;
                    _ST400DB = this.txtST400DB.Value;
                    _ST300DB = this.txtST300DB.Value;
                    _ST210DB = this.txtST210DB.Value;
                    _ST250DB = this.txtST250DB.Value;
                    _ST510DB = this.txtST510DB.Value;
                    _SM405DB = this.txtSM405DB.Value;
                    _SZ200DB = this.txtSZ200DB.Value;
                    _SZ100DB = this.txtSZ100DB.Value;
                    _SA001DB = this.txtSA001DB.Value;
                }
                else
                {
                    if (IsImportPrj)//导入工程
                    {
                        // The Prj settings hold doubles, and EN saves may leave fractions, so each
                        // is converted for the integer controls. Convert.ToInt32 rounds to the
                        // nearest integer and sends exact halves to the even neighbour, so 12.5
                        // becomes 12 and 13.5 becomes 14. A value outside the Int32 range throws
                        // OverflowException, which the catch below reports, and the rest of the
                        // load is skipped.
                        this.txtSR202.Value = Convert.ToInt32(Settings.Default.PrjSR202);
                        this.txtSP104.Value = Convert.ToInt32(Settings.Default.PrjSP104);
                        this.txtSR204.Value = Convert.ToInt32(Settings.Default.PrjSR204);
                        this.txtSE200.Value = Convert.ToInt32(Settings.Default.PrjSE200);
                        this.txtSA250.Value = Convert.ToInt32(Settings.Default.PrjSA250);
                        this.txtSR102A.Value = Convert.ToInt32(Settings.Default.PrjSR102A);
                        this.txtSR152.Value = Convert.ToInt32(Settings.Default.PrjSR152);
                        this.txtST200.Value = Convert.ToInt32(Settings.Default.PrjST200);
                        this.txtST100.Value = Convert.ToInt32(Settings.Default.PrjST100);
                        this.txtST400.Value = Convert.ToInt32(Settings.Default.PrjST400);
                        this.txtST300.Value = Convert.ToInt32(Settings.Default.PrjST300);
                        this.txtST210.Value = Convert.ToInt32(Settings.Default.PrjST210);
                        this.txtST250.Value = Convert.ToInt32(Settings.Default.PrjST250);
                        this.txtST510.Value = Convert.ToInt32(Settings.Default.PrjST510);
                        this.txtSM405.Value = Convert.ToInt32(Settings.Default.PrjSM405);
                        this.txtSZ200.Value = Convert.ToInt32(Settings.Default.PrjSZ200);
                        this.txtSZ100.Value = Convert.ToInt32(Settings.Default.PrjSZ100);
                        this.txtSA001.Value = Convert.ToInt32(Settings.Default.PrjSA001);
                    }
                    else//程序默认值
                    {
                        // These App settings receive Int32 values in btnOK_Click and are assigned
                        // to the controls directly.
                        this.txtSR202.Value = Settings.Default.AppSR202;
                        this.txtSP104.Value = Settings.Default.AppSP104;
                        this.txtSR204.Value = Settings.Default.AppSR204;
                        this.txtSE200.Value = Settings.Default.AppSE200;
                        this.txtSA250.Value = Settings.Default.AppSA250;
                        this.txtSR102A.Value = Settings.Default.AppSR102A;
                        this.txtSR152.Value = Settings.Default.AppSR152;
                        this.txtST200.Value = Settings.Default.AppST200;
                        this.txtST100.Value = Settings.Default.AppST100;
                        this.txtST400.Value = Settings.Default.AppST400;
                        this.txtST300.Value = Settings.Default.AppST300;
                        this.txtST210.Value = Settings.Default.AppST210;
                        this.txtST250.Value = Settings.Default.AppST250;
                        this.txtST510.Value = Settings.Default.AppST510;
                        this.txtSM405.Value = Settings.Default.AppSM405;
                        this.txtSZ200.Value = Settings.Default.AppSZ200;
                        this.txtSZ100.Value = Settings.Default.AppSZ100;
                        this.txtSA001.Value = Settings.Default.AppSA001;
                    }

                    // Snapshot of the integer set, taken after filling for the same reason as in
                    // the EN branch.
                    _SR202 = this.txtSR202.Value;
                    _SP104 = this.txtSP104.Value;
                    _SR204 = this.txtSR204.Value;
                    _SE200 = this.txtSE200.Value;
                    _SA250 = this.txtSA250.Value;
                    _SR102A = this.txtSR102A.Value;
                    _SR152 = this.txtSR152.Value == null ? (double?)null : Convert.ToDouble(this.txtSR152.Value);
                    _ST200 = this.txtST200.Value;
                    _ST100 = this.txtST100.Value;
                    _ST400 = this.txtST400.Value;
                    _ST300 = this.txtST300.Value;
                    _ST210 = this.txtST210.Value;
                    _ST250 = this.txtST250.Value;
                    _ST510 = this.txtST510.Value;
                    _SM405 = this.txtSM405.Value;
                    _SZ200 = this.txtSZ200.Value;
                    _SZ100 = this.txtSZ100.Value;
                    _SA001 = this.txtSA001.Value;
                }
            }
            catch (Exception ex)
            {
                // Reports the failure; the dialog stays open with whatever was loaded before it.
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// 鼠标左键按下事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove lets the user move the window by holding the left button on any part that
            // raises this handler, and returns when the button is released. It requires the left
            // button to be down, which holds because it runs from this MouseLeftButtonDown
            // handler.
            this.DragMove();
        }
    }
}
