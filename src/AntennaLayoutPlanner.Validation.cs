/*
 * Checks antenna layouts inside rectangular area controls on a canvas, re-places antennas in an
 * area when needed, and builds a signal analysis for every pair of antennas. PlaceAntennasInArea
 * removes an area's antennas from the list, places them again (inside the area or on its border),
 * and may lower the Dlim step and call itself again while ValidateMicCounts accepts the result.
 * ValidateAntennaPlacement makes three passes over areaControls: edge coverage for SR200 areas,
 * corner coverage by MicLocation, and series and count limits; it marks failing rectangles red and
 * reports through its return value and two ref flags. GetPowerDlimThreshold and GetTransmitPower
 * map an antenna's power step to project or application settings. BuildPathAnalysis and
 * BuildPathAnalysisAlternate fill AnalysisResults and subtract the edge losses of each rectangle a
 * straight path crosses, using SegmentsIntersect and CrossProduct; all of these share
 * areaControls, antennaControls, AnalysisResults and Scale.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using EasyWxDesign;
using Properties = EasyWxDesign.Properties;

// <summary>
// 天线中心场强分析
// </summary>
public sealed partial class AntennaLayoutPlanner
{
    #region 方法

    /// <summary>
    /// 设置代表场强区域的矩形框
    /// </summary>
    /// <param name="cc">矩形控件</param>
    /// <param name="am">该矩形中的天线数据</param>
    /// <param name="ram">场强区域数据</param>
    /// <param name="aml">该矩形中的天线列表</param>
    /// <param name="rams">场强区域数据列表</param>
    /// <returns>返回场强区域是否已经无法改变大小=true，还能改变=false</returns>
    bool PlaceAntennasInArea(ContentControl cc, AreaModel am, RecAreaModel ram, List<AntennaModel> aml, List<RecAreaModel> rams)
    {
        //设置区域尺寸
        if (am.MicCount > 5)
        {
            //1、边框内按最小间距布置
            if (!am.IsBorder)
            {
                // The area's antennas come out of aml before placing again, so the list holds only
                // the new placement for am; they are matched by AreaNumber equal to am.Number.
                RemoveAntennasOfArea(aml, am);
                // More than five and not on the border: a grid at MinimumSpacing is tried once,
                // and the result is whatever ValidateMicCounts says of the updated list, with no
                // recursion on this path.
                TryPlaceGridAntennas(MinimumSpacing, cc, am, ram, rams, aml, false);
                return ValidateMicCounts(aml);
            }
            //2、边框上则减少一档
            double l = ram.DlimSR200;
            // l goes in by ref; only when AdjustDlimToStep returns true is the lowered value
            // written back to ram.DlimSR200, so the recursive call starts from the new step.
            if (AdjustDlimToStep(ref l, DesignState.GetDlim.DownOne, true))
            {
                ram.DlimSR200 = l;
                RemoveAntennasOfArea(aml, am);
                PlaceBorderAntennas(l, cc, am, ram, rams, aml);
                if (ValidateMicCounts(aml))
                {
                    // The recursion keeps lowering one step at a time while validation passes; if
                    // AdjustDlimToStep returns false or validation fails, control falls through to
                    // the final return true.
                    return PlaceAntennasInArea(cc, am, ram, aml, rams);
                }
            }
        }
        else if (am.MicCount > 3)
        {
            //四轴天线尺寸
            //1、边框内设为低功率
            if (!am.IsBorder)
            {
                double l = ram.DlimSR200;
                if (AdjustDlimToStep(ref l, DesignState.GetDlim.DownOne, true))
                {
                    ram.DlimSR200 = l;
                    RemoveAntennasOfArea(aml, am);
                    TryPlaceGridAntennas(l, cc, am, ram, rams, aml, false);
                    // If ram.DlimSR200 no longer equals l after the grid placement, the area's
                    // value changed during placement, and the method returns true without building
                    // or validating anything.
                    if (ram.DlimSR200 != l)
                    {
                        return true;
                    }
                    // Runs on the list after the new placement and before ValidateMicCounts.
                    BuildAnalysisMatrix(aml);
                    if (ValidateMicCounts(aml))
                    {
                        return PlaceAntennasInArea(cc, am, ram, aml, rams);
                    }
                    else
                    {
                        return true;
                    }
                }
                else
                {
                    return true;
                }
            }
            //2、边框内不能设为低功率，则减少一档
            else
            {
                // On the border with four or five mics, the side used is the width for Top or
                // Bottom, or for no location when the control is narrower than tall; otherwise the
                // height. Example: Null location, 40 by 60 gives l = 40 × Scale.
                double l = 0;
                if (am.MicLocation == DesignState.MicLocation.Top || am.MicLocation == DesignState.MicLocation.Bottom || (am.MicLocation == DesignState.MicLocation.Null && cc.Width < cc.Height))
                {
                    l = cc.Width * Scale;                        
                }
                else
                {
                    l = cc.Height * Scale;                        
                }
                // Uses the Default step rather than DownOne, and in this branch l is never stored
                // in ram.DlimSR200.
                if (AdjustDlimToStep(ref l, DesignState.GetDlim.Default, true))
                {
                    RemoveAntennasOfArea(aml, am);
                    PlaceBorderAntennas(l, cc, am, ram, rams, aml);
                    return ValidateMicCounts(aml);
                }
                else
                {
                    return true;
                }
            }
        }
        // Reached for three or fewer mics and when the more-than-five border branch cannot step
        // down or fails validation; true means the area can no longer change size.
        return true;
    }

    /// <summary>
    /// 从列表中删除该矩形内的天线
    /// </summary>
    /// <param name="aml">天线列表</param>
    /// <param name="am">区域中的天线</param>
    void RemoveAntennasOfArea(List<AntennaModel> aml, AreaModel am)
    {
        // Walks backward so that RemoveAt does not shift elements not yet visited; a forward loop
        // would skip the element after each removal.
        for (int j = aml.Count - 1; j >= 0; j--)
        {
            if (aml[j].AreaNumber == am.Number)
            {
                aml.RemoveAt(j);
            }
        }
        return;
    }

    /// <summary>
    /// 设置是否需要改变场强区域以满足EZ分析
    /// </summary>
    /// <param name="needReDraw">发送矩形被调整的信息=true，没有调整=false</param>
    /// <param name="isInitial">可以自动调整场强范围=true，无调整=false</param>
    /// <returns>布置全部合规=true，存在违规=false</returns>
    bool ValidateAntennaPlacement(ref bool needReDraw, ref bool isInitial)
    {
        // autoSet is only ever set to false, so one failing rectangle makes the whole result
        // false, but every pass still runs and each failing rectangle is marked.
        bool autoSet = true;
        foreach (ContentControl rect in areaControls)
        {
            AreaModel am = rect.Tag as AreaModel;
            // aInR holds the antenna controls AttachAntennas returns for this rectangle; all later
            // checks in this pass use only these.
            List<System.Windows.Controls.ContentControl> aInR = AttachAntennas(rect);
            //检测两轴天线的中心
            if (am.IsSR200)
            {
                // Only IsSR200 areas get the edge check; every antenna in the area is tested
                // against each side its MicLocation allows.
                foreach (ContentControl anRect in aInR)
                {
                    am.Async = default;     //重置Async
                    AntennaModel aaa = anRect.Tag as AntennaModel;
                    // length is the antenna's threshold already multiplied by √2; each edge test
                    // compares half of it with the antenna's distance to that edge.
                    double length = GetPowerDlimThreshold(aaa);
                    //上下左右都有
                    if (am.MicLocation == DesignState.MicLocation.Null || am.MicLocation == DesignState.MicLocation.Left || am.MicLocation == DesignState.MicLocation.Bottom || am.MicLocation == DesignState.MicLocation.Top)
                    {
                        // Left side, checked for every location except Right. LocationX is
                        // relative to the rectangle, while neighbours are compared by canvas X.
                        // Example: length 10 and LocationX × Scale = 6 is more than 5, so some
                        // antenna must lie to the left within 10.
                        if (aaa.LocationX * Scale > length / 2)//数据单位为米，计算单位为像素
                        {//左侧有离中心不足半径的情况
                            bool result = false;
                            foreach (ContentControl boInR in aInR)
                            {
                                AntennaModel aab = boInR.Tag as AntennaModel;
                                //找到某一个其他的天线，满足在其左侧，且满足在左侧的距离小于半径的
                                if (aaa.LocationByMainCanvasX > aab.LocationByMainCanvasX && (aaa.LocationByMainCanvasX - aab.LocationByMainCanvasX) * Scale <= length)
                                {
                                    result = true;
                                    break;
                                }
                            }
                            if (!result)
                            {
                                autoSet = false;
                                MarkInvalid(rect);
                                // continue moves to the next antenna in aInR and skips this
                                // antenna's remaining sides; later antennas of the same rectangle
                                // are still checked.
                                continue;
                            }
                        }
                    }

                    // Right side, checked for every location except Left.
                    if (am.MicLocation == DesignState.MicLocation.Null || am.MicLocation == DesignState.MicLocation.Right || am.MicLocation == DesignState.MicLocation.Bottom || am.MicLocation == DesignState.MicLocation.Top)
                    {
                        // rect.Width minus LocationX is the distance to the right edge in the
                        // rectangle's pixel units; a neighbour must have a larger canvas X within
                        // length.
                        if ((rect.Width - aaa.LocationX) * Scale > length / 2)//数据单位为米，计算单位为像素
                        {//右侧有离中心不足半径的情况
                            bool result = false;
                            foreach (ContentControl boInR in aInR)
                            {
                                AntennaModel aab = boInR.Tag as AntennaModel;
                                //找到某一个其他的天线，满足在其右侧，且满足在右侧的距离小于半径的
                                if (aaa.LocationByMainCanvasX < aab.LocationByMainCanvasX && (aab.LocationByMainCanvasX - aaa.LocationByMainCanvasX) * Scale <= length)
                                {
                                    result = true;
                                    break;
                                }
                            }
                            if (!result)
                            {
                                autoSet = false;
                                MarkInvalid(rect);
                                continue;
                            }
                        }
                    }

                    // Bottom side, checked for every location except Top.
                    if (am.MicLocation == DesignState.MicLocation.Null || am.MicLocation == DesignState.MicLocation.Right || am.MicLocation == DesignState.MicLocation.Left || am.MicLocation == DesignState.MicLocation.Bottom)
                    {
                        // Canvas Y grows downward, so Height minus LocationY is the distance to
                        // the bottom edge, and the neighbour needs a larger canvas Y.
                        if ((rect.Height - aaa.LocationY) * Scale > length / 2)//数据单位为米，计算单位为像素
                        {//下侧有离中心不足半径的情况
                            bool result = false;
                            foreach (ContentControl boInR in aInR)
                            {
                                AntennaModel aab = boInR.Tag as AntennaModel;
                                //找到某一个其他的天线，满足在其下，且满足在下侧的距离小于半径的
                                if (aaa.LocationByMainCanvasY < aab.LocationByMainCanvasY && (aab.LocationByMainCanvasY - aaa.LocationByMainCanvasY) * Scale <= length)
                                {
                                    result = true;
                                    break;
                                }
                            }
                            if (!result)
                            {
                                autoSet = false;
                                MarkInvalid(rect);
                                continue;
                            }
                        }
                    }

                    // Top side, checked for every location except Bottom; the neighbour needs a
                    // smaller canvas Y.
                    if (am.MicLocation == DesignState.MicLocation.Null || am.MicLocation == DesignState.MicLocation.Right || am.MicLocation == DesignState.MicLocation.Left || am.MicLocation == DesignState.MicLocation.Top)
                    {
                        if (aaa.LocationY * Scale > length / 2)//数据单位为米，计算单位为像素
                        {//上侧有离中心不足半径的情况
                            bool result = false;
                            foreach (ContentControl boInR in aInR)
                            {
                                AntennaModel aab = boInR.Tag as AntennaModel;
                                //找到某一个其他的天线，满足在其上，且满足在上侧的距离小于半径的
                                if (aaa.LocationByMainCanvasY > aab.LocationByMainCanvasY && (aaa.LocationByMainCanvasY - aab.LocationByMainCanvasY) * Scale <= length)
                                {
                                    result = true;
                                    break;
                                }
                            }
                            if (!result)
                            {
                                autoSet = false;
                                MarkInvalid(rect);
                                continue;
                            }
                        }
                    }
                }
            }
        }

        #region 检测四轴天线的四角
        // The corner pass runs on every rectangle, not only SR200 ones, and is the only pass that
        // sets needReDraw.
        foreach (ContentControl rectangle in areaControls)
        {
            List<System.Windows.Controls.ContentControl> aInR = AttachAntennas(rectangle);

            //边框内天线
            AreaModel am = rectangle.Tag as AreaModel;

            // Left or Null needs an antenna near the top-left and one near the bottom-left corner.
            if (am.MicLocation == DesignState.MicLocation.Left || am.MicLocation == DesignState.MicLocation.Null)
            {
                #region 检测左

                #region 四角
                //1、检查左上角
                bool s1 = false;
                foreach (var a in aInR)
                {
                    AntennaModel aaa = a.Tag as AntennaModel;
                    double length = GetPowerDlimThreshold(aaa);
                    //如果在左上，且在最小长度中，如果边长等于半径则正好在四角上
                    if (Math.Sqrt((Math.Pow(aaa.LocationX, 2) + Math.Pow(aaa.LocationY, 2))) * Scale <= length / Math.Sqrt(2))
                    {
                        s1 = true;
                        break;
                    }
                }
                if (!s1)
                {
                    //左上角没有天线，自动设置场强范围违规
                    autoSet = false;
                    needReDraw = true;
                    MarkInvalid(rectangle);
                    // This continue moves to the next rectangle, so once one corner is missing the
                    // rest of that rectangle's corners are not checked.
                    continue;
                }
                //2、检查左下角
                bool s2 = false;
                foreach (var a in aInR)
                {
                    AntennaModel aaa = a.Tag as AntennaModel;
                    double length = GetPowerDlimThreshold(aaa);
                    if (Math.Sqrt((Math.Pow(aaa.LocationX, 2) + Math.Pow(rectangle.Height - aaa.LocationY, 2))) * Scale <= length / Math.Sqrt(2))
                    {
                        s2 = true;
                        break;
                    }
                }
                if (!s2)
                {
                    autoSet = false;
                    needReDraw = true;
                    MarkInvalid(rectangle);
                    continue;
                }
                #endregion
                #endregion
            }
            // Right or Null needs the top-right and bottom-right corners; the corner is (Width, 0)
            // or (Width, Height) in rectangle coordinates.
            if (am.MicLocation == DesignState.MicLocation.Right || am.MicLocation == DesignState.MicLocation.Null)
            {
                #region 检测右
                //1、检查右上角
                bool s1 = false;
                foreach (var a in aInR)
                {
                    AntennaModel aaa = a.Tag as AntennaModel;
                    double length = GetPowerDlimThreshold(aaa);
                    //如果在右上，且在最小长度中，如果边长等于半径则正好在四角上
                    if (Math.Sqrt((Math.Pow(rectangle.Width - aaa.LocationX, 2) + Math.Pow(aaa.LocationY, 2))) * Scale <= length / Math.Sqrt(2))
                    {
                        s1 = true;
                        break;
                    }
                }
                if (!s1)
                {
                    //右上角没有天线，自动设置场强范围违规
                    autoSet = false;
                    needReDraw = true;
                    MarkInvalid(rectangle);
                    continue;
                }
                //2、检查右下角
                bool s2 = false;
                foreach (var a in aInR)
                {
                    AntennaModel aaa = a.Tag as AntennaModel;
                    double length = GetPowerDlimThreshold(aaa);
                    if (Math.Sqrt((Math.Pow(rectangle.Width - aaa.LocationX, 2) + Math.Pow(rectangle.Height - aaa.LocationY, 2))) * Scale <= length / Math.Sqrt(2))
                    {
                        s2 = true;
                        break;
                    }
                }
                if (!s2)
                {
                    autoSet = false;
                    needReDraw = true;
                    MarkInvalid(rectangle);
                    continue;
                }
                #endregion
            }
            // Top or Null needs the top-left and top-right corners; with Null, all four side
            // blocks run, so each corner is tested twice.
            if (am.MicLocation == DesignState.MicLocation.Top || am.MicLocation == DesignState.MicLocation.Null)
            {
                #region 检测上
                //1、检查左上角
                bool s1 = false;
                foreach (var a in aInR)
                {
                    AntennaModel aaa = a.Tag as AntennaModel;
                    double length = GetPowerDlimThreshold(aaa);
                    //如果在左上，且在最小长度中，如果边长等于半径则正好在四角上
                    if (Math.Sqrt((Math.Pow(aaa.LocationX, 2) + Math.Pow(aaa.LocationY, 2))) * Scale <= length / Math.Sqrt(2))
                    {
                        s1 = true;
                        break;
                    }
                }
                if (!s1)
                {
                    //左上角没有天线，自动设置场强范围违规
                    autoSet = false;
                    needReDraw = true;
                    MarkInvalid(rectangle);
                    continue;
                }
                //2、检查右上角
                bool s2 = false;
                foreach (var a in aInR)
                {
                    AntennaModel aaa = a.Tag as AntennaModel;
                    double length = GetPowerDlimThreshold(aaa);
                    if (Math.Sqrt((Math.Pow(rectangle.Width - aaa.LocationX, 2) + Math.Pow(aaa.LocationY, 2))) * Scale <= length / Math.Sqrt(2))
                    {
                        s2 = true;
                        break;
                    }
                }
                if (!s2)
                {
                    autoSet = false;
                    needReDraw = true;
                    MarkInvalid(rectangle);
                    continue;
                }
                #endregion
            }
            // Bottom or Null checks bottom-left first, and bottom-right only when bottom-left
            // passed.
            if (am.MicLocation == DesignState.MicLocation.Bottom || am.MicLocation == DesignState.MicLocation.Null)
            {
                #region 检测下
                //1、检查左下角
                bool s1 = false;
                foreach (var a in aInR)
                {
                    AntennaModel aaa = a.Tag as AntennaModel;
                    double length = GetPowerDlimThreshold(aaa);
                    //如果在左下，且在最小长度中，如果边长等于半径则正好在四角上
                    if (Math.Sqrt((Math.Pow(aaa.LocationX, 2) + Math.Pow(rectangle.Height - aaa.LocationY, 2))) * Scale <= length / Math.Sqrt(2))
                    {
                        s1 = true;
                        break;
                    }
                }
                if (!s1)
                {
                    //左下角没有天线，自动设置场强范围违规
                    autoSet = false;
                    needReDraw = true;
                    MarkInvalid(rectangle);
                    continue;
                }
                else
                {
                    //2、检查右下角
                    bool s2 = false;
                    foreach (var a in aInR)
                    {
                        AntennaModel aaa = a.Tag as AntennaModel;
                        double length = GetPowerDlimThreshold(aaa);
                        //如果在右下，且在最小长度中，如果边长等于半径则正好在四角上
                        if (Math.Sqrt((Math.Pow(rectangle.Width - aaa.LocationX, 2) + Math.Pow(rectangle.Height - aaa.LocationY, 2))) * Scale <= length / Math.Sqrt(2))
                        {
                            s2 = true;
                            break;
                        }
                    }
                    if (!s2)
                    {
                        autoSet = false;
                        needReDraw = true;
                        // This is the last check for the rectangle, so no continue follows.
                        MarkInvalid(rectangle);
                    }
                }
                #endregion
            }
        }
        #endregion

        #region 检测天线类型与数量
        // Third pass: every antenna's series must match the area, and the number of matching
        // antennas is capped.
        foreach (ContentControl rect in areaControls)
        {
            int count = 0;
            var aInR = AttachAntennas(rect);
            AreaModel am = rect.Tag as AreaModel;
            foreach (ContentControl aaa in aInR)
            {
                AntennaModel a = aaa.Tag as AntennaModel;
                //天线系列须与区域类型一致
                bool is200 = Is200SeriesAntenna(a);
                // An area counts as 200-series unless its type is SR100 or SR152, so an SR152 area
                // expects antennas for which Is200SeriesAntenna is false.
                bool areaIs200 = am.AreaType != DesignState.AreaType.SR100 && am.AreaType != DesignState.AreaType.SR152;
                if (is200 == areaIs200)
                {
                    count++;
                }
                else
                {
                    // The first mismatch marks the rectangle and leaves this rectangle's antenna
                    // loop.
                    MarkInvalid(rect);
                    autoSet = false;
                    break;
                }
                //区域内天线数量超限
                if (Is200SeriesAntenna(a) && count > 8 || !Is200SeriesAntenna(a) && count > 4)
                {
                    MarkInvalid(rect);
                    autoSet = false;
                    isInitial = true;
                    break;
                }
            }
        }
        #endregion
        // True only if no rectangle failed any of the three passes.
        return autoSet;
    }

    /// <summary>
    /// 将违规区域的边框标红
    /// </summary>
    /// <param name="rect">区域矩形框</param>
    void MarkInvalid(ContentControl rect)
    {
        // Only sets the brush to red; this method does not restore an earlier brush.
        rect.BorderBrush = System.Windows.Media.Brushes.Red;
    }

    /// <summary>
    /// SR200发送频段设置的功率门限值
    /// </summary>
    /// <param name="e">天线</param>
    /// <returns>200/100共6个档位对应的场强门限值</returns>
    double GetPowerDlimThreshold(AntennaModel e)
    {
        double d = 0;

        // Each of b1 to b9 takes the Prj setting when GetUseProjectSettings is true, otherwise the
        // App setting.
        double b1 = GetUseProjectSettings() ? Properties.Settings.Default.PrjDlimLow : Properties.Settings.Default.AppDlimLow;
        double b2 = GetUseProjectSettings() ? Properties.Settings.Default.PrjDlimMiddle : Properties.Settings.Default.AppDlimMiddle;
        double b3 = GetUseProjectSettings() ? Properties.Settings.Default.PrjDlimHigh : Properties.Settings.Default.AppDlimHigh;
        double b4 = GetUseProjectSettings() ? Properties.Settings.Default.PrjDlimMax : Properties.Settings.Default.AppDlimMax;
        // In English, only the App values of the four 200-series steps switch to their EN
        // variants; the Prj values stay the same.
        if (DesignState.GetLanguage() == DesignState.Language.English)
        {
            b1 = GetUseProjectSettings() ? Properties.Settings.Default.PrjDlimLow : Properties.Settings.Default.AppDlimLowEN;
            b2 = GetUseProjectSettings() ? Properties.Settings.Default.PrjDlimMiddle : Properties.Settings.Default.AppDlimMiddleEN;
            b3 = GetUseProjectSettings() ? Properties.Settings.Default.PrjDlimHigh : Properties.Settings.Default.AppDlimHighEN;
            b4 = GetUseProjectSettings() ? Properties.Settings.Default.PrjDlimMax : Properties.Settings.Default.AppDlimMaxEN;
        }
        double b5 = GetUseProjectSettings() ? Properties.Settings.Default.PrjDlimMinusTwo : Properties.Settings.Default.AppDlimMinusTwo;
        double b6 = GetUseProjectSettings() ? Properties.Settings.Default.PrjDlimMinusOne : Properties.Settings.Default.AppDlimMinusOne;
        double b7 = GetUseProjectSettings() ? Properties.Settings.Default.PrjDlimZero : Properties.Settings.Default.AppDlimZero;
        double b8 = GetUseProjectSettings() ? Properties.Settings.Default.PrjDlimOne : Properties.Settings.Default.AppDlimOne;
        double b9 = GetUseProjectSettings() ? Properties.Settings.Default.PrjDlimTwo : Properties.Settings.Default.AppDlimTwo;

        // All thresholds are multiplied by √2. The edge check then uses half (setting 10 gives
        // 14.14 and 7.07), and the corner check divides by √2 again, back to 10.
        b1 *= Math.Sqrt(2);
        b2 *= Math.Sqrt(2);
        b3 *= Math.Sqrt(2);
        b4 *= Math.Sqrt(2);
        b5 *= Math.Sqrt(2);
        b6 *= Math.Sqrt(2);
        b7 *= Math.Sqrt(2);
        b8 *= Math.Sqrt(2);
        b9 *= Math.Sqrt(2);

        // 200 and 152 series use PowerSR200; a PowerSR200 value outside the four listed leaves d
        // at 0.
        if (Is200SeriesAntenna(e) || Is152SeriesAntenna(e))
        {
            if (e.PowerSR200 == DesignState.PowerSR200.Low)
            {
                d = b1;
            }
            else if (e.PowerSR200 == DesignState.PowerSR200.Middle)
            {
                d = b2;
            }
            else if (e.PowerSR200 == DesignState.PowerSR200.High)
            {
                d = b3;
            }
            else if (e.PowerSR200 == DesignState.PowerSR200.Max)
            {
                d = b4;
            }
        }
        else
        {
            // Other antennas use PowerSR100; any value not listed falls to b9, the Two step.
            if (e.PowerSR100 == DesignState.PowerSR100.MinusTwo)
            {
                d = b5;
            }
            else if (e.PowerSR100 == DesignState.PowerSR100.MinusOne)
            {
                d = b6;
            }
            else if (e.PowerSR100 == DesignState.PowerSR100.Zero)
            {
                d = b7;
            }
            else if (e.PowerSR100 == DesignState.PowerSR100.One)
            {
                d = b8;
            }
            else
            {
                d = b9;
            }

        }
        return d;
    }

    /// <summary>
    /// 根据不同功率开始分析
    /// </summary>
    void BuildPathAnalysis()
    {
        // Each call replaces AnalysisResults and refreshes antennaControls, so older results are
        // dropped.
        AnalysisResults = new List<AnalysisModel>();
        antennaControls = CollectAllAntennas();
        //获取两轴、四轴数据参数,计算两两之间的Lnm
        AnalysisModel am;
        // i and j are 1-based and cover every ordered pair, including i equal to j, so n antennas
        // give n² entries.
        for (int i = 1; i <= antennaControls.Count; i++)
        {
            AntennaModel a1 = antennaControls[i - 1].Tag as AntennaModel;
            for (int j = 1; j <= antennaControls.Count; j++)
            {
                AntennaModel a2 = antennaControls[j - 1].Tag as AntennaModel;
                // 级联衰减
                double Ldown = GetTransmitPower(a2);//下级LDown
                //数据列表
                am = new AnalysisModel()
                {
                    FromN = i,
                    ToAreaNumber = j,
                    DistanceNm = Math.Sqrt((Math.Pow((a1.LocationByMainCanvasX - a2.LocationByMainCanvasX), 2) + (Math.Pow((a1.LocationByMainCanvasY - a2.LocationByMainCanvasY), 2)))) * Scale
                };
                // Default link value is Ldown − (21.98 + 20·log10(d) + 16.03). Example: d = 10
                // gives 58.01, so Ldown 20 gives −38.01. When i equals j, Ldown is used directly
                // and log10 of a zero distance is avoided.
                am.LinkDistanceNm = i == j ? Ldown : (Ldown - (21.98 + 20 * Math.Log10(am.DistanceNm) + 16.03));

                // For 200 or 152 series a2, this replaces the default: Ldown − (65.58 +
                // 23·log10(d) − 28), or 26 instead of 23 at Max. Example: d = 10 gives 60.58, or
                // 63.58 at Max.
                if (Is200SeriesAntenna(a2) || Is152SeriesAntenna(a2))
                {
                    double t = 0;
                    if (a2.PowerSR200 != DesignState.PowerSR200.Max)
                    {
                        t = Ldown - (65.58 + 23 * Math.Log10(am.DistanceNm) - 28);
                    }
                    else
                    {
                        t = Ldown - (65.58 + 26 * Math.Log10(am.DistanceNm) - 28);
                    }
                    am.LinkDistanceNm = i == j ? Ldown : t;
                }


                // Antennas in the same area get no wall loss; otherwise every rectangle is tested,
                // including the areas of both ends.
                if (a1.AreaNumber == a2.AreaNumber)//如果是本扇区，不衰减
                {
                    am.WidthNm = 0;
                }
                else //如果在边框内线之外，那就要全部衰减
                {
                    System.Windows.Point p1 = new System.Windows.Point(a1.LocationByMainCanvasX, a1.LocationByMainCanvasY);
                    System.Windows.Point p2 = new System.Windows.Point(a2.LocationByMainCanvasX, a2.LocationByMainCanvasY);

                    foreach (System.Windows.Controls.ContentControl rectangle in areaControls)
                    {
                        double left = System.Windows.Controls.Canvas.GetLeft(rectangle);
                        double top = System.Windows.Controls.Canvas.GetTop(rectangle);
                        // p3 to p6 are top-left, top-right, bottom-right and bottom-left in canvas
                        // coordinates.
                        System.Windows.Point p3 = new System.Windows.Point(left, top);
                        System.Windows.Point p4 = new System.Windows.Point(left + rectangle.Width, top);
                        System.Windows.Point p5 = new System.Windows.Point(left + rectangle.Width, top + rectangle.Height);
                        System.Windows.Point p6 = new System.Windows.Point(left, top + rectangle.Height);
                        //某扇区信号穿过6/5边，则累加该边衰减值
                        if (SegmentsIntersect(p1, p2, p6, p5))//下衰减
                        {
                            am.WidthNm += (rectangle.Tag as AreaModel).LossBottom;
                        }
                        if (SegmentsIntersect(p1, p2, p5, p4))//右衰减
                        {
                            am.WidthNm += (rectangle.Tag as AreaModel).LossRight;
                        }
                        if (SegmentsIntersect(p1, p2, p4, p3))//上衰减
                        {
                            am.WidthNm += (rectangle.Tag as AreaModel).LossTop;
                        }
                        if (SegmentsIntersect(p1, p2, p3, p6))//左衰减
                        {
                            am.WidthNm += (rectangle.Tag as AreaModel).LossLeft;
                        }
                    }
                }
                // LengthNm is the link value minus the summed edge losses of all crossings.
                am.LengthNm = am.LinkDistanceNm - am.WidthNm;
                AnalysisResults.Add(am);//数据列表
            }
        }
    }

    /// <summary>
    /// 按天线功率开始分析
    /// </summary>
    void BuildPathAnalysisAlternate()
    {
        // Same as BuildPathAnalysis except that Ldown comes from GetAntennaPower; both overwrite
        // AnalysisResults, so whichever runs last decides its contents.
        AnalysisResults = new List<AnalysisModel>();
        antennaControls = CollectAllAntennas();//获取两轴、四轴数据参数
        //计算两两之间的Lnm
        AnalysisModel am;
        for (int i = 1; i <= antennaControls.Count; i++)
        {
            AntennaModel a1 = antennaControls[i - 1].Tag as AntennaModel;
            for (int j = 1; j <= antennaControls.Count; j++)
            {
                AntennaModel a2 = antennaControls[j - 1].Tag as AntennaModel;
                // 级联衰减
                double Ldown = GetAntennaPower(a2);
                //数据列表
                am = new AnalysisModel()
                {
                    FromN = i,
                    ToAreaNumber = j,
                    DistanceNm = Math.Sqrt((Math.Pow((a1.LocationByMainCanvasX - a2.LocationByMainCanvasX), 2) + (Math.Pow((a1.LocationByMainCanvasY - a2.LocationByMainCanvasY), 2)))) * Scale
                };
                am.LinkDistanceNm = i == j ? Ldown : (Ldown - (21.98 + 20 * Math.Log10(am.DistanceNm) + 16.03));
                if (Is200SeriesAntenna(a2) || Is152SeriesAntenna(a2))
                {
                    double t = 0;
                    if (a2.PowerSR200 != DesignState.PowerSR200.Max)
                    {
                        t = Ldown - (65.58 + 23 * Math.Log10(am.DistanceNm) - 28);
                    }
                    else
                    {
                        t = Ldown - (65.58 + 26 * Math.Log10(am.DistanceNm) - 28);
                    }
                    am.LinkDistanceNm = i == j ? Ldown : t;
                }
                if (a1.AreaNumber == a2.AreaNumber)//如果是本扇区，不衰减
                {
                    am.WidthNm = 0;
                }
                else //如果在边框内线之外，那就要全部衰减
                {
                    System.Windows.Point p1 = new System.Windows.Point(a1.LocationByMainCanvasX, a1.LocationByMainCanvasY);
                    System.Windows.Point p2 = new System.Windows.Point(a2.LocationByMainCanvasX, a2.LocationByMainCanvasY);

                    foreach (System.Windows.Controls.ContentControl rectangle in areaControls)
                    {
                        double left = System.Windows.Controls.Canvas.GetLeft(rectangle);
                        double top = System.Windows.Controls.Canvas.GetTop(rectangle);
                        System.Windows.Point p3 = new System.Windows.Point(left, top);
                        System.Windows.Point p4 = new System.Windows.Point(left + rectangle.Width, top);
                        System.Windows.Point p5 = new System.Windows.Point(left + rectangle.Width, top + rectangle.Height);
                        System.Windows.Point p6 = new System.Windows.Point(left, top + rectangle.Height);
                        //某扇区信号穿过6/5边，则累加该边衰减值
                        if (SegmentsIntersect(p1, p2, p6, p5))//下衰减
                        {
                            am.WidthNm += (rectangle.Tag as AreaModel).LossBottom;
                        }
                        if (SegmentsIntersect(p1, p2, p5, p4))//右衰减
                        {
                            am.WidthNm += (rectangle.Tag as AreaModel).LossRight;
                        }
                        if (SegmentsIntersect(p1, p2, p4, p3))//上衰减
                        {
                            am.WidthNm += (rectangle.Tag as AreaModel).LossTop;
                        }
                        if (SegmentsIntersect(p1, p2, p3, p6))//左衰减
                        {
                            am.WidthNm += (rectangle.Tag as AreaModel).LossLeft;
                        }
                    }
                }
                am.LengthNm = am.LinkDistanceNm - am.WidthNm;
                AnalysisResults.Add(am);//数据列表
            }
        }
    }

    /// <summary>
    /// 两条线段是否相交
    /// </summary>
    /// <param name="p1">第一条线段起点</param>
    /// <param name="p2">第一条线段终点</param>
    /// <param name="p3">第二条线段起点</param>
    /// <param name="p4">第二条线段终点</param>
    /// <returns>相交=true不相交=false</returns>
    bool SegmentsIntersect(System.Windows.Point p1, System.Windows.Point p2, System.Windows.Point p3, System.Windows.Point p4)
    {
        // The four bounding-box tests reject segments whose X or Y ranges do not overlap, before
        // any cross products are computed.
        if (Math.Max(p1.X, p2.X) < Math.Min(p3.X, p4.X))
        {
            return false;
        }

        if (Math.Max(p1.Y, p2.Y) < Math.Min(p3.Y, p4.Y))
        {
            return false;
        }
        if (Math.Max(p3.X, p4.X) < Math.Min(p1.X, p2.X))
        {
            return false;
        }
        if (Math.Max(p3.Y, p4.Y) < Math.Min(p1.Y, p2.Y))
        {
            return false;
        }
        // With p1 as origin, the product is negative only when p3 and p4 lie strictly on the same
        // side of line p1–p2; a zero from collinear or touching points passes.
        if (CrossProduct(p3, p2, p1) * CrossProduct(p2, p4, p1) < 0)
        {
            return false;
        }
        // The same test with p3 as origin rejects p1 and p2 strictly on the same side of line
        // p3–p4. Example: (0,0)–(2,2) and (0,2)–(2,0) pass both and return true.
        if (CrossProduct(p1, p4, p3) * CrossProduct(p4, p2, p3) < 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 以p3为原点的两向量叉积
    /// </summary>
    /// <param name="p1">第一个向量终点</param>
    /// <param name="p2">第二个向量终点</param>
    /// <param name="p3">原点</param>
    /// <returns>叉积值</returns>
    double CrossProduct(System.Windows.Point p1, System.Windows.Point p2, System.Windows.Point p3)
    {
        // The z part of (p1−p3)×(p2−p3): its sign tells which side of line p3→p1 p2 lies on, and
        // it is zero when the points are collinear. Example: p3 (0,0), p1 (1,0), p2 (0,1) gives 1.
        return (p1.X - p3.X) * (p2.Y - p3.Y) - (p2.X - p3.X) * (p1.Y - p3.Y);
    }

    /// <summary>
    /// 计算剩余路径损耗
    /// </summary>
    /// <param name="e">天线</param>
    /// <returns>剩余路径损耗值</returns>
    double GetTransmitPower(AntennaModel e)
    {
        // Picks the Ptx setting for the antenna's power step, with the Prj or App choice as in
        // GetPowerDlimThreshold.
        double l=0;
        if (Is200SeriesAntenna(e) || Is152SeriesAntenna(e))
        {
            if (e.PowerSR200 == DesignState.PowerSR200.Low)
            {
                // EN App variants exist only for the Low and Middle steps; High and Max use the
                // same setting in every language.
                if(DesignState.GetLanguage() == DesignState.Language.English)
                {
                    l = GetUseProjectSettings() ? Properties.Settings.Default.PrjPtxLow : Properties.Settings.Default.AppPtxLowEN;
                }
                else
                {
                    l = GetUseProjectSettings() ? Properties.Settings.Default.PrjPtxLow : Properties.Settings.Default.AppPtxLow;
                }
            }
            else if (e.PowerSR200 == DesignState.PowerSR200.Middle)
            {
                if(DesignState.GetLanguage() == DesignState.Language.English)
                {
                    l = GetUseProjectSettings() ? Properties.Settings.Default.PrjPtxMiddle : Properties.Settings.Default.AppPtxMiddleEN;
                }
                else
                {
                    l = GetUseProjectSettings() ? Properties.Settings.Default.PrjPtxMiddle : Properties.Settings.Default.AppPtxMiddle;
                }
            }
            else if (e.PowerSR200 == DesignState.PowerSR200.High)
            {
                l = GetUseProjectSettings() ? Properties.Settings.Default.PrjPtxHigh : Properties.Settings.Default.AppPtxHigh;
            }
            else
            {
                // Any PowerSR200 value other than Low, Middle or High is treated as Max, unlike
                // the threshold method, which returns 0 in that case.
                l = GetUseProjectSettings() ? Properties.Settings.Default.PrjPtxMax : Properties.Settings.Default.AppPtxMax;
            }
        }
        else
        {
            if (e.PowerSR100 == DesignState.PowerSR100.MinusTwo)
            {
                l = GetUseProjectSettings() ? Properties.Settings.Default.PrjPtxMinusTwo : Properties.Settings.Default.AppPtxMinusTwo;
            }
            else if (e.PowerSR100 == DesignState.PowerSR100.MinusOne)
            {
                l = GetUseProjectSettings() ?  Properties.Settings.Default.PrjPtxMinusOne : Properties.Settings.Default.AppPtxMinusOne;
            }
            else if (e.PowerSR100 == DesignState.PowerSR100.Zero)
            {
                l = GetUseProjectSettings() ? Properties.Settings.Default.PrjPtxZero : Properties.Settings.Default.AppPtxZero;
            }
            else if (e.PowerSR100 == DesignState.PowerSR100.One)
            {
                l = GetUseProjectSettings() ? Properties.Settings.Default.PrjPtxOne : Properties.Settings.Default.AppPtxOne;
            }
            else
            {
                // Any PowerSR100 value not listed above is treated as Two.
                l = GetUseProjectSettings() ? Properties.Settings.Default.PrjPtxTwo : Properties.Settings.Default.AppPtxTwo;
            }
        }
        return l;
    }
    #endregion
}
