/*
 * Saves and loads projects as password-protected zip archives. CreateProjectFile zips a source
 * folder into the project file. miOpen_Click does the reverse: it extracts a chosen archive into
 * the directory returned by GetRandomDirectory, then runs ImportSetting, ImportData and
 * ImportMapping in that order, and only then records the file name, sets up the tabs and the
 * title, and clears the changed flag. ImportSetting copies parameters, prices and scale from a
 * settings XML into Properties.Settings.Default; an element with an EN suffix overrides its base
 * value only when the tool language is English. CreateReportFile builds a report element from the
 * report tab's labels and up-down controls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Xps;
using System.Xml;
using System.Xml.Linq;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.Win32;
using Xceed.Wpf.Toolkit;

namespace EasyWxDesign
{
    /// <summary>
    /// Interaction logic for MainWnd.xaml
    /// </summary>
    public partial class MainWnd : Window
    {
        #region xml
        /// <summary>
        /// Replaces xe only when the report tab is enabled; otherwise the caller's element is left
        /// as it was. Labels contribute their Text and up-down controls their Value. LINQ to XML
        /// ignores null content, so a control whose Value is null produces an empty element. TTL
        /// takes the amount label with its commas removed, so "12,345" is written as 12345.
        /// </summary>
        private void CreateReportFile(ref XElement xe)
        {
            if (tiReport.IsEnabled == true)
                xe = new XElement(XE_REPORT,
                    new XElement("SR202", lblSR202.Text),
                    new XElement("SR204", lblSR204.Text),
                    new XElement("SE200", lblSE200.Text),
                    new XElement("SA250", lblSA250.Text),
                    new XElement("ST200", txtST200.Value),
                    new XElement("ST400", txtST400.Value),
                    new XElement("SZ200", txtSZ200.Value),
                    new XElement("SA001", txtSA001.Value),
                    new XElement("SP104", txtSP104.Value),
                    new XElement("SR102A", lblSR102A.Text),
                    new XElement("ST100", txtST100.Value),
                    new XElement("ST300", txtST300.Value),
                    new XElement("SZ100", txtSZ100.Value),
                    new XElement("ST210", txtST210.Text),
                    new XElement("ST250", txtST250.Value),
                    new XElement("ST510", txtST510.Value),
                    new XElement("SM405", txtSM405.Value),
                    new XElement("TTL", lblAmount.Text.Replace(",","")),
                    new XElement("SR202A", lblSR202A.Text),
                    new XElement("SR204A", lblSR204A.Text),
                    new XElement("SE200A", lblSE200A.Text),
                    new XElement("SA250A", lblSA250A.Text),
                    new XElement("ST200A", txtST200A.Value),
                    new XElement("ST400A", txtST400A.Value),
                    new XElement("ST210A", txtST210A.Value),
                    new XElement("ST250A", txtST250A.Value),
                    new XElement("ST510A", txtST510A.Value),
                    new XElement("SM405A", txtSM405A.Value),
                    new XElement("SZ200A", txtSZ200A.Value),
                    new XElement("SR152", lblSR152.Text),
                    new XElement("SP104R1", txtSP104R1.Value),
                    new XElement("ST210SR152", txtST210SR152.Value),
                    new XElement("ST250SR152", txtST250SR152.Value),
                    new XElement("ST510SR152", txtST510SR152.Value)
                    );
        }

        /// <summary>
        /// Deletes any existing project file first, so the archive is always written from scratch.
        /// </summary>
        private void CreateProjectFile(string pathSrc, string prjFile)
        {
            if (File.Exists(prjFile))
                File.Delete(prjFile);

            // The password set here must match the one miOpen_Click uses for ExtractZip, or the
            // project cannot be read back.
            FastZip fastZip = new FastZip();
            fastZip.Password = ZIP_PASSWORD;
            // With recurse set to false, only files directly in pathSrc are added; subfolders are
            // left out.
            fastZip.CreateZip(prjFile, pathSrc, false, "");
        }

        /// <summary>
        /// Opens a project archive. Any exception from extraction or any import step is caught and
        /// reported in a single error dialog. Settings saved by ImportSetting stay saved even if a
        /// later step throws, while _prjFileName and the title keep their previous values.
        /// </summary>
        private void miOpen_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // This is only the base path handed to GetRandomDirectory; the extraction goes to
                // the directory that call returns.
                string appDir = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;

                OpenFileDialog openFileDialog = new OpenFileDialog();
                openFileDialog.Filter = PRJ_FILTER;
                if (openFileDialog.ShowDialog() == true)
                {
                    // If the chosen file no longer exists, the handler does nothing and shows no
                    // message.
                    if (File.Exists(openFileDialog.FileName) == true)
                    {
                        // Extraction goes to a separate directory from the application base, and
                        // every later import reads from that directory.
                        appDir = GetRandomDirectory(appDir);
                        FastZip fastZip = new FastZip();
                        fastZip.Password = ZIP_PASSWORD;
                        fastZip.ExtractZip(openFileDialog.FileName, appDir, "");

                        // Settings come first, so the settings values are already saved before the
                        // project data is read.
                        ImportSetting(appDir);

                        // These locals start out null and are filled through ref by ImportData.
                        // Whatever ImportData leaves in them, including null, is passed on to
                        // ImportMapping.
                        Dictionary<string, Dictionary<string, bool>> dicTab = null;
                        bool? btnMappingEnabled = null;
                        double? windowWidth = null;
                        double? windowHeight = null;
                        Dictionary<string, object> dicAnalysis = null;
                        Dictionary<string, bool> dicAntenna = null;
                        Dictionary<string, string> dicReport = null;
                        ImportData(appDir, ref dicTab, ref btnMappingEnabled, ref windowWidth, ref windowHeight, ref dicAnalysis, ref dicAntenna, ref dicReport);

                        // Must run after ImportData, because it uses the values ImportData
                        // produced.
                        ImportMapping(appDir, btnMappingEnabled, windowWidth, windowHeight, dicAnalysis, dicAntenna, dicReport);

                        // Recorded only after every import has succeeded, so a failed open keeps
                        // the previous project name.
                        _prjFileName = openFileDialog.FileName;
                        SetTabItemHeaderAndNavigation(dicTab);

                        // SafeFileName is the name without its directory, so the title shows only
                        // the archive's file name.
                        Title = Common.GetWord("wID_0006") + TITLE_SPACE + openFileDialog.SafeFileName;
                        // A freshly opened project starts out unmodified.
                        Common.PROJECT_IS_CHANGED = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Shows a fixed message looked up by word id, without the exception's details. The
                // dialog is owned by this window and is modal.
                ErrorDlg dlg = new ErrorDlg(Common.GetWord("wID_1408"));
                dlg.Owner = this;
                dlg.ShowDialog();
            }
        } 
       
        /// <summary>
        /// Reads the settings XML from an extracted project folder. The path is joined by plain
        /// concatenation, so path and SETTING_FILE together must supply the directory separator. If
        /// the file is missing, nothing is changed and nothing is saved.
        /// </summary>
        private void ImportSetting(string path)
        {
            string settingFile = path + SETTING_FILE;
            if (File.Exists(settingFile) == true)
            {
                XDocument xDoc;
                XmlReaderSettings readerSettings = new XmlReaderSettings();
                // With DTDs prohibited and no resolver, a document containing a DTD throws instead
                // of being processed, and nothing external is fetched.
                readerSettings.DtdProcessing = DtdProcessing.Prohibit;
                readerSettings.XmlResolver = null;
                using (XmlReader reader = XmlReader.Create(settingFile, readerSettings))
                {
                    xDoc = XDocument.Load(reader);
                }
                // If there is no parameter section, every parameter keeps its current setting.
                XElement xeParam = xDoc.Root.Element(XE_PARAMS);
                if (xeParam != null)
                {
                    Properties.Settings.Default.PrjPtxLow = Convert.ToDouble(xeParam.Element(XE_PTX_LOW).Value);
                    Properties.Settings.Default.PrjPtxMiddle = Convert.ToDouble(xeParam.Element(XE_PTX_MIDDLE).Value);
                    // The EN value overwrites the base value that was just assigned. For example,
                    // with the language set to English, a low value of 10 and an EN low value of
                    // 12 leave PrjPtxLow at 12.
                    if (HasElementEN(xeParam, XE_PTX_LOW_EN))
                        Properties.Settings.Default.PrjPtxLow = Convert.ToDouble(xeParam.Element(XE_PTX_LOW_EN).Value);
                    if (HasElementEN(xeParam, XE_PTX_MIDDLE_EN))
                        Properties.Settings.Default.PrjPtxMiddle = Convert.ToDouble(xeParam.Element(XE_PTX_MIDDLE_EN).Value);
                    Properties.Settings.Default.PrjPtxHigh = Convert.ToDouble(xeParam.Element(XE_PTX_HIGH).Value);
                    Properties.Settings.Default.PrjPtxMax = Convert.ToDouble(xeParam.Element(XE_PTX_MAX).Value);
                    Properties.Settings.Default.PrjPtxMinusTwo = Convert.ToDouble(xeParam.Element(XE_PTX_MINUS_TWO).Value);
                    Properties.Settings.Default.PrjPtxMinusOne = Convert.ToDouble(xeParam.Element(XE_PTX_MINUS_ONE).Value);
                    Properties.Settings.Default.PrjPtxZero = Convert.ToDouble(xeParam.Element(XE_PTX_ZERO).Value);
                    Properties.Settings.Default.PrjPtxOne = Convert.ToDouble(xeParam.Element(XE_PTX_ONE).Value);
                    Properties.Settings.Default.PrjPtxTwo = Convert.ToDouble(xeParam.Element(XE_PTX_TWO).Value);
                    Properties.Settings.Default.PrjDlimLow = Convert.ToDouble(xeParam.Element(XE_DLIM_LOW).Value);
                    Properties.Settings.Default.PrjDlimMiddle = Convert.ToDouble(xeParam.Element(XE_DLIM_MIDDLE).Value);
                    Properties.Settings.Default.PrjDlimHigh = Convert.ToDouble(xeParam.Element(XE_DLIM_HIGH).Value);
                    // The max element is optional; when it is absent, the DLIM_MAX constant is
                    // used.
                    if (xeParam.Element(XE_DLIM_MAX) == null)
                        Properties.Settings.Default.PrjDlimMax = DLIM_MAX;
                    else
                        Properties.Settings.Default.PrjDlimMax = Convert.ToDouble(xeParam.Element(XE_DLIM_MAX).Value);
                    if (HasElementEN(xeParam, XE_DLIM_LOW_EN))
                        Properties.Settings.Default.PrjDlimLow = Convert.ToDouble(xeParam.Element(XE_DLIM_LOW_EN).Value);
                    if (HasElementEN(xeParam, XE_DLIM_MIDDLE_EN))
                        Properties.Settings.Default.PrjDlimMiddle = Convert.ToDouble(xeParam.Element(XE_DLIM_MIDDLE_EN).Value);
                    if (HasElementEN(xeParam, XE_DLIM_HIGH_EN))
                        Properties.Settings.Default.PrjDlimHigh = Convert.ToDouble(xeParam.Element(XE_DLIM_HIGH_EN).Value);
                    // When the language is English and the EN max element exists, it overrides the
                    // max chosen above.
                    if (HasElementEN(xeParam, XE_DLIM_MAX_EN))
                    {
                        if (xeParam.Element(XE_DLIM_MAX_EN) == null)
                            Properties.Settings.Default.PrjDlimMax = DLIM_MAX_EN;
                        else
                            Properties.Settings.Default.PrjDlimMax = Convert.ToDouble(xeParam.Element(XE_DLIM_MAX_EN).Value);
                    }
                    Properties.Settings.Default.PrjDlimMinusTwo = Convert.ToDouble(xeParam.Element(XE_DLIM_MINUS_TWO).Value);
                    Properties.Settings.Default.PrjDlimMinusOne = Convert.ToDouble(xeParam.Element(XE_DLIM_MINUS_ONE).Value);
                    Properties.Settings.Default.PrjDlimZero = Convert.ToDouble(xeParam.Element(XE_DLIM_ZERO).Value);
                    Properties.Settings.Default.PrjDlimOne = Convert.ToDouble(xeParam.Element(XE_DLIM_ONE).Value);
                    Properties.Settings.Default.PrjDlimTwo = Convert.ToDouble(xeParam.Element(XE_DLIM_TWO).Value);
                    Properties.Settings.Default.PrjRlim2 = Convert.ToDouble(xeParam.Element(XE_RLIM2).Value);
                    Properties.Settings.Default.PrjRlim1 = Convert.ToDouble(xeParam.Element(XE_RLIM1).Value);
                    Properties.Settings.Default.PrjRl1_2 = Convert.ToDouble(xeParam.Element(XE_RL1_2).Value);
                    Properties.Settings.Default.PrjRl2_2 = Convert.ToDouble(xeParam.Element(XE_RL2_2).Value);
                    Properties.Settings.Default.PrjRl3_2 = Convert.ToDouble(xeParam.Element(XE_RL3_2).Value);
                    Properties.Settings.Default.PrjRl1_1 = Convert.ToDouble(xeParam.Element(XE_RL1_1).Value);
                    Properties.Settings.Default.PrjRl2_1 = Convert.ToDouble(xeParam.Element(XE_RL2_1).Value);
                    Properties.Settings.Default.PrjRl3_1 = Convert.ToDouble(xeParam.Element(XE_RL3_1).Value);
                    // These values are parsed as integers, so text such as "1.5" throws a
                    // FormatException.
                    Properties.Settings.Default.PrjSlim2 = Convert.ToInt32(xeParam.Element(XE_SLIM2).Value);
                    // This override is applied whenever the element is present, whatever the tool
                    // language; if it is absent, the stored value is kept.
                    if (xeParam.Element(XE_SLIM2_EN) != null)
                        Properties.Settings.Default.PrjSlim2en = Convert.ToInt32(xeParam.Element(XE_SLIM2_EN).Value);
                    Properties.Settings.Default.PrjSlim1 = Convert.ToInt32(xeParam.Element(XE_SLIM1).Value);
                    // Manual texts are copied as they are, with no parsing.
                    Properties.Settings.Default.PrjManual1 = xeParam.Element(XE_MANUAL1).Value;
                    Properties.Settings.Default.PrjManual2 = xeParam.Element(XE_MANUAL2).Value;
                    if (HasElementEN(xeParam, XE_MANUAL1_EN))
                        Properties.Settings.Default.PrjManual1 = xeParam.Element(XE_MANUAL1_EN).Value;
                    if (HasElementEN(xeParam, XE_MANUAL2_EN))
                        Properties.Settings.Default.PrjManual2 = xeParam.Element(XE_MANUAL2_EN).Value;

                    // Files without this element turn reduce mode off. Convert.ToBoolean accepts
                    // "True" or "False" in any letter case.
                    if(xeParam.Element(XE_REDUCE_MODE) == null)
                        Properties.Settings.Default.PrjReduceMode = false;
                    else
                        Properties.Settings.Default.PrjReduceMode = Convert.ToBoolean(xeParam.Element(XE_REDUCE_MODE).Value);


                }
                // Base prices are parsed as integers, but the EN overrides below are parsed as
                // doubles. For example, a base text of "12.5" throws, while an EN text of "12.5"
                // is stored as 12.5.
                XElement xePrice = xDoc.Root.Element(XE_PRICE);
                if (xePrice != null)
                {
                    Properties.Settings.Default.PrjSR202 = Convert.ToInt32(xePrice.Element("SR202").Value);
                    Properties.Settings.Default.PrjSP104 = Convert.ToInt32(xePrice.Element("SP104").Value);
                    Properties.Settings.Default.PrjSR204 = Convert.ToInt32(xePrice.Element("SR204").Value);
                    Properties.Settings.Default.PrjSE200 = Convert.ToInt32(xePrice.Element("SE200").Value);
                    Properties.Settings.Default.PrjSA250 = Convert.ToInt32(xePrice.Element("SA250").Value);
                    Properties.Settings.Default.PrjSR102A = Convert.ToInt32(xePrice.Element("SR102A").Value);
                    Properties.Settings.Default.PrjST200 = Convert.ToInt32(xePrice.Element("ST200").Value);
                    Properties.Settings.Default.PrjST100 = Convert.ToInt32(xePrice.Element("ST100").Value);
                    Properties.Settings.Default.PrjST400 = Convert.ToInt32(xePrice.Element("ST400").Value);
                    Properties.Settings.Default.PrjST300 = Convert.ToInt32(xePrice.Element("ST300").Value);
                    Properties.Settings.Default.PrjSZ200 = Convert.ToInt32(xePrice.Element("SZ200").Value);
                    Properties.Settings.Default.PrjSZ100 = Convert.ToInt32(xePrice.Element("SZ100").Value);
                    Properties.Settings.Default.PrjSA001 = Convert.ToInt32(xePrice.Element("SA001").Value);

                    // These prices are optional; when one is absent, its stored value is kept.
                    if (xePrice.Element("SR152") != null)
                        Properties.Settings.Default.PrjSR152 = Convert.ToInt32(xePrice.Element("SR152").Value);
                    if (HasElementEN(xePrice, "SR152EN"))
                        Properties.Settings.Default.PrjSR152 = Convert.ToDouble(xePrice.Element("SR152EN").Value);
                    if (xePrice.Element("ST210") != null)
                        Properties.Settings.Default.PrjST210 = Convert.ToInt32(xePrice.Element("ST210").Value);
                    if (xePrice.Element("ST250") != null)
                        Properties.Settings.Default.PrjST250 = Convert.ToInt32(xePrice.Element("ST250").Value);
                    if (xePrice.Element("ST510") != null)
                        Properties.Settings.Default.PrjST510 = Convert.ToInt32(xePrice.Element("ST510").Value);
                    if (xePrice.Element("SM405") != null)
                        Properties.Settings.Default.PrjSM405 = Convert.ToInt32(xePrice.Element("SM405").Value);

                    // The EN overrides run after every base price is assigned, so in English mode
                    // they win.
                    if (HasElementEN(xePrice, "SR202EN"))
                        Properties.Settings.Default.PrjSR202 = Convert.ToDouble(xePrice.Element("SR202EN").Value);
                    if (HasElementEN(xePrice, "SP104EN"))
                        Properties.Settings.Default.PrjSP104 = Convert.ToDouble(xePrice.Element("SP104EN").Value);
                    if (HasElementEN(xePrice, "SR204EN"))
                        Properties.Settings.Default.PrjSR204 = Convert.ToDouble(xePrice.Element("SR204EN").Value);
                    if (HasElementEN(xePrice, "SE200EN"))
                        Properties.Settings.Default.PrjSE200 = Convert.ToDouble(xePrice.Element("SE200EN").Value);
                    if (HasElementEN(xePrice, "SA250EN"))
                        Properties.Settings.Default.PrjSA250 = Convert.ToDouble(xePrice.Element("SA250EN").Value);
                    if (HasElementEN(xePrice, "SR102AEN"))
                        Properties.Settings.Default.PrjSR102A = Convert.ToDouble(xePrice.Element("SR102AEN").Value);
                    if (HasElementEN(xePrice, "ST200EN"))
                        Properties.Settings.Default.PrjST200 = Convert.ToDouble(xePrice.Element("ST200EN").Value);
                    if (HasElementEN(xePrice, "ST100EN"))
                        Properties.Settings.Default.PrjST100 = Convert.ToDouble(xePrice.Element("ST100EN").Value);
                    if (HasElementEN(xePrice, "ST400EN"))
                        Properties.Settings.Default.PrjST400 = Convert.ToDouble(xePrice.Element("ST400EN").Value);
                    if (HasElementEN(xePrice, "ST300EN"))
                        Properties.Settings.Default.PrjST300 = Convert.ToDouble(xePrice.Element("ST300EN").Value);
                    if (HasElementEN(xePrice, "SZ200EN"))
                        Properties.Settings.Default.PrjSZ200 = Convert.ToDouble(xePrice.Element("SZ200EN").Value);
                    if (HasElementEN(xePrice, "SZ100EN"))
                        Properties.Settings.Default.PrjSZ100 = Convert.ToDouble(xePrice.Element("SZ100EN").Value);
                    if (HasElementEN(xePrice, "SA001EN"))
                        Properties.Settings.Default.PrjSA001 = Convert.ToDouble(xePrice.Element("SA001EN").Value);
                    if (HasElementEN(xePrice, "ST210EN"))
                        Properties.Settings.Default.PrjST210 = Convert.ToDouble(xePrice.Element("ST210EN").Value);
                    if (HasElementEN(xePrice, "ST250EN"))
                        Properties.Settings.Default.PrjST250 = Convert.ToDouble(xePrice.Element("ST250EN").Value);
                    if (HasElementEN(xePrice, "ST510EN"))
                        Properties.Settings.Default.PrjST510 = Convert.ToDouble(xePrice.Element("ST510EN").Value);
                    if (HasElementEN(xePrice, "SM405EN"))
                        Properties.Settings.Default.PrjSM405 = Convert.ToDouble(xePrice.Element("SM405EN").Value);
                }
                // The scale is stored as the whole text of its element.
                XElement xeScale = xDoc.Root.Element(XE_SCALE);
                if (xeScale != null)
                {
                    Properties.Settings.Default.PrjScale = Convert.ToDouble(xeScale.Value);
                }
                // Persists everything assigned above. This line is reached only if no parse threw,
                // although values assigned before a failure are already changed in memory.
                Properties.Settings.Default.Save();
            }
        }
        #endregion

        /// <summary>
        /// Returns true only when the tool language is English and the element exists. Because of
        /// short-circuit evaluation, the element lookup is skipped for any other language.
        /// </summary>
        private bool HasElementEN(XElement xElement, string xName)
        {
            return (Common.ToolLanguage == Common.Language.EN && xElement.Element(xName) != null);
        }
    }
}
