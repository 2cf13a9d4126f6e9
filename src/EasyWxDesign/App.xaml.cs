/*
 * Chooses the UI language at startup, trims the merged resource dictionaries to that language, and
 * then opens the main window. The saved Language setting, or else the OS culture, decides between
 * Japanese and English and sets Common.ToolLanguage to match. The language dictionary not in use
 * is removed from the application's merged dictionaries, and the kept one may have five wID_
 * strings replaced from user settings. The main window opens in setting mode when Ctrl is held
 * down during launch, and it is stored in Common.MainWindow before it is shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace EasyWxDesign
{
    /// <summary>
    /// App.xaml の相互作用ロジック
    /// </summary>
    public partial class App : Application
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // By the end of the branch below, lang names the dictionary to remove and lang_sub the
            // one left active; these defaults cover the Japanese case.
            string lang = "en-US";
            string lang_sub = "ja-JP";
            string sys_lamg = System.Globalization.CultureInfo.CurrentCulture.ToString();
            // A non-empty saved Language setting takes precedence over the OS culture.
            if (!string.IsNullOrEmpty(EasyWxDesign.Properties.Settings.Default.Language))
            {
                sys_lamg = EasyWxDesign.Properties.Settings.Default.Language;
            }

            // Only the exact strings "ja-JP" and "ja" count as Japanese; for example "fr-FR"
            // removes ja-JP.xaml, keeps en-US.xaml and sets ToolLanguage to EN.
            if (!sys_lamg.Equals("ja-JP") && !sys_lamg.Equals("ja"))
            {
                lang = "ja-JP";
                lang_sub = "en-US";
                Common.ToolLanguage = Common.Language.EN;
            }
            else
            {
                Common.ToolLanguage = Common.Language.JP;
            }

            // The snapshot keeps every dictionary reachable for the second lookup after one has
            // been removed from the live collection.
            List<ResourceDictionary> MergedDicts = new List<ResourceDictionary>();
            foreach (ResourceDictionary dict in Application.Current.Resources.MergedDictionaries)
            {
                MergedDicts.Add(dict);
            }
            string requestedCulture = string.Format("Resources/Langs/{0}.xaml", lang);
            // The match compares the Source text exactly, so the dictionary must be merged under
            // the path "Resources/Langs/<culture>.xaml".
            var res = MergedDicts.FirstOrDefault(d => d.Source.OriginalString.Equals(requestedCulture));
            if (res != null)
            {
                Application.Current.Resources.MergedDictionaries.Remove(res);
            }

            requestedCulture = string.Format("Resources/Langs/{0}.xaml", lang_sub);
            res = MergedDicts.FirstOrDefault(d => d.Source.OriginalString.Equals(requestedCulture));
            // If the kept dictionary is not found, its strings are left unchanged.
            if (res != null)
            {
                if (lang_sub == "ja-JP")
                {
                    // Each override applies only when its setting is non-empty, so a blank setting
                    // keeps the text from the dictionary file.
                    if (!string.IsNullOrEmpty(EasyWxDesign.Properties.Settings.Default.wID_0015))
                    {
                        res["wID_0015"] = EasyWxDesign.Properties.Settings.Default.wID_0015;
                    }
                    if (!string.IsNullOrEmpty(EasyWxDesign.Properties.Settings.Default.wID_0023))
                    {
                        res["wID_0023"] = EasyWxDesign.Properties.Settings.Default.wID_0023;
                    }
                    if (!string.IsNullOrEmpty(EasyWxDesign.Properties.Settings.Default.wID_0039))
                    {
                        res["wID_0039"] = EasyWxDesign.Properties.Settings.Default.wID_0039;
                    }
                    if (!string.IsNullOrEmpty(EasyWxDesign.Properties.Settings.Default.wID_0030))
                    {
                        res["wID_0030"] = EasyWxDesign.Properties.Settings.Default.wID_0030;
                    }
                    if (!string.IsNullOrEmpty(EasyWxDesign.Properties.Settings.Default.wID_0040))
                    {
                        res["wID_0040"] = EasyWxDesign.Properties.Settings.Default.wID_0040;
                    }
                }
                else if (lang_sub == "en-US")
                {
                    // The English dictionary takes its overrides from the "_en" settings but
                    // writes them under the same keys as the Japanese dictionary.
                    if (!string.IsNullOrEmpty(EasyWxDesign.Properties.Settings.Default.wID_0015_en))
                    {
                        res["wID_0015"] = EasyWxDesign.Properties.Settings.Default.wID_0015_en;
                    }
                    if (!string.IsNullOrEmpty(EasyWxDesign.Properties.Settings.Default.wID_0023_en))
                    {
                        res["wID_0023"] = EasyWxDesign.Properties.Settings.Default.wID_0023_en;
                    }
                    if (!string.IsNullOrEmpty(EasyWxDesign.Properties.Settings.Default.wID_0039_en))
                    {
                        res["wID_0039"] = EasyWxDesign.Properties.Settings.Default.wID_0039_en;
                    }
                    if (!string.IsNullOrEmpty(EasyWxDesign.Properties.Settings.Default.wID_0030_en))
                    {
                        res["wID_0030"] = EasyWxDesign.Properties.Settings.Default.wID_0030_en;
                    }
                    if (!string.IsNullOrEmpty(EasyWxDesign.Properties.Settings.Default.wID_0040_en))
                    {
                        res["wID_0040"] = EasyWxDesign.Properties.Settings.Default.wID_0040_en;
                    }
                }
            }
            MainWnd mw = new MainWnd();
            mw.IsSettingMode = false;
            // The modifier state is read once here, so only a Ctrl key held at launch turns on
            // setting mode.
            if((System.Windows.Forms.Control.ModifierKeys & System.Windows.Forms.Keys.Control) == System.Windows.Forms.Keys.Control)
            {
                mw.IsSettingMode = true;
            }
            Common.MainWindow = mw;
            mw.Show();
        }
    }
}
