/*
 * Checks and adjusts antenna layouts on the design canvas, and computes a signal loss for each
 * pair of antennas. CheckAntennaInput runs three passes over _listArea and paints the border of
 * any failing area red. MicAnalysisNG re-runs placement for one area with a limit taken either
 * from GetDlim or from the area's size. AntennaLossAnalysis and AntennaLossAnalysis1 rebuild
 * _listAnt and _listAnalysis on each call, adding the wall losses of every area edge the
 * connecting line crosses; CheckIntersect and Cross find those crossings. Canvas distances are
 * multiplied by _ex before they are compared with limits that GetDlim reads from application
 * settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace EasyWxDesign
{
    /// <summary>
    /// 天线布局分析
    /// </summary>
    public partial class Arithmetic
    {
        #region 分析

        /// <summary>
        /// 排除麦位置不合理
        /// </summary>
        /// <param name="listAnt"></param>
        private bool MicAnalysisNG(ContentControl area, AreaModel areaModel, RecAreaModel recModel, List<AntennaModel> listAnt, List<RecAreaModel> listResult)
        {
            //麦数大于5
            if (areaModel.MicCount > 5)
            {
                //判断是不是边缘区域
                if (!areaModel.IsBorder)//不是边缘
                {
                    // A non-border area with more than five mics drops its antennas from listAnt,
                    // then calls Proc1 with the fixed _parameter5. The Proc5 result is returned
                    // directly, with none of the retries used in the other branches.
                    RemoveAntenna(listAnt, areaModel);
                    Proc1(_parameter5, area, areaModel, recModel, listResult, listAnt, false);
                    return Proc5(listAnt);
                }

                //是边缘区域
                double parameter6 = recModel.DlimSR200;
                // A property cannot be passed by ref, so DlimSR200 is copied to a local. recModel
                // is updated only when GetDlim returns true; a false result falls through to the
                // final return true.
                if (GetDlim(ref parameter6, Common.GetDlim.DownOne, true))
                {
                    recModel.DlimSR200 = parameter6;
                    // This area's antennas are removed before Proc2 is called with the new limit,
                    // so the old set for the area is gone when Proc2 runs.
                    RemoveAntenna(listAnt, areaModel);
                    Proc2(parameter6, area, areaModel, recModel, listResult, listAnt);
                    if (Proc5(listAnt))
                    {
                        // Retry: the recursive call re-reads recModel.DlimSR200, which now holds
                        // the value from GetDlim, and repeats until GetDlim or Proc5 returns
                        // false. If Proc5 returns false here, control reaches the final return
                        // true.
                        return MicAnalysisNG(area, areaModel, recModel, listAnt, listResult);
                    }
                }
            }
            //麦数大于3
            else if (areaModel.MicCount > 3)
            {
                // Four or five mics: a non-border area tries a new limit starting from DlimSR200,
                // while a border area takes a starting value from its own width or height.
                if (!areaModel.IsBorder)
                {
                    // Copied out of DlimSR200 because a property cannot be passed by ref. GetDlim
                    // in DownOne mode may change the value, and it is written back to recModel
                    // before Proc1 runs.
                    double parameter6 = recModel.DlimSR200;
                    if (GetDlim(ref parameter6, Common.GetDlim.DownOne, true))
                    {
                        recModel.DlimSR200 = parameter6;
                        RemoveAntenna(listAnt, areaModel);
                        // Proc1 gets the same false last argument as in the branch above, but here
                        // it receives the limit from GetDlim instead of _parameter5.
                        Proc1(parameter6, area, areaModel, recModel, listResult, listAnt, false);

                        // RemoveAntenna does not touch recModel, so a mismatch here comes from the
                        // Proc1 call. In that case the method returns true at once and skips
                        // Proc4, Proc5 and the retry.
                        if (recModel.DlimSR200 != parameter6)
                        {
                            return true;
                        }

                        // Proc4 works on listAnt before Proc5 decides whether another pass with
                        // the next limit is needed.
                        Proc4(listAnt);
                        if (Proc5(listAnt))
                        {
                            return MicAnalysisNG(area, areaModel, recModel, listAnt, listResult);
                        }
                    }
                }
                else
                {
                    double parameter6 = 0;
                    // Mics on the top or bottom, or All in an area narrower than it is tall, take
                    // the limit from the width; all other cases use the height.
                    if (areaModel.MicLocation == Common.MicLocation.Top || areaModel.MicLocation == Common.MicLocation.Bottom || (areaModel.MicLocation == Common.MicLocation.All && area.Width < area.Height))
                    {
                        // Example: a Top area 400 wide with _ex at 0.01 starts from 4 before
                        // GetDlim adjusts it.
                        parameter6 = area.Width * _ex;
                    }
                    else
                    {
                        parameter6 = area.Height * _ex;
                    }

                    // Unlike the other branches, the starting value comes from the area and
                    // GetDlim runs in Default mode. The result goes to Proc2 without being stored
                    // in recModel, and nothing is retried.
                    if (GetDlim(ref parameter6, Common.GetDlim.Default, true))
                    {
                        RemoveAntenna(listAnt, areaModel);
                        Proc2(parameter6, area, areaModel, recModel, listResult, listAnt);
                        return Proc5(listAnt);
                    }
                }
            }

            // Reached when MicCount is 3 or less, or when a GetDlim or Proc5 call above returned
            // false without the method returning there. All of these cases report true.
            return true;
        }

        /// <summary>
        /// 去除天线
        /// </summary>
        /// <param name="listAnt"></param>
        /// <param name="areaModel"></param>
        private void RemoveAntenna(List<AntennaModel> listAnt, AreaModel areaModel)
        {
            // Walks from the end so that RemoveAt does not shift entries not yet visited. Every
            // antenna whose AreaNumber equals the area's Number is removed; an empty list is left
            // unchanged.
            for (int i = listAnt.Count - 1; i >= 0; i--)
            {
                if (listAnt[i].AreaNumber == areaModel.Number)
                {
                    listAnt.RemoveAt(i);
                }
            }
        }
        #endregion

        #region 算法判断

        /// <summary>
        /// 检查天线布置是否合理
        /// True：正常
        /// False：异常
        /// </summary>
        /// <param name="isErrLocation">天线位置异常</param>
        /// <param name="isErrMicCount">天线数量异常</param>
        /// <returns></returns>
        private bool CheckAntennaInput(ref bool isErrLocation, ref bool isErrMicCount)
        {
            // ret is ANDed over three passes, so every failing area gets marked instead of the
            // check stopping at the first. The passes check spacing between SR200 antennas,
            // antenna distance to area corners, and antenna type and count per area. The ref flags
            // are only ever set to true here, never cleared. The spacing pass sets neither flag,
            // the corner pass sets isErrLocation, and only the count limit sets isErrMicCount.
            bool ret = true;

            #region 检查天线之间和边缘区域的距离是否合理

            // Spacing pass: only areas whose IsSR200 is set are checked.
            foreach (ContentControl area in _listArea)
            {
                // Each control's Tag holds its AntennaModel, which the loops below cast out.
                List<ContentControl> listAnt = GetAntennaListByArea(area);
                AreaModel areaModel = area.Tag as AreaModel;

                if (areaModel.IsSR200)
                {
                    foreach (ContentControl antenna in listAnt)
                    {
                        areaModel.Async = null;
                        AntennaModel antModel = antenna.Tag as AntennaModel;
                        // dlim already includes the √2 factor applied in GetDlim.
                        double dlim = GetDlim(antModel);

                        //判断自动调节引起的麦之间太近报错
                        //左方向
                        if (areaModel.MicLocation == Common.MicLocation.All || areaModel.MicLocation == Common.MicLocation.Left || areaModel.MicLocation == Common.MicLocation.Bottom || areaModel.MicLocation == Common.MicLocation.Top)
                        {
                            // Left check, skipped when mics sit on Right. LocationX is measured
                            // from the area's left edge, so an antenna more than half a dlim from
                            // that edge needs another antenna strictly to its left within dlim.
                            // Example with _ex 1 and dlim 10: LocationX 8 exceeds 5, so some
                            // antenna whose main-canvas X is at most 10 smaller must exist.
                            if (antModel.LocationX * _ex > dlim / 2)
                            {
                                bool flag = false;
                                foreach (ContentControl c in listAnt)
                                {
                                    AntennaModel a = c.Tag as AntennaModel;
                                    // Only the X offset is compared and the other antenna's Y is
                                    // ignored. The antenna never matches itself because of the
                                    // strict >.
                                    if (antModel.LocationByMainCanvasX > a.LocationByMainCanvasX && (antModel.LocationByMainCanvasX - a.LocationByMainCanvasX) * _ex <= dlim)
                                    {
                                        flag = true;
                                        break;
                                    }
                                }
                                if (!flag)
                                {
                                    ret = false;
                                    SetErrAreaStyle(area);
                                    // continue skips the remaining directions for this antenna
                                    // once one has failed.
                                    continue;
                                }
                            }
                        }
                        //右方向
                        if (areaModel.MicLocation == Common.MicLocation.All || areaModel.MicLocation == Common.MicLocation.Right || areaModel.MicLocation == Common.MicLocation.Bottom || areaModel.MicLocation == Common.MicLocation.Top)
                        {
                            // Right check, skipped when mics sit on Left. It mirrors the left
                            // check using the distance to the right edge, Width minus LocationX.
                            if ((area.Width - antModel.LocationX) * _ex > dlim / 2)
                            {
                                bool flag = false;
                                foreach (ContentControl c in listAnt)
                                {
                                    AntennaModel a = c.Tag as AntennaModel;
                                    if (antModel.LocationByMainCanvasX < a.LocationByMainCanvasX && (a.LocationByMainCanvasX - antModel.LocationByMainCanvasX) * _ex <= dlim)
                                    {
                                        flag = true;
                                        break;
                                    }
                                }
                                if (!flag)
                                {
                                    ret = false;
                                    SetErrAreaStyle(area);
                                    continue;
                                }
                            }
                        }

                        //下方向
                        if (areaModel.MicLocation == Common.MicLocation.All || areaModel.MicLocation == Common.MicLocation.Right || areaModel.MicLocation == Common.MicLocation.Left || areaModel.MicLocation == Common.MicLocation.Bottom)
                        {
                            // Down check, skipped when mics sit on Top. It uses the distance to
                            // the bottom edge and looks for a neighbour below within dlim,
                            // comparing Y only.
                            if ((area.Height - antModel.LocationY) * _ex > dlim / 2)
                            {
                                bool flag = false;
                                foreach (ContentControl c in listAnt)
                                {
                                    AntennaModel a = c.Tag as AntennaModel;
                                    if (antModel.LocationByMainCanvasY < a.LocationByMainCanvasY && (a.LocationByMainCanvasY - antModel.LocationByMainCanvasY) * _ex <= dlim)
                                    {
                                        flag = true;
                                        break;
                                    }
                                }
                                if (!flag)
                                {
                                    ret = false;
                                    SetErrAreaStyle(area);
                                    continue;
                                }
                            }
                        }
                        //上方向
                        if (areaModel.MicLocation == Common.MicLocation.All || areaModel.MicLocation == Common.MicLocation.Right || areaModel.MicLocation == Common.MicLocation.Left || areaModel.MicLocation == Common.MicLocation.Top)
                        {
                            // Up check, skipped when mics sit on Bottom. As the last direction it
                            // needs no continue.
                            if (antModel.LocationY * _ex > dlim / 2)
                            {
                                bool flag = false;
                                foreach (ContentControl c in listAnt)
                                {
                                    AntennaModel a = c.Tag as AntennaModel;
                                    if (antModel.LocationByMainCanvasY > a.LocationByMainCanvasY && (antModel.LocationByMainCanvasY - a.LocationByMainCanvasY) * _ex <= dlim)
                                    {
                                        flag = true;
                                        break;
                                    }
                                }
                                if (!flag)
                                {
                                    ret = false;
                                    SetErrAreaStyle(area);
                                }
                            }
                        }
                    }
                }
            }
            #endregion

            #region 检查天线与相交顶点的距离是否合理

            // Corner pass, run for every area and not only SR200 ones. For the first corner of
            // each side named by MicLocation, some antenna must lie within dlim/√2 after scaling.
            // Because GetDlim multiplied the setting by √2, this threshold equals the raw setting.
            // Example with _ex 1 and a setting of 5: an antenna at LocationX 3, LocationY 4 is 5
            // from the top-left corner and passes.
            foreach (ContentControl area in _listArea)
            {
                List<ContentControl> listAnt = GetAntennaListByArea(area);
                AreaModel areaModel = area.Tag as AreaModel;

                //左上
                if (areaModel.MicLocation == Common.MicLocation.Left || areaModel.MicLocation == Common.MicLocation.All)
                {
                    bool flag = false;
                    foreach (ContentControl ant in listAnt)
                    {
                        AntennaModel antModel = ant.Tag as AntennaModel;
                        double dlim = GetDlim(antModel);

                        //防止小于天线自动停靠区的判定错误
                        if (Math.Sqrt(Math.Pow(antModel.LocationX, 2) + Math.Pow(antModel.LocationY, 2)) * _ex <= dlim / Math.Sqrt(2))
                        {
                            flag = true;
                            break;
                        }
                    }

                    // The second corner is checked only when the first passed, so each side marks
                    // the area at most once. An area with no antennas fails the first corner.
                    if (!flag)
                    {
                        ret = false;
                        isErrLocation = true;
                        SetErrAreaStyle(area);
                    }
                    else
                    {
                        //左下
                        flag = false;
                        foreach (ContentControl ant in listAnt)
                        {
                            AntennaModel antModel = ant.Tag as AntennaModel;
                            double dlim = GetDlim(antModel);

                            // The bottom-left distance uses Height minus LocationY as the vertical
                            // offset.
                            if (Math.Sqrt(Math.Pow(antModel.LocationX, 2) + Math.Pow(area.Height - antModel.LocationY, 2)) * _ex <= dlim / Math.Sqrt(2))
                            {
                                flag = true;
                                break;
                            }
                        }

                        if (!flag)
                        {
                            ret = false;
                            isErrLocation = true;
                            SetErrAreaStyle(area);
                        }
                    }


                }
                //右上
                if (areaModel.MicLocation == Common.MicLocation.Right || areaModel.MicLocation == Common.MicLocation.All)
                {
                    // Right side: top-right, then bottom-right, using Width minus LocationX as the
                    // horizontal offset.
                    bool flag = false;
                    foreach (ContentControl ant in listAnt)
                    {
                        AntennaModel antModel = ant.Tag as AntennaModel;
                        double dlim = GetDlim(antModel);

                        if (Math.Sqrt(Math.Pow(area.Width - antModel.LocationX, 2) + Math.Pow(antModel.LocationY, 2)) * _ex <= dlim / Math.Sqrt(2))
                        {
                            flag = true;
                            break;
                        }
                    }

                    if (!flag)
                    {
                        ret = false;
                        isErrLocation = true;
                        SetErrAreaStyle(area);
                    }
                    else
                    {
                        //右下
                        flag = false;
                        foreach (ContentControl ant in listAnt)
                        {
                            AntennaModel antModel = ant.Tag as AntennaModel;
                            double dlim = GetDlim(antModel);

                            if (Math.Sqrt(Math.Pow(area.Width - antModel.LocationX, 2) + Math.Pow(area.Height - antModel.LocationY, 2)) * _ex <= dlim / Math.Sqrt(2))
                            {
                                flag = true;
                                break;
                            }
                        }

                        if (!flag)
                        {
                            ret = false;
                            isErrLocation = true;
                            SetErrAreaStyle(area);
                        }
                    }
                }
                //上左
                if (areaModel.MicLocation == Common.MicLocation.Top || areaModel.MicLocation == Common.MicLocation.All)
                {
                    // The Top side repeats the Left side's top-left test; with MicLocation All,
                    // each corner is tested by two of the four side checks.
                    bool flag = false;
                    foreach (ContentControl ant in listAnt)
                    {
                        AntennaModel antModel = ant.Tag as AntennaModel;
                        double dlim = GetDlim(antModel);

                        if (Math.Sqrt(Math.Pow(antModel.LocationX, 2) + Math.Pow(antModel.LocationY, 2)) * _ex <= dlim / Math.Sqrt(2))
                        {
                            flag = true;
                            break;
                        }
                    }

                    if (!flag)
                    {
                        ret = false;
                        isErrLocation = true;
                        SetErrAreaStyle(area);
                    }
                    else
                    {
                        //上右
                        flag = false;
                        foreach (ContentControl ant in listAnt)
                        {
                            AntennaModel antModel = ant.Tag as AntennaModel;
                            double dlim = GetDlim(antModel);

                            if (Math.Sqrt(Math.Pow(area.Width - antModel.LocationX, 2) + Math.Pow(antModel.LocationY, 2)) * _ex <= dlim / Math.Sqrt(2))
                            {
                                flag = true;
                                break;
                            }
                        }

                        if (!flag)
                        {
                            ret = false;
                            isErrLocation = true;
                            SetErrAreaStyle(area);
                        }
                    }
                }
                //下左
                if (areaModel.MicLocation == Common.MicLocation.Bottom || areaModel.MicLocation == Common.MicLocation.All)
                {
                    // Bottom side: bottom-left, then bottom-right, using Height minus LocationY.
                    bool flag = false;
                    foreach (ContentControl ant in listAnt)
                    {
                        AntennaModel antModel = ant.Tag as AntennaModel;
                        double dlim = GetDlim(antModel);

                        if (Math.Sqrt(Math.Pow(antModel.LocationX, 2) + Math.Pow(area.Height - antModel.LocationY, 2)) * _ex <= dlim / Math.Sqrt(2))
                        {
                            flag = true;
                            break;
                        }
                    }

                    if (!flag)
                    {
                        ret = false;
                        isErrLocation = true;
                        SetErrAreaStyle(area);
                    }
                    else
                    {
                        //下右
                        flag = false;
                        foreach (ContentControl ant in listAnt)
                        {
                            AntennaModel antModel = ant.Tag as AntennaModel;
                            double dlim = GetDlim(antModel);

                            if (Math.Sqrt(Math.Pow(area.Width - antModel.LocationX, 2) + Math.Pow(area.Height - antModel.LocationY, 2)) * _ex <= dlim / Math.Sqrt(2))
                            {
                                flag = true;
                                break;
                            }
                        }

                        if (!flag)
                        {
                            ret = false;
                            isErrLocation = true;
                            SetErrAreaStyle(area);
                        }
                    }
                }
            }


            #endregion

            #region S200只接8麦，S100只接4麦
            // Type and count pass: i counts, in list order, the antennas of this area that passed
            // the type test.
            foreach (ContentControl area in _listArea)
            {
                int i = 0;
                List<ContentControl> listAnt = GetAntennaListByArea(area);
                AreaModel areaModel = area.Tag as AreaModel;

                foreach (ContentControl antenna in listAnt)
                {
                    AntennaModel antModel = antenna.Tag as AntennaModel;

                    bool flag = IsSR200(antModel);
                    // An SR200 antenna must sit in an area that is neither SR100 nor SR152, and
                    // any other antenna must sit in an SR100 or SR152 area. A mismatch marks the
                    // area and stops at the first offender without setting isErrMicCount.
                    if (flag == (areaModel.AreaType != Common.AreaType.SR100 && areaModel.AreaType != Common.AreaType.SR152))
                    {
                        i++;
                    }
                    else
                    {
                        SetErrAreaStyle(area);
                        ret = false;
                        break;
                    }

                    // The limit follows the antenna's own type: more than 8 fails for SR200, more
                    // than 4 otherwise. Example: the fifth matching non-SR200 antenna in an SR100
                    // area makes i 5, which exceeds 4 and sets isErrMicCount.
                    if ((IsSR200(antModel) && i > 8)
                        || (!IsSR200(antModel) && i > 4))
                    {
                        SetErrAreaStyle(area);
                        ret = false;
                        isErrMicCount = true;
                        break;
                    }
                }
            }
            #endregion
            // false if any of the three passes marked any area.
            return ret;
        }

        #region 设置错误边框
        /// <summary>
        /// 设置错误边框
        /// </summary>
        /// <param name="area"></param>
        private void SetErrAreaStyle(ContentControl area)
        {
            // Marks the area only by colour; it does not record which check failed.
            area.BorderBrush = System.Windows.Media.Brushes.Red;
        }
        #endregion

        #region 获取允许调节距离
        /// <summary>
        /// 获取允许调节距离
        /// </summary>
        /// <param name="model">天线模型</param>
        /// <returns></returns>
        private double GetDlim(AntennaModel model)
        {
            // Prj* settings are used when IsImportPrj is set and App* settings otherwise. Every
            // value is multiplied by √2 before the antenna's power level picks one.
            double dlim = 0;
            double dlimLow = IsImportPrj ? Properties.Settings.Default.PrjDlimLow : Properties.Settings.Default.AppDlimLow;
            double dlimMiddle = IsImportPrj ? Properties.Settings.Default.PrjDlimMiddle : Properties.Settings.Default.AppDlimMiddle;
            double dlimHigh = IsImportPrj ? Properties.Settings.Default.PrjDlimHigh : Properties.Settings.Default.AppDlimHigh;
            double dlimMax = IsImportPrj ? Properties.Settings.Default.PrjDlimMax : Properties.Settings.Default.AppDlimMax;
            // In English mode only the four App values for SR200 and SR152 powers switch to their
            // EN variants. Prj values and SR100 values are the same in every language.
            if (Common.ToolLanguage == Common.Language.EN)
            {
                dlimLow = IsImportPrj ? Properties.Settings.Default.PrjDlimLow : Properties.Settings.Default.AppDlimLowEN;
                dlimMiddle = IsImportPrj ? Properties.Settings.Default.PrjDlimMiddle : Properties.Settings.Default.AppDlimMiddleEN;
                dlimHigh = IsImportPrj ? Properties.Settings.Default.PrjDlimHigh : Properties.Settings.Default.AppDlimHighEN;
                dlimMax = IsImportPrj ? Properties.Settings.Default.PrjDlimMax : Properties.Settings.Default.AppDlimMaxEN;
            }
            double dlimMinusTwo = IsImportPrj ? Properties.Settings.Default.PrjDlimMinusTwo : Properties.Settings.Default.AppDlimMinusTwo;
            double dlimMinusOne = IsImportPrj ? Properties.Settings.Default.PrjDlimMinusOne : Properties.Settings.Default.AppDlimMinusOne;
            double dlimZero = IsImportPrj ? Properties.Settings.Default.PrjDlimZero : Properties.Settings.Default.AppDlimZero;
            double dlimOne = IsImportPrj ? Properties.Settings.Default.PrjDlimOne : Properties.Settings.Default.AppDlimOne;
            double dlimTwo = IsImportPrj ? Properties.Settings.Default.PrjDlimTwo : Properties.Settings.Default.AppDlimTwo;

            // Example: a setting of 5 becomes about 7.071, and the corner check divides by √2
            // again to get back 5.
            dlimLow *= Math.Sqrt(2);
            dlimMiddle *= Math.Sqrt(2);
            dlimHigh *= Math.Sqrt(2);
            dlimMax *= Math.Sqrt(2);
            dlimMinusTwo *= Math.Sqrt(2);
            dlimMinusOne *= Math.Sqrt(2);
            dlimZero *= Math.Sqrt(2);
            dlimOne *= Math.Sqrt(2);
            dlimTwo *= Math.Sqrt(2);

            // SR200 and SR152 antennas pick by PowerSR200; a value other than the four listed
            // leaves dlim at 0.
            if (IsSR200(model) || IsSR152(model))
            {
                if (model.PowerSR200 == Common.PowerSR200.Low)
                {
                    dlim = dlimLow;
                }
                else if (model.PowerSR200 == Common.PowerSR200.Middle)
                {
                    dlim = dlimMiddle;
                }
                else if (model.PowerSR200 == Common.PowerSR200.High)
                {
                    dlim = dlimHigh;
                }
                else if (model.PowerSR200 == Common.PowerSR200.Max)
                {
                    dlim = dlimMax;
                }
            }
            else
            {
                // Other antennas pick by PowerSR100; the final else covers Two and any unlisted
                // value.
                if (model.PowerSR100 == Common.PowerSR100.MinusTwo)
                {
                    dlim = dlimMinusTwo;
                }
                else if (model.PowerSR100 == Common.PowerSR100.MinusOne)
                {
                    dlim = dlimMinusOne;
                }
                else if (model.PowerSR100 == Common.PowerSR100.Zero)
                {
                    dlim = dlimZero;
                }
                else if (model.PowerSR100 == Common.PowerSR100.One)
                {
                    dlim = dlimOne;
                }
                else
                {
                    dlim = dlimTwo;
                }
            }
            return dlim;
        }
        #endregion

        /// <summary>
        /// 天线衰减计算（天线步进版本）
        /// </summary>
        private void AntennaLossAnalysis()
        {
            // Replaces _listAnalysis and _listAnt on each call and builds one entry for every
            // ordered pair of antennas, self pairs included, so 3 antennas give 9 entries. FromN
            // and ToM are 1-based positions in _listAnt, not area or antenna numbers.
            _listAnalysis = new List<AnalysisModel>();
            _listAnt = GetAllAntennaList();
            for (int i = 1; i <= _listAnt.Count; i++)
            {
                AntennaModel aModel = _listAnt[i - 1].Tag as AntennaModel;
                // The inner loop also covers every index, so each pair appears in both directions,
                // each with its own ptx.
                for (int j = 1; j <= _listAnt.Count; j++)
                {
                    AntennaModel bModel = _listAnt[j - 1].Tag as AntennaModel;

                    // ptx comes from bModel, the antenna at position j on the ToM side of the
                    // pair.
                    double ptx = GetPtx(bModel);
                    //任意部署的麦克风T到R的距离
                    AnalysisModel analysisModel = new AnalysisModel()
                    {
                        FromN = i,
                        ToM = j,
                        DNM = Math.Sqrt(
                            Math.Pow(aModel.LocationByMainCanvasX - bModel.LocationByMainCanvasX, 2) + Math.Pow(aModel.LocationByMainCanvasY - bModel.LocationByMainCanvasY, 2))
                            * _ex
                    };

                    // A self pair keeps ptx unchanged. Otherwise ptx drops by 21.98 +
                    // 20·log10(DNM) + 16.03, a term that grows by 20 for each tenfold distance.
                    // Example: DNM 10 gives 21.98 + 20 + 16.03 = 58.01, so LdNM is ptx − 58.01.
                    analysisModel.LdNM = i == j ? ptx : ptx - (21.98 + 20 * Math.Log10(analysisModel.DNM) + 16.03);

                    #region 使用路径损失及墙壁损失
                    //同一区域
                    if (aModel.AreaNumber == bModel.AreaNumber)
                    {
                        //同一区域不存在墙壁之间的衰减。
                        analysisModel.LwNM = 0;
                    }
                    //不同区域
                    else
                    {
                        //判断区域与连接线的交点
                        foreach (ContentControl area in _listArea)
                        {
                            // Every area is tested, including the two antennas' own areas, and
                            // each side the connecting segment touches adds that side's loss.
                            // Because CheckIntersect counts touching ends, a segment passing
                            // exactly through a corner adds both sides that meet there.
                            Point p1Str = new Point(aModel.LocationByMainCanvasX, aModel.LocationByMainCanvasY);
                            Point p1End = new Point(bModel.LocationByMainCanvasX, bModel.LocationByMainCanvasY);

                            // Area corners are built in main-canvas coordinates from
                            // Canvas.GetLeft and GetTop so they match the antennas'
                            // LocationByMainCanvas values.
                            double areaLeft = Canvas.GetLeft(area);
                            double areaTop = Canvas.GetTop(area);

                            Point areaLT = new Point(areaLeft, areaTop);
                            Point areaRT = new Point(areaLeft + area.Width, areaTop);
                            Point areaRB = new Point(areaLeft + area.Width, areaTop + area.Height);
                            Point areaLB = new Point(areaLeft, areaTop + area.Height);

                            //判断下边
                            if (CheckIntersect(p1Str, p1End, areaLB, areaRB))
                            {
                                // Losses are added onto LwNM, so its starting value carries into
                                // the sum.
                                analysisModel.LwNM = analysisModel.LwNM + (area.Tag as AreaModel).LossBottom;
                            }
                            //判断右边
                            if (CheckIntersect(p1Str, p1End, areaRB, areaRT))
                            {
                                analysisModel.LwNM = analysisModel.LwNM + (area.Tag as AreaModel).LossRight;
                            }
                            //判断上边
                            if (CheckIntersect(p1Str, p1End, areaRT, areaLT))
                            {
                                analysisModel.LwNM = analysisModel.LwNM + (area.Tag as AreaModel).LossTop;
                            }
                            //判断左边
                            if (CheckIntersect(p1Str, p1End, areaLT, areaLB))
                            {
                                analysisModel.LwNM = analysisModel.LwNM + (area.Tag as AreaModel).LossLeft;
                            }

                        }
                    }

                    #endregion

                    // Final loss is the distance-based level minus the summed wall loss; for a
                    // same-area pair it is LdNM alone.
                    analysisModel.LNM = analysisModel.LdNM - analysisModel.LwNM;
                    _listAnalysis.Add(analysisModel);
                }
            }
        }

        /// <summary>
        /// 天线衰减计算（麦位置版本）
        /// </summary>
        private void AntennaLossAnalysis1()
        {
            // Builds the same pair matrix, distance term and wall-loss sum as AntennaLossAnalysis;
            // the only difference is that ptx comes from GetPtx1 instead of GetPtx. Each call also
            // replaces _listAnalysis and _listAnt.
            _listAnalysis = new List<AnalysisModel>();
            _listAnt = GetAllAntennaList();
            for (int i = 1; i <= _listAnt.Count; i++)
            {
                AntennaModel aModel = _listAnt[i - 1].Tag as AntennaModel;
                for (int j = 1; j <= _listAnt.Count; j++)
                {
                    AntennaModel bModel = _listAnt[j - 1].Tag as AntennaModel;

                    //任意部署的麦克风T到R的距离
                    double ptx = GetPtx1(bModel);
                    AnalysisModel analysisModel = new AnalysisModel()
                    {
                        FromN = i,
                        ToM = j,
                        DNM = Math.Sqrt(
                            Math.Pow(aModel.LocationByMainCanvasX - bModel.LocationByMainCanvasX, 2) + Math.Pow(aModel.LocationByMainCanvasY - bModel.LocationByMainCanvasY, 2))
                            * _ex
                    };

                    // The same example holds: a pair 10 apart gives ptx − 58.01, while a self pair
                    // keeps ptx.
                    analysisModel.LdNM = i == j ? ptx : ptx - (21.98 + 20 * Math.Log10(analysisModel.DNM) + 16.03);

                    #region 使用路径损失及墙壁损失
                    //同一区域
                    if (aModel.AreaNumber == bModel.AreaNumber)
                    {
                        //同一区域不存在墙壁之间的衰减。
                        analysisModel.LwNM = 0;
                    }
                    //不同区域
                    else
                    {
                        //判断区域与连接线的交点
                        foreach (ContentControl area in _listArea)
                        {
                            // Same wall test as the other pass: each side of each area hit by the
                            // segment adds its loss.
                            Point p1Str = new Point(aModel.LocationByMainCanvasX, aModel.LocationByMainCanvasY);
                            Point p1End = new Point(bModel.LocationByMainCanvasX, bModel.LocationByMainCanvasY);

                            double areaLeft = Canvas.GetLeft(area);
                            double areaTop = Canvas.GetTop(area);

                            Point areaLT = new Point(areaLeft, areaTop);
                            Point areaRT = new Point(areaLeft + area.Width, areaTop);
                            Point areaRB = new Point(areaLeft + area.Width, areaTop + area.Height);
                            Point areaLB = new Point(areaLeft, areaTop + area.Height);

                            //判断下边
                            if (CheckIntersect(p1Str, p1End, areaLB, areaRB))
                            {
                                analysisModel.LwNM = analysisModel.LwNM + (area.Tag as AreaModel).LossBottom;
                            }
                            //判断右边
                            if (CheckIntersect(p1Str, p1End, areaRB, areaRT))
                            {
                                analysisModel.LwNM = analysisModel.LwNM + (area.Tag as AreaModel).LossRight;
                            }
                            //判断上边
                            if (CheckIntersect(p1Str, p1End, areaRT, areaLT))
                            {
                                analysisModel.LwNM = analysisModel.LwNM + (area.Tag as AreaModel).LossTop;
                            }
                            //判断左边
                            if (CheckIntersect(p1Str, p1End, areaLT, areaLB))
                            {
                                analysisModel.LwNM = analysisModel.LwNM + (area.Tag as AreaModel).LossLeft;
                            }

                        }
                    }
                    #endregion

                    // Both passes write into the same _listAnalysis field, so whichever ran last
                    // decides its contents.
                    analysisModel.LNM = analysisModel.LdNM - analysisModel.LwNM;
                    _listAnalysis.Add(analysisModel);
                }
            }
        }
 
        /// <summary>
        /// 是否相交
        /// </summary>
        /// <param name="p1Str"></param>
        /// <param name="p1End"></param>
        /// <param name="p2Str"></param>
        /// <param name="p2End"></param>
        /// <returns>True:相交;False:不相交</returns>
        private bool CheckIntersect(Point p1Str, Point p1End, Point p2Str, Point p2End)
        {
            // A two-stage segment test. The four comparisons reject segments whose bounding boxes
            // do not overlap. The two straddle tests then reject when both ends of one segment lie
            // strictly on the same side of the other. Touching, shared endpoints and collinear
            // overlap return true, because zero cross products never meet the < 0 tests. Example:
            // (0,0)-(2,2) against (0,2)-(2,0) overlaps and straddles, giving true.
            if (Math.Max(p1Str.X, p1End.X) < Math.Min(p2Str.X, p2End.X))
            {
                return false;
            }
            if (Math.Max(p1Str.Y, p1End.Y) < Math.Min(p2Str.Y, p2End.Y))
            {
                return false;
            }

            if (Math.Max(p2Str.X, p2End.X) < Math.Min(p1Str.X, p1End.X))
            {
                return false;
            }
            if (Math.Max(p2Str.Y, p2End.Y) < Math.Min(p1Str.Y, p1End.Y))
            {
                return false;
            }
            // The product is negative only when p2Str and p2End lie strictly on the same side of
            // segment p1, so the segments cannot meet.
            if (Cross(p2Str, p1End, p1Str) * Cross(p1End, p2End, p1Str) < 0)
            {
                return false;
            }
            // Same test with the roles swapped: p1Str and p1End strictly on one side of segment
            // p2.
            if (Cross(p1Str, p2End, p2Str) * Cross(p2End, p1End, p2Str) < 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 叉积
        /// </summary>
        /// <param name="a">顶点</param>
        /// <param name="b">起始点</param>
        /// <param name="c">结束点</param>
        /// <returns></returns>
        private double Cross(Point a, Point b, Point c)
        {
            // 2D cross product of a−c and b−c, whose sign tells which side b lies on and is zero
            // when the points are collinear. Example: a (1,0), b (0,1), c (0,0) gives 1·1 − 0·0 =
            // 1.
            return (a.X - c.X) * (b.Y - c.Y) - (b.X - c.X) * (a.Y - c.Y);
        }

        /// <summary>
        /// 获取有源发射功率
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        private double GetPtx(AntennaModel model)
        {
            // Picks the transmit level for one antenna by the same power enums as GetDlim, using
            // Prj* settings when IsImportPrj is set and App* otherwise, without the √2 factor.
            double dlim = 0;
            if (IsSR200(model) || IsSR152(model))
            {
                // In English mode only the Low and Middle App values switch to EN variants; High
                // and Max use the same App value in every language.
                if (model.PowerSR200 == Common.PowerSR200.Low)
                {
                    dlim = Common.ToolLanguage == Common.Language.EN ? (IsImportPrj ? Properties.Settings.Default.PrjPtxLow : Properties.Settings.Default.AppPtxLowEN) : (IsImportPrj ? Properties.Settings.Default.PrjPtxLow : Properties.Settings.Default.AppPtxLow);
                }
                else if (model.PowerSR200 == Common.PowerSR200.Middle)
                {
                    dlim = Common.ToolLanguage == Common.Language.EN ? (IsImportPrj ? Properties.Settings.Default.PrjPtxMiddle : Properties.Settings.Default.AppPtxMiddleEN) : (IsImportPrj ? Properties.Settings.Default.PrjPtxMiddle : Properties.Settings.Default.AppPtxMiddle);
                }
                else if (model.PowerSR200 == Common.PowerSR200.High)
                {
                    dlim = IsImportPrj ? Properties.Settings.Default.PrjPtxHigh : Properties.Settings.Default.AppPtxHigh;
                }
                else
                {
                    // The final else covers Max and any other PowerSR200 value, so unlike GetDlim
                    // no branch leaves the value unset.
                    dlim = IsImportPrj ? Properties.Settings.Default.PrjPtxMax : Properties.Settings.Default.AppPtxMax;
                }
            }
            else
            {
                if (model.PowerSR100 == Common.PowerSR100.MinusTwo)
                {
                    dlim = IsImportPrj ? Properties.Settings.Default.PrjPtxMinusTwo : Properties.Settings.Default.AppPtxMinusTwo;
                }
                else if (model.PowerSR100 == Common.PowerSR100.MinusOne)
                {
                    dlim = IsImportPrj ? Properties.Settings.Default.PrjPtxMinusOne : Properties.Settings.Default.AppPtxMinusOne;
                }
                else if (model.PowerSR100 == Common.PowerSR100.Zero)
                {
                    dlim = IsImportPrj ? Properties.Settings.Default.PrjPtxZero : Properties.Settings.Default.AppPtxZero;
                }
                else if (model.PowerSR100 == Common.PowerSR100.One)
                {
                    dlim = IsImportPrj ? Properties.Settings.Default.PrjPtxOne : Properties.Settings.Default.AppPtxOne;
                }
                else
                {
                    // The final else covers Two and any unlisted PowerSR100 value.
                    dlim = IsImportPrj ? Properties.Settings.Default.PrjPtxTwo : Properties.Settings.Default.AppPtxTwo;
                }
            }
            return dlim;
        }
        #endregion
    }
}
