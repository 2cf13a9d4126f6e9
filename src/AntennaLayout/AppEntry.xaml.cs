/*
 * Picks the startup language, keeps one of two language resource dictionaries, then opens the main
 * window. The culture comes from the current culture unless the Language setting is non-empty.
 * Japanese keeps src_En.xaml and drops Source_En.xaml, and any other culture does the reverse. The
 * kept dictionary then gets up to five string overrides from settings. The main window starts
 * read-only and becomes editable only if the Control key is held while the app starts.
 */
using System.Windows;
using System.Windows.Threading;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Globalization;

namespace AntennaLayout
{
    /// <summary>
    /// Interaction logic for AppEntry.xaml
    /// </summary>
    public partial class AppEntry : Application
    {
        /// <summary>
        /// All resource changes happen before MainWindow is constructed, so the window is built
        /// against the final set of merged dictionaries.
        /// </summary>
        private void OnApplicationStartup(object sender, StartupEventArgs e)
        {
            // These defaults describe the Japanese case: src names the dictionary that is kept and
            // updated, and join names the one that is removed. The English branch swaps the two.
            string srcFileName = "src_En.xaml";
            string joinFileName = "Source_En.xaml";
            // ToString gives the culture name, such as "ja-JP" or "en-US".
            string cultureStr = CultureInfo.CurrentCulture.ToString();

            // A non-empty Language setting replaces the system culture entirely.
            if (!string.IsNullOrEmpty(EasyWxDesign.Properties.Settings.Default.Language))
            {
                cultureStr = EasyWxDesign.Properties.Settings.Default.Language;
            }

            // Only the exact strings "ja-JP" and "jp-JP" take the else branch; any other culture,
            // including "en-US", is treated as English here.
            if (!cultureStr.Equals("ja-JP") && !cultureStr.Equals("jp-JP"))
            {
                srcFileName = "Source_En.xaml";
                joinFileName = "src_En.xaml";
                DesignState.SetLanguage(DesignState.Language.English);
            }
            else
            {
                //jpの場合
                DesignState.SetLanguage(DesignState.Language.JP);
            }
            // The merged dictionaries are copied first, so the lookups below search a fixed list
            // while an entry is removed from the live collection.
            List<ResourceDictionary> dictionaryList = new List<ResourceDictionary>();
            foreach (ResourceDictionary dictionary in Application.Current.Resources.MergedDictionaries)
            {
                dictionaryList.Add(dictionary);
            }

            //アセンブリーのパスを取得するURIを作る
            string requestedFod = String.Format("/EasyWxDesign;component/{0}", joinFileName);
            // Matching uses the exact OriginalString, so a dictionary referenced by any other
            // spelling of its URI is not found and stays merged. For example, in the English case
            // requestedFod is "/EasyWxDesign;component/src_En.xaml", and that dictionary is
            // removed.
            ResourceDictionary resourceDictionary = dictionaryList.FirstOrDefault(d => d.Source != null && d.Source.OriginalString.Equals(requestedFod));
            if (resourceDictionary != null)
            {
                Application.Current.Resources.MergedDictionaries.Remove(resourceDictionary);
            }

            // The kept dictionary is found the same way. If it is not merged, no settings are
            // applied.
            requestedFod = String.Format("/EasyWxDesign;component/{0}", srcFileName);
            resourceDictionary = dictionaryList.FirstOrDefault(d => d.Source != null && d.Source.OriginalString.Equals(requestedFod));
            if (resourceDictionary != null)
            {
                // The ja-JP and jp-JP branch reads the plain wID settings; the other branch reads
                // the _en variants, but both write the same keys.
                if (srcFileName == "src_En.xaml")
                {
                    // Each key is overwritten only when its setting is non-empty; otherwise the
                    // value from the XAML file stays.
                    if (!string.IsNullOrEmpty(EasyWxDesign.Properties.Settings.Default.wID_0015))
                    {
                        resourceDictionary["wID_0015"] = EasyWxDesign.Properties.Settings.Default.wID_0015;
                    }
                    if (!string.IsNullOrEmpty(EasyWxDesign.Properties.Settings.Default.wID_0023))
                    {
                        resourceDictionary["wID_0023"] = EasyWxDesign.Properties.Settings.Default.wID_0023;
                    }
                    if (!string.IsNullOrEmpty(EasyWxDesign.Properties.Settings.Default.wID_0039))
                    {
                        resourceDictionary["wID_0039"] = EasyWxDesign.Properties.Settings.Default.wID_0039;
                    }
                    if (!string.IsNullOrEmpty(EasyWxDesign.Properties.Settings.Default.wID_0030))
                    {
                        resourceDictionary["wID_0030"] = EasyWxDesign.Properties.Settings.Default.wID_0030;
                    }
                    if (!string.IsNullOrEmpty(EasyWxDesign.Properties.Settings.Default.wID_0040))
                    {
                        resourceDictionary["wID_0040"] = EasyWxDesign.Properties.Settings.Default.wID_0040;
                    }
                }
                else if(srcFileName == "Source_En.xaml")
                {
                    if (!string.IsNullOrEmpty(EasyWxDesign.Properties.Settings.Default.wID_0015_en))
                    {
                        resourceDictionary["wID_0015"] = EasyWxDesign.Properties.Settings.Default.wID_0015_en;
                    }
                    if (!string.IsNullOrEmpty(EasyWxDesign.Properties.Settings.Default.wID_0023_en))
                    {
                        resourceDictionary["wID_0023"] = EasyWxDesign.Properties.Settings.Default.wID_0023_en;
                    }
                    if (!string.IsNullOrEmpty(EasyWxDesign.Properties.Settings.Default.wID_0039_en))
                    {
                        resourceDictionary["wID_0039"] = EasyWxDesign.Properties.Settings.Default.wID_0039_en;
                    }
                    if (!string.IsNullOrEmpty(EasyWxDesign.Properties.Settings.Default.wID_0030_en))
                    {
                        resourceDictionary["wID_0030"] = EasyWxDesign.Properties.Settings.Default.wID_0030_en;
                    }
                    if (!string.IsNullOrEmpty(EasyWxDesign.Properties.Settings.Default.wID_0040_en))
                    {
                        resourceDictionary["wID_0040"] = EasyWxDesign.Properties.Settings.Default.wID_0040_en;
                    }
                }
            }

            // The window is created only after the dictionaries are settled, and it starts
            // read-only.
            var mainWindow = new MainWindow();
            mainWindow.SetEditable(false);
            // Control.ModifierKeys reads the keyboard state at this moment, so holding Ctrl while
            // the app launches unlocks editing.
            if ((System.Windows.Forms.Control.ModifierKeys & System.Windows.Forms.Keys.Control) == System.Windows.Forms.Keys.Control)
            {
                mainWindow.SetEditable(true);
            }
            // The window is registered with DesignState before it is shown.
            DesignState.SetSelectedItem(mainWindow);
            mainWindow.Show();
        }
    }
}
