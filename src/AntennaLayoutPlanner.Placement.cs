/*
 * Lays out antennas inside rectangular area controls on a WPF canvas and then checks the radio
 * link budget between every pair of antennas. The placement methods create AntennaModel objects
 * with area-local coordinates, area-local drawing coordinates and main-canvas coordinates. Each
 * model is appended both to the area's RecAreaModel.ListAntenna and to a shared listAntenna. Grid
 * and border placement get their counts from TryFitGrid and CheckBorderFit, which raise the
 * spacing one step at a time through AdjustDlimToStep when too many antennas would be needed.
 * BuildAnalysisMatrix fills AnalysisResults with one entry per ordered antenna pair, keyed by
 * 1-based list indices. ValidateMicCounts compares FindAnalysisValue for those same indices
 * against per-area limits, and PlaceAntennasForAreas re-places areas only when that check reports
 * an overflow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using EasyWxDesign;
using static DesignState;

/// <summary>
/// 天线布局规划
/// </summary>
public sealed partial class AntennaLayoutPlanner
{
    /// <summary>
    /// 设置SR 100 子机位置
    /// </summary>
    /// <param name="listAntenna">天线模型集合</param>
    /// <param name="rectCanvas">画布</param>
    /// <param name="areaModel">区域模型</param>
    /// <param name="recAreaModel">推荐区域模型</param>
    /// <param name="powerSR100">SR 100 天线档位</param>
    private void PlaceSub100Row(List<AntennaModel> listAntenna, ContentControl rectCanvas, AreaModel areaModel, RecAreaModel recAreaModel, PowerSR100? powerSR100)
    {
        // The number of sub antennas is half the mic count rounded up; for example 5 mics give 3.
        // A zero result is raised to 1, so an area with no mics still gets one antenna.
        int cCount = Convert.ToInt32(Math.Ceiling(areaModel.MicCount / 2.0));
        if (cCount == 0)
        {
            cCount = 1;
        }
        // Fewer than 4 antennas form a single column: rCount rows in the Y direction and rStart =
        // 1 column in the X direction. From 4 upward the grid is square with side
        // ceil(sqrt(cCount)); for example 5 gives a 3 x 3 grid. Only 5 of its 9 cells are filled,
        // because the loop returns once cCount reaches zero.
        int rCount = cCount < 4 ? cCount : Convert.ToInt32(Math.Ceiling(Math.Sqrt(cCount)));
        int rStart = cCount < 4 ? 1 : rCount;
        double locationYRec;
        double locationXRec;
        // The start point is pulled back from the centre of the drawable box (canvas minus a 10 x
        // 13 icon) by half the block size, using the row pitch 11 and column pitch 10. For
        // example, with rCount 3 and Height 113, Y starts at 100 / 2 - 16.5 = 33.5.
        if (rCount % 2 > 0)
        {
            locationYRec = (rectCanvas.Height - 13.0) / 2.0 - 11.0 * rCount / 2.0;
            locationXRec = (rectCanvas.Width - 10.0) / 2.0 - 10.0 * rStart / 2.0;
        }
        else
        {
            // rCount / 2 and rStart / 2 are integer divisions here, so only the 0.5 term is
            // fractional. For example, rCount 2 gives 1 - 0.5, which puts the two rows at centre -
            // 5.5 and centre + 5.5.
            locationYRec = (rectCanvas.Height - 13.0) / 2.0 - 11.0 * (rCount / 2 - 0.5);
            locationXRec = (rectCanvas.Width - 10.0) / 2.0 - 10.0 * (rStart / 2 - 0.5);
        }
        for (int i = 0; i < rStart; i++)
        {
            for (int j = 0; j < rCount; j++)
            {
                // Every sub antenna gets the canvas centre as LocationX/LocationY, so all of them
                // share one analysis point. Only the Rec coordinates step by 10 per column (i) and
                // 11 per row (j) to spread the drawn icons.
                AntennaModel antennaModel = new AntennaModel
                {
                    LocationX = rectCanvas.Width / 2.0,
                    LocationY = rectCanvas.Height / 2.0,
                    LocationXRec = locationXRec + 10.0 * i,
                    LocationYRec = locationYRec + 11.0 * j,
                    AreaNumber = areaModel.Number,
                    AreaID = areaModel.ID,
                    AntennaType = AntennaType.Sub100,
                    PowerSR100 = powerSR100
                };
                // The main-canvas position is the control's Canvas.Left/Top plus the local
                // position. BuildAnalysisMatrix measures distances and wall crossings from these
                // two values.
                antennaModel.LocationByMainCanvasX = Canvas.GetLeft(rectCanvas) + antennaModel.LocationX;
                antennaModel.LocationByMainCanvasY = Canvas.GetTop(rectCanvas) + antennaModel.LocationY;
                // The same AntennaModel instance goes into both lists, so a later change to one
                // entry is seen through both.
                recAreaModel.ListAntenna.Add(antennaModel);
                listAntenna.Add(antennaModel);
                // The countdown returns as soon as the required number has been placed. A partly
                // filled square grid therefore holds exactly ceil(MicCount / 2) antennas, or 1.
                cCount--;
                if (cCount == 0)
                {
                    return;
                }
            }
        }
    }
    /// <summary>
    /// 设置SR 200 子机位置（网格）
    /// </summary>
    /// <param name="listAntenna">天线模型集合</param>
    /// <param name="rectCanvas">画布</param>
    /// <param name="areaModel">区域模型</param>
    /// <param name="recAreaModel">推荐区域模型</param>
    /// <param name="powerSR200">SR 200 天线档位</param>
    private void PlaceSub100Row(List<AntennaModel> listAntenna, ContentControl rectCanvas, AreaModel areaModel, RecAreaModel recAreaModel, PowerSR200? powerSR200)
    {
        // Same layout as the SR100 overload, but the antennas are Sub152 and carry PowerSR200.
        // Calls choose between the two overloads by the static type of the power argument; a bare
        // null literal would be ambiguous and would not compile.
        int cCount = Convert.ToInt32(Math.Ceiling(areaModel.MicCount / 2.0));
        if (cCount == 0)
        {
            cCount = 1;
        }
        // Worked case: MicCount 7 gives cCount 4, so rCount and rStart are both ceil(sqrt(4)) = 2.
        // A 2 x 2 grid is filled completely.
        int rCount = cCount < 4 ? cCount : Convert.ToInt32(Math.Ceiling(Math.Sqrt(cCount)));
        int rStart = cCount < 4 ? 1 : rCount;
        double locationYRec;
        double locationXRec;
        if (rCount % 2 > 0)
        {
            locationYRec = (rectCanvas.Height - 13.0) / 2.0 - 11.0 * rCount / 2.0;
            locationXRec = (rectCanvas.Width - 10.0) / 2.0 - 10.0 * rStart / 2.0;
        }
        else
        {
            locationYRec = (rectCanvas.Height - 13.0) / 2.0 - 11.0 * (rCount / 2 - 0.5);
            locationXRec = (rectCanvas.Width - 10.0) / 2.0 - 10.0 * (rStart / 2 - 0.5);
        }
        for (int i = 0; i < rStart; i++)
        {
            for (int j = 0; j < rCount; j++)
            {
                AntennaModel antennaModel = new AntennaModel
                {
                    LocationX = rectCanvas.Width / 2.0,
                    LocationY = rectCanvas.Height / 2.0,
                    LocationXRec = locationXRec + 10.0 * i,
                    LocationYRec = locationYRec + 11.0 * j,
                    AreaNumber = areaModel.Number,
                    AreaID = areaModel.ID,
                    AntennaType = AntennaType.Sub152,
                    PowerSR200 = powerSR200,
                };
                antennaModel.LocationByMainCanvasX = Canvas.GetLeft(rectCanvas) + antennaModel.LocationX;
                antennaModel.LocationByMainCanvasY = Canvas.GetTop(rectCanvas) + antennaModel.LocationY;
                recAreaModel.ListAntenna.Add(antennaModel);
                listAntenna.Add(antennaModel);
                // Stops when the rounded-up count is used up, so any unused cells of the square
                // grid stay empty.
                cCount--;
                if (cCount == 0)
                {
                    return;
                }
            }
        }
    }

    /// <summary>
    /// 设置SR 200 子机位置（按麦克风方位）
    /// </summary>
    /// <param name="listAntenna">天线模型集合</param>
    /// <param name="rectCanvas">画布</param>
    /// <param name="areaModel">区域模型</param>
    /// <param name="recAreaModel">推荐区域模型</param>
    /// <param name="powerSR200">SR 200 天线档位</param>
    private void PlaceMicAntennas(List<AntennaModel> listAntenna, ContentControl rectCanvas, AreaModel areaModel, RecAreaModel recAreaModel, PowerSR200? powerSR200)
    {
        // Unlike the grid variants, a zero count is not raised to 1. With MicCount 0 one of the
        // loop bounds is 0 and nothing is placed.
        int cCount = Convert.ToInt32(Math.Ceiling(areaModel.MicCount / 2.0));
        int rCount = 0;
        int cStart = 0;
        double locationYRec = 0.0;
        double locationXRec = 0.0;
        // A square canvas uses the mic side directly. All and Top give one row along the top edge,
        // Bottom gives one row at Height - 15, Left gives one column at X 0, and Right gives one
        // column at Width - 12. Any other MicLocation value matches no case, leaves rCount and
        // cStart at 0, and places nothing.
        if (rectCanvas.Height == rectCanvas.Width)
        {
            switch (areaModel.MicLocation)
            {
                case MicLocation.All:
                case MicLocation.Top:
                    locationYRec = 0.0;
                    // The row is centred on the canvas width with 10 per antenna. For example,
                    // Width 100 and cCount 3 give a start X of 35, so icons sit at 35, 45 and 55.
                    locationXRec = rectCanvas.Width / 2.0 - 10.0 * cCount / 2.0;
                    rCount = 1;
                    cStart = cCount;
                    break;
                case MicLocation.Left:
                    // Left and right columns are centred with 13 per antenna here, while the loop
                    // below steps rows by 11.
                    locationYRec = rectCanvas.Height / 2.0 - 13.0 * cCount / 2.0;
                    locationXRec = 0.0;
                    rCount = cCount;
                    cStart = 1;
                    break;
                case MicLocation.Right:
                    locationYRec = rectCanvas.Height / 2.0 - 13.0 * cCount / 2.0;
                    locationXRec = rectCanvas.Width - 10.0 - 2.0;
                    rCount = cCount;
                    cStart = 1;
                    break;
                case MicLocation.Bottom:
                    locationYRec = rectCanvas.Height - 13.0 - 2.0;
                    locationXRec = rectCanvas.Width / 2.0 - 10.0 * cCount / 2.0;
                    rCount = 1;
                    cStart = cCount;
                    break;
            }
        }
        else
        {
            // A non-square canvas always lines antennas up along its longer side. A tall area uses
            // the left edge unless the mics are on the Right, and a wide area uses the top edge
            // unless they are at the Bottom. So MicLocation.Top on a tall area still produces a
            // left-hand column.
            if (rectCanvas.Height > rectCanvas.Width)
            {
                if (areaModel.MicLocation != MicLocation.Right)
                {
                    locationYRec = rectCanvas.Height / 2.0 - 13.0 * cCount / 2.0;
                    locationXRec = 0.0;
                    rCount = cCount;
                    cStart = 1;
                }
                else
                {
                    locationYRec = rectCanvas.Height / 2.0 - 13.0 * cCount / 2.0;
                    locationXRec = rectCanvas.Width - 10.0 - 2.0;
                    rCount = cCount;
                    cStart = 1;
                }
            }
            else
            {
                if (areaModel.MicLocation != MicLocation.Bottom)
                {
                    locationYRec = 0.0;
                    locationXRec = rectCanvas.Width / 2.0 - 10.0 * cCount / 2.0;
                    rCount = 1;
                    cStart = cCount;
                }
                else
                {
                    locationYRec = rectCanvas.Height - 13.0 - 2.0;
                    locationXRec = rectCanvas.Width / 2.0 - 10.0 * cCount / 2.0;
                    rCount = 1;
                    cStart = cCount;
                }
            }
        }
        // Exactly one of cStart and rCount is 1, so this produces a single row (i steps X by 10)
        // or a single column (j steps Y by 11).
        for (int i = 0; i < cStart; i++)
        {
            for (int j = 0; j < rCount; j++)
            {
                AntennaModel antennaModel = new AntennaModel
                {
                    LocationX = rectCanvas.Width / 2.0,
                    LocationY = rectCanvas.Height / 2.0,
                    LocationXRec = locationXRec + 10.0 * i,
                    LocationYRec = locationYRec + 11.0 * j,
                    AreaNumber = areaModel.Number,
                    AreaID = areaModel.ID,
                    AntennaType = AntennaType.Sub152,
                    PowerSR200 = powerSR200,
                };
                antennaModel.LocationByMainCanvasX = Canvas.GetLeft(rectCanvas) + antennaModel.LocationX;
                antennaModel.LocationByMainCanvasY = Canvas.GetTop(rectCanvas) + antennaModel.LocationY;
                recAreaModel.ListAntenna.Add(antennaModel);
                listAntenna.Add(antennaModel);
                cCount--;
                if (cCount == 0)
                {
                    return;
                }
            }
        }
    }

    /// <summary>
    /// 设置网格天线位置
    /// </summary>
    /// <param name="antenna200DlimH">混合安装距离</param>
    /// <param name="rectCanvas">画布</param>
    /// <param name="areaModel">区域模型</param>
    /// <param name="recAreaModel">推荐区域模型</param>
    /// <param name="listRecArea">需要设置的推荐区域模型集合</param>
    /// <param name="listAntenna">需要绑定的天线模型集合</param>
    /// <param name="switchL1Tisl2S">是否按区域尺寸修正混合安装距离</param>
    /// <returns>true：成功，false：失败</returns>
    private bool TryPlaceGridAntennas(double antenna200DlimH, ContentControl rectCanvas, AreaModel areaModel, RecAreaModel recAreaModel, List<RecAreaModel> listRecArea, List<AntennaModel> listAntenna, bool switchL1Tisl2S)
    {
        // 确定可布置天线数量
        double c = 0.0;
        // c and r receive the column and row counts from TryFitGrid. That method may also rewrite
        // antenna200DlimH, either lowering it by the size offset or raising it by a step.
        double r = 0.0;
        if (!this.TryFitGrid(rectCanvas, ref antenna200DlimH, ref c, ref r, switchL1Tisl2S))
        {
            // On failure the area is marked AntennaNG and records the spacing TryFitGrid stopped
            // at. Only then is recAreaModel added to listRecArea; the success path does not add it
            // here.
            recAreaModel.RecErr = RecommendationErr.AntennaNG;
            recAreaModel.DlimSR200 = antenna200DlimH;
            listRecArea.Add(recAreaModel);
            return false;
        }
        // 设置混合安装距离
        recAreaModel.DlimSR200 = antenna200DlimH;
        // Only the area's own list is cleared before the grid is rebuilt; listAntenna is appended
        // to as passed in.
        recAreaModel.ListAntenna.Clear();
        // 设置天线
        for (int i = 1; i <= c; i++)
        {
            // i runs over columns and j over rows, both 1-based. Each antenna sits at the centre
            // of its cell: X = Width / (2c) * (2i - 1). For example, Width 300 and c 3 give 50,
            // 150 and 250. Y is measured up from the bottom edge. The Rec values use Width - 10
            // and Height - 13 so that the drawn icon stays inside the area.
            for (int j = 1; j <= r; j++)
            {
                AntennaModel antennaModel = new AntennaModel
                {
                    LocationX = rectCanvas.Width / 2.0 / c * (2 * i - 1),
                    LocationY = rectCanvas.Height - rectCanvas.Height / 2.0 / r * (2 * j - 1),
                    LocationXRec = (rectCanvas.Width - 10.0) / 2.0 / c * (2 * i - 1),
                    LocationYRec = rectCanvas.Height - 13.0 - (rectCanvas.Height - 13.0) / 2.0 / r * (2 * j - 1),
                    AreaNumber = areaModel.Number,
                    AreaID = areaModel.ID,
                    AntennaType = AntennaType.Antenna200,
                };
                // The power step is found by exact comparison with each SR200 step value, or with
                // that step minus the language-specific offset that TryFitGrid may have subtracted
                // (8.0 for ZH, 26.24672 for English). Languages other than these two match only
                // the plain steps. A spacing that matches none of them leaves PowerSR200
                // unassigned here.
                if (antenna200DlimH == this.MinimumSpacing || (DesignState.GetLanguage() == Language.ZH && antenna200DlimH == this.MinimumSpacing - 8.0) || (DesignState.GetLanguage() == Language.English && antenna200DlimH == this.MinimumSpacing - 26.24672))
                {
                    antennaModel.PowerSR200 = PowerSR200.Low;
                }
                else if (antenna200DlimH == this.Sr200MiddleLimit || (DesignState.GetLanguage() == Language.ZH && antenna200DlimH == this.Sr200MiddleLimit - 8.0) || (DesignState.GetLanguage() == Language.English && antenna200DlimH == this.Sr200MiddleLimit - 26.24672))
                {
                    antennaModel.PowerSR200 = PowerSR200.Middle;
                }
                else if (antenna200DlimH == this.Sr200HighLimit || (DesignState.GetLanguage() == Language.ZH && antenna200DlimH == this.Sr200HighLimit - 8.0) || (DesignState.GetLanguage() == Language.English && antenna200DlimH == this.Sr200HighLimit - 26.24672))
                {
                    antennaModel.PowerSR200 = PowerSR200.High;
                }
                else if (antenna200DlimH == this.Sr200MaxLimit || (DesignState.GetLanguage() == Language.ZH && antenna200DlimH == this.Sr200MaxLimit - 8.0) || (DesignState.GetLanguage() == Language.English && antenna200DlimH == this.Sr200MaxLimit - 26.24672))
                {
                    antennaModel.PowerSR200 = PowerSR200.Max;
                }
                antennaModel.LocationByMainCanvasX = Canvas.GetLeft(rectCanvas) + antennaModel.LocationX;
                antennaModel.LocationByMainCanvasY = Canvas.GetTop(rectCanvas) + antennaModel.LocationY;
                recAreaModel.ListAntenna.Add(antennaModel);
                listAntenna.Add(antennaModel);
            }
        }
        return true;
    }
    /// <summary>
    /// 设置边界天线位置
    /// </summary>
    /// <param name="antenna200DlimH">混合安装距离</param>
    /// <param name="rectCanvas">画布</param>
    /// <param name="areaModel">区域模型</param>
    /// <param name="recAreaModel">推荐区域模型</param>
    /// <param name="listRecArea">需要设置的推荐区域模型集合</param>
    /// <param name="listAntenna">需要绑定的天线模型集合</param>
    /// <returns>true：成功，false：失败</returns>
    private bool PlaceBorderAntennas(double antenna200DlimH, ContentControl rectCanvas, AreaModel areaModel, RecAreaModel recAreaModel, List<RecAreaModel> listRecArea, List<AntennaModel> listAntenna)
    {
        // 混合安装距离
        if (antenna200DlimH > this.Sr200MaxLimit)
        {
            // A spacing above the Max step fails at once, before any list is touched.
            return false;
        }
        recAreaModel.ListAntenna.Clear();
        // 设置天线
        AntennaModel antennaModel;
        // Top or Bottom mics, and All on a tall area, put antenna pairs on the left (X 0) and
        // right (X Width) edges, spread along the height. Every other case puts pairs on the
        // bottom and top edges, spread along the width.
        if (areaModel.MicLocation == MicLocation.Top || areaModel.MicLocation == MicLocation.Bottom || (areaModel.MicLocation == MicLocation.All && rectCanvas.Width < rectCanvas.Height))
        {
            double salim = 0.0;
            // For ZH, CheckBorderFit computes the per-edge count and may raise the spacing by
            // steps; its failure aborts the placement. Other languages compute the count directly
            // and never step. For example, Height * Scale 50 with spacing 20 gives 3 per edge, so
            // 6 antennas in total.
            if (DesignState.GetLanguage() == Language.ZH)
            {
                if (!this.CheckBorderFit(rectCanvas, rectCanvas.Height, ref antenna200DlimH, ref salim))
                {
                    return false;
                }
            }
            else
            {
                salim = Math.Ceiling(rectCanvas.Height * this.Scale / antenna200DlimH);
            }
            for (int i = 1; i <= salim; i++)
            {
                // Left-edge antenna of the pair, centred in the i-th of salim equal slices of the
                // height counted up from the bottom. Its type is Main100 for SR100 areas,
                // Main152Mix for SR152 areas and Main152 otherwise.
                antennaModel = new AntennaModel
                {
                    LocationX = 0.0,
                    LocationY = rectCanvas.Height - rectCanvas.Height / 2.0 / salim * (2 * i - 1),
                    LocationXRec = 0.0,
                    LocationYRec = rectCanvas.Height - 13.0 - (rectCanvas.Height - 13.0) / 2.0 / salim * (2 * i - 1),
                    AreaNumber = areaModel.Number,
                    AreaID = areaModel.ID,
                    AntennaType = areaModel.AreaType == AreaType.SR100 || areaModel.AreaType == AreaType.SR152 ? (areaModel.AreaType == AreaType.SR100 ? AntennaType.Main100 : AntennaType.Main152Mix) : AntennaType.Main152
                };
                // The spacing passed here may already have been raised by CheckBorderFit, so the
                // power reflects the spacing actually used.
                this.SetAntennaPower(antenna200DlimH, areaModel, antennaModel);
                antennaModel.LocationByMainCanvasX = Canvas.GetLeft(rectCanvas) + antennaModel.LocationX;
                antennaModel.LocationByMainCanvasY = Canvas.GetTop(rectCanvas) + antennaModel.LocationY;
                recAreaModel.ListAntenna.Add(antennaModel);
                listAntenna.Add(antennaModel);
                antennaModel = new AntennaModel
                {
                    LocationX = rectCanvas.Width,
                    LocationY = rectCanvas.Height - rectCanvas.Height / 2.0 / salim * (2 * i - 1),
                    LocationXRec = rectCanvas.Width,
                    LocationYRec = rectCanvas.Height - 13.0 - (rectCanvas.Height - 13.0) / 2.0 / salim * (2 * i - 1),
                    AreaNumber = areaModel.Number,
                    AreaID = areaModel.ID,
                    AntennaType = areaModel.AreaType == AreaType.SR100 || areaModel.AreaType == AreaType.SR152 ? (areaModel.AreaType == AreaType.SR100 ? AntennaType.Main100 : AntennaType.Main152Mix) : AntennaType.Main152
                };
                // The right-edge partner copies the power of the antenna just added, which is its
                // left-edge twin. It copies PowerSR100 when that is set and PowerSR200 otherwise,
                // so both members of a pair always share one setting.
                if (recAreaModel.ListAntenna[recAreaModel.ListAntenna.Count - 1].PowerSR100.HasValue)
                {
                    antennaModel.PowerSR100 = recAreaModel.ListAntenna[recAreaModel.ListAntenna.Count - 1].PowerSR100;
                }
                else
                {
                    antennaModel.PowerSR200 = recAreaModel.ListAntenna[recAreaModel.ListAntenna.Count - 1].PowerSR200;
                }
                antennaModel.LocationByMainCanvasX = Canvas.GetLeft(rectCanvas) + antennaModel.LocationX;
                antennaModel.LocationByMainCanvasY = Canvas.GetTop(rectCanvas) + antennaModel.LocationY;
                recAreaModel.ListAntenna.Add(antennaModel);
                listAntenna.Add(antennaModel);
            }
        }
        else
        {
            double salim = 0.0;
            if (DesignState.GetLanguage() == Language.ZH)
            {
                if (!this.CheckBorderFit(rectCanvas, rectCanvas.Width, ref antenna200DlimH, ref salim))
                {
                    return false;
                }
            }
            else
            {
                salim = Math.Ceiling(rectCanvas.Width * this.Scale / antenna200DlimH);
            }
            for (int i = 1; i <= salim; i++)
            {
                // Bottom-edge antenna of the pair, centred in the i-th slice of the width. In this
                // branch SR152 areas get Main152, not Main152Mix; SR100 still maps to Main100.
                antennaModel = new AntennaModel
                {
                    LocationX = rectCanvas.Width / 2.0 / salim * (2 * i - 1),
                    LocationY = rectCanvas.Height,
                    LocationXRec = (rectCanvas.Width - 10.0) / 2.0 / salim * (2 * i - 1),
                    LocationYRec = rectCanvas.Height,
                    AreaNumber = areaModel.Number,
                    AreaID = areaModel.ID,
                    AntennaType = areaModel.AreaType == AreaType.SR100 ? AntennaType.Main100 : AntennaType.Main152
                };
                this.SetAntennaPower(antenna200DlimH, areaModel, antennaModel);
                antennaModel.LocationByMainCanvasX = Canvas.GetLeft(rectCanvas) + antennaModel.LocationX;
                antennaModel.LocationByMainCanvasY = Canvas.GetTop(rectCanvas) + antennaModel.LocationY;
                recAreaModel.ListAntenna.Add(antennaModel);
                listAntenna.Add(antennaModel);
                antennaModel = new AntennaModel
                {
                    LocationX = rectCanvas.Width / 2.0 / salim * (2 * i - 1),
                    LocationY = 0.0,
                    LocationXRec = (rectCanvas.Width - 10.0) / 2.0 / salim * (2 * i - 1),
                    LocationYRec = 0.0,
                    AreaNumber = areaModel.Number,
                    AreaID = areaModel.ID,
                    AntennaType = areaModel.AreaType == AreaType.SR100 ? AntennaType.Main100 : AntennaType.Main152
                };
                // The top-edge partner takes its power from the bottom-edge antenna that was just
                // appended.
                if (recAreaModel.ListAntenna[recAreaModel.ListAntenna.Count - 1].PowerSR100.HasValue)
                {
                    antennaModel.PowerSR100 = recAreaModel.ListAntenna[recAreaModel.ListAntenna.Count - 1].PowerSR100;
                }
                else
                {
                    antennaModel.PowerSR200 = recAreaModel.ListAntenna[recAreaModel.ListAntenna.Count - 1].PowerSR200;
                }
                antennaModel.LocationByMainCanvasX = Canvas.GetLeft(rectCanvas) + antennaModel.LocationX;
                antennaModel.LocationByMainCanvasY = Canvas.GetTop(rectCanvas) + antennaModel.LocationY;
                recAreaModel.ListAntenna.Add(antennaModel);
                listAntenna.Add(antennaModel);
            }
        }
        return true;
    }

    /// <summary>
    /// 分析
    /// </summary>
    /// <param name="listAntenna">天线模型集合</param>
    private void BuildAnalysisMatrix(List<AntennaModel> listAntenna)
    {
        // AnalysisResults is replaced on each call with n x n entries for n antennas, self pairs
        // included. FromN and ToAreaNumber both hold 1-based positions in listAntenna, so the
        // results match only this list order.
        this.AnalysisResults = new List<AnalysisModel>();
        for (int i = 1; i <= listAntenna.Count; i++)
        {
            AntennaModel fromAntennaModel = listAntenna[i - 1];
            for (int j = 1; j <= listAntenna.Count; j++)
            {
                AntennaModel toAntennaModel = listAntenna[j - 1];
                // ld is the power of the receiving (to) antenna, so the pair (i, j) and the pair
                // (j, i) can differ.
                double ld = this.GetAntennaPower(toAntennaModel);
                AnalysisModel analysisModel = new AnalysisModel
                {
                    FromN = i,
                    ToAreaNumber = j,
                    DistanceNm = Math.Sqrt(Math.Pow(fromAntennaModel.LocationByMainCanvasX - toAntennaModel.LocationByMainCanvasX, 2.0) + Math.Pow(fromAntennaModel.LocationByMainCanvasY - toAntennaModel.LocationByMainCanvasY, 2.0)) * this.Scale
                };
                // The default path loss is 21.98 + 20 * log10(d) + 16.03, with d the scaled
                // main-canvas distance. For example, d = 10 gives 58.01. A self pair keeps ld
                // unchanged. Two distinct antennas at the same point, such as the sub antennas
                // placed at an area centre, have d = 0. Log10 then returns negative infinity,
                // which makes the value positive infinity.
                analysisModel.LinkDistanceNm = i == j ? ld : ld - (21.98 + 20 * Math.Log10(analysisModel.DistanceNm) + 16.03);
                // A 200-series or 152-series receiver replaces that value with 65.58 + k *
                // log10(d) - 28. k is 26 for the Max power and 23 for any other setting, including
                // none. For example, d = 10 with k = 23 gives 60.58.
                if (this.Is200SeriesAntenna(toAntennaModel) || this.Is152SeriesAntenna(toAntennaModel))
                {
                    double tempLdNM = 0.0;
                    switch (toAntennaModel.PowerSR200)
                    {
                        case PowerSR200.Max:
                            tempLdNM = ld - (65.58 + 26.0 * Math.Log10(analysisModel.DistanceNm) - 28);
                            break;
                        default:
                            tempLdNM = ld - (65.58 + 23.0 * Math.Log10(analysisModel.DistanceNm) - 28);
                            break;
                    }
                    analysisModel.LinkDistanceNm = i == j ? ld : tempLdNM;
                }
                // Antennas in the same area have no wall loss. Otherwise every area rectangle is
                // tested, including the two endpoint areas, and each of its four edges crossed by
                // the straight segment adds that side's loss. A segment crossing two edges of one
                // area adds both losses.
                if (fromAntennaModel.AreaNumber == toAntennaModel.AreaNumber)
                {
                    analysisModel.WidthNm = 0.0;
                }
                else
                {
                    foreach (ContentControl rectCanvas in this.areaControls)
                    {
                        Point pFrom = new Point(fromAntennaModel.LocationByMainCanvasX, fromAntennaModel.LocationByMainCanvasY);
                        Point pTo = new Point(toAntennaModel.LocationByMainCanvasX, toAntennaModel.LocationByMainCanvasY);
                        double left = Canvas.GetLeft(rectCanvas);
                        double top = Canvas.GetTop(rectCanvas);
                        Point pPosition = new Point(left, top);
                        Point pRT = new Point(left + rectCanvas.Width, top);
                        Point pRB = new Point(left + rectCanvas.Width, top + rectCanvas.Height);
                        Point pLB = new Point(left, top + rectCanvas.Height);
                        if (this.SegmentsIntersect(pFrom, pTo, pLB, pRB))
                        {
                            // Each area control's Tag must be an AreaModel; any other value makes
                            // the cast null and the access throws.
                            analysisModel.WidthNm += (rectCanvas.Tag as AreaModel).LossBottom;
                        }
                        if (this.SegmentsIntersect(pFrom, pTo, pRB, pRT))
                        {
                            analysisModel.WidthNm += (rectCanvas.Tag as AreaModel).LossRight;
                        }
                        if (this.SegmentsIntersect(pFrom, pTo, pRT, pPosition))
                        {
                            analysisModel.WidthNm += (rectCanvas.Tag as AreaModel).LossTop;
                        }
                        if (this.SegmentsIntersect(pFrom, pTo, pPosition, pLB))
                        {
                            analysisModel.WidthNm += (rectCanvas.Tag as AreaModel).LossLeft;
                        }
                    }
                }
                // The margin left after wall losses is stored as LengthNm.
                analysisModel.LengthNm = analysisModel.LinkDistanceNm - analysisModel.WidthNm;
                this.AnalysisResults.Add(analysisModel);
            }
        }
    }
    /// <summary>
    /// 规定
    /// </summary>
    /// <param name="listAntenna">天线模型集合</param>
    private bool ValidateMicCounts(List<AntennaModel> listAntenna)
    {
        // Returns true when at least one area exceeds its channel limit; each area's MicErr flag
        // is updated as a side effect.
        bool isExist = false;
        foreach (ContentControl rectCanvas in this.areaControls)
        {
            int channel = 0;
            int number = 0;
            int countSameMicGain = 0;
            double maxChannel = 0.0;
            double maxGain2OneMic = 0.0;
            AreaModel area = rectCanvas.Tag as AreaModel;
            if (area.AreaType == AreaType.SR100)
            {
                // Limits come from project settings when GetUseProjectSettings is true and from
                // application settings otherwise. SR100 areas use the Slim1 and Rlim1 pair; all
                // other types use Slim2 (Slim2en for English) and Rlim2.
                maxChannel = this.GetUseProjectSettings() ? EasyWxDesign.Properties.Settings.Default.PrjSlim1 : EasyWxDesign.Properties.Settings.Default.AppSlim1;
                maxGain2OneMic = this.GetUseProjectSettings() ? EasyWxDesign.Properties.Settings.Default.PrjRlim1 : EasyWxDesign.Properties.Settings.Default.AppRlim1;
            }
            else
            {
                if (DesignState.GetLanguage() != Language.English)
                {
                    maxChannel = this.GetUseProjectSettings() ? EasyWxDesign.Properties.Settings.Default.PrjSlim2 : EasyWxDesign.Properties.Settings.Default.AppSlim2;
                }
                else
                {
                    maxChannel = this.GetUseProjectSettings() ? EasyWxDesign.Properties.Settings.Default.PrjSlim2en : EasyWxDesign.Properties.Settings.Default.AppSlim2en;
                }
                maxGain2OneMic = this.GetUseProjectSettings() ? EasyWxDesign.Properties.Settings.Default.PrjRlim2 : EasyWxDesign.Properties.Settings.Default.AppRlim2;
            }
            // i and j are 1-based positions in listAntenna, the same keys BuildAnalysisMatrix
            // stores. Only antennas of the current area accumulate interference, but every i is
            // still checked against the limit.
            for (int i = 1; i <= listAntenna.Count; i++)
            {
                // The count restarts for every antenna. An antenna from another area skips the
                // accumulation, so it is checked with channel equal to this area's MicCount alone.
                channel = 0;
                AntennaModel fromAntenna = listAntenna[i - 1];
                if (fromAntenna.AreaNumber == area.Number)
                {
                    for (int j = 1; j <= listAntenna.Count; j++)
                    {
                        number = 0;
                        countSameMicGain = 0;
                        AntennaModel toAntenna = listAntenna[j - 1];
                        // A same-area partner, the antenna itself included, adds no mic share, but
                        // can still add the per-antenna amount when its analysis value is above
                        // the limit.
                        if (toAntenna.AreaNumber == fromAntenna.AreaNumber)
                        {
                            countSameMicGain = 0;
                        }
                        else
                        {
                            // For a partner in another area, its share is that area's MicCount
                            // divided by the number of listAntenna entries in that area.
                            foreach (ContentControl toRectCanvas in this.areaControls)
                            {
                                AreaModel toArea = toRectCanvas.Tag as AreaModel;
                                if (toAntenna.AreaNumber == toArea.Number)
                                {
                                    for (int k = 1; k <= listAntenna.Count; k++)
                                    {
                                        if (listAntenna[k - 1].AreaNumber == toArea.Number)
                                        {
                                            countSameMicGain++;
                                            number = toArea.MicCount;
                                        }
                                    }
                                }
                            }
                        }
                        // Only partners whose analysis value exceeds maxGain2OneMic count. Each
                        // one adds 1 in SR100 or SR152 areas. In other areas it adds 4 when the
                        // source antenna is one of the 200A types and 2 otherwise.
                        if (this.FindAnalysisValue(i, j) > maxGain2OneMic)
                        {
                            if (area.AreaType == AreaType.SR100 || area.AreaType == AreaType.SR152)
                            {
                                channel++;
                            }
                            else
                            {
                                channel += fromAntenna.AntennaType == AntennaType.Antenna200A || fromAntenna.AntennaType == AntennaType.Main200A || fromAntenna.AntennaType == AntennaType.StandAlone200A || fromAntenna.AntennaType == AntennaType.Sub200A ? 4 : 2;
                            }
                            if (countSameMicGain > 0)
                            {
                                // Integer division: for example, 6 mics over 4 antennas adds 1.
                                channel += number / countSameMicGain;
                            }
                        }
                    }
                    // AsDown and AsUp add channels once per antenna.
                    if (fromAntenna.AsDown)
                    {
                        // Each flag adds 1 in SR100 or SR152 areas and 2 in any other area type.
                        channel = channel + (area.AreaType == AreaType.SR100 || area.AreaType == AreaType.SR152 ? 1 : 2);
                    }
                    if (fromAntenna.AsUp)
                    {
                        channel = channel + (area.AreaType == AreaType.SR100 || area.AreaType == AreaType.SR152 ? 1 : 2);
                    }
                }
                // The area's own mic count is added last. The first antenna over maxChannel sets
                // MicErr, marks the overall result and skips the rest of this area. If listAntenna
                // is empty, MicErr is left as it was.
                channel += area.MicCount;
                if (channel > maxChannel)
                {
                    area.MicErr = true;
                    isExist = true;
                    break;
                }
                else
                {
                    area.MicErr = false;
                }
            }
        }
        return isExist;
    }
    /// <summary>
    /// 优化
    /// </summary>
    /// <param name="listArea">区域模型集合</param>
    /// <param name="listAntenna">天线模型集合</param>
    /// <param name="listRecArea">需要设置的推荐区域模型集合</param>
    private void PlaceAntennasForAreas(List<ContentControl> listArea, List<AntennaModel> listAntenna, List<RecAreaModel> listRecArea)
    {
        // Re-placement runs only when ValidateMicCounts reports an overflow; that call also
        // refreshes every area's MicErr.
        if (this.ValidateMicCounts(listAntenna))
        {
            if (listArea.Count > 0)
            {
                // Areas with more mics are handled first. OrderByDescending keeps the input order
                // for ties, and the reassignment does not reorder the caller's list.
                listArea = listArea.OrderByDescending(p => (p.Tag as AreaModel).MicCount).ToList();
                foreach (ContentControl rectCanvas in listArea)
                {
                    AreaModel areaModel = rectCanvas.Tag as AreaModel;
                    IEnumerable<RecAreaModel> recArea = listRecArea.Where(p => p.Number == areaModel.Number);
                    // The whole pass stops, not just this area, when an area has no recommendation
                    // entry or PlaceAntennasInArea returns false; later areas are left untouched.
                    if (recArea == null || recArea.Count() == 0)
                    {
                        return;
                    }
                    RecAreaModel recAreaModel = recArea.ElementAt(0);
                    bool isReset = this.PlaceAntennasInArea(rectCanvas, areaModel, recAreaModel, listAntenna, listRecArea);
                    if (!isReset)
                    {
                        return;
                    }
                }
            }
        }
    }
    /// <summary>
    /// 下一间距
    /// </summary>
    /// <param name="antenna200DlimH">混合间距</param>
    /// <param name="getDlim">规则</param>
    /// <param name="switchL1Tisl2S">true：使用 SR 200 间距档位，false：使用 SR 100 间距档位</param>
    /// <returns>true：成功，false：失败</returns>
    private bool AdjustDlimToStep(ref double antenna200DlimH, GetDlim getDlim, bool switchL1Tisl2S)
    {
        // Default rounds the spacing up to the first step at or above it. With switchL1Tisl2S it
        // uses the SR200 chain Minimum, Middle, High, Max, and without it the SR100 chain MinusTwo
        // to Two. A value above the top step returns false and stays unchanged.
        switch (getDlim)
        {
            case GetDlim.Default:
                if (switchL1Tisl2S)
                {
                    if (antenna200DlimH <= this.MinimumSpacing)
                    {
                        antenna200DlimH = this.MinimumSpacing;
                    }
                    else if (antenna200DlimH > this.MinimumSpacing && antenna200DlimH <= this.Sr200MiddleLimit)
                    {
                        antenna200DlimH = this.Sr200MiddleLimit;
                    }
                    else if (antenna200DlimH > this.Sr200MiddleLimit && antenna200DlimH <= this.Sr200HighLimit)
                    {
                        antenna200DlimH = this.Sr200HighLimit;
                    }
                    else if (antenna200DlimH > this.Sr200HighLimit && antenna200DlimH <= this.Sr200MaxLimit)
                    {
                        antenna200DlimH = this.Sr200MaxLimit;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    if (antenna200DlimH <= this.Sr100MinusTwoLimit)
                    {
                        antenna200DlimH = this.Sr100MinusTwoLimit;
                    }
                    else if (antenna200DlimH > this.Sr100MinusTwoLimit && antenna200DlimH <= this.Sr100MinusOneLimit)
                    {
                        antenna200DlimH = this.Sr100MinusOneLimit;
                    }
                    else if (antenna200DlimH > this.Sr100MinusOneLimit && antenna200DlimH <= this.Sr100ZeroLimit)
                    {
                        antenna200DlimH = this.Sr100ZeroLimit;
                    }
                    else if (antenna200DlimH > this.Sr100ZeroLimit && antenna200DlimH <= this.Sr100OneLimit)
                    {
                        antenna200DlimH = this.Sr100OneLimit;
                    }
                    else if (antenna200DlimH > this.Sr100OneLimit && antenna200DlimH <= this.Sr100TwoLimit)
                    {
                        antenna200DlimH = this.Sr100TwoLimit;
                    }
                    else
                    {
                        return false;
                    }
                }
                break;
            // UpOne always uses the SR200 chain, whatever switchL1Tisl2S says. A value at or below
            // Minimum goes to Middle, one up to Middle goes to High, and anything above Middle up
            // to Max goes to Max. At exactly Max it returns true without change, so callers stop
            // at Max themselves.
            case GetDlim.UpOne:
                if (antenna200DlimH <= this.MinimumSpacing)
                {
                    antenna200DlimH = this.Sr200MiddleLimit;
                }
                else if (antenna200DlimH > this.MinimumSpacing && antenna200DlimH <= this.Sr200MiddleLimit)
                {
                    antenna200DlimH = this.Sr200HighLimit;
                }
                else if (antenna200DlimH > this.Sr200MiddleLimit && antenna200DlimH <= this.Sr200MaxLimit)
                {
                    antenna200DlimH = this.Sr200MaxLimit;
                }
                else
                {
                    return false;
                }
                break;
            // DownOne matches exact step values only. Lowest returns false. A value that matches
            // no step stays unchanged, and the method returns false.
            case GetDlim.DownOne:
                if (antenna200DlimH == this.MinimumSpacing)
                {
                    return false;
                }
                if (antenna200DlimH == this.Sr200MiddleLimit)
                {
                    antenna200DlimH = this.MinimumSpacing;
                }
                else if (antenna200DlimH == this.Sr200HighLimit)
                {
                    antenna200DlimH = this.Sr200MiddleLimit;
                }
                else if (antenna200DlimH == this.Sr200MaxLimit)
                {
                    antenna200DlimH = this.Sr200HighLimit;
                }
                else
                {
                    return false;
                }
                break;
        }
        return true;
    }
    /// <summary>
    /// 设置天线档位
    /// </summary>
    /// <param name="antenna200DlimH">混合安装距离</param>
    /// <param name="areaModel">区域模型</param>
    /// <param name="antennaModel">天线模型</param>
    private void SetAntennaPower(double antenna200DlimH, AreaModel areaModel, AntennaModel antennaModel)
    {
        // Any non-SR100 area gets an SR200 power. A spacing equal to none of the lower steps falls
        // through to Max; for SR100 the fallback is Two.
        if (areaModel.AreaType != AreaType.SR100)
        {
            if (antenna200DlimH == this.MinimumSpacing)
            {
                antennaModel.PowerSR200 = PowerSR200.Low;
            }
            else if (antenna200DlimH == this.Sr200MiddleLimit)
            {
                antennaModel.PowerSR200 = PowerSR200.Middle;
            }
            else if (antenna200DlimH == this.Sr200HighLimit)
            {
                antennaModel.PowerSR200 = PowerSR200.High;
            }
            else
            {
                antennaModel.PowerSR200 = PowerSR200.Max;
            }
        }
        else
        {
            if (antenna200DlimH == this.Sr100MinusTwoLimit)
            {
                antennaModel.PowerSR100 = PowerSR100.MinusTwo;
            }
            else if (antenna200DlimH == this.Sr100MinusOneLimit)
            {
                antennaModel.PowerSR100 = PowerSR100.MinusOne;
            }
            else if (antenna200DlimH == this.Sr100ZeroLimit)
            {
                antennaModel.PowerSR100 = PowerSR100.Zero;
            }
            else if (antenna200DlimH == this.Sr100OneLimit)
            {
                antennaModel.PowerSR100 = PowerSR100.One;
            }
            else
            {
                antennaModel.PowerSR100 = PowerSR100.Two;
            }
        }
    }
    /// <summary>
    /// 获得天线数量以及行数
    /// </summary>
    /// <param name="rectCanvas">画布</param>
    /// <param name="antenna200DlimH">混合安装距离</param>
    /// <param name="c">列数</param>
    /// <param name="r">行数</param>
    /// <param name="switchL1Tisl2S">是否按区域尺寸修正混合安装距离</param>
    /// <returns>true：成功，false：失败</returns>
    private bool TryFitGrid(ContentControl rectCanvas, ref double antenna200DlimH, ref double c, ref double r, bool switchL1Tisl2S)
    {
        // step keeps the spacing before any size offset, so that the step-up below starts from a
        // real step value.
        double step = antenna200DlimH;
        if (switchL1Tisl2S)
        {
            double antenna200DlimHTemp = 0.0;
            if (rectCanvas.Width > rectCanvas.Height)
            {
                antenna200DlimHTemp = rectCanvas.Width * this.Scale;
            }
            else
            {
                antenna200DlimHTemp = rectCanvas.Height * this.Scale;
            }
            // When the longer side, scaled, lies in [35, 40) for ZH or [114.8294, 131.2336)
            // otherwise, the spacing is reduced by 8.0 or 26.24672. The reduced value is written
            // back through the ref, and TryPlaceGridAntennas matches its power on it.
            if (DesignState.GetLanguage() == Language.ZH ? antenna200DlimHTemp >= 35.0 && antenna200DlimHTemp < 40.0 : antenna200DlimHTemp >= 114.82939999999999 && antenna200DlimHTemp < 131.2336)
            {
                antenna200DlimH = DesignState.GetLanguage() == Language.ZH ? antenna200DlimH - 8.0 : antenna200DlimH - 26.24672;
            }
        }
        // Columns and rows are the scaled side divided by the spacing, rounded up. For example,
        // width 37.5 with spacing 12 gives c 4.
        c = Math.Ceiling(rectCanvas.Width * this.Scale / antenna200DlimH);
        r = Math.Ceiling(rectCanvas.Height * this.Scale / antenna200DlimH);
        // At most 8 grid cells are allowed, or 4 for ZH SR200A areas with more than 8 mics.
        var antennaMax = 8.0;
        var areaModel = rectCanvas.Tag as AreaModel;
        if (DesignState.GetLanguage() == Language.ZH)
        {
            if (areaModel.AreaType == AreaType.SR200A && areaModel.MicCount > 8)
            {
                antennaMax = 4.0;
            }
        }
        // Too many cells raise the step before the offset by one and retry, until the grid fits
        // or the spacing reaches the Max step.
        if (c * r > antennaMax)
        {
            // The offset is dropped before stepping. On failure the caller therefore stores the
            // un-offset spacing. Testing for Max first matters because UpOne keeps Max unchanged
            // and reports true, which would otherwise recurse without end.
            antenna200DlimH = step;
            if (antenna200DlimH >= this.Sr200MaxLimit)
            {
                return false;
            }
            else
            {
                if (this.AdjustDlimToStep(ref antenna200DlimH, GetDlim.UpOne, true))
                {
                    return this.TryFitGrid(rectCanvas, ref antenna200DlimH, ref c, ref r, switchL1Tisl2S);
                }
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// 判断边界天线数量
    /// </summary>
    /// <param name="rectCanvas">画布</param>
    /// <param name="length">布置方向长度</param>
    /// <param name="antenna200DlimH">混合安装距离</param>
    /// <param name="salim">天线数量</param>
    /// <returns>true：成功，false：失败</returns>
    private bool CheckBorderFit(ContentControl rectCanvas, double length, ref double antenna200DlimH, ref double salim)
    {
        // The per-edge count is the scaled length divided by the spacing, rounded up.
        salim = Math.Ceiling(length * this.Scale / antenna200DlimH);
        AreaModel areaModel = rectCanvas.Tag as AreaModel;
        if (areaModel.IsBorder)
        {
            // Only border SR200A areas with more than 8 mics are limited: both edges together may
            // hold at most 4 antennas. For example, scaled length 50 with spacing 20 gives 3 per
            // edge, so 6 antennas, and the spacing is raised one step and the count retried until
            // it fits or Max is reached.
            if (areaModel.AreaType == AreaType.SR200A && areaModel.MicCount > 8 && 2.0 * salim > 4.0)
            {
                if (antenna200DlimH >= this.Sr200MaxLimit)
                {
                    return false;
                }
                if (this.AdjustDlimToStep(ref antenna200DlimH, GetDlim.UpOne, true))
                {
                    return this.CheckBorderFit(rectCanvas, length, ref antenna200DlimH, ref salim);
                }
                return false;
            }
        }
        return true;
    }
}
