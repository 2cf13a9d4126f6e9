/*
 * Checks a layout of antennas and areas in two ways: MicPlace checks each area's microphone load
 * against limits, and MicAnalysis finds each area's sync source (Async) and each antenna's level
 * (Alvl) from pairwise LNM values. MicAnalysis then rewrites area captions and, for Japanese,
 * flags standalone antennas that hear other areas too strongly. Both methods read pairwise values
 * through GetLNM, which searches _listAnalysis by 1-based antenna indices FromN/ToM. The loss
 * analysis call at the start of each public method comes before any such lookup. Thresholds come
 * from Properties.Settings: the Prj* value when IsImportPrj is set and the App* value otherwise,
 * with several limits also depending on Common.ToolLanguage. Antennas and areas are controls in
 * _listAnt and _listArea whose Tag holds the AntennaModel or AreaModel, and an antenna belongs to
 * the area whose Number equals its AreaNumber.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using static EasyWxDesign.Common;

namespace EasyWxDesign
{
    /// <summary>
    /// 复用些算法
    /// </summary>
    public partial class Arithmetic
    {
        /// <summary>
        /// 获得给定天线的PTx，计算天线的LNM值使用
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        private double GetPtx1(AntennaModel model)
        {
            // Every path through the if/else chain below assigns val, so the result is always a
            // settings value, possibly plus 3, and never this initial 0.
            double val = 0;
            // The two outer branches differ only on the SR100 path: for these main and sync types
            // the non-imported App* value gets 3 added, while other types use it as is; the
            // SR200/SR152 path yields the same values in both branches.
            if (model.AntennaType == AntennaType.Main200 || model.AntennaType == AntennaType.Sync200 || model.AntennaType == AntennaType.Main152 || model.AntennaType == AntennaType.Main100)
            {
                // SR200 and SR152 antennas use the PowerSR200 setting; any value other than Low,
                // Middle or High falls through to the Max setting.
                if (IsSR200(model) || IsSR152(model))
                {
                    if (model.PowerSR200 == PowerSR200.Low)
                    {
                        // For English, non-imported Low and Middle use their own EN settings; High
                        // and Max use one setting for every language.
                        if (Common.ToolLanguage == Language.EN)
                        {
                            val = IsImportPrj ? Properties.Settings.Default.PrjPtxLow : Properties.Settings.Default.AppPtxLowEN;
                        }
                        else
                        {
                            val = IsImportPrj ? Properties.Settings.Default.PrjPtxLow : Properties.Settings.Default.AppPtxLow;
                        }
                    }
                    else if (model.PowerSR200 == PowerSR200.Middle)
                    {
                        if (Common.ToolLanguage == Language.EN)
                        {
                            val = IsImportPrj ? Properties.Settings.Default.PrjPtxMiddle : Properties.Settings.Default.AppPtxMiddleEN;
                        }
                        else
                        {
                            val = IsImportPrj ? Properties.Settings.Default.PrjPtxMiddle : Properties.Settings.Default.AppPtxMiddle;
                        }

                    }
                    else if (model.PowerSR200 == PowerSR200.High)
                    {
                        val = IsImportPrj ? Properties.Settings.Default.PrjPtxHigh : Properties.Settings.Default.AppPtxHigh;
                    }
                    else
                    {
                        val = IsImportPrj ? Properties.Settings.Default.PrjPtxMax : Properties.Settings.Default.AppPtxMax;
                    }
                }
                else
                {
                    // Other antennas use PowerSR100; any value other than MinusTwo, MinusOne, Zero
                    // or One falls through to the Two setting.
                    if (model.PowerSR100 == PowerSR100.MinusTwo)
                    {
                        // The + 3 applies only to the App value because the conditional operator
                        // binds looser than addition: with IsImportPrj set, PrjPtxMinusTwo is
                        // returned unchanged, otherwise an App value of 10 gives 13.
                        val = IsImportPrj ? Properties.Settings.Default.PrjPtxMinusTwo : Properties.Settings.Default.AppPtxMinusTwo + 3;
                    }
                    else if (model.PowerSR100 == PowerSR100.MinusOne)
                    {
                        val = IsImportPrj ? Properties.Settings.Default.PrjPtxMinusOne : Properties.Settings.Default.AppPtxMinusOne + 3;
                    }
                    else if (model.PowerSR100 == PowerSR100.Zero)
                    {
                        val = IsImportPrj ? Properties.Settings.Default.PrjPtxZero : Properties.Settings.Default.AppPtxZero + 3;
                    }
                    else if (model.PowerSR100 == PowerSR100.One)
                    {
                        val = IsImportPrj ? Properties.Settings.Default.PrjPtxOne : Properties.Settings.Default.AppPtxOne + 3;
                    }
                    else
                    {
                        val = IsImportPrj ? Properties.Settings.Default.PrjPtxTwo : Properties.Settings.Default.AppPtxTwo + 3;
                    }
                }

            }
            else
            {
                if (IsSR200(model) || IsSR152(model))
                {
                    if (model.PowerSR200 == PowerSR200.Low)
                    {
                        if (Common.ToolLanguage == Language.EN)
                        {
                            val = IsImportPrj ? Properties.Settings.Default.PrjPtxLow : Properties.Settings.Default.AppPtxLowEN;
                        }
                        else
                        {
                            val = IsImportPrj ? Properties.Settings.Default.PrjPtxLow : Properties.Settings.Default.AppPtxLow;
                        }
                    }
                    else if (model.PowerSR200 == PowerSR200.Middle)
                    {
                        if (Common.ToolLanguage == Language.EN)
                        {
                            val = IsImportPrj ? Properties.Settings.Default.PrjPtxMiddle : Properties.Settings.Default.AppPtxMiddleEN;
                        }
                        else
                        {
                            val = IsImportPrj ? Properties.Settings.Default.PrjPtxMiddle : Properties.Settings.Default.AppPtxMiddle;
                        }
                    }
                    else if (model.PowerSR200 == PowerSR200.High)
                    {
                        val = IsImportPrj ? Properties.Settings.Default.PrjPtxHigh : Properties.Settings.Default.AppPtxHigh;
                    }
                    else
                    {
                        val = IsImportPrj ? Properties.Settings.Default.PrjPtxMax : Properties.Settings.Default.AppPtxMax;
                    }
                }
                else
                {
                    // For types outside the main/sync group the same SR100 settings apply without
                    // the +3 offset.
                    if (model.PowerSR100 == PowerSR100.MinusTwo)
                    {
                        val = IsImportPrj ? Properties.Settings.Default.PrjPtxMinusTwo : Properties.Settings.Default.AppPtxMinusTwo;
                    }
                    else if (model.PowerSR100 == PowerSR100.MinusOne)
                    {
                        val = IsImportPrj ? Properties.Settings.Default.PrjPtxMinusOne : Properties.Settings.Default.AppPtxMinusOne;
                    }
                    else if (model.PowerSR100 == PowerSR100.Zero)
                    {
                        val = IsImportPrj ? Properties.Settings.Default.PrjPtxZero : Properties.Settings.Default.AppPtxZero;
                    }
                    else if (model.PowerSR100 == PowerSR100.One)
                    {
                        val = IsImportPrj ? Properties.Settings.Default.PrjPtxOne : Properties.Settings.Default.AppPtxOne;
                    }
                    else
                    {
                        val = IsImportPrj ? Properties.Settings.Default.PrjPtxTwo : Properties.Settings.Default.AppPtxTwo;
                    }
                }
            }

            return val;
        }

        /// <summary>
        /// Returns true when any area breaks a mic limit. isMicOver is only ever set to true here,
        /// never cleared, and isPHSNG is written only while it is null. The count pass runs first;
        /// the LNM-based load pass runs only if the count pass found nothing.
        /// </summary>
        public bool MicPlace(ref bool isMicOver, ref bool? isPHSNG)
        {
            // flag gathers errors from both passes; once the first pass sets it, the second pass
            // is skipped.
            bool flag = false;
            // Runs before the second pass, which reads LNM values through GetLNM.
            AntennaLossAnalysis();
            int incTotalMicCount = 0;
            foreach (var item in _listArea)
            {
                int countAnt = 0;
                var area = item.Tag as AreaModel;
                // Counts the antennas assigned to this area. Loops here index _listAnt from 1 and
                // subtract 1, matching the 1-based FromN/ToM numbering used in _listAnalysis.
                for (int i = 1; i <= this._listAnt.Count; i++)
                {
                    if ((this._listAnt[i - 1].Tag as AntennaModel).AreaNumber == area.Number)
                    {
                        countAnt++;
                    }
                }
                // SR100 areas allow two mics per antenna, checked only with 1 to 4 antennas; with
                // 0 or more than 4 antennas MicErr keeps whatever value it had. E.g. 3 antennas
                // and 7 mics: 7 > 6 is an error.
                if (area.AreaType == AreaType.SR100)
                {
                    if (countAnt >= 1 && countAnt <= 4)
                    {
                        if (area.MicCount > countAnt * 2)
                        {
                            area.MicErr = true;
                            flag = true;
                            isMicOver = true;
                        }
                        else
                        {
                            area.MicErr = false;
                        }
                    }
                    // SR100 areas are left out of the personal and total counts below.
                    continue;
                }
                // Each antenna adds 2 to the area's count on top of its mics; e.g. 4 antennas and
                // 20 mics give 28.
                int personalMicCount = countAnt * 2 + area.MicCount;
                incTotalMicCount += personalMicCount;

                // Per-area mic limit is 16, or 24 when the tool language is English.
                int person = 16;
                if (Common.ToolLanguage == Language.EN)
                {
                    person = 24;
                }
                if (area.MicCount > person)
                {
                    area.MicErr = true;
                    flag = true;
                    isMicOver = true;
                }
                else
                {
                    area.MicErr = false;
                }
                // English also caps the combined count at 30: 4 antennas with 23 mics pass the
                // 24-mic limit but give 8 + 23 = 31, an error.
                if (Common.ToolLanguage == Language.EN && personalMicCount > 30)
                {
                    area.MicErr = true;
                    flag = true;
                    isMicOver = true;
                }

            }

            // English caps the sum over all non-SR100 areas at 36; this sets only the flags, no
            // area's MicErr.
            if (Common.ToolLanguage == Language.EN && incTotalMicCount > 36)
            {
                flag = true;
                isMicOver = true;
            }

            // Second pass estimates a load per antenna: the area's mics plus a contribution for
            // each antenna it hears above dbLimit.
            if (!flag)
            {
                foreach (var item in _listArea)
                {
                    int countAnt = 0;
                    double iSlim = 0;
                    double dbLimit = 0;
                    int intSameMicTotalCount = 0;
                    int intSameMicAntCount = 0;
                    var area = item.Tag as AreaModel;

                    // SR100 areas use Slim1/Rlim1, others Slim2 (or its English variant) and
                    // Rlim2; iSlim is the load limit and dbLimit the LNM a link must exceed to
                    // count.
                    if (area.AreaType == AreaType.SR100)
                    {
                        iSlim = IsImportPrj ? Properties.Settings.Default.PrjSlim1 : Properties.Settings.Default.AppSlim1;
                        dbLimit = IsImportPrj ? Properties.Settings.Default.PrjRlim1 : Properties.Settings.Default.AppRlim1;
                    }
                    else
                    {
                        if (Common.ToolLanguage == Language.EN)
                        {
                            iSlim = IsImportPrj ? Properties.Settings.Default.PrjSlim2en : Properties.Settings.Default.AppSlim2en;
                        }
                        else
                        {
                            iSlim = IsImportPrj ? Properties.Settings.Default.PrjSlim2 : Properties.Settings.Default.AppSlim2;
                        }
                        dbLimit = IsImportPrj ? Properties.Settings.Default.PrjRlim2 : Properties.Settings.Default.AppRlim2;
                    }
                    for (int n = 1; n <= this._listAnt.Count; n++)
                    {
                        // countAnt restarts for each antenna n, so the limit is checked per
                        // antenna, not against a sum over the area.
                        countAnt = 0;
                        AntennaModel antM = (this._listAnt[n - 1].Tag as AntennaModel);
                        // Antennas of other areas skip the link count, so their countAnt below is
                        // just area.MicCount.
                        if (antM.AreaNumber == area.Number)
                        {
                            // m runs over every antenna, including those of the same area and n
                            // itself; a pair counts only if GetLNM finds it above dbLimit.
                            for (int m = 1; m <= this._listAnt.Count; m++)
                            {
                                intSameMicAntCount = 0;
                                intSameMicTotalCount = 0;
                                AntennaModel antMM = (this._listAnt[m - 1].Tag as AntennaModel);
                                // Links to antennas of the same area add no share of mics, only
                                // the base per-link amount below.
                                if (antMM.AreaNumber == antM.AreaNumber)
                                {
                                    intSameMicTotalCount = 0;
                                }
                                else
                                {
                                    #region 获取相同麦显示的区域的总人数
                                    // Finds antMM's area, counts its antennas and takes its
                                    // MicCount, so the division below spreads that area's mics
                                    // across its antennas.
                                    AreaModel areaAntM = null;
                                    foreach (var itemm in this._listArea)
                                    {
                                        areaAntM = itemm.Tag as AreaModel;
                                        if (antMM.AreaNumber == areaAntM.Number)
                                        {
                                            for (int k = 1; k <= this._listAnt.Count; k++)
                                            {
                                                if ((this._listAnt[k - 1].Tag as AntennaModel).AreaNumber == areaAntM.Number)
                                                {
                                                    intSameMicAntCount++;
                                                    intSameMicTotalCount = areaAntM.MicCount;
                                                }
                                            }
                                        }
                                    }
                                    #endregion
                                }

                                // A pair missing from _listAnalysis gives null, and the lifted
                                // comparison below is then false, so the pair adds nothing.
                                double? lnm = GetLNM(n, m);
                                #region 活跃线阵，连接器的分析
                                if (lnm > dbLimit)
                                {
                                    // Base amount per counted link: 1 in SR100 areas, 4 when n is
                                    // a 200A-type antenna, otherwise 2.
                                    if (area.AreaType == AreaType.SR100)
                                    {
                                        countAnt += 1;
                                    }
                                    else
                                    {
                                        if (antM.AntennaType == AntennaType.Antenna200A || antM.AntennaType == AntennaType.Main200A || antM.AntennaType == AntennaType.StandAlone200A || antM.AntennaType == AntennaType.Sub200A)
                                        {
                                            countAnt += 4;
                                        }
                                        else
                                        {
                                            countAnt += 2;
                                        }
                                    }
                                    #region 区域会话配置表
                                    if (intSameMicAntCount > 0)
                                    {
                                        // Integer division: an area with 7 mics on 2 antennas adds
                                        // 3 per link.
                                        countAnt += intSameMicTotalCount / intSameMicAntCount;
                                    }
                                    #endregion

                                }
                                #endregion

                            }
                            #region 选中进行麦配置
                            // AsDown and AsUp are added once per antenna, after its neighbours.
                            if (antM.AsDown)
                            {
                                // Each flag adds 1 in SR100 areas and 2 otherwise, so an antenna
                                // with both adds up to 4.
                                if (area.AreaType == AreaType.SR100)
                                {
                                    countAnt += 1;
                                }
                                else
                                {
                                    countAnt += 2;
                                }
                            }

                            if (antM.AsUp)
                            {

                                if (area.AreaType == AreaType.SR100)
                                {
                                    countAnt += 1;
                                }
                                else
                                {
                                    countAnt += 2;
                                }
                            }
                            #endregion
                        }
                        // Added for every n, even antennas of other areas. Example: a non-SR100
                        // area with 4 mics whose Main200 antenna hears only one antenna of an area
                        // with 6 mics on 2 antennas gives 2 + 3 + 4 = 9.
                        countAnt += area.MicCount;
                        // The first antenna over the limit marks the area and ends the scan of
                        // this area; other areas still run. An antenna within the limit sets
                        // MicErr false, which lasts only if no later antenna exceeds.
                        if (countAnt > iSlim)
                        {
                            area.MicErr = true;
                            flag = true;
                            // isPHSNG is set only while null, to whether the exceeding antenna is
                            // more than 12 over; once non-null it is kept. E.g. iSlim 16 and
                            // countAnt 30 give true.
                            if (isPHSNG != null)
                            {
                                break;
                            }
                            else
                            {
                                isPHSNG = countAnt > iSlim + 12;
                            }
                            break;
                        }
                        else
                        {
                            area.MicErr = false;
                        }
                    }
                }
            }
            return flag;
        }

        /// <summary>
        /// Linear search for the first row with FromN == n and ToM == m; null when m is null or no
        /// row matches. Callers compare with lifted operators, so null acts as no link. The ToM = 0
        /// rows added in MicAnalysis answer the 0 sentinel keys.
        /// </summary>
        private double? GetLNM(int n, int? m)
        {
            if (m == null)
            {
                return null;
            }
            foreach (var item in _listAnalysis)
            {
                if (item.FromN == n && item.ToM == m)
                {
                    return item.LNM;
                }
            }
            return null;
        }

        /// <summary>
        /// 分析结果
        /// </summary>
        /// <param name="isErrLocation">发生位置错误</param>
        /// <param name="isErrMicCount">发生人数错误</param>
        /// <param name="isErrInterference">发生同步失败错误</param>
        /// <returns>是否分析通过返回true，否则返回false</returns>
        public bool MicAnalysis(ref bool isErrLocation, ref bool isErrMicCount, ref bool isErrInterference)
        {
            // Returns before any analysis when the input check fails, with its error flags already
            // set by CheckAntennaInput.
            bool ok = CheckAntennaInput(ref isErrLocation, ref isErrMicCount);
            if (!ok)
            {
                return ok;
            }
            // Runs before the LNM lookups below.
            AntennaLossAnalysis1();
            #region 变量定义

            // Each dictionary maps a 1-based ordinal to a 1-based _listAnt index. Key 0 holds 0 as
            // a sentinel, so loops over l = 0..count include it. subSR100Dics collects Main100 and
            // Main152 antennas.
            int subCount = 0;
            Dictionary<int, int> subSR100Dics = new Dictionary<int, int>();
            subSR100Dics.Add(subCount, 0);

            int mainCount = 0;
            Dictionary<int, int> mainSR200Dics = new Dictionary<int, int>();
            mainSR200Dics.Add(mainCount, 0);

            int syncCount = 0;
            Dictionary<int, int> syncSR200Dics = new Dictionary<int, int>();
            syncSR200Dics.Add(syncCount, 0);

            // maxLNM is a running maximum per area, reset for each area, not per antenna. -120 is
            // also the LNM given to the ToM = 0 rows below.
            double? maxLNM = -120;
            // Stays true only when every antenna is SR152, or there are none; read by the Japanese
            // interference check.
            bool isNotSR = true;

            #endregion

            #region 基础数据初始化
            for (int i = 1; i <= _listAnt.Count; i++)
            {
                // Adds a row from each antenna to index 0 with LNM -120, so GetLNM(n, 0) for a
                // sentinel key returns -120. lnm > maxLNM is then false, because maxLNM never
                // drops below -120, and the "- 1" index lookup is not reached for key 0.
                _listAnalysis.Add(new AnalysisModel()
                {
                    FromN = i,
                    ToM = 0,
                    LNM = maxLNM
                });

                AntennaModel antModel = _listAnt[i - 1].Tag as AntennaModel;
                if (IsSR200(antModel))
                {
                    isNotSR = false;
                    // Main200 and Main200A go to mainSR200Dics and Sync200 to syncSR200Dics; other
                    // SR200 types are not collected.
                    if (antModel.AntennaType == AntennaType.Main200A || antModel.AntennaType == AntennaType.Main200)
                    {
                        mainCount++;
                        mainSR200Dics.Add(mainCount, i);
                    }
                    else if (antModel.AntennaType == AntennaType.Sync200)
                    {
                        syncCount++;
                        syncSR200Dics.Add(syncCount, i);
                    }

                }
                else
                {
                    // Any antenna that is not SR152 clears isNotSR here; Main100 and Main152 both
                    // go to subSR100Dics.
                    if (!IsSR152(antModel))
                    {
                        isNotSR = false;
                    }
                    if (antModel.AntennaType == AntennaType.Main100 || antModel.AntennaType == AntennaType.Main152)
                    {
                        subCount++;
                        subSR100Dics.Add(subCount, i);
                    }
                }
            }
            #endregion

            foreach (var item in _listArea)
            {
                #region 变量初始化
                maxLNM = -120;
                AreaModel area = item.Tag as AreaModel;
                // Async ends as null when no antenna is in the area, the own area number for a
                // main or sync antenna, the source area of the strongest qualifying link for a Sub
                // antenna, or 0 when no link reached inRL3. Later antennas in the same area can
                // overwrite earlier values.
                area.Async = null;
                #endregion
                for (int n = 1; n <= this._listAnt.Count; n++)
                {
                    AntennaModel antModel = (this._listAnt[n - 1].Tag as AntennaModel);
                    if (antModel.AreaNumber == area.Number)
                    {
                        double inRL1;
                        double inRL2;
                        double inRL3;
                        #region 获取天线的原始接受值
                        // SR200 antennas use the *_2 thresholds, SR152 and SR100 the *_1 ones;
                        // inRL3 is the minimum LNM for a source, and inRL1/inRL2 bound High and
                        // Middle.
                        if (IsSR200(antModel))
                        {
                            #region 设置/获得对应阈值的参数值
                            inRL1 = IsImportPrj ? Properties.Settings.Default.PrjRl1_2 : Properties.Settings.Default.AppRl1_2;
                            inRL2 = IsImportPrj ? Properties.Settings.Default.PrjRl2_2 : Properties.Settings.Default.AppRl2_2;
                            inRL3 = IsImportPrj ? Properties.Settings.Default.PrjRl3_2 : Properties.Settings.Default.AppRl3_2;
                            #endregion
                            if (antModel.AntennaType == AntennaType.Main200A || antModel.AntennaType == AntennaType.Main200 || antModel.AntennaType == AntennaType.Sync200)
                            {
                                area.Async = area.Number;
                            }
                            else if (antModel.AntennaType == AntennaType.Sub200A || antModel.AntennaType == AntennaType.Sub200)
                            {
                                #region 计算出SR100天线的场强最大值
                                // A Sub200 antenna takes the strongest link among Main100/Main152,
                                // Main200/Main200A and Sync200 antennas that beats maxLNM and
                                // reaches inRL3. Otherwise, while maxLNM is still below inRL3,
                                // Async is reset to 0. E.g. with inRL3 -85, a link of -90 gives 0
                                // and a later -80 sets that area with maxLNM -80.
                                for (int l = 0; l <= subCount; l++)
                                {
                                    double? lnm = GetLNM(n, subSR100Dics[l]);
                                    if (lnm > maxLNM && lnm >= inRL3)
                                    {
                                        // Async stores the source antenna's area number, not its
                                        // index.
                                        area.Async = (this._listAnt[subSR100Dics[l] - 1].Tag as AntennaModel).AreaNumber;
                                        maxLNM = lnm;
                                    }
                                    else if (maxLNM < inRL3)
                                    {
                                        area.Async = 0;
                                    }
                                }
                                #endregion
                                #region 计算出Main200A Main200天线的场强最大值
                                for (int l = 0; l <= mainCount; l++)
                                {
                                    double? lnm = GetLNM(n, mainSR200Dics[l]);
                                    if (lnm > maxLNM && lnm >= inRL3)
                                    {
                                        area.Async = (this._listAnt[mainSR200Dics[l] - 1].Tag as AntennaModel).AreaNumber;
                                        maxLNM = lnm;
                                    }
                                    else if (maxLNM < inRL3)
                                    {
                                        area.Async = 0;
                                    }
                                }
                                #endregion
                                #region 计算出Sync200天线的场强最大值
                                for (int l = 0; l <= syncCount; l++)
                                {
                                    double? lnm = GetLNM(n, syncSR200Dics[l]);
                                    if (lnm > maxLNM && lnm >= inRL3)
                                    {
                                        area.Async = (this._listAnt[syncSR200Dics[l] - 1].Tag as AntennaModel).AreaNumber;
                                        maxLNM = lnm;
                                    }
                                    else if (maxLNM < inRL3)
                                    {
                                        area.Async = 0;
                                    }
                                }
                                #endregion

                            }
                        }
                        else if (IsSR152(antModel))
                        {
                            #region 设置/获得对应阈值的参数值
                            inRL1 = IsImportPrj ? Properties.Settings.Default.PrjRl1_1 : Properties.Settings.Default.AppRl1_1;
                            inRL2 = IsImportPrj ? Properties.Settings.Default.PrjRl2_1 : Properties.Settings.Default.AppRl2_1;
                            inRL3 = IsImportPrj ? Properties.Settings.Default.PrjRl3_1 : Properties.Settings.Default.AppRl3_1;
                            #endregion
                            if (antModel.AntennaType == AntennaType.Main152)
                            {
                                area.Async = area.Number;
                            }
                            else if (antModel.AntennaType == AntennaType.Sub152)
                            {
                                #region 计算出SR152天线的场强最大值
                                // Sub152 scans the same three lists as Sub200, but with the *_1
                                // thresholds.
                                for (int l = 0; l <= subCount; l++)
                                {
                                    double? lnm = GetLNM(n, subSR100Dics[l]);
                                    if (lnm > maxLNM && lnm >= inRL3)
                                    {
                                        area.Async = (this._listAnt[subSR100Dics[l] - 1].Tag as AntennaModel).AreaNumber;
                                        maxLNM = lnm;
                                    }
                                    else if (maxLNM < inRL3)
                                    {
                                        area.Async = 0;
                                    }
                                }
                                #endregion
                                #region 计算出Main152天线的场强最大值
                                for (int l = 0; l <= mainCount; l++)
                                {
                                    double? lnm = GetLNM(n, mainSR200Dics[l]);
                                    if (lnm > maxLNM && lnm >= inRL3)
                                    {
                                        area.Async = (this._listAnt[mainSR200Dics[l] - 1].Tag as AntennaModel).AreaNumber;
                                        maxLNM = lnm;
                                    }
                                    else if (maxLNM < inRL3)
                                    {
                                        area.Async = 0;
                                    }
                                }
                                #endregion
                                #region 计算出Sync152天线的场强最大值
                                for (int l = 0; l <= syncCount; l++)
                                {
                                    double? lnm = GetLNM(n, syncSR200Dics[l]);
                                    if (lnm > maxLNM && lnm >= inRL3)
                                    {
                                        area.Async = (this._listAnt[syncSR200Dics[l] - 1].Tag as AntennaModel).AreaNumber;
                                        maxLNM = lnm;
                                    }
                                    else if (maxLNM < inRL3)
                                    {
                                        area.Async = 0;
                                    }
                                }
                                #endregion
                            }

                        }
                        else
                        {
                            #region 设置/获得对应阈值的参数值
                            inRL1 = IsImportPrj ? Properties.Settings.Default.PrjRl1_1 : Properties.Settings.Default.AppRl1_1;
                            inRL2 = IsImportPrj ? Properties.Settings.Default.PrjRl2_1 : Properties.Settings.Default.AppRl2_1;
                            inRL3 = IsImportPrj ? Properties.Settings.Default.PrjRl3_1 : Properties.Settings.Default.AppRl3_1;
                            #endregion
                            if (antModel.AntennaType == AntennaType.Main100)
                            {
                                area.Async = area.Number;
                            }
                            else if (antModel.AntennaType == AntennaType.Sub100)
                            {
                                #region 计算出编号的天线的场强最大值
                                // Sub100 considers only Main100 and Main152 antennas.
                                for (int l = 0; l <= subCount; l++)
                                {
                                    double? lnm = GetLNM(n, subSR100Dics[l]);
                                    if (lnm > maxLNM && lnm >= inRL3)
                                    {
                                        area.Async = (this._listAnt[subSR100Dics[l] - 1].Tag as AntennaModel).AreaNumber;
                                        maxLNM = lnm;
                                    }
                                    else if (maxLNM < inRL3)
                                    {
                                        area.Async = 0;
                                    }
                                }
                                #endregion
                            }
                        }
                        #endregion
                        #region 根据计算出的场强最大值的范围，来设置天线的LVL
                        // Uses the area's running maxLNM, so a main or sync antenna, which does
                        // not update it, gets its level from earlier antennas in the area or from
                        // -120. E.g. with inRL1 -60 and inRL2 -80, -70 gives Middle.
                        if (maxLNM >= inRL1)
                        {
                            antModel.Alvl = PowerLvl.High;
                        }
                        else if (maxLNM >= inRL2 && maxLNM < inRL1)
                        {
                            antModel.Alvl = PowerLvl.Middle;
                        }
                        else if (maxLNM < inRL2)
                        {
                            antModel.Alvl = PowerLvl.Low;
                        }
                        #endregion
                    }
                }
            }

            #region 设置SR100，/SR152 Sub天线的LVL
            // Every kind of Sub antenna goes through SetAntennaLvl after the area loop, so it runs
            // with Async and Alvl already set for all areas.
            for (int i = 1; i <= _listAnt.Count; i++)
            {
                AntennaModel antModel = _listAnt[i - 1].Tag as AntennaModel;
                if (antModel.AntennaType == AntennaType.Sub200A || antModel.AntennaType == AntennaType.Sub200 || antModel.AntennaType == AntennaType.Sub100 || antModel.AntennaType == AntennaType.Sub152)
                {
                    #region  区域会话配置表
                    SetAntennaLvl(_listAnt[i - 1]);
                    #endregion
                }
            }
            #endregion
            // Refreshes captions; each area's Canvas holds its caption TextBlock as child 0.
            foreach (var item in _listArea)
            {
                AreaModel area = item.Tag as AreaModel;
                Canvas canvas = item.Content as Canvas;
                TextBlock tbk = canvas.Children[0] as TextBlock;
                // Keeps only the first line, dropping a second line written by an earlier run.
                tbk.Text = tbk.Text.Split('\n')[0]; //清除原有的数据
                // Null and 0 both fail this test, so areas without a source keep only the first
                // line.
                if (area.Async > 0)
                {
                    // Rebuilds the caption with the area number and a second line with the source
                    // area number, labels taken from Common.GetWord.
                    tbk.Text = Common.GetWord("wID_1054") + area.Number;
                    tbk.Text += "\n" + Common.GetWord("wID_1158") + area.Async;
                    // Measured with unlimited size to get its natural size, then centred
                    // horizontally and placed at the bottom of the area.
                    tbk.Measure(new System.Windows.Size(double.PositiveInfinity, double.PositiveInfinity));
                    Size tbkSize = tbk.DesiredSize;
                    Canvas.SetLeft(tbk, (item.Width - tbkSize.Width) / 2);
                    Canvas.SetTop(tbk, item.Height - tbkSize.Height);
                }
            }
            #region 分析是否需要提示不能同步
            // Japanese only: StandAlone100 and StandAlone200 antennas, and StandAlone152 unless
            // every antenna is SR152, must not hear any antenna of another area above their Rl1
            // threshold.
            if (Common.ToolLanguage == Language.JP)
            {
                for (int i = 1; i <= this._listAnt.Count; i++)
                {
                    AntennaModel antModel = (this._listAnt[i - 1].Tag as AntennaModel);
                    double minLNM = 0;
                    if (IsSR200(antModel))
                    {
                        // SR200 antennas use Rl1_2, all others Rl1_1.
                        minLNM = IsImportPrj ? Properties.Settings.Default.PrjRl1_2 : Properties.Settings.Default.AppRl1_2;
                    }
                    else
                    {
                        minLNM = IsImportPrj ? Properties.Settings.Default.PrjRl1_1 : Properties.Settings.Default.AppRl1_1;
                    }
                    if (antModel.AntennaType == AntennaType.StandAlone100 || antModel.AntennaType == AntennaType.StandAlone200 || (antModel.AntennaType == AntennaType.StandAlone152 && !isNotSR))
                    {
                        for (int j = 1; j <= this._listAnt.Count; j++)
                        {
                            AntennaModel antModelJ = (this._listAnt[j - 1].Tag as AntennaModel);
                            // Pairs within the same area, which include i with itself, are
                            // skipped.
                            if (antModel.AreaNumber == antModelJ.AreaNumber)
                            {
                                //跳过测试同一个区域或自身
                            }
                            else
                            {
                                if (i == j)
                                {
                                    continue;
                                }
                                double? lnm = GetLNM(i, j);
                                // The first offending link marks the antenna's area and ends the
                                // scan for this i. Remaining standalone antennas are still
                                // checked, so several areas can be marked.
                                if (lnm > minLNM)
                                {
                                    SetErrAreaStyle(GetAreaByAntenna(antModel.AreaNumber));
                                    ok = false;
                                    isErrInterference = true;
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            #endregion
            // ok is true here unless the interference check failed, since the input check has
            // already passed.
            return ok;
        }

        /// <summary>
        /// Returns the first area control in _listArea whose AreaModel.Number matches, or null when
        /// none does.
        /// </summary>
        private ContentControl GetAreaByAntenna(int areaNumber)
        {
            foreach (var item in _listArea)
            {
                if ((item.Tag as AreaModel).Number == areaNumber)
                {
                    return item;
                }
            }
            return null;

        }
    }
}
