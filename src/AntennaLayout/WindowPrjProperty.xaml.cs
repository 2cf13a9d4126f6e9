/*
 * Loads a project's saved configuration from two XML files in the project folder's "oer"
 * subfolder, and both loaders do nothing when their file is absent. LoadProjectSettings reads
 * Flow.cfg into the shared Settings.Default store and into DesignState, then persists the store
 * with Save. Inside it, unconditional reads run first and HasLocalizedElement overrides run
 * afterwards so that, under English, the override elements win. LoadDesignSnapshot reads
 * System.cfg into the caller's ref arguments. A section it finds replaces the matching argument,
 * and a section it lacks leaves that argument as the caller passed it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Xml.Linq;
using EasyWxDesign.Properties;
using Xceed.Wpf.Toolkit;

namespace AntennaLayout
{
    public sealed partial class MainWindow
    {
        /// <summary>
        /// Copies Flow.cfg values into Settings.Default. Elements read without a null check must
        /// exist, or .Value on a null element throws NullReferenceException. Text that Convert
        /// cannot parse throws FormatException. In both cases the method stops before Save, so
        /// values already assigned stay in memory but are not persisted.
        /// </summary>
        private void LoadProjectSettings(string path)
        {
            // The path is built by plain concatenation with backslash separators, so the caller
            // passes the project folder itself.
            string filePath = path +"\\oer\\Flow.cfg";
            // When Flow.cfg is missing the whole method is a no-op and every setting keeps its
            // previous value.
            if (File.Exists(filePath))
            {
                XDocument doc = XDocument.Load(filePath);
                // Only the System child of the document root is read here; Pipe, ISO_SET, the two
                // SCS_*_BACK_RATIOS elements and Scale are separate children of the root, read
                // further down.
                XElement root = doc.Root.Element("System");
                if (root!=null)
                {
                    Settings.Default.PrjPtxLow = Convert.ToDouble(root.Element("Ptx_Low").Value);
                    Settings.Default.PrjPtxMiddle = Convert.ToDouble(root.Element("Ptx_Middle").Value);
                    // The base value is read first and the localized value second, so order
                    // matters. Example: with Ptx_Low=1.5 and SFC_PRESSURE_SET_MIN=2.0, PrjPtxLow
                    // ends as 2.0 under English. Under any other language it stays 1.5, even if
                    // the SFC element is present.
                    if (HasLocalizedElement(root, "SFC_PRESSURE_SET_MIN"))
                    {
                        Settings.Default.PrjPtxLow = Convert.ToDouble(root.Element("SFC_PRESSURE_SET_MIN").Value);
                    }
                    if (HasLocalizedElement(root, "SFC_PRESSURE_SET_MAX"))
                    {
                        Settings.Default.PrjPtxMiddle = Convert.ToDouble(root.Element("SFC_PRESSURE_SET_MAX").Value);
                    }
                    // These reads have no localized override, so the file value is final for every
                    // language.
                    Settings.Default.PrjPtxHigh = Convert.ToDouble(root.Element("Ptx_High").Value);
                    Settings.Default.PrjPtxMax = Convert.ToDouble(root.Element("Promax_Low").Value);
                    Settings.Default.PrjPtxMinusTwo = Convert.ToDouble(root.Element("SRC_FC_V").Value);
                    Settings.Default.PrjPtxMinusOne = Convert.ToDouble(root.Element("SRC_FC_VI").Value);
                    Settings.Default.PrjPtxZero = Convert.ToDouble(root.Element("Low_Promax").Value);
                    Settings.Default.PrjPtxOne = Convert.ToDouble(root.Element("SRC_FC_VIII").Value);
                    Settings.Default.PrjPtxTwo = Convert.ToDouble(root.Element("SRC_FC_X").Value);
                    Settings.Default.PrjDlimLow = Convert.ToDouble(root.Element("DMTFC_VII_Low").Value);
                    Settings.Default.PrjDlimMiddle = Convert.ToDouble(root.Element("DP_L").Value);
                    Settings.Default.PrjDlimHigh = Convert.ToDouble(root.Element("DP_H").Value);
                    // An absent DP_H_MAX falls back to 40. Under English that fallback can still
                    // be replaced by SFC_FLOW_H_SET_MAX below.
                    if (root.Element("DP_H_MAX") == null)
                    {
                        Settings.Default.PrjDlimMax = 40;
                    }
                    else
                    {
                        Settings.Default.PrjDlimMax = Convert.ToDouble(root.Element("DP_H_MAX").Value);
                    }
                    // These English overrides run after every DP_* read so they win.
                    // SFC_FLOW_H_SET_MAX goes to PrjDlimMax and replaces either the file value or
                    // the default of 40.
                    if (HasLocalizedElement(root, "SFC_FLOW_L_SET_MIN"))
                    {
                        Settings.Default.PrjDlimLow = Convert.ToDouble(root.Element("SFC_FLOW_L_SET_MIN").Value);
                    }
                    if (HasLocalizedElement(root, "SFC_FLOW_L_SET_MAX"))
                    {
                        Settings.Default.PrjDlimMiddle = Convert.ToDouble(root.Element("SFC_FLOW_L_SET_MAX").Value);
                    }
                    if (HasLocalizedElement(root, "SFC_FLOW_H_SET_MAX"))
                    {
                        Settings.Default.PrjDlimMax = Convert.ToDouble(root.Element("SFC_FLOW_H_SET_MAX").Value);
                    }
                    if (HasLocalizedElement(root, "SFC_FLOW_H_SET_MIN"))
                    {
                        Settings.Default.PrjDlimHigh = Convert.ToDouble(root.Element("SFC_FLOW_H_SET_MIN").Value);
                    }
                    // Unlike the DP_* thresholds above, these values and the ratio limits below
                    // are taken only from the listed elements, with no language-dependent
                    // replacement.
                    Settings.Default.PrjDlimMinusTwo = Convert.ToDouble(root.Element("SFC_FLOW_V").Value);
                    Settings.Default.PrjDlimMinusOne = Convert.ToDouble(root.Element("SFC_FLOW_VI").Value);
                    Settings.Default.PrjDlimZero = Convert.ToDouble(root.Element("LDPFC_VII").Value);
                    Settings.Default.PrjDlimOne = Convert.ToDouble(root.Element("SFC_FLOW_VIII").Value);
                    Settings.Default.PrjDlimTwo = Convert.ToDouble(root.Element("SFC_FLOW_X").Value);
                    Settings.Default.PrjRlim2 = Convert.ToDouble(root.Element("DP_R_H").Value);
                    Settings.Default.PrjRlim1 = Convert.ToDouble(root.Element("DP_R_L").Value);
                    Settings.Default.PrjRl1_2 = Convert.ToDouble(root.Element("SFC_FLOW_RATIO_L_MAX").Value);
                    Settings.Default.PrjRl2_2 = Convert.ToDouble(root.Element("SFC_FLOW_RATIO_M_MAX").Value);
                    Settings.Default.PrjRl3_2 = Convert.ToDouble(root.Element("SFC_FLOW_RATIO_H_MAX").Value);
                    Settings.Default.PrjRl1_1 = Convert.ToDouble(root.Element("SFC_FLOW_RATIO_L_MIN").Value);
                    Settings.Default.PrjRl2_1 = Convert.ToDouble(root.Element("SFC_FLOW_RATIO_M_MIN").Value);
                    Settings.Default.PrjRl3_1 = Convert.ToDouble(root.Element("SFC_FLOW_RATIO_H_MIN").Value);
                    // Convert.ToInt32(string) accepts only whole-number text, so a value such as
                    // "2.5" here throws FormatException.
                    Settings.Default.PrjSlim2 = Convert.ToInt32(root.Element("SFC_FLOW_NUM_2_8").Value);
                    // PrjSlim2en is optional. When the element is absent, the setting keeps
                    // whatever value it held before this load.
                    if (root.Element("SFC_FLOW_NUM_2_4") != null)
                    {
                        Settings.Default.PrjSlim2en = Convert.ToInt32(root.Element("SFC_FLOW_NUM_2_4").Value);
                    }
                    Settings.Default.PrjSlim1 = Convert.ToInt32(root.Element("SFC_FLOW_NUM_1_8").Value);
                    // These are string settings, copied as raw element text with no conversion.
                    // Under English they may be replaced by the *_EN variants below.
                    Settings.Default.PrjManual1 = root.Element("PMT_SERIAL").Value;
                    Settings.Default.PrjManual2 = root.Element("PMT_PRODUCT").Value;
                    if (HasLocalizedElement(root, "PMT_SERIAL_EN"))
                    {
                        Settings.Default.PrjManual1 = root.Element("PMT_SERIAL_EN").Value;
                    }
                    if (HasLocalizedElement(root, "PMT_PRODUCT_EN"))
                    {
                        Settings.Default.PrjManual2 = root.Element("PMT_PRODUCT_EN").Value;
                    }
                    // An absent OEREG_ISO_NUM_ZERO element means false. Otherwise the text must be
                    // "True" or "False" (case-insensitive) for Convert.ToBoolean to accept it.
                    if (root.Element("OEREG_ISO_NUM_ZERO") == null)
                    {
                        Settings.Default.PrjReduceMode =false;
                    }
                    else
                    {
                        Settings.Default.PrjReduceMode = Convert.ToBoolean(root.Element("OEREG_ISO_NUM_ZERO").Value);
                    }
                }
                // The Pipe section is independent of System. Either section may be absent, and the
                // other is still read.
                XElement root_pipe = doc.Root.Element("Pipe");
                if (root_pipe != null)
                {
                    // These thirteen elements are required in every language and are parsed as
                    // whole numbers here. The non-Chinese branch below may assign them again.
                    Settings.Default.PrjSR202 = Convert.ToInt32(root_pipe.Element("R202").Value);
                    Settings.Default.PrjSP104 = Convert.ToInt32(root_pipe.Element("P104").Value);
                    Settings.Default.PrjSR204 = Convert.ToInt32(root_pipe.Element("R204").Value);
                    Settings.Default.PrjSE200 = Convert.ToInt32(root_pipe.Element("E200").Value);
                    Settings.Default.PrjSA250 = Convert.ToInt32(root_pipe.Element("A250").Value);
                    Settings.Default.PrjSR102A = Convert.ToInt32(root_pipe.Element("R102A").Value);
                    Settings.Default.PrjST200 = Convert.ToInt32(root_pipe.Element("T200").Value);
                    Settings.Default.PrjST100 = Convert.ToInt32(root_pipe.Element("T100").Value);
                    Settings.Default.PrjST400 = Convert.ToInt32(root_pipe.Element("T400").Value);
                    Settings.Default.PrjST300 = Convert.ToInt32(root_pipe.Element("T300").Value);
                    Settings.Default.PrjSZ200 = Convert.ToInt32(root_pipe.Element("Z200").Value);
                    Settings.Default.PrjSZ100 = Convert.ToInt32(root_pipe.Element("Z100").Value);
                    Settings.Default.PrjSA001 = Convert.ToInt32(root_pipe.Element("A001").Value);
                    // Selects which elements in the rest of the Pipe section are read and how. The
                    // Chinese branch checks only for presence. The other branch goes through
                    // HasLocalizedElement, so it reads elements only when the language is English.
                    if (DesignState.GetLanguage() == DesignState.Language.Chinese)
                    {
                        // R152 always ends with a value in the Chinese branch: the file's value
                        // when present, otherwise the application-level AppSR152 default.
                        if (root_pipe.Element("R152")!=null)
                        {
                            Settings.Default.PrjSR152 = Convert.ToInt32(root_pipe.Element("R152").Value);
                        }
                        else
                        {
                            Settings.Default.PrjSR152 =Settings.Default.AppSR152;
                        }
                        // The remaining optional Chinese-branch elements have no fallback. A
                        // missing one leaves its setting at the value it held before this load.
                        if (root_pipe.Element("T210") != null)
                        {
                            Settings.Default.PrjST210 = Convert.ToInt32(root_pipe.Element("T210").Value);
                        }
                        if (root_pipe.Element("T250") != null)
                        {
                            Settings.Default.PrjST250 = Convert.ToInt32(root_pipe.Element("T250").Value);
                        }
                        if (root_pipe.Element("T510") != null)
                        {
                            Settings.Default.PrjST510 = Convert.ToInt32(root_pipe.Element("T510").Value);
                        }
                        if (root_pipe.Element("M405") != null)
                        {
                            Settings.Default.PrjSM405 = Convert.ToInt32(root_pipe.Element("M405").Value);
                        }
                        if (root_pipe.Element("R202DNP") != null)
                        {
                            Settings.Default.PrjSR202DNP = Convert.ToInt32(root_pipe.Element("R202DNP").Value);
                        }
                        if (root_pipe.Element("R204DNP") != null)
                        {
                            Settings.Default.PrjSR204DNP = Convert.ToInt32(root_pipe.Element("R204DNP").Value);
                        }
                        if (root_pipe.Element("E200DNP") != null)
                        {
                            Settings.Default.PrjSE200DNP = Convert.ToInt32(root_pipe.Element("E200DNP").Value);
                        }
                        if (root_pipe.Element("T600") != null)
                        {
                            Settings.Default.PrjST600 = Convert.ToInt32(root_pipe.Element("T600").Value);
                        }
                        if (root_pipe.Element("T700") != null)
                        {
                            Settings.Default.PrjST700 = Convert.ToInt32(root_pipe.Element("T700").Value);
                        }
                        if (root_pipe.Element("Z600") != null)
                        {
                            Settings.Default.PrjSZ600 = Convert.ToInt32(root_pipe.Element("Z600").Value);
                        }
                    }
                    else
                    {
                        // For any language other than Chinese, HasLocalizedElement is true only
                        // under English with the element present. For a language that is neither,
                        // every check here fails, so PrjSR152 gets AppSR152EN and the other
                        // settings keep their earlier values.
                        if (HasLocalizedElement(root_pipe,"R152"))
                        {
                            Settings.Default.PrjSR152 = Convert.ToDouble(root_pipe.Element("R152").Value);
                        }
                        else
                        {
                            Settings.Default.PrjSR152 =Settings.Default.AppSR152EN;
                        }
                        if (HasLocalizedElement(root_pipe, "R202"))
                        {
                            Settings.Default.PrjSR202 = Convert.ToDouble(root_pipe.Element("R202").Value);
                        }
                        if (HasLocalizedElement(root_pipe, "P104"))
                        {
                            Settings.Default.PrjSP104 = Convert.ToDouble(root_pipe.Element("P104").Value);
                        }
                        if (HasLocalizedElement(root_pipe, "R204"))
                        {
                            Settings.Default.PrjSR204 = Convert.ToDouble(root_pipe.Element("R204").Value);
                        }
                        if (HasLocalizedElement(root_pipe, "E200"))
                        {
                            Settings.Default.PrjSE200 = Convert.ToDouble(root_pipe.Element("E200").Value);
                        }
                        if (HasLocalizedElement(root_pipe, "A250"))
                        {
                            Settings.Default.PrjSA250 = Convert.ToDouble(root_pipe.Element("A250").Value);
                        } 
                        if (HasLocalizedElement(root_pipe, "R102A"))
                        {
                            Settings.Default.PrjSR102A = Convert.ToDouble(root_pipe.Element("R102A").Value);
                        }  
                        if (HasLocalizedElement(root_pipe, "T200"))
                        {
                            Settings.Default.PrjST200 = Convert.ToDouble(root_pipe.Element("T200").Value);
                        } 
                        if (HasLocalizedElement(root_pipe, "T100"))
                        {
                            Settings.Default.PrjST100 = Convert.ToDouble(root_pipe.Element("T100").Value);
                        }
                        if (HasLocalizedElement(root_pipe, "T400"))
                        {
                            Settings.Default.PrjST400 = Convert.ToDouble(root_pipe.Element("T400").Value);
                        }
                        if (HasLocalizedElement(root_pipe, "T300"))
                        {
                            Settings.Default.PrjST300 = Convert.ToDouble(root_pipe.Element("T300").Value);
                        }
                        if (HasLocalizedElement(root_pipe, "Z200"))
                        {
                            Settings.Default.PrjSZ200 = Convert.ToDouble(root_pipe.Element("Z200").Value);
                        }
                        if (HasLocalizedElement(root_pipe, "Z100"))
                        {
                            Settings.Default.PrjSZ100 = Convert.ToDouble(root_pipe.Element("Z100").Value);
                        }
                        if (HasLocalizedElement(root_pipe, "A001"))
                        {
                            Settings.Default.PrjSA001 = Convert.ToDouble(root_pipe.Element("A001").Value);
                        }
                        // From T210 on, these elements were not read before this branch. An absent
                        // one keeps its setting's previous value.
                        if (HasLocalizedElement(root_pipe, "T210"))
                        {
                            Settings.Default.PrjST210 = Convert.ToDouble(root_pipe.Element("T210").Value);
                        }
                        if (HasLocalizedElement(root_pipe, "T250"))
                        {
                            Settings.Default.PrjST250 = Convert.ToDouble(root_pipe.Element("T250").Value);
                        }
                        if (HasLocalizedElement(root_pipe, "T510"))
                        {
                            Settings.Default.PrjST510 = Convert.ToDouble(root_pipe.Element("T510").Value);
                        }
                        if (HasLocalizedElement(root_pipe, "M405"))
                        {
                            Settings.Default.PrjSM405 = Convert.ToDouble(root_pipe.Element("M405").Value);
                        }
                        if (HasLocalizedElement(root_pipe, "R202DNP"))
                        {
                            Settings.Default.PrjSR202DNP = Convert.ToDouble(root_pipe.Element("R202DNP").Value);
                        } 
                        if (HasLocalizedElement(root_pipe, "R204DNP"))
                        {
                            Settings.Default.PrjSR204DNP = Convert.ToDouble(root_pipe.Element("R204DNP").Value);
                        } 
                        if (HasLocalizedElement(root_pipe, "E200DNP"))
                        {
                            Settings.Default.PrjSE200DNP = Convert.ToDouble(root_pipe.Element("E200DNP").Value);
                        }
                        if (HasLocalizedElement(root_pipe, "T600"))
                        {
                            Settings.Default.PrjST600 = Convert.ToDouble(root_pipe.Element("T600").Value);
                        }  
                        if (HasLocalizedElement(root_pipe, "T700"))
                        {
                            Settings.Default.PrjST700 = Convert.ToDouble(root_pipe.Element("T700").Value);
                        } 
                        if (HasLocalizedElement(root_pipe, "Z600"))
                        {
                            Settings.Default.PrjSZ600 = Convert.ToDouble(root_pipe.Element("Z600").Value);
                        }
                    }
                    
                }

                // The same variable is reused for three unrelated optional root children. Each
                // child is looked up afresh from doc.Root, so an earlier null result does not
                // affect the later checks.
                XElement root_ISO = null;
                root_ISO = doc.Root.Element("ISO_SET");
                if (root_ISO != null)
                {
                    // The whole text of ISO_SET must parse as an integer, and it goes to
                    // DesignState rather than Settings.Default. That means it is not covered by
                    // the Save below.
                    DesignState.SetCurrentPage(Convert.ToInt32(root_ISO.Value));
                }
                // The element text is handed to DesignState as-is, with no parsing. An empty
                // element passes an empty string.
                root_ISO = doc.Root.Element("SCS_P_BACK_RATIOS");
                if (root_ISO != null)
                {
                    DesignState.SetLastFile(root_ISO.Value);
                }
                 // As above, the raw text of this element goes to DesignState.SetCurrentName with
                 // no conversion.
                 root_ISO = doc.Root.Element("SCS_T_BACK_RATIOS");
                if (root_ISO != null)
                {
                    DesignState.SetCurrentName(root_ISO.Value);
                }

                // Scale is optional. When it is absent, PrjScale keeps its previous value.
                XElement root_Scale = doc.Root.Element("Scale");
                if (root_Scale != null)
                {
                    Settings.Default.PrjScale = Convert.ToDouble(root_Scale.Value);
                }

                // Persists every Settings.Default assignment made above in one call. It runs only
                // when the file exists and no read threw before this point.
                Settings.Default.Save();
            }
        }

        /// <summary>
        /// Returns true only when the current language is English and the element exists. It
        /// therefore gates every override on both conditions. Under Chinese it returns false even
        /// when the element is present.
        /// </summary>
        private bool HasLocalizedElement(XElement root,string ename)
        {
            return DesignState.GetLanguage() == DesignState.Language.English && root.Element(ename) != null;
        }

        /// <summary>
        /// 載入參數
        /// </summary>
        /// <param name="path">專案存取的路徑</param>
        /// <param name="mExcludes">要排除的配管</param>
        /// <param name="r1">最小壓力比例</param>
        /// <param name="r2">最大建立流量比例</param>
        /// <param name="mSelects">使用這兩項比例來篩選配管，這裡看使用者有沒有勾選</param>
        /// <param name="mSystem">系統參數載入，在某些情況下是由系統檔生成，或使用者自己輸入</param>
        /// <param name="mManual">手動配置圖元</param>
        private void LoadDesignSnapshot(string path, ref Dictionary<string, Dictionary<string, bool>> mExcludes, ref bool? r1, ref double? r2, ref double? r3, ref Dictionary<string, object> mSelects,
            ref Dictionary<string, bool> mSystem, ref Dictionary<string, string> mManual)
        {
            // Like Flow.cfg, System.cfg sits in the project's oer subfolder. If it is missing,
            // every ref argument is left exactly as the caller passed it.
            string _filePath = path + "\\oer\\System.cfg";
            if (File.Exists(_filePath))
            {
                XDocument _CfgDoc = XDocument.Load(_filePath);

                // PipeExcludes and its four children, each with mRise and mEMTo, are required. A
                // missing one makes .Element or .Value on null throw.
                XElement _mExcludes = _CfgDoc.Root.Element("PipeExcludes");
                // mExcludes is always replaced once the file exists, so the caller's previous
                // dictionary is discarded. On success it holds exactly four entries: RiseRTwo,
                // RiseR1, RiseR102A and SupplyRTwo.
                mExcludes = new Dictionary<string, Dictionary<string, bool>>();
                XElement _e;
                Dictionary<string, bool> _values;
                _e = _mExcludes.Element("RiseRTwo");
                _values = new Dictionary<string, bool>();
                _values.Add("mRise", Convert.ToBoolean(_e.Element("mRise").Value));
                _values.Add("mEMTo", Convert.ToBoolean(_e.Element("mEMTo").Value));
                mExcludes.Add("RiseRTwo", _values);
                _e = _mExcludes.Element("RiseR1");
                _values = new Dictionary<string, bool>();
                _values.Add("mRise", Convert.ToBoolean(_e.Element("mRise").Value));
                _values.Add("mEMTo", Convert.ToBoolean(_e.Element("mEMTo").Value));
                mExcludes.Add("RiseR1", _values);
                _e = _mExcludes.Element("RiseR102A");
                _values = new Dictionary<string, bool>();
                _values.Add("mRise", Convert.ToBoolean(_e.Element("mRise").Value));
                _values.Add("mEMTo", Convert.ToBoolean(_e.Element("mEMTo").Value));
                mExcludes.Add("RiseR102A", _values);
                _e = _mExcludes.Element("SupplyRTwo");
                _values = new Dictionary<string, bool>();
                _values.Add("mRise", Convert.ToBoolean(_e.Element("mRise").Value));
                _values.Add("mEMTo", Convert.ToBoolean(_e.Element("mEMTo").Value));
                mExcludes.Add("SupplyRTwo", _values);

                // PipeSelects is optional. When it is absent, r1, r2 and r3 keep the caller's
                // values.
                XElement _mSelects = _CfgDoc.Root.Element("PipeSelects");
                if (_mSelects != null)
                {
                    // r1 becomes a non-null bool whenever this section exists, even if the caller
                    // passed null.
                    r1 = Convert.ToBoolean(_mSelects.Element("r1").Value);
                    if (_mSelects.Element("r2Min") != null && _mSelects.Element("r2Max") != null)
                    {
                        // Both bounds are replaced together, and only when each file value is
                        // strictly greater than the current one. Lifted comparison with a null r2
                        // or r3 yields false, so a null bound is never filled here. Example: with
                        // r2=0.5, r3=2.0, r2Min=0.8 and r2Max=2.5, both are replaced. With
                        // r2Max=1.5 instead, neither is replaced.
                        if (Convert.ToDouble(_mSelects.Element("r2Min").Value) > r2 && Convert.ToDouble(_mSelects.Element("r2Max").Value) > r3)
                        {
                            r2 = Convert.ToDouble(_mSelects.Element("r2Min").Value);
                            r3 = Convert.ToDouble(_mSelects.Element("r2Max").Value);
                        }
                    }
                }

                XElement _mSystemExcludes = _CfgDoc.Root.Element("SystemExcludes");
                if (_mSystemExcludes != null)
                {
                    // mSelects is rebuilt only when SystemExcludes exists. It holds three
                    // booleans, r1, r2 and r3, plus a nested PipeSelects dictionary.
                    mSelects = new Dictionary<string, object>();
                    mSelects.Add("r1", Convert.ToBoolean(_mSystemExcludes.Element("r1").Value));
                    mSelects.Add("r2", Convert.ToBoolean(_mSystemExcludes.Element("r2").Value));
                    mSelects.Add("r3", Convert.ToBoolean(_mSystemExcludes.Element("r3").Value));
                    Dictionary<string, object> _mPipeSelectes = new Dictionary<string, object>();
                    // This PipeSelects is the child of SystemExcludes, not the root-level section
                    // read above, and here it is required. Each of its children becomes one entry
                    // keyed by the child's local name.
                    foreach (XElement _e2 in _mSystemExcludes.Element("PipeSelects").Elements())
                    {
                        Dictionary<string, object> _values2 = new Dictionary<string, object>();
                        // The values are stored as raw strings, not converted. r1 and r3 must
                        // exist on every child.
                        _values2.Add("r1", _e2.Element("r1").Value);
                        // A missing r2 is stored as a null entry rather than omitted, so the key
                        // "r2" is present for every child.
                        if (_e2.Element("r2") != null)
                        {
                            _values2.Add("r2", _e2.Element("r2").Value);
                        }
                        else
                        {
                            _values2.Add("r2", null);
                        }
                        _values2.Add("r3", _e2.Element("r3").Value);
                        // When a child name repeats, the first occurrence is kept and later ones
                        // are ignored, so Add never throws here.
                        if (!_mPipeSelectes.ContainsKey(_e2.Name.LocalName))
                        {
                            _mPipeSelectes.Add(_e2.Name.LocalName, _values2);
                        }
                    }
                    mSelects.Add("PipeSelects", _mPipeSelectes);
                }

                XElement _mShowMode = _CfgDoc.Root.Element("ShowMode");
                if (_mShowMode != null)
                {
                    // Table, Flow and Detail must all be present in ShowMode once the section
                    // exists, or the method throws before assigning mSystem.
                    mSystem = new Dictionary<string, bool>();
                    mSystem.Add("Table", Convert.ToBoolean(_mShowMode.Element("Table").Value));
                    mSystem.Add("Flow", Convert.ToBoolean(_mShowMode.Element("Flow").Value));
                    mSystem.Add("Detail", Convert.ToBoolean(_mShowMode.Element("Detail").Value));
                }

                XElement _mManual = _CfgDoc.Root.Element("Manual");
                if (_mManual != null)
                {
                    // The Manual section is copied as child-name-to-text pairs. The dictionary
                    // accepts any set of child names, but each must be unique, because
                    // Dictionary.Add throws ArgumentException on a repeated key.
                    mManual = new Dictionary<string, string>();
                    foreach (var element in _mManual.Elements())
                    {
                        mManual.Add(element.Name.LocalName, element.Value);
                    }
                }
            }
        }
    }
}
