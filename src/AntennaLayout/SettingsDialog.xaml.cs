#pragma warning disable 1591

namespace AntennaLayout {
    using System;
    using System.Windows;
    using System.Windows.Automation;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Ink;
    using System.Windows.Input;
    using System.Windows.Markup;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Effects;
    using System.Windows.Media.Media3D;
    using System.Windows.Media.TextFormatting;
    using Properties = EasyWxDesign.Properties;


    /// <summary>
    /// Settings dialog for the default values of each model
    /// </summary>
    public sealed partial class SettingsDialog : Window {
        
        #region Fields and Properties
        /// <summary>Default SR202 Value (EN)</summary>
        private double? DefaultSR202EN;
        /// <summary>Default SR202 Value (non-EN)</summary>
        private int? DefaultSR202;

        /// <summary>Default SP104 Value (EN)</summary>
        private double? DefaultSP104EN;
        /// <summary>Default SP104 Value (non-EN)</summary>
        private int? DefaultSP104;

        /// <summary>Default SR204 Value (EN)</summary>
        private double? DefaultSR204EN;
        /// <summary>Default SR204 Value (non-EN)</summary>
        private int? DefaultSR204;

        /// <summary>Default SE200 Value (EN)</summary>
        private double? DefaultSE200EN;
        /// <summary>Default SE200 Value (non-EN)</summary>
        private int? DefaultSE200;

        /// <summary>Default SA250 Value (EN)</summary>
        private double? DefaultSA250EN;
        /// <summary>Default SA250 Value (non-EN)</summary>
        private int? DefaultSA250;

        /// <summary>Default SR102A Value (EN)</summary>
        private double? DefaultSR102AEN;
        /// <summary>Default SR102A Value (non-EN)</summary>
        private int? DefaultSR102A;

        /// <summary>Default SR202DNP Value (EN)</summary>
        private double? DefaultSR202DNPEN;
        /// <summary>Default SR202DNP Value (non-EN)</summary>
        private int? DefaultSR202DNP;

        /// <summary>Default SR204DNP Value (EN)</summary>
        private double? DefaultSR204DNPEN;
        /// <summary>Default SR204DNP Value (non-EN)</summary>
        private int? DefaultSR204DNP;

        /// <summary>Default SE200DNP Value (EN)</summary>
        private double? DefaultSE200DNPEN;
        /// <summary>Default SE200DNP Value (non-EN)</summary>
        private int? DefaultSE200DNP;

        /// <summary>Default SR152 Value (EN)</summary>
        private double? DefaultSR152EN;
        /// <summary>Default SR152 Value (non-EN)</summary>
        private double? DefaultSR152;

        /// <summary>Default ST200 Value (EN)</summary>
        private double? DefaultST200EN;
        /// <summary>Default ST200 Value (non-EN)</summary>
        private int? DefaultST200;

        /// <summary>Default ST100 Value (EN)</summary>
        private double? DefaultST100EN;
        /// <summary>Default ST100 Value (non-EN)</summary>
        private int? DefaultST100;

        /// <summary>Default ST400 Value (EN)</summary>
        private double? DefaultST400EN;
        /// <summary>Default ST400 Value (non-EN)</summary>
        private int? DefaultST400;

        /// <summary>Default ST300 Value (EN)</summary>
        private double? DefaultST300EN;
        /// <summary>Default ST300 Value (non-EN)</summary>
        private int? DefaultST300;

        /// <summary>Default ST210 Value (EN)</summary>
        private double? DefaultST210EN;
        /// <summary>Default ST210 Value (non-EN)</summary>
        private int? DefaultST210;

        /// <summary>Default ST250 Value (EN)</summary>
        private double? DefaultST250EN;
        /// <summary>Default ST250 Value (non-EN)</summary>
        private int? DefaultST250;

        /// <summary>Default ST510 Value (EN)</summary>
        private double? DefaultST510EN;
        /// <summary>Default ST510 Value (non-EN)</summary>
        private int? DefaultST510;

        /// <summary>Default SM405 Value (EN)</summary>
        private double? DefaultSM405EN;
        /// <summary>Default SM405 Value (non-EN)</summary>
        private int? DefaultSM405;

        /// <summary>Default ST600 Value (EN)</summary>
        private double? DefaultST600EN;
        /// <summary>Default ST600 Value (non-EN)</summary>
        private int? DefaultST600;

        /// <summary>Default ST700 Value (EN)</summary>
        private double? DefaultST700EN;
        /// <summary>Default ST700 Value (non-EN)</summary>
        private int? DefaultST700;

        /// <summary>Default SZ600 Value (EN)</summary>
        private double? DefaultSZ600EN;
        /// <summary>Default SZ600 Value (non-EN)</summary>
        private int? DefaultSZ600;

        /// <summary>Default SZ200 Value (EN)</summary>
        private double? DefaultSZ200EN;
        /// <summary>Default SZ200 Value (non-EN)</summary>
        private int? DefaultSZ200;

        /// <summary>Default SZ100 Value (EN)</summary>
        private double? DefaultSZ100EN;
        /// <summary>Default SZ100 Value (non-EN)</summary>
        private int? DefaultSZ100;

        /// <summary>Default SA001 Value (EN)</summary>
        private double? DefaultSA001EN;
        /// <summary>Default SA001 Value (non-EN)</summary>
        private int? DefaultSA001;

        /// <summary>Whether the values of the project are displayed</summary>
        private bool bPrj;
        
        /// <summary>
        /// Get bPrj.
        /// </summary>
        /// <returns>Returns bPrj</returns>
        public bool GetProjectMode() {
            // Reports the flag that SettingsDialog_Loaded reads to decide whether the controls
            // start from the project settings (Prj names) or from the saved application settings
            // (App names). Within this class it is the only reader of bPrj. The field starts
            // false, so a dialog whose mode was never set shows the application values.
            return bPrj;
        }

