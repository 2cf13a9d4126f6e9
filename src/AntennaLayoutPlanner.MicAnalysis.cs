/*
 * Checks a layout of antennas and areas against microphone-capacity and link thresholds read from
 * project or application settings, and writes error flags, link targets and power levels back onto
 * the area and antenna models. Both public checks first rebuild the path analysis and then read
 * AnalysisResults only through FindAnalysisValue, keyed by 1-based antenna indices. CheckMicCounts
 * runs a per-area count pass and, only if that finds nothing, a per-antenna load pass. RunAnalysis
 * validates placement, picks each area's Async link and each antenna's Alvl, refreshes sub-antenna
 * indicators and area labels, and in English mode adds a standalone-antenna check. Each settings
 * read picks the Prj or App value through GetUseProjectSettings().
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using EasyWxDesign;
using Properties = EasyWxDesign.Properties;

public sealed partial class AntennaLayoutPlanner
{
    /// <summary>
    /// Picks a transmit power from settings. GetUseProjectSettings() chooses the Prj value over the
    /// App value, and the antenna's series chooses the level enum: PowerSR200 for 200- and
    /// 152-series antennas, PowerSR100 for the rest. In the first branch (Main200, Sync200,
    /// Main152, Main100), the PowerSR100 App values for MinusTwo through One get 3 added, because
    /// the + 3 binds only to the false arm of the ?:. Example: with project settings off, a Main100
    /// that the helpers treat as neither series at MinusOne yields AppPtxMinusOne + 3, while a
    /// Sub100 at MinusOne yields AppPtxMinusOne.
    /// </summary>
    private double GetAntennaPower(AntennaModel AntennaModel)
    {
        double Ptx = 0;
        // This branch differs from the later series branches only on the PowerSR100 path, where it
        // adds the App offset; its PowerSR200 path matches the else-if branch below.
        if (AntennaModel.AntennaType == DesignState.AntennaType.Main200 || AntennaModel.AntennaType == DesignState.AntennaType.Sync200 || AntennaModel.AntennaType == DesignState.AntennaType.Main152 || AntennaModel.AntennaType == DesignState.AntennaType.Main100)
        {
            if (Is200SeriesAntenna(AntennaModel) || Is152SeriesAntenna(AntennaModel))
            {
                // Low and Middle have a separate English App value; a project value applies in
                // both languages.
                if (AntennaModel.PowerSR200 == DesignState.PowerSR200.Low)
                {
                    if (DesignState.GetLanguage() == DesignState.Language.English)
                        Ptx = GetUseProjectSettings() ? Properties.Settings.Default.PrjPtxLow : Properties.Settings.Default.AppPtxLowEN;
                    else
                        Ptx = GetUseProjectSettings() ? Properties.Settings.Default.PrjPtxLow : Properties.Settings.Default.AppPtxLow;
                }
                else if (AntennaModel.PowerSR200 == DesignState.PowerSR200.Middle)
                {
                    if (DesignState.GetLanguage() == DesignState.Language.English)
                        Ptx = GetUseProjectSettings() ? Properties.Settings.Default.PrjPtxMiddle : Properties.Settings.Default.AppPtxMiddleEN;
                    else
                        Ptx = GetUseProjectSettings() ? Properties.Settings.Default.PrjPtxMiddle : Properties.Settings.Default.AppPtxMiddle;
                }
                else if (AntennaModel.PowerSR200 == DesignState.PowerSR200.High)
                {
                    Ptx = GetUseProjectSettings() ? Properties.Settings.Default.PrjPtxHigh : Properties.Settings.Default.AppPtxHigh;
                }
                else
                {
                    // Any PowerSR200 value other than Low, Middle or High falls through to Max.
                    Ptx = GetUseProjectSettings() ? Properties.Settings.Default.PrjPtxMax : Properties.Settings.Default.AppPtxMax;
                }
            }
            else
            {
                if (AntennaModel.PowerSR100 == DesignState.PowerSR100.MinusTwo)
                {
                    // The + 3 applies to the App value only; the project value is used unchanged.
                    Ptx = GetUseProjectSettings() ? Properties.Settings.Default.PrjPtxMinusTwo : Properties.Settings.Default.AppPtxMinusTwo + 3;
                }
                else if (AntennaModel.PowerSR100 == DesignState.PowerSR100.MinusOne)
                {
                    Ptx = GetUseProjectSettings() ? Properties.Settings.Default.PrjPtxMinusOne : Properties.Settings.Default.AppPtxMinusOne + 3;
                }
                else if (AntennaModel.PowerSR100 == DesignState.PowerSR100.Zero)
                {
                    Ptx = GetUseProjectSettings() ? Properties.Settings.Default.PrjPtxZero : Properties.Settings.Default.AppPtxZero + 3;
                }
                else if (AntennaModel.PowerSR100 == DesignState.PowerSR100.One)
                {
                    Ptx = GetUseProjectSettings() ? Properties.Settings.Default.PrjPtxOne : Properties.Settings.Default.AppPtxOne + 3;
                }
                else
                {
                    // Two, and any PowerSR100 value not matched above, gets no + 3 even in this
                    // branch.
                    Ptx = GetUseProjectSettings() ? Properties.Settings.Default.PrjPtxTwo : Properties.Settings.Default.AppPtxTwo;
                }
            }
        }   
        else if (Is200SeriesAntenna(AntennaModel) || Is152SeriesAntenna(AntennaModel))
        {
            if (AntennaModel.PowerSR200 == DesignState.PowerSR200.Low)
            {
                if (DesignState.GetLanguage() == DesignState.Language.English)
                    Ptx = GetUseProjectSettings() ? Properties.Settings.Default.PrjPtxLow : Properties.Settings.Default.AppPtxLowEN;
                else
                    Ptx = GetUseProjectSettings() ? Properties.Settings.Default.PrjPtxLow : Properties.Settings.Default.AppPtxLow;
            }
            else if (AntennaModel.PowerSR200 == DesignState.PowerSR200.Middle)
            {
                if (DesignState.GetLanguage() == DesignState.Language.English)
                    Ptx = GetUseProjectSettings() ? Properties.Settings.Default.PrjPtxMiddle : Properties.Settings.Default.AppPtxMiddleEN;
                else
                    Ptx = GetUseProjectSettings() ? Properties.Settings.Default.PrjPtxMiddle : Properties.Settings.Default.AppPtxMiddle;
            }
            else if (AntennaModel.PowerSR200 == DesignState.PowerSR200.High)
            {
                Ptx = GetUseProjectSettings() ? Properties.Settings.Default.PrjPtxHigh : Properties.Settings.Default.AppPtxHigh;
            }
            else
            {
                Ptx = GetUseProjectSettings() ? Properties.Settings.Default.PrjPtxMax : Properties.Settings.Default.AppPtxMax;
            }
        }
        else
        {
            // Antennas that are neither listed main/sync types nor 200/152-series read PowerSR100
            // values with no offset.
            if (AntennaModel.PowerSR100 == DesignState.PowerSR100.MinusTwo)
            {
                Ptx = GetUseProjectSettings() ? Properties.Settings.Default.PrjPtxMinusTwo : Properties.Settings.Default.AppPtxMinusTwo;
            }
            else if (AntennaModel.PowerSR100 == DesignState.PowerSR100.MinusOne)
            {
                Ptx = GetUseProjectSettings() ? Properties.Settings.Default.PrjPtxMinusOne : Properties.Settings.Default.AppPtxMinusOne;
            }
            else if (AntennaModel.PowerSR100 == DesignState.PowerSR100.Zero)
            {
                Ptx = GetUseProjectSettings() ? Properties.Settings.Default.PrjPtxZero : Properties.Settings.Default.AppPtxZero;
            }
            else if (AntennaModel.PowerSR100 == DesignState.PowerSR100.One)
            {
                Ptx = GetUseProjectSettings() ? Properties.Settings.Default.PrjPtxOne : Properties.Settings.Default.AppPtxOne;
            }
            else
            {
                Ptx = GetUseProjectSettings() ? Properties.Settings.Default.PrjPtxTwo : Properties.Settings.Default.AppPtxTwo;
            }
        }
        return Ptx;
    }
    /// <summary>
    /// Returns true when any microphone limit is exceeded. The first pass compares each area's own
    /// counts with fixed limits and sets pass on failure. The second pass runs only when the first
    /// found nothing. It estimates each antenna's load from AnalysisResults, sets as152Err only
    /// while it is still null, and never sets pass.
    /// </summary>
    public bool CheckMicCounts(ref bool pass, ref bool? as152Err)
    {
        bool result = false;
        // Called before either pass; the second pass reads AnalysisResults through
        // FindAnalysisValue.
        BuildPathAnalysis();
        // Summed over non-SR100 areas only; SR100 areas add nothing to it.
        int TotalMics = 0;
        foreach (ContentControl s in areaControls)
        {
            // Count of antennas whose AreaNumber matches this area, found by a linear scan of
            // antennaControls.
            int MaxAntenna2 = 0;
            AreaModel AreaModel = s.Tag as AreaModel;
            for (int i = 1; i <= antennaControls.Count; i++)
            {
                if ((antennaControls[i - 1].Tag as AntennaModel).AreaNumber == AreaModel.Number) MaxAntenna2++;
            }
            if (AreaModel.AreaType != DesignState.AreaType.SR100)
            {
                // Each antenna counts as two mics on top of the area's own MicCount, e.g. 3
                // antennas and 10 mics give 16.
                int AreaMics = MaxAntenna2 * 2 + AreaModel.MicCount;
                TotalMics += AreaMics;
                int MicLimit = 16;
                if (DesignState.GetLanguage() == DesignState.Language.English)
                    MicLimit = 24;
                // The limit is tested against MicCount alone, not AreaMics: 16, or 24 in English
                // mode, so 25 mics fail in English.
                if (AreaModel.MicCount > MicLimit)
                {
                    AreaModel.MicErr = true;
                    result = true;
                    pass = true;
                }
                else
                    AreaModel.MicErr = false;
                // English mode also caps the combined figure at 30. This can flag an area whose
                // MicCount alone passed, and it never clears the flag.
                if (DesignState.GetLanguage() == DesignState.Language.English && AreaMics > 30)
                {
                    AreaModel.MicErr = true;
                    result = true;
                    pass = true;
                }
            }    
            else
            if (MaxAntenna2 == 4)
            {
                // SR100 areas allow two mics per antenna: 8, 6, 4 or 2 for four down to one
                // antenna. With zero or more than four antennas no branch runs and MicErr keeps
                // whatever value it had.
                if (AreaModel.MicCount > 8)
                {
                    AreaModel.MicErr = true;
                    result = true;
                    pass = true;
                }
                else
                    AreaModel.MicErr = false;
            }
            else if (MaxAntenna2 == 3)
            {
                if (AreaModel.MicCount > 6)
                {
                    AreaModel.MicErr = true;
                    result = true;
                    pass = true;
                }
                else
                    AreaModel.MicErr = false;
            }
            else if (MaxAntenna2 == 2)
            {
                if (AreaModel.MicCount > 4)
                {
                    AreaModel.MicErr = true;
                    result = true;
                    pass = true;
                }
                else
                    AreaModel.MicErr = false;
            }
            else if (MaxAntenna2 == 1)
            {
                if (AreaModel.MicCount > 2)
                {
                    AreaModel.MicErr = true;
                    result = true;
                    pass = true;
                }
                else
                    AreaModel.MicErr = false;
            }     
        }        
        // English-mode total over non-SR100 areas; above 36 the check fails without flagging any
        // single area.
        if (DesignState.GetLanguage() == DesignState.Language.English && TotalMics > 36)
        {
            result = true;
            pass = true;
        }
        // Because the load pass runs only when every first-pass check succeeded, its MicErr
        // updates cannot overwrite a first-pass flag.
        if (!result)
        {
            foreach (ContentControl s in areaControls)
            {
                int UpperMic;
                int UpperLimit;
                int NbMic = 0;
                double Slim;
                double Lim152 = 0;
                AreaModel AreaModel = s.Tag as AreaModel;
                //rlim判断
                if (AreaModel.AreaType != DesignState.AreaType.SR100)
                {
                    // Slim is the load limit per antenna and Lim152 the analysis value above which
                    // another antenna adds to that load. Non-SR100 areas use the *2 settings, with
                    // an English Slim variant; SR100 areas use the *1 settings.
                    if (DesignState.GetLanguage() == DesignState.Language.English)
                        Slim = GetUseProjectSettings() ? Properties.Settings.Default.PrjSlim2en : Properties.Settings.Default.AppSlim2en;
                    else 
                        Slim = GetUseProjectSettings() ? Properties.Settings.Default.PrjSlim2 : Properties.Settings.Default.AppSlim2;
                    Lim152 = GetUseProjectSettings() ? Properties.Settings.Default.PrjRlim2 : Properties.Settings.Default.AppRlim2;
                }
                else
                {
                    Slim = GetUseProjectSettings() ? Properties.Settings.Default.PrjSlim1 : Properties.Settings.Default.AppSlim1;
                    Lim152 = GetUseProjectSettings() ? Properties.Settings.Default.PrjRlim1 : Properties.Settings.Default.AppRlim1;
                }
                for (int i = 1; i <= antennaControls.Count; i++)
                {
                    // UpperMic restarts for each antenna, so an area fails when any single antenna
                    // is over Slim, not on a sum over its antennas.
                    UpperMic = 0;
                    AntennaModel an = antennaControls[i - 1].Tag as AntennaModel;
                    if (an.AreaNumber == AreaModel.Number)
                    {
                        // The j loop includes i itself and other antennas of the same area; those
                        // add only the type weight, since UpperLimit stays 0 for them.
                        for (int j = 1; j <= antennaControls.Count; j++)
                        {
                            UpperLimit = 0;
                            NbMic = 0;
                            AntennaModel anu = antennaControls[j - 1].Tag as AntennaModel;
                            if (anu.AreaNumber == an.AreaNumber)
                            {
                                UpperLimit = 0;
                            }
                            else
                            {
                                // For an antenna in another area, UpperLimit becomes that area's
                                // antenna count and NbMic its MicCount.
                                foreach (ContentControl other in areaControls)
                                {
                                    AreaModel ar = other.Tag as AreaModel;
                                    if (anu.AreaNumber == ar.Number)
                                    {
                                        for (int k = 1; k <= antennaControls.Count; k++)
                                        {
                                            if ((antennaControls[k - 1].Tag as AntennaModel).AreaNumber == ar.Number)
                                            {
                                                UpperLimit++;
                                                NbMic = ar.MicCount;
                                            }
                                        }
                                    }
                                }
                            }
                            // A missing entry yields null, and the lifted > with null is false, so
                            // that pair adds nothing.
                            if (FindAnalysisValue(i, j) > Lim152)
                            {
                                if (AreaModel.AreaType != DesignState.AreaType.SR100)
                                {
                                    // Weight per linked antenna: 4 for the 200A types in a
                                    // non-SR100 area, 2 for other types there, 1 in an SR100 area.
                                    if (an.AntennaType == DesignState.AntennaType.Antenna200A || an.AntennaType == DesignState.AntennaType.Main200A || an.AntennaType == DesignState.AntennaType.StandAlone200A || an.AntennaType == DesignState.AntennaType.Sub200A)
                                        UpperMic += 4;
                                    else
                                        UpperMic += 2;
                                }
                                else
                                    UpperMic += 1;
                                // Adds the linked area's mics spread over its antennas, truncated
                                // by integer division: 5 mics over 2 antennas adds 2. The guard
                                // avoids dividing by zero for same-area antennas.
                                if (UpperLimit > 0)
                                    UpperMic += NbMic / UpperLimit;
                            }
                        }
                        // AsDown and AsUp add their load once per antenna.
                        if (an.AsDown)
                            UpperMic += AreaModel.AreaType != DesignState.AreaType.SR100 ? 2 : 1;
                        if (an.AsUp)
                            UpperMic += AreaModel.AreaType != DesignState.AreaType.SR100 ? 2 : 1;
                    }
                    // Runs for every antenna index, including antennas outside this area, whose
                    // load is then just MicCount. Example: a Main200A whose only above-threshold
                    // partner sits in an area of 2 antennas and 5 mics, inside an area of 6 mics,
                    // gives 4 + 2 + 6 = 12 against Slim.
                    UpperMic += AreaModel.MicCount;
                    if (UpperMic > Slim)
                    {
                        AreaModel.MicErr = true;
                        result = true;
                        // Only the first failure sets as152Err. It becomes true when the load
                        // exceeds Slim by more than 12, otherwise false.
                        if (as152Err == null)
                            as152Err = UpperMic > Slim + 12;
                        // Stops at the first failing antenna so the area keeps MicErr true; a
                        // later passing antenna would reset it through the else branch.
                        break;
                    }
                    else
                        AreaModel.MicErr = false;
                }
            }
        }  
        return result;
    }
    /// <summary>
    /// Linear search of AnalysisResults for the first entry whose FromN equals fromI and whose
    /// ToAreaNumber equals toJ, returning its LengthNm. Returns null when toJ is null or nothing
    /// matches. Callers pass 1-based antenna indices for both keys and compare the result with
    /// lifted operators, so a null behaves as a failed comparison.
    /// </summary>
    private double? FindAnalysisValue(int fromI, int? toJ)
    {
        if (toJ == null) return null;
        foreach (AnalysisModel s in AnalysisResults)
        {
            if (s.FromN == fromI && s.ToAreaNumber == toJ) return s.LengthNm;
        }
        return null;
    }
    /// <summary>
    /// Returns false as soon as ValidateAntennaPlacement fails. Otherwise it rebuilds the path
    /// analysis, sets Async per area and Alvl per antenna, and updates indicators and labels. In
    /// English mode it may still return false and set as152Err. pass and as200Err are only
    /// forwarded to ValidateAntennaPlacement.
    /// </summary>
    public bool RunAnalysis(ref bool pass, ref bool as200Err, ref bool as152Err)
    {
        // A failed placement check ends the analysis before the path analysis is rebuilt and
        // before any model or label changes here.
        bool result = ValidateAntennaPlacement(ref pass, ref as200Err);
        if (!result) return result;
        BuildPathAnalysisAlternate();
        int MainA200 = 0;
        // Each list maps a running count to a 1-based antenna index, and key 0 maps to index 0,
        // which has no antenna. The scans below start at j = 0, so they also read that slot.
        Dictionary<int, int> Mainlist200 = new Dictionary<int, int> { { MainA200, 0 } };
        int SyncA200 = 0;
        Dictionary<int, int> Synclist200 = new Dictionary<int, int> { { SyncA200, 0 } };
        int SubA200 = 0;
        Dictionary<int, int> Sublist200 = new Dictionary<int, int> { { SubA200, 0 } };

        // Starting best value; a candidate must beat it strictly to be chosen.
        double? max = -120;
        // Stays true only when every antenna is 152-series, and also when there are no antennas.
        // The English check below uses it to exempt StandAlone152.
        bool all152 = true;

        for (int i = 1; i <= antennaControls.Count; i++)
        {
            // Appends one entry per antenna with second key 0 and LengthNm -120. When
            // FindAnalysisValue finds this entry first, the key-0 slot of each list returns -120,
            // which cannot exceed a max that starts at -120. That slot is then never chosen, and
            // index 0 - 1 is never read.
            AnalysisResults.Add(new AnalysisModel
            {
                FromN = i,
                ToAreaNumber = 0,
                LengthNm = max,
            });
            AntennaModel a = antennaControls[i - 1].Tag as AntennaModel;
            if (Is200SeriesAntenna(a))
            {
                all152 = false;
                if (a.AntennaType == DesignState.AntennaType.Main200A || a.AntennaType == DesignState.AntennaType.Main200)
                {
                    MainA200++;
                    Mainlist200.Add(MainA200, i);
                }
                else if (a.AntennaType == DesignState.AntennaType.Sync200)
                {
                    SyncA200++;
                    Synclist200.Add(SyncA200, i);
                }
            }
            else
            {
                if (!Is152SeriesAntenna(a)) all152 = false;
                // Main100 and Main152 antennas go into Sublist200 as it stands. Sub types are
                // never added to any candidate list.
                if (a.AntennaType == DesignState.AntennaType.Main100 || a.AntennaType == DesignState.AntennaType.Main152)
                {
                    SubA200++;
                    Sublist200.Add(SubA200, i);
                }
            }
        }
        foreach (ContentControl s in areaControls)
        {
            // max and Async are reset per area, not per antenna. The best value found for one
            // antenna carries over to later antennas of the same area and to their Alvl.
            max = -120;
            AreaModel areaModel = s.Tag as AreaModel;
            areaModel.Async = null;
            for (int i = 1; i <= antennaControls.Count; i++)
            {
                AntennaModel a = antennaControls[i - 1].Tag as AntennaModel;
                if (a.AreaNumber == areaModel.Number)
                {
                    // Rl1 and Rl2 bound the power level, and RL3 is the minimum value for a link
                    // to be chosen. The _2 settings serve 200-series antennas, the _1 settings all
                    // others.
                    double Rl1, Rl2, RL3;
                    if (Is200SeriesAntenna(a))
                    {
                        Rl1 = GetUseProjectSettings() ? Properties.Settings.Default.PrjRl1_2 : Properties.Settings.Default.AppRl1_2;
                        Rl2 = GetUseProjectSettings() ? Properties.Settings.Default.PrjRl2_2 : Properties.Settings.Default.AppRl2_2;
                        RL3 = GetUseProjectSettings() ? Properties.Settings.Default.PrjRl3_2 : Properties.Settings.Default.AppRl3_2;
                        // A main or sync antenna links the area to its own number.
                        if (a.AntennaType == DesignState.AntennaType.Main200A || a.AntennaType == DesignState.AntennaType.Main200 || a.AntennaType == DesignState.AntennaType.Sync200)
                            areaModel.Async = areaModel.Number;
                        else if (a.AntennaType == DesignState.AntennaType.Sub200A || a.AntennaType == DesignState.AntennaType.Sub200)
                        {
                            // Scan order is Sublist200, then Mainlist200, then Synclist200, and a
                            // later candidate replaces the choice only with a strictly greater
                            // value. Example with RL3 = -80 and values -90, -70, -75: -90 fails
                            // RL3 and Async becomes 0, -70 wins and max becomes -70, and -75
                            // neither beats it nor resets Async.
                            for (int j = 0; j <= SubA200; j++)
                            {
                                double? anl = FindAnalysisValue(i, Sublist200[j]);
                                // A null value fails both lifted tests. The else branch sets Async
                                // to 0 only while no value has reached RL3 yet.
                                if (anl > max && anl >= RL3)
                                {
                                    areaModel.Async = (antennaControls[Sublist200[j] - 1].Tag as AntennaModel).AreaNumber;
                                    max = anl;
                                }
                                else if (max < RL3)
                                    areaModel.Async = 0;
                            }
                            for (int j = 0; j <= MainA200; j++)
                            {
                                double? anl = FindAnalysisValue(i, Mainlist200[j]);
                                if (anl > max && anl >= RL3)
                                {
                                    areaModel.Async = (antennaControls[Mainlist200[j] - 1].Tag as AntennaModel).AreaNumber;
                                    max = anl;
                                }
                                else if (max < RL3)
                                    areaModel.Async = 0;
                            }
                            for (int j = 0; j <= SyncA200; j++)
                            {
                                double? anl = FindAnalysisValue(i, Synclist200[j]);
                                if (anl > max && anl >= RL3)
                                {
                                    areaModel.Async = (antennaControls[Synclist200[j] - 1].Tag as AntennaModel).AreaNumber;
                                    max = anl;
                                }
                                else if (max < RL3)
                                    areaModel.Async = 0;
                            }
                        }
                    }
                    else if (Is152SeriesAntenna(a))
                    {
                        Rl1 = GetUseProjectSettings() ? Properties.Settings.Default.PrjRl1_1 : Properties.Settings.Default.AppRl1_1;
                        Rl2 = GetUseProjectSettings() ? Properties.Settings.Default.PrjRl2_1 : Properties.Settings.Default.AppRl2_1;
                        RL3 = GetUseProjectSettings() ? Properties.Settings.Default.PrjRl3_1 : Properties.Settings.Default.AppRl3_1;
                        if (a.AntennaType == DesignState.AntennaType.Main152)
                            areaModel.Async = areaModel.Number;
                        else if (a.AntennaType == DesignState.AntennaType.Sub152)
                        {
                            for (int j = 0; j <= SubA200; j++)
                            {
                                double? anl = FindAnalysisValue(i, Sublist200[j]);
                                if (anl > max && anl >= RL3)
                                {
                                    areaModel.Async = (antennaControls[Sublist200[j] - 1].Tag as AntennaModel).AreaNumber;
                                    max = anl;
                                }
                                else if (max < RL3)
                                    areaModel.Async = 0;
                            }
                            for (int j = 0; j <= MainA200; j++)
                            {
                                double? anl = FindAnalysisValue(i, Mainlist200[j]);
                                if (anl > max && anl >= RL3)
                                {
                                    areaModel.Async = (antennaControls[Mainlist200[j] - 1].Tag as AntennaModel).AreaNumber;
                                    max = anl;
                                }
                                else if (max < RL3)
                                    areaModel.Async = 0;
                            }
                            for (int j = 0; j <= SyncA200; j++)
                            {
                                double? anl = FindAnalysisValue(i, Synclist200[j]);
                                if (anl > max && anl >= RL3)
                                {
                                    areaModel.Async = (antennaControls[Synclist200[j] - 1].Tag as AntennaModel).AreaNumber;
                                    max = anl;
                                }
                                else if (max < RL3)
                                    areaModel.Async = 0;
                            }
                        }
                    }
                    else
                    {
                        Rl1 = GetUseProjectSettings() ? Properties.Settings.Default.PrjRl1_1 : Properties.Settings.Default.AppRl1_1;
                        Rl2 = GetUseProjectSettings() ? Properties.Settings.Default.PrjRl2_1 : Properties.Settings.Default.AppRl2_1;
                        RL3 = GetUseProjectSettings() ? Properties.Settings.Default.PrjRl3_1 : Properties.Settings.Default.AppRl3_1;
                        if (a.AntennaType == DesignState.AntennaType.Main100)
                            areaModel.Async = areaModel.Number;
                        else if (a.AntennaType == DesignState.AntennaType.Sub100)
                        {
                            // Sub100 antennas consider only the Sublist200 candidates.
                            for (int j = 0; j <= SubA200; j++)
                            {
                                double? anl = FindAnalysisValue(i, Sublist200[j]);
                                if (anl > max && anl >= RL3)
                                {
                                    areaModel.Async = (antennaControls[Sublist200[j] - 1].Tag as AntennaModel).AreaNumber;
                                    max = anl;
                                }
                                else if (max < RL3)
                                    areaModel.Async = 0;
                            }
                        }
                    }
                    // max is never null here, because it is only replaced by values that passed
                    // the > test. The three tests therefore cover every non-NaN value, and with
                    // max still at -120 the result is Low whenever Rl2 is above -120.
                    if (max >= Rl1)
                        a.Alvl = DesignState.PowerLvl.High;
                    else if (max >= Rl2 && max < Rl1)
                        a.Alvl = DesignState.PowerLvl.Middle;
                    else if (max < Rl2)
                        a.Alvl = DesignState.PowerLvl.Low;
                }
            }
        }
        for (int i = 1; i <= antennaControls.Count; i++)
        {
            AntennaModel an = antennaControls[i - 1].Tag as AntennaModel;
            // Only the sub types get their indicator refreshed, after every Alvl in the layout has
            // been set.
            if (an.AntennaType == DesignState.AntennaType.Sub200A || an.AntennaType == DesignState.AntennaType.Sub200 || an.AntennaType == DesignState.AntennaType.Sub100 || an.AntennaType == DesignState.AntennaType.Sub152)
            {
                SetPowerIndicator(antennaControls[i - 1]);
            }
        }
        foreach (ContentControl s in areaControls)
        {

            AreaModel ar = s.Tag as AreaModel;
            // Expects the area's Content to be a Canvas whose first child is the label TextBlock.
            TextBlock wordig = (s.Content as Canvas).Children[0] as TextBlock;
            // Keeps only the first line, so repeated runs do not pile up link lines.
            wordig.Text = wordig.Text.Split(new char[] { '\n' })[0];
            // Both null and 0 fail > 0, so only areas with a positive Async get the two-line label
            // built from resource text.
            if (ar.Async > 0)
            {
                wordig.Text = $"{DesignState.LookupResource("Zone名称")}{ar.Number}";
                wordig.Text += $"\n{DesignState.LookupResource("连接Zone")}{ar.Async}";
            }
            // Measuring with an infinite size gives the unconstrained DesiredSize, which is used
            // to center the label horizontally and align it to the bottom edge.
            wordig.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            Size ws = wordig.DesiredSize;
            Canvas.SetLeft(wordig, (s.Width - ws.Width) / 2);
            Canvas.SetTop(wordig, s.Height - ws.Height);
        }
        // English-only check: a standalone antenna whose analysis value to any antenna in another
        // area exceeds its series' Rl1 invalidates its own area.
        if (DesignState.GetLanguage() == DesignState.Language.English)
        {
            for (int i = 1; i <= antennaControls.Count; i++)
            {
                AntennaModel a = antennaControls[i - 1].Tag as AntennaModel;
                double Rl1 = Is200SeriesAntenna(a) ? GetUseProjectSettings() ? Properties.Settings.Default.PrjRl1_2 : Properties.Settings.Default.AppRl1_2 : GetUseProjectSettings() ? Properties.Settings.Default.PrjRl1_1 : Properties.Settings.Default.AppRl1_1;
                // StandAlone152 is exempt only when every antenna is 152-series.
                if (a.AntennaType == DesignState.AntennaType.StandAlone100 || a.AntennaType == DesignState.AntennaType.StandAlone200 || (a.AntennaType == DesignState.AntennaType.StandAlone152 && !all152))
                {
                    for (int j = 1; j <= antennaControls.Count; j++)
                    {
                        AntennaModel anj = antennaControls[j - 1].Tag as AntennaModel;
                        if (a.AreaNumber != anj.AreaNumber && i != j)
                        {
                            if (FindAnalysisValue(i, j) > Rl1)
                            {
                                // FindAreaControl returns null when no area has that number.
                                MarkInvalid(FindAreaControl(a.AreaNumber));
                                result = false;
                                as152Err = true;
                                // Ends the scan for this antenna only; later standalone antennas
                                // are still checked and may mark further areas.
                                break;
                            }
                        }
                    }
                }
            }
        }
        return result;
    }
    /// <summary>
    /// Linear search of areaControls by AreaModel.Number, returning the first match or null if none
    /// matches.
    /// </summary>
    private ContentControl FindAreaControl(int i)
    {
        foreach (ContentControl ar in areaControls)
        {
            if ((ar.Tag as AreaModel).Number == i) return ar;
        }
        return null;
    }
}