        /// <summary>
        /// Set bPrj.
        /// </summary>
        /// <param name="value">
        /// Boolean: If value is true, the setting values of parameters in project are displayed; otherwise, default setting values of parameters in new project will display.
        /// </param>
        public void SetProjectMode(bool value) {
            // The flag is read once, when the window raises Loaded, so call this after
            // construction and before Show or ShowDialog; setting it later leaves the displayed
            // values unchanged. It does not change what OK writes, because that handler stores
            // into both the application and the project settings in either mode.
            bPrj = value;
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Default Constructors
        /// </summary>
        public SettingsDialog() {
            // InitializeComponent builds the window from its XAML and assigns the named DblApp and
            // IntApp control fields. Every handler in this class reads those fields directly, so
            // none of them can work before this call has run.
            this.InitializeComponent();
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Whether any parameter setting values changed
        /// </summary>
        /// <returns>Returns true if parameters changed; otherwise, return false.</returns>
        private bool CheckParaectersChanged() {

            // Only the control group for the current language is compared, because
            // SettingsDialog_Loaded never fills the snapshot fields for the other language and
            // they stay null. Each test uses the lifted != operator on nullable values: two nulls
            // count as equal, null against a number counts as different, and numbers compare by
            // value. For example, a snapshot of 1.5 against a control now holding 1.75 returns
            // true. The language must be the same as when the dialog loaded, or the comparison
            // runs against the empty snapshot of the other group.
            if (DesignState.GetLanguage() == DesignState.Language.English) {
                // The first mismatch returns at once, so later controls are not read. The order of
                // these tests does not change the result, only how many comparisons run before it
                // is known.
                if (DefaultSR202EN != this.DblAppSR202EN.Value) return true;
                if (DefaultSP104EN != this.DblAppSP104EN.Value) return true;
                if (DefaultSR204EN != this.DblAppSR204EN.Value) return true;
                if (DefaultSE200EN != this.DblAppSE200EN.Value) return true;
                if (DefaultSA250EN != this.DblAppSA250EN.Value) return true;
                if (DefaultSR102AEN != this.DblAppSR102AEN.Value) return true;

                if (DefaultSR202DNPEN != this.DblAppSR202DNPEN.Value) return true;
                if (DefaultSR204DNPEN != this.DblAppSR204DNPEN.Value) return true;

                if (DefaultSE200DNPEN != this.DblAppSE200DNPEN.Value) return true;
                if (DefaultSR152EN != this.DblAppSR152EN.Value) return true;
                if (DefaultST200EN != this.DblAppST200EN.Value) return true;
                if (DefaultST100EN != this.DblAppST100EN.Value) return true;
                if (DefaultST400EN != this.DblAppST400EN.Value) return true;
                if (DefaultST300EN != this.DblAppST300EN.Value) return true;
                if (DefaultST210EN != this.DblAppST210EN.Value) return true;
                if (DefaultST250EN != this.DblAppST250EN.Value) return true;
                if (DefaultST510EN != this.DblAppST510EN.Value) return true;
                if (DefaultSM405EN != this.DblAppSM405EN.Value) return true;
                if (DefaultST600EN != this.DblAppST600EN.Value) return true;
                if (DefaultST700EN != this.DblAppST700EN.Value) return true;

                if (DefaultSZ600EN != this.DblAppSZ600EN.Value) return true;
                if (DefaultSZ200EN != this.DblAppSZ200EN.Value) return true;
                if (DefaultSZ100EN != this.DblAppSZ100EN.Value) return true;
                // Each model has one decimal control and one snapshot field in this group, paired
                // by name. A model added to the dialog must also be added here, in both OK
                // branches, in the Default handler and in both load branches. Otherwise it is
                // shown but never checked or saved.
                if (DefaultSA001EN != this.DblAppSA001EN.Value) return true;
            }
            else {
                // Non-English mode compares the whole-number controls against their snapshots. A
                // user who changes a value and then types the original back, say 40 over a
                // snapshot of 40, leaves that pair equal, so edits that were reverted are not
                // reported as a change.
                if (DefaultSR202 != this.IntAppSR202.Value) return true;
                if (DefaultSP104 != this.IntAppSP104.Value) return true;
                if (DefaultSR204 != this.IntAppSR204.Value) return true;
                if (DefaultSE200 != this.IntAppSE200.Value) return true;
                if (DefaultSA250 != this.IntAppSA250.Value) return true;
                if (DefaultSR102A != this.IntAppSR102A.Value) return true;

                if (DefaultSR202DNP != this.IntAppSR202DNP.Value) return true;
                if (DefaultSR204DNP != this.IntAppSR204DNP.Value) return true;

                if (DefaultSE200DNP != this.IntAppSE200DNP.Value) return true;
                // DefaultSR152 is declared double?, unlike the other non-English snapshot fields.
                // The comparison therefore runs on doubles, and an integer 7 from the control
                // against a snapshot of 7.0 counts as unchanged.
                if (DefaultSR152 != this.IntAppSR152.Value) return true;
                if (DefaultST200 != this.IntAppST200.Value) return true;
                if (DefaultST100 != this.IntAppST100.Value) return true;
                if (DefaultST400 != this.IntAppST400.Value) return true;
                if (DefaultST300 != this.IntAppST300.Value) return true;
                if (DefaultST210 != this.IntAppST210.Value) return true;
                if (DefaultST250 != this.IntAppST250.Value) return true;
                if (DefaultST510 != this.IntAppST510.Value) return true;
                if (DefaultSM405 != this.IntAppSM405.Value) return true;
                if (DefaultST600 != this.IntAppST600.Value) return true;
                if (DefaultST700 != this.IntAppST700.Value) return true;

                if (DefaultSZ600 != this.IntAppSZ600.Value) return true;
                if (DefaultSZ200 != this.IntAppSZ200.Value) return true;
                if (DefaultSZ100 != this.IntAppSZ100.Value) return true;
                if (DefaultSA001 != this.IntAppSA001.Value) return true;
            }
            // Reaching this line means every control of the active group still matches its
            // snapshot, including pairs where both sides are null.
            return false;
        }

        /// <summary>
        /// Execute event when the "OK" button was clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_OkClick(object sender, RoutedEventArgs e) {
            // flag is fixed at true and only serves as the value the confirmation result is
            // compared with below.
            bool flag = true;

            try {
                // With nothing changed, the dialog closes with a false result before any prompt
                // appears. The caller sees the same result as for Cancel, and no setting is
                // written or saved.
                if (!this.CheckParaectersChanged()) {
                    DialogResult = false;
                    return;
                }

                // The confirmation text is fetched from the application's resources by a key that
                // StringResolver.Resolve derives from the number. The prompt is 400 wide and owned
                // by the object DesignState.GetSelectedItem returns. The (Window) cast throws
                // InvalidCastException if that object is not a Window, and the catch below then
                // keeps the settings dialog open without saving. A null passes the cast and leaves
                // the prompt without an owner.
                MessageDialog w = new MessageDialog(DesignState.LookupResource(StringResolver.Resolve(1491292024))) {
                    Width = 400,
                    Owner = (Window) DesignState.GetSelectedItem()
                };

                // ShowDialog returns bool?, and the ?? turns a null result into false. Only an
                // explicit true from the prompt leads to saving; any other outcome goes to the
                // else branch.
                if ((w.ShowDialog() ?? false) == flag) {
                    // This language test must agree with the one made when the dialog loaded,
                    // because only the group shown then was filled by this class and checked for
                    // changes.
                    if (DesignState.GetLanguage() == DesignState.Language.English) {
                        Properties.Settings.Default.AppSR202EN = Convert.ToDouble(this.DblAppSR202EN.Value);
                        Properties.Settings.Default.AppSP104EN = Convert.ToDouble(this.DblAppSP104EN.Value);
                        Properties.Settings.Default.AppSR204EN = Convert.ToDouble(this.DblAppSR204EN.Value);
                        Properties.Settings.Default.AppSE200EN = Convert.ToDouble(this.DblAppSE200EN.Value);
                        Properties.Settings.Default.AppSA250EN = Convert.ToDouble(this.DblAppSA250EN.Value);
                        Properties.Settings.Default.AppSR102AEN = Convert.ToDouble(this.DblAppSR102AEN.Value);

                        Properties.Settings.Default.AppSR202DNPEN = Convert.ToDouble(this.DblAppSR202DNPEN.Value);
                        Properties.Settings.Default.AppSR204DNPEN = Convert.ToDouble(this.DblAppSR204DNPEN.Value);

                        Properties.Settings.Default.AppSE200DNPEN = Convert.ToDouble(this.DblAppSE200DNPEN.Value);
                        Properties.Settings.Default.AppSR152EN = Convert.ToDouble(this.DblAppSR152EN.Value);
                        Properties.Settings.Default.AppST200EN = Convert.ToDouble(this.DblAppST200EN.Value);
                        Properties.Settings.Default.AppST100EN = Convert.ToDouble(this.DblAppST100EN.Value);
                        Properties.Settings.Default.AppST400EN = Convert.ToDouble(this.DblAppST400EN.Value);
                        Properties.Settings.Default.AppST300EN = Convert.ToDouble(this.DblAppST300EN.Value);
                        Properties.Settings.Default.AppST210EN = Convert.ToDouble(this.DblAppST210EN.Value);
                        Properties.Settings.Default.AppST250EN = Convert.ToDouble(this.DblAppST250EN.Value);
                        Properties.Settings.Default.AppST510EN = Convert.ToDouble(this.DblAppST510EN.Value);
                        Properties.Settings.Default.AppSM405EN = Convert.ToDouble(this.DblAppSM405EN.Value);
                        Properties.Settings.Default.AppST600EN = Convert.ToDouble(this.DblAppST600EN.Value);
                        Properties.Settings.Default.AppST700EN = Convert.ToDouble(this.DblAppST700EN.Value);

                        Properties.Settings.Default.AppSZ600EN = Convert.ToDouble(this.DblAppSZ600EN.Value);
                        Properties.Settings.Default.AppSZ200EN = Convert.ToDouble(this.DblAppSZ200EN.Value);
                        Properties.Settings.Default.AppSZ100EN = Convert.ToDouble(this.DblAppSZ100EN.Value);
                        Properties.Settings.Default.AppSA001EN = Convert.ToDouble(this.DblAppSA001EN.Value);

                        // The same decimal values are also written into the Prj settings, which
                        // carry no language suffix and are shared by both languages. A later load
                        // in project mode therefore shows what was just confirmed. For example,
                        // confirming 2.25 for SR202 sets both AppSR202EN and PrjSR202 to 2.25.
                        Properties.Settings.Default.PrjSR202 = Convert.ToDouble(this.DblAppSR202EN.Value);
                        Properties.Settings.Default.PrjSP104 = Convert.ToDouble(this.DblAppSP104EN.Value);
                        Properties.Settings.Default.PrjSR204 = Convert.ToDouble(this.DblAppSR204EN.Value);
                        Properties.Settings.Default.PrjSE200 = Convert.ToDouble(this.DblAppSE200EN.Value);
                        Properties.Settings.Default.PrjSA250 = Convert.ToDouble(this.DblAppSA250EN.Value);
                        Properties.Settings.Default.PrjSR102A = Convert.ToDouble(this.DblAppSR102AEN.Value);

                        Properties.Settings.Default.PrjSR202DNP = Convert.ToDouble(this.DblAppSR202DNPEN.Value);
                        Properties.Settings.Default.PrjSR204DNP = Convert.ToDouble(this.DblAppSR204DNPEN.Value);

                        Properties.Settings.Default.PrjSE200DNP = Convert.ToDouble(this.DblAppSE200DNPEN.Value);
                        Properties.Settings.Default.PrjSR152 = Convert.ToDouble(this.DblAppSR152EN.Value);
                        Properties.Settings.Default.PrjST200 = Convert.ToDouble(this.DblAppST200EN.Value);
                        Properties.Settings.Default.PrjST100 = Convert.ToDouble(this.DblAppST100EN.Value);
                        Properties.Settings.Default.PrjST400 = Convert.ToDouble(this.DblAppST400EN.Value);
                        Properties.Settings.Default.PrjST300 = Convert.ToDouble(this.DblAppST300EN.Value);
                        Properties.Settings.Default.PrjST210 = Convert.ToDouble(this.DblAppST210EN.Value);
                        Properties.Settings.Default.PrjST250 = Convert.ToDouble(this.DblAppST250EN.Value);
                        Properties.Settings.Default.PrjST510 = Convert.ToDouble(this.DblAppST510EN.Value);
                        Properties.Settings.Default.PrjSM405 = Convert.ToDouble(this.DblAppSM405EN.Value);
                        Properties.Settings.Default.PrjST600 = Convert.ToDouble(this.DblAppST600EN.Value);
                        Properties.Settings.Default.PrjST700 = Convert.ToDouble(this.DblAppST700EN.Value);

                        Properties.Settings.Default.PrjSZ600 = Convert.ToDouble(this.DblAppSZ600EN.Value);
                        Properties.Settings.Default.PrjSZ200 = Convert.ToDouble(this.DblAppSZ200EN.Value);
                        Properties.Settings.Default.PrjSZ100 = Convert.ToDouble(this.DblAppSZ100EN.Value);
                        // At this point every EN application setting and every Prj setting comes
                        // from the English group. The non-EN application settings keep their
                        // earlier values, so switching language later still shows the whole
                        // numbers saved under that language.
                        Properties.Settings.Default.PrjSA001 = Convert.ToDouble(this.DblAppSA001EN.Value);
                    }
                    else {
                        // Non-English mode stores the whole-number controls into the App settings
                        // without the EN suffix, through Convert.ToInt32. The EN settings are left
                        // untouched, so each language keeps its own application values.
                        Properties.Settings.Default.AppSR202 = Convert.ToInt32(this.IntAppSR202.Value);
                        Properties.Settings.Default.AppSP104 = Convert.ToInt32(this.IntAppSP104.Value);
                        Properties.Settings.Default.AppSR204 = Convert.ToInt32(this.IntAppSR204.Value);
                        Properties.Settings.Default.AppSE200 = Convert.ToInt32(this.IntAppSE200.Value);
                        Properties.Settings.Default.AppSA250 = Convert.ToInt32(this.IntAppSA250.Value);
                        Properties.Settings.Default.AppSR102A = Convert.ToInt32(this.IntAppSR102A.Value);

                        Properties.Settings.Default.AppSR202DNP = Convert.ToInt32(this.IntAppSR202DNP.Value);
                        Properties.Settings.Default.AppSR204DNP = Convert.ToInt32(this.IntAppSR204DNP.Value);

                        Properties.Settings.Default.AppSE200DNP = Convert.ToInt32(this.IntAppSE200DNP.Value);
                        Properties.Settings.Default.AppSR152 = Convert.ToInt32(this.IntAppSR152.Value);
                        Properties.Settings.Default.AppST200 = Convert.ToInt32(this.IntAppST200.Value);
                        Properties.Settings.Default.AppST100 = Convert.ToInt32(this.IntAppST100.Value);
                        Properties.Settings.Default.AppST400 = Convert.ToInt32(this.IntAppST400.Value);
                        Properties.Settings.Default.AppST300 = Convert.ToInt32(this.IntAppST300.Value);
                        Properties.Settings.Default.AppST210 = Convert.ToInt32(this.IntAppST210.Value);
                        Properties.Settings.Default.AppST250 = Convert.ToInt32(this.IntAppST250.Value);
                        Properties.Settings.Default.AppST510 = Convert.ToInt32(this.IntAppST510.Value);
                        Properties.Settings.Default.AppSM405 = Convert.ToInt32(this.IntAppSM405.Value);
                        Properties.Settings.Default.AppST600 = Convert.ToInt32(this.IntAppST600.Value);
                        Properties.Settings.Default.AppST700 = Convert.ToInt32(this.IntAppST700.Value);

                        Properties.Settings.Default.AppSZ600 = Convert.ToInt32(this.IntAppSZ600.Value);
                        Properties.Settings.Default.AppSZ200 = Convert.ToInt32(this.IntAppSZ200.Value);
                        Properties.Settings.Default.AppSZ100 = Convert.ToInt32(this.IntAppSZ100.Value);
                        Properties.Settings.Default.AppSA001 = Convert.ToInt32(this.IntAppSA001.Value);

                        // The project settings are doubles, so the whole numbers are widened. A
                        // control holding 12 gives AppSR202 = 12 and PrjSR202 = 12.0. When the
                        // dialog later loads in project mode under a non-English language,
                        // SettingsDialog_Loaded turns these back into integers with
                        // Convert.ToInt32.
                        Properties.Settings.Default.PrjSR202 = Convert.ToDouble(this.IntAppSR202.Value);
                        Properties.Settings.Default.PrjSP104 = Convert.ToDouble(this.IntAppSP104.Value);
                        Properties.Settings.Default.PrjSR204 = Convert.ToDouble(this.IntAppSR204.Value);
                        Properties.Settings.Default.PrjSE200 = Convert.ToDouble(this.IntAppSE200.Value);
                        Properties.Settings.Default.PrjSA250 = Convert.ToDouble(this.IntAppSA250.Value);
                        Properties.Settings.Default.PrjSR102A = Convert.ToDouble(this.IntAppSR102A.Value);

                        Properties.Settings.Default.PrjSR202DNP = Convert.ToDouble(this.IntAppSR202DNP.Value);
                        Properties.Settings.Default.PrjSR204DNP = Convert.ToDouble(this.IntAppSR204DNP.Value);

                        Properties.Settings.Default.PrjSE200DNP = Convert.ToDouble(this.IntAppSE200DNP.Value);
                        Properties.Settings.Default.PrjSR152 = Convert.ToDouble(this.IntAppSR152.Value);
                        Properties.Settings.Default.PrjST200 = Convert.ToDouble(this.IntAppST200.Value);
                        Properties.Settings.Default.PrjST100 = Convert.ToDouble(this.IntAppST100.Value);
                        Properties.Settings.Default.PrjST400 = Convert.ToDouble(this.IntAppST400.Value);
                        Properties.Settings.Default.PrjST300 = Convert.ToDouble(this.IntAppST300.Value);
                        Properties.Settings.Default.PrjST210 = Convert.ToDouble(this.IntAppST210.Value);
                        Properties.Settings.Default.PrjST250 = Convert.ToDouble(this.IntAppST250.Value);
                        Properties.Settings.Default.PrjST510 = Convert.ToDouble(this.IntAppST510.Value);
                        Properties.Settings.Default.PrjSM405 = Convert.ToDouble(this.IntAppSM405.Value);
                        Properties.Settings.Default.PrjST600 = Convert.ToDouble(this.IntAppST600.Value);
                        Properties.Settings.Default.PrjST700 = Convert.ToDouble(this.IntAppST700.Value);

                        Properties.Settings.Default.PrjSZ600 = Convert.ToDouble(this.IntAppSZ600.Value);
                        Properties.Settings.Default.PrjSZ200 = Convert.ToDouble(this.IntAppSZ200.Value);
                        Properties.Settings.Default.PrjSZ100 = Convert.ToDouble(this.IntAppSZ100.Value);
                        // At this point every non-EN application setting and every Prj setting
                        // comes from the whole-number group, while the EN application settings
                        // keep their earlier values.
                        Properties.Settings.Default.PrjSA001 = Convert.ToDouble(this.IntAppSA001.Value);
                    }
                    // The assignments above only change the in-memory settings object, and Save
                    // persists them. Save comes after all assignments, so an exception part way
                    // through the assignments skips the save. DialogResult is set only after Save
                    // returns, so a true result means the save finished.
                    Properties.Settings.Default.Save();
                    // Setting DialogResult on a window opened with ShowDialog closes it and hands
                    // true back to the caller as the ShowDialog result.
                    DialogResult = true;
                }
                else {
                    // Declining the prompt closes the dialog with false. No assignment has run on
                    // this path, so the in-memory settings are unchanged.
                    DialogResult = false;
                }
            }
            catch (Exception ex) {
                // Any exception in the handler, such as the cast above, is shown as its full text,
                // and DialogResult is left unset, so the dialog stays open. Settings assigned
                // before the failure stay changed in memory but are not saved by this handler.
                MessageBox.Show(ex.ToString());
            }
        }
                
        /// <summary>
        /// Execute event when the "Cancel" button was clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>

        private void Button_CancelClick(object sender, RoutedEventArgs e) {
            // Cancel closes with a false result and writes nothing. Edits made in the controls are
            // dropped, and the stored settings stay as they were.
            DialogResult = false;
        }

        /// <summary>
        /// Execute event when the "Default" button was clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_DefaultClick(object sender, RoutedEventArgs e) {

            // Refills the controls of the active language from the stored factory values. These
            // are the Properties.Settings.Default.Default… settings, not this class's private
            // Default… snapshot fields. Nothing is written or saved, and the snapshot is left
            // alone. Any control that now differs from its starting value makes a following OK
            // report a change and go through the confirm-and-save path.
            try {
                if (DesignState.GetLanguage() == DesignState.Language.English) {
                    // English mode reads the decimal factory settings with the EN suffix; the
                    // hidden whole-number controls are not touched.
                    this.DblAppSR202EN.Value = Properties.Settings.Default.DefaultSR202EN;
                    this.DblAppSP104EN.Value = Properties.Settings.Default.DefaultSP104EN;
                    this.DblAppSR204EN.Value = Properties.Settings.Default.DefaultSR204EN;
                    this.DblAppSE200EN.Value = Properties.Settings.Default.DefaultSE200EN;
                    this.DblAppSA250EN.Value = Properties.Settings.Default.DefaultSA250EN;
                    this.DblAppSR102AEN.Value = Properties.Settings.Default.DefaultSR102AEN;

                    this.DblAppSR202DNPEN.Value = Properties.Settings.Default.DefaultSR202DNPEN;
                    this.DblAppSR204DNPEN.Value = Properties.Settings.Default.DefaultSR204DNPEN;

                    this.DblAppSE200DNPEN.Value = Properties.Settings.Default.DefaultSE200DNPEN;
                    this.DblAppSR152EN.Value = Properties.Settings.Default.DefaultSR152EN;
                    this.DblAppST200EN.Value = Properties.Settings.Default.DefaultST200EN;
                    this.DblAppST100EN.Value = Properties.Settings.Default.DefaultST100EN;
                    this.DblAppST400EN.Value = Properties.Settings.Default.DefaultST400EN;
                    this.DblAppST300EN.Value = Properties.Settings.Default.DefaultST300EN;
                    this.DblAppST210EN.Value = Properties.Settings.Default.DefaultST210EN;
                    this.DblAppST250EN.Value = Properties.Settings.Default.DefaultST250EN;
                    this.DblAppST510EN.Value = Properties.Settings.Default.DefaultST510EN;
                    this.DblAppSM405EN.Value = Properties.Settings.Default.DefaultSM405EN;
                    this.DblAppST600EN.Value = Properties.Settings.Default.DefaultST600EN;
                    this.DblAppST700EN.Value = Properties.Settings.Default.DefaultST700EN;

                    this.DblAppSZ600EN.Value = Properties.Settings.Default.DefaultSZ600EN;
                    this.DblAppSZ200EN.Value = Properties.Settings.Default.DefaultSZ200EN;
                    this.DblAppSZ100EN.Value = Properties.Settings.Default.DefaultSZ100EN;
                    this.DblAppSA001EN.Value = Properties.Settings.Default.DefaultSA001EN;
                }
                else {
                    // Non-English mode reads the whole-number factory settings without the EN
                    // suffix, leaving the hidden decimal controls as they were.
                    this.IntAppSR202.Value = Properties.Settings.Default.DefaultSR202;
                    this.IntAppSP104.Value = Properties.Settings.Default.DefaultSP104;
                    this.IntAppSR204.Value = Properties.Settings.Default.DefaultSR204;
                    this.IntAppSE200.Value = Properties.Settings.Default.DefaultSE200;
                    this.IntAppSA250.Value = Properties.Settings.Default.DefaultSA250;
                    this.IntAppSR102A.Value = Properties.Settings.Default.DefaultSR102A;

                    this.IntAppSR202DNP.Value = Properties.Settings.Default.DefaultSR202DNP;
                    this.IntAppSR204DNP.Value = Properties.Settings.Default.DefaultSR204DNP;

                    this.IntAppSE200DNP.Value = Properties.Settings.Default.DefaultSE200DNP;
                    this.IntAppSR152.Value = Properties.Settings.Default.DefaultSR152;
                    this.IntAppST200.Value = Properties.Settings.Default.DefaultST200;
                    this.IntAppST100.Value = Properties.Settings.Default.DefaultST100;
                    this.IntAppST400.Value = Properties.Settings.Default.DefaultST400;
                    this.IntAppST300.Value = Properties.Settings.Default.DefaultST300;
                    this.IntAppST210.Value = Properties.Settings.Default.DefaultST210;
                    this.IntAppST250.Value = Properties.Settings.Default.DefaultST250;
                    this.IntAppST510.Value = Properties.Settings.Default.DefaultST510;
                    this.IntAppSM405.Value = Properties.Settings.Default.DefaultSM405;
                    this.IntAppST600.Value = Properties.Settings.Default.DefaultST600;
                    this.IntAppST700.Value = Properties.Settings.Default.DefaultST700;
                    this.IntAppSZ600.Value = Properties.Settings.Default.DefaultSZ600;
                    this.IntAppSZ200.Value = Properties.Settings.Default.DefaultSZ200;
                    this.IntAppSZ100.Value = Properties.Settings.Default.DefaultSZ100;

                    this.IntAppSA001.Value = Properties.Settings.Default.DefaultSA001;

                }
            }
            catch (Exception ex) {
                // A failure part way through leaves the controls reached before it at their
                // factory values and the rest unchanged. The exception text is then shown, and the
                // dialog stays open.
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Execute event when the window was loaded
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SettingsDialog_Loaded(object sender, RoutedEventArgs e) {
            // Loading runs in a fixed order: first the visibility of the two control groups, then
            // the starting values, then the snapshot taken from those values. The snapshot must
            // come after the values, because CheckParaectersChanged treats any difference from it
            // as a user edit. Taken earlier, it would hold the controls' values from before
            // loading.
            try {
                //language
                if (DesignState.GetLanguage() == DesignState.Language.English) {
                    // English mode collapses every whole-number control and shows every decimal
                    // one. Collapsed also removes a control from layout, so the hidden group
                    // leaves no empty space.
                    IntAppSR202.Visibility = Visibility.Collapsed;
                    IntAppSP104.Visibility = Visibility.Collapsed;
                    IntAppSR204.Visibility = Visibility.Collapsed;
                    IntAppSE200.Visibility = Visibility.Collapsed;
                    IntAppSA250.Visibility = Visibility.Collapsed;
                    IntAppSR102A.Visibility = Visibility.Collapsed;

                    IntAppSR202DNP.Visibility = Visibility.Collapsed;
                    IntAppSR204DNP.Visibility = Visibility.Collapsed;

                    IntAppSE200DNP.Visibility = Visibility.Collapsed;
                    IntAppSR152.Visibility = Visibility.Collapsed;
                    IntAppST200.Visibility = Visibility.Collapsed;
                    IntAppST100.Visibility = Visibility.Collapsed;
                    IntAppST400.Visibility = Visibility.Collapsed;
                    IntAppST300.Visibility = Visibility.Collapsed;
                    IntAppST210.Visibility = Visibility.Collapsed;
                    IntAppST250.Visibility = Visibility.Collapsed;
                    IntAppST510.Visibility = Visibility.Collapsed;
                    IntAppSM405.Visibility = Visibility.Collapsed;
                    IntAppST600.Visibility = Visibility.Collapsed;
                    IntAppST700.Visibility = Visibility.Collapsed;

                    IntAppSZ600.Visibility = Visibility.Collapsed;
                    IntAppSZ200.Visibility = Visibility.Collapsed;
                    IntAppSZ100.Visibility = Visibility.Collapsed;

                    IntAppSA001.Visibility = Visibility.Collapsed;

                    DblAppSR202EN.Visibility = Visibility.Visible;
                    DblAppSP104EN.Visibility = Visibility.Visible;
                    DblAppSR204EN.Visibility = Visibility.Visible;
                    DblAppSE200EN.Visibility = Visibility.Visible;
                    DblAppSA250EN.Visibility = Visibility.Visible;
                    DblAppSR102AEN.Visibility = Visibility.Visible;

                    DblAppSR202DNPEN.Visibility = Visibility.Visible;
                    DblAppSR204DNPEN.Visibility = Visibility.Visible;

                    DblAppSE200DNPEN.Visibility = Visibility.Visible;
                    DblAppSR152EN.Visibility = Visibility.Visible;
                    DblAppST200EN.Visibility = Visibility.Visible;
                    DblAppST100EN.Visibility = Visibility.Visible;
                    DblAppST400EN.Visibility = Visibility.Visible;
                    DblAppST300EN.Visibility = Visibility.Visible;
                    DblAppST210EN.Visibility = Visibility.Visible;
                    DblAppST250EN.Visibility = Visibility.Visible;
                    DblAppST510EN.Visibility = Visibility.Visible;
                    DblAppSM405EN.Visibility = Visibility.Visible;
                    DblAppST600EN.Visibility = Visibility.Visible;
                    DblAppST700EN.Visibility = Visibility.Visible;
                    DblAppSZ600EN.Visibility = Visibility.Visible;
                    DblAppSZ200EN.Visibility = Visibility.Visible;
                    DblAppSZ100EN.Visibility = Visibility.Visible;

                    DblAppSA001EN.Visibility = Visibility.Visible;
                }
                else {
                    // Any language other than English shows the whole-number group and collapses
                    // the decimal group, the reverse of the branch above.
                    IntAppSR202.Visibility = Visibility.Visible;
                    IntAppSP104.Visibility = Visibility.Visible;
                    IntAppSR204.Visibility = Visibility.Visible;
                    IntAppSE200.Visibility = Visibility.Visible;
                    IntAppSA250.Visibility = Visibility.Visible;
                    IntAppSR102A.Visibility = Visibility.Visible;

                    IntAppSR202DNP.Visibility = Visibility.Visible;
                    IntAppSR204DNP.Visibility = Visibility.Visible;

                    IntAppSE200DNP.Visibility = Visibility.Visible;
                    IntAppSR152.Visibility = Visibility.Visible;
                    IntAppST200.Visibility = Visibility.Visible;
                    IntAppST100.Visibility = Visibility.Visible;
                    IntAppST400.Visibility = Visibility.Visible;
                    IntAppST300.Visibility = Visibility.Visible;
                    IntAppST210.Visibility = Visibility.Visible;
                    IntAppST250.Visibility = Visibility.Visible;
                    IntAppST510.Visibility = Visibility.Visible;
                    IntAppSM405.Visibility = Visibility.Visible;
                    IntAppST600.Visibility = Visibility.Visible;
                    IntAppST700.Visibility = Visibility.Visible;
                    IntAppSZ600.Visibility = Visibility.Visible;
                    IntAppSZ200.Visibility = Visibility.Visible;
                    IntAppSZ100.Visibility = Visibility.Visible;

                    IntAppSA001.Visibility = Visibility.Visible;

                    // The collapsed decimal controls are not read in this mode by the change check
                    // or by OK, so their contents have no effect on what is saved.
                    DblAppSR202EN.Visibility = Visibility.Collapsed;
                    DblAppSP104EN.Visibility = Visibility.Collapsed;
                    DblAppSR204EN.Visibility = Visibility.Collapsed;
                    DblAppSE200EN.Visibility = Visibility.Collapsed;
                    DblAppSA250EN.Visibility = Visibility.Collapsed;
                    DblAppSR102AEN.Visibility = Visibility.Collapsed;

                    DblAppSR202DNPEN.Visibility = Visibility.Collapsed;
                    DblAppSR204DNPEN.Visibility = Visibility.Collapsed;

                    DblAppSE200DNPEN.Visibility = Visibility.Collapsed;
                    DblAppSR152EN.Visibility = Visibility.Collapsed;
                    DblAppST200EN.Visibility = Visibility.Collapsed;
                    DblAppST100EN.Visibility = Visibility.Collapsed;
                    DblAppST400EN.Visibility = Visibility.Collapsed;
                    DblAppST300EN.Visibility = Visibility.Collapsed;
                    DblAppST210EN.Visibility = Visibility.Collapsed;
                    DblAppST250EN.Visibility = Visibility.Collapsed;
                    DblAppST510EN.Visibility = Visibility.Collapsed;
                    DblAppSM405EN.Visibility = Visibility.Collapsed;
                    DblAppST600EN.Visibility = Visibility.Collapsed;
                    DblAppST700EN.Visibility = Visibility.Collapsed;
                    DblAppSZ600EN.Visibility = Visibility.Collapsed;
                    DblAppSZ200EN.Visibility = Visibility.Collapsed;
                    DblAppSZ100EN.Visibility = Visibility.Collapsed;

                    DblAppSA001EN.Visibility = Visibility.Collapsed;
                }

               
                //load the project values or the saved application values
                if (DesignState.GetLanguage() == DesignState.Language.English) {
                    // Project mode reads the shared Prj settings, which OK fills in either
                    // language. The decimal controls take these doubles as they are.
                    if (GetProjectMode()) {
                        DblAppSR202EN.Value = Properties.Settings.Default.PrjSR202;
                        DblAppSP104EN.Value = Properties.Settings.Default.PrjSP104;
                        DblAppSR204EN.Value = Properties.Settings.Default.PrjSR204;
                        DblAppSE200EN.Value = Properties.Settings.Default.PrjSE200;
                        DblAppSA250EN.Value = Properties.Settings.Default.PrjSA250;
                        DblAppSR102AEN.Value = Properties.Settings.Default.PrjSR102A;

                        DblAppSR202DNPEN.Value = Properties.Settings.Default.PrjSR202DNP;
                        DblAppSR204DNPEN.Value = Properties.Settings.Default.PrjSR204DNP;

                        DblAppSE200DNPEN.Value = Properties.Settings.Default.PrjSE200DNP;
                        DblAppSR152EN.Value = Properties.Settings.Default.PrjSR152;
                        DblAppST200EN.Value = Properties.Settings.Default.PrjST200;
                        DblAppST100EN.Value = Properties.Settings.Default.PrjST100;
                        DblAppST400EN.Value = Properties.Settings.Default.PrjST400;
                        DblAppST300EN.Value = Properties.Settings.Default.PrjST300;
                        DblAppST210EN.Value = Properties.Settings.Default.PrjST210;
                        DblAppST250EN.Value = Properties.Settings.Default.PrjST250;
                        DblAppST510EN.Value = Properties.Settings.Default.PrjST510;
                        DblAppSM405EN.Value = Properties.Settings.Default.PrjSM405;
                        DblAppST600EN.Value = Properties.Settings.Default.PrjST600;
                        DblAppST700EN.Value = Properties.Settings.Default.PrjST700;
                        DblAppSZ600EN.Value = Properties.Settings.Default.PrjSZ600;
                        DblAppSZ200EN.Value = Properties.Settings.Default.PrjSZ200;
                        DblAppSZ100EN.Value = Properties.Settings.Default.PrjSZ100;

                        DblAppSA001EN.Value = Properties.Settings.Default.PrjSA001;
                    }
                    else {
                        // Outside project mode, the English application settings with the EN
                        // suffix are shown; these are the same settings OK writes in English mode.
                        DblAppSR202EN.Value = Properties.Settings.Default.AppSR202EN;
                        DblAppSP104EN.Value = Properties.Settings.Default.AppSP104EN;
                        DblAppSR204EN.Value = Properties.Settings.Default.AppSR204EN;
                        DblAppSE200EN.Value = Properties.Settings.Default.AppSE200EN;
                        DblAppSA250EN.Value = Properties.Settings.Default.AppSA250EN;
                        DblAppSR102AEN.Value = Properties.Settings.Default.AppSR102AEN;

                        DblAppSR202DNPEN.Value = Properties.Settings.Default.AppSR202DNPEN;
                        DblAppSR204DNPEN.Value = Properties.Settings.Default.AppSR204DNPEN;

                        DblAppSE200DNPEN.Value = Properties.Settings.Default.AppSE200DNPEN;
                        DblAppSR152EN.Value = Properties.Settings.Default.AppSR152EN;
                        DblAppST200EN.Value = Properties.Settings.Default.AppST200EN;
                        DblAppST100EN.Value = Properties.Settings.Default.AppST100EN;
                        DblAppST400EN.Value = Properties.Settings.Default.AppST400EN;
                        DblAppST300EN.Value = Properties.Settings.Default.AppST300EN;
                        DblAppST210EN.Value = Properties.Settings.Default.AppST210EN;
                        DblAppST250EN.Value = Properties.Settings.Default.AppST250EN;
                        DblAppST510EN.Value = Properties.Settings.Default.AppST510EN;
                        DblAppSM405EN.Value = Properties.Settings.Default.AppSM405EN;
                        DblAppST600EN.Value = Properties.Settings.Default.AppST600EN;
                        DblAppST700EN.Value = Properties.Settings.Default.AppST700EN;

                        DblAppSZ600EN.Value = Properties.Settings.Default.AppSZ600EN;
                        DblAppSZ200EN.Value = Properties.Settings.Default.AppSZ200EN;
                        DblAppSZ100EN.Value = Properties.Settings.Default.AppSZ100EN;
                        DblAppSA001EN.Value = Properties.Settings.Default.AppSA001EN;
                    }

                    // The snapshot is read back from the controls rather than from the settings.
                    // It therefore equals exactly what the change check will read from the same
                    // controls if the user edits nothing.
                    DefaultSR202EN = DblAppSR202EN.Value;
                    DefaultSP104EN = DblAppSP104EN.Value;
                    DefaultSR204EN = DblAppSR204EN.Value;
                    DefaultSE200EN = DblAppSE200EN.Value;
                    DefaultSA250EN = DblAppSA250EN.Value;
                    DefaultSR102AEN = DblAppSR102AEN.Value;

                    DefaultSR202DNPEN = DblAppSR202DNPEN.Value;
                    DefaultSR204DNPEN = DblAppSR204DNPEN.Value;

                    DefaultSE200DNPEN = DblAppSE200DNPEN.Value;
                    DefaultSR152EN = DblAppSR152EN.Value;
                    DefaultST200EN = DblAppST200EN.Value;
                    DefaultST100EN = DblAppST100EN.Value;
                    DefaultST400EN = DblAppST400EN.Value;
                    DefaultST300EN = DblAppST300EN.Value;
                    DefaultST210EN = DblAppST210EN.Value;
                    DefaultST250EN = DblAppST250EN.Value;
                    DefaultST510EN = DblAppST510EN.Value;
                    DefaultSM405EN = DblAppSM405EN.Value;
                    DefaultST600EN = DblAppST600EN.Value;
                    DefaultST700EN = DblAppST700EN.Value;

                    DefaultSZ600EN = DblAppSZ600EN.Value;
                    DefaultSZ200EN = DblAppSZ200EN.Value;
                    DefaultSZ100EN = DblAppSZ100EN.Value;

                    DefaultSA001EN = DblAppSA001EN.Value;
                }
                else {
                    // In project mode the double Prj values are turned into integers with
                    // Convert.ToInt32. That rounds to the nearest whole number and sends exact
                    // halves to the even neighbour: 2.6 gives 3, 2.5 gives 2 and 3.5 gives 4. A
                    // value outside the int range throws OverflowException, which ends loading at
                    // that control.
                    if (GetProjectMode()) {
                        IntAppSR202.Value = Convert.ToInt32(Properties.Settings.Default.PrjSR202);
                        IntAppSP104.Value = Convert.ToInt32(Properties.Settings.Default.PrjSP104);
                        IntAppSR204.Value = Convert.ToInt32(Properties.Settings.Default.PrjSR204);
                        IntAppSE200.Value = Convert.ToInt32(Properties.Settings.Default.PrjSE200);
                        IntAppSA250.Value = Convert.ToInt32(Properties.Settings.Default.PrjSA250);
                        IntAppSR102A.Value = Convert.ToInt32(Properties.Settings.Default.PrjSR102A);

                        IntAppSR202DNP.Value = Convert.ToInt32(Properties.Settings.Default.PrjSR202DNP);
                        IntAppSR204DNP.Value = Convert.ToInt32(Properties.Settings.Default.PrjSR204DNP);

                        IntAppSE200DNP.Value = Convert.ToInt32(Properties.Settings.Default.PrjSE200DNP);
                        IntAppSR152.Value = Convert.ToInt32(Properties.Settings.Default.PrjSR152);
                        IntAppST200.Value = Convert.ToInt32(Properties.Settings.Default.PrjST200);
                        IntAppST100.Value = Convert.ToInt32(Properties.Settings.Default.PrjST100);
                        IntAppST400.Value = Convert.ToInt32(Properties.Settings.Default.PrjST400);
                        IntAppST300.Value = Convert.ToInt32(Properties.Settings.Default.PrjST300);
                        IntAppST210.Value = Convert.ToInt32(Properties.Settings.Default.PrjST210);
                        IntAppST250.Value = Convert.ToInt32(Properties.Settings.Default.PrjST250);
                        IntAppST510.Value = Convert.ToInt32(Properties.Settings.Default.PrjST510);
                        IntAppSM405.Value = Convert.ToInt32(Properties.Settings.Default.PrjSM405);
                        IntAppST600.Value = Convert.ToInt32(Properties.Settings.Default.PrjST600);
                        IntAppST700.Value = Convert.ToInt32(Properties.Settings.Default.PrjST700);
                        IntAppSZ600.Value = Convert.ToInt32(Properties.Settings.Default.PrjSZ600);
                        IntAppSZ200.Value = Convert.ToInt32(Properties.Settings.Default.PrjSZ200);
                        IntAppSZ100.Value = Convert.ToInt32(Properties.Settings.Default.PrjSZ100);

                        IntAppSA001.Value = Convert.ToInt32(Properties.Settings.Default.PrjSA001);
                    }
                    else {
                        // Outside project mode, the non-English application settings are integers
                        // and go into the controls unchanged.
                        IntAppSR202.Value = Properties.Settings.Default.AppSR202;
                        IntAppSP104.Value = Properties.Settings.Default.AppSP104;
                        IntAppSR204.Value = Properties.Settings.Default.AppSR204;
                        IntAppSE200.Value = Properties.Settings.Default.AppSE200;
                        IntAppSA250.Value = Properties.Settings.Default.AppSA250;
                        IntAppSR102A.Value = Properties.Settings.Default.AppSR102A;

                        IntAppSR202DNP.Value = Properties.Settings.Default.AppSR202DNP;
                        IntAppSR204DNP.Value = Properties.Settings.Default.AppSR204DNP;

                        IntAppSE200DNP.Value = Properties.Settings.Default.AppSE200DNP;
                        IntAppSR152.Value = Properties.Settings.Default.AppSR152;
                        IntAppST200.Value = Properties.Settings.Default.AppST200;
                        IntAppST100.Value = Properties.Settings.Default.AppST100;
                        IntAppST400.Value = Properties.Settings.Default.AppST400;
                        IntAppST300.Value = Properties.Settings.Default.AppST300;
                        IntAppST210.Value = Properties.Settings.Default.AppST210;
                        IntAppST250.Value = Properties.Settings.Default.AppST250;
                        IntAppST510.Value = Properties.Settings.Default.AppST510;
                        IntAppSM405.Value = Properties.Settings.Default.AppSM405;
                        IntAppST600.Value = Properties.Settings.Default.AppST600;
                        IntAppST700.Value = Properties.Settings.Default.AppST700;

                        IntAppSZ600.Value = Properties.Settings.Default.AppSZ600;
                        IntAppSZ200.Value = Properties.Settings.Default.AppSZ200;
                        IntAppSZ100.Value = Properties.Settings.Default.AppSZ100;
                        IntAppSA001.Value = Properties.Settings.Default.AppSA001;
                    }
                    // As in the English branch, the snapshot comes from the controls after they
                    // are filled. Any rounding done by Convert.ToInt32 above is already part of
                    // the starting value and is not reported as a change.
                    DefaultSR202 = IntAppSR202.Value;
                    DefaultSP104 = IntAppSP104.Value;
                    DefaultSR204 = IntAppSR204.Value;
                    DefaultSE200 = IntAppSE200.Value;
                    DefaultSA250 = IntAppSA250.Value;
                    DefaultSR102A = IntAppSR102A.Value;

                    DefaultSR202DNP = IntAppSR202DNP.Value;
                    DefaultSR204DNP = IntAppSR204DNP.Value;

                    DefaultSE200DNP = IntAppSE200DNP.Value;
                    DefaultSR152 = IntAppSR152.Value;
                    DefaultST200 = IntAppST200.Value;
                    DefaultST100 = IntAppST100.Value;
                    DefaultST400 = IntAppST400.Value;
                    DefaultST300 = IntAppST300.Value;
                    DefaultST210 = IntAppST210.Value;
                    DefaultST250 = IntAppST250.Value;
                    DefaultST510 = IntAppST510.Value;
                    DefaultSM405 = IntAppSM405.Value;
                    DefaultST600 = IntAppST600.Value;
                    DefaultST700 = IntAppST700.Value;

                    DefaultSZ600 = IntAppSZ600.Value;
                    DefaultSZ200 = IntAppSZ200.Value;
                    DefaultSZ100 = IntAppSZ100.Value;

                    DefaultSA001 = IntAppSA001.Value;
                }
            }
            catch (Exception ex) {
                // An exception stops the remaining loading and shows its text. Controls not yet
                // reached keep their earlier values. If the failure came before the snapshot, the
                // snapshot fields stay null, so CheckParaectersChanged reports a change for any
                // control that holds a value.
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Let the window drag freely
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            // DragMove moves the window while the user drags from any element that raises this
            // event. WPF requires the left mouse button to be down when DragMove is called, which
            // holds inside this left-button-down handler.
            DragMove();
        }
        #endregion
    }
}

#pragma warning restore 1591
