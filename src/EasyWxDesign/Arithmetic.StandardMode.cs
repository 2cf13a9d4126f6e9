/*
 * Builds the antenna recommendation for every area on the canvas in two passes. The first pass
 * walks _listArea and, by area type and border flag, either places a grid or pairs of edge
 * antennas itself or hands the area to the SR152 and SR100 helpers. It collects one RecAreaModel
 * per area in listRec and appends every placed antenna to the caller's listAntenna. The second
 * pass reads the counters, flags and bounds from the first pass. It picks a Sub200 per area, then
 * one main antenna (Main100, Main200 or Main152) and raises that antenna's power from the farthest
 * sub, or marks every antenna stand-alone. The passes must run in this order because the second
 * depends on the AntennaType values and canvas coordinates that the first sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using static EasyWxDesign.Common;

namespace EasyWxDesign;

public partial class Arithmetic
{
    /// <summary>
    /// 推荐天线
    /// </summary>
    private List<RecAreaModel> StandardMode(List<AntennaModel> listAntenna)
    {
        // Receives exactly one entry per area: each failure path adds its area and then continues,
        // and the normal path adds the area at the end of the loop body.
        List<RecAreaModel> listRec = new List<RecAreaModel>();

        // int_Count grows by one per antenna placed here, by two per border pair, and by one per
        // interior SR152 or SR100 area, however many antennas the helpers then place; these
        // counters decide which recommendation block runs at the end.
        int int_Count = 0; //天线总数
        int int_CountSR100 = 0; //SR100天线总数

        AntennaModel antennaModel;

        // The bounds start as the full canvas and go by ref into GetMaxAndMinLocation with each
        // antenna placed here. Their midpoint becomes the centre used to pick each area's Sub200.
        double dbl_X1 = 0; //天线的X最小值
        double dbl_X2 = _canvas.Width; //天线的X最大值
        double dbl_Y1 = 0; //天线的Y最小值
        double dbl_Y2 = _canvas.Height; //天线的Y最大值

        // Counts areas, not antennas, and is raised before any spacing check, so an area that
        // later fails still counts; a value of 1 with no SR100 or SR152 count makes the layout
        // stand-alone.
        int int_AreaCountSR200 = 0; //SR200区域数量
        int int_CountSR152 = 0; //SR152天线数量

        double int_Xcount; //列数
        double int_Ycount; //行数
        // Spacing in scaled units: interior SR200 areas start from _parameter5 and border areas
        // from the width or height times _ex, and the helpers may change it by ref.
        double dblDlim;

        double dbl_Rows;

        double dbl_Columns;

        AntennaModel antennaModel1;
        AntennaModel antennaModel2;

        AreaModel areaInfo;

        int areaNum;

        int x;

        double dbl_Radius;

        // Set when any SR152 area, interior or border, has more than two microphones; only then
        // does the SR152-only block pick a Main152 instead of marking everything StandAlone152.
        bool hasMultiMic152 = false;

        #region 天线单数据做处理

        //定义属性
        RecAreaModel recAreaModel;

        // Each control's Tag must hold an AreaModel; otherwise the as cast yields null and the
        // property reads below throw.
        foreach (ContentControl item in _listArea)
        {
            areaInfo = item.Tag as AreaModel;
            // The area's own ListAntenna takes only antennas placed for this area, and the Sub200
            // pick at the end walks it area by area.
            recAreaModel = new RecAreaModel
            {
                Number = areaInfo.Number,
                AreaType = areaInfo.AreaType,
                MicLocation = areaInfo.MicLocation,
                MicCount = areaInfo.MicCount,
                AreaWidth = item.Width,
                AreaHeight = item.Height,
                ListAntenna = new List<AntennaModel>()
            };

            // Interior areas spread antennas over the area; border areas put them on its edges,
            // except SR152, which has its own border helper.
            if (!areaInfo.IsBorder)
            {
                // Every type that isn't SR100 or SR152 takes the SR200 grid path.
                if (areaInfo.AreaType != AreaType.SR100 && areaInfo.AreaType != AreaType.SR152)
                {
                    int_AreaCountSR200++;
                    // The grid search starts from _parameter5, the same spacing that maps to Low
                    // power below.
                    dblDlim = _parameter5;
                    dbl_Columns = 0;
                    dbl_Rows = 0;

                    // SetSR200Antenna receives the spacing by ref and may change it. It also returns
                    // the column count in dbl_Columns and the row count in dbl_Rows. On failure, the
                    // spacing it reached is kept in DlimSR200 so the result can report it.
                    if (!SetSR200Antenna(item, ref dblDlim, ref dbl_Columns, ref dbl_Rows, true))
                    {
                        recAreaModel.RecErr = RecommendationErr.AntennaNG;
                        recAreaModel.DlimSR200 = dblDlim;

                        listRec.Add(recAreaModel);

                        // continue skips the shared listRec.Add at the end of the body, so a
                        // failed area is listed once and has no antennas.
                        continue;
                    }

                    // Columns by rows gives one antenna per cell at the cell centre. For a 600
                    // wide area with 3 columns, X is 600 / 2 / 3 × (2i − 1), giving 100, 300 and
                    // 500. Y counts from the bottom, so with height 400 and 2 rows the first row
                    // sits at 300 and the second at 100.
                    for (int_Xcount = 1; int_Xcount <= dbl_Columns; int_Xcount++)
                    {
                        for (int_Ycount = 1; int_Ycount <= dbl_Rows; int_Ycount++)
                        {
                            int_Count++;

                            // The Rec coordinates repeat the same split on the area reduced by
                            // _CorrectionWidth and _CorrectionHeight.
                            antennaModel = new AntennaModel
                            {
                                LocationX = item.Width / 2 / dbl_Columns * (2 * int_Xcount - 1),
                                LocationY = item.Height - item.Height / 2 / dbl_Rows * (2 * int_Ycount - 1),

                                LocationXRec = (item.Width - _CorrectionWidth) / 2 / dbl_Columns * (2 * int_Xcount - 1),
                                LocationYRec = item.Height - _CorrectionHeight - ((item.Height - _CorrectionHeight) / 2 / dbl_Rows * (2 * int_Ycount - 1)),

                                AreaNumber = areaInfo.Number,
                                AreaID = areaInfo.ID,
                                AntennaType = AntennaType.Antenna200
                            };

                            // The power follows the spacing SetSR200Antenna ended on: _parameter5
                            // gives Low, _parameter6 Middle, _parameter7 High and _parameter7_2
                            // Max. Each value is also matched less a language offset, 8 for JP and
                            // 26.24672 for EN. The checks run in that order and the first match
                            // wins. Matching is exact double equality through object.Equals, and
                            // when nothing matches, this block leaves PowerSR200 as constructed.
                            if (Equals(dblDlim, _parameter5) || ((Equals(Common.ToolLanguage, Language.JP) && Equals(dblDlim, (_parameter5 - 8))) || (Equals(Common.ToolLanguage, Language.EN) && Equals(dblDlim, (_parameter5 - 26.24672)))))
                            {
                                antennaModel.PowerSR200 = PowerSR200.Low;
                            }
                            else if (Equals(dblDlim, _parameter6) || ((Equals(Common.ToolLanguage, Language.JP) && Equals(dblDlim, (_parameter6 - 8))) || (Equals(Common.ToolLanguage, Language.EN) && Equals(dblDlim, (_parameter6 - 26.24672)))))
                            {
                                antennaModel.PowerSR200 = PowerSR200.Middle;
                            }
                            else if (Equals(dblDlim, _parameter7) || ((Equals(Common.ToolLanguage, Language.JP) && Equals(dblDlim, (_parameter7 - 8))) || (Equals(Common.ToolLanguage, Language.EN) && Equals(dblDlim, (_parameter7 - 26.24672)))))
                            {
                                antennaModel.PowerSR200 = PowerSR200.High;
                            }
                            else if (Equals(dblDlim, _parameter7_2) || ((Equals(Common.ToolLanguage, Language.JP) && Equals(dblDlim, (_parameter7_2 - 8))) || (Equals(Common.ToolLanguage, Language.EN) && Equals(dblDlim, (_parameter7_2 - 26.24672)))))
                            {
                                antennaModel.PowerSR200 = PowerSR200.Max;
                            }

                            // Canvas.GetLeft and GetTop give the area's offset on the main canvas,
                            // so these fields hold the antenna in canvas coordinates; every
                            // distance in the recommendation pass uses them.
                            antennaModel.LocationByMainCanvasX = Canvas.GetLeft(item) + antennaModel.LocationX;
                            antennaModel.LocationByMainCanvasY = Canvas.GetTop(item) + antennaModel.LocationY;

                            recAreaModel.ListAntenna.Add(antennaModel);
                            // The same object goes into the area's list and the caller's list, so
                            // type and power changes made later show in both.
                            listAntenna.Add(antennaModel);

                            // Only antennas placed directly in this method reach
                            // GetMaxAndMinLocation; the bounds are locals, so antennas the SR152
                            // and SR100 helpers place never move them.
                            GetMaxAndMinLocation(antennaModel, ref dbl_X1, ref dbl_X2, ref dbl_Y1, ref dbl_Y2);
                        }
                    }
                }
                else if (areaInfo.AreaType != AreaType.SR100)
                {
                    // More than two microphones in any SR152 area switches the SR152-only block
                    // from stand-alone to main and sub.
                    if (areaInfo.MicCount > 2) hasMultiMic152 = true;

                    // Counted once per area here, whatever number of antennas GetSR152ListAntenna
                    // later places.
                    int_Count++;
                    int_CountSR152++;

                    //天线
                    antennaModel = new AntennaModel
                    {
                        LocationX = item.Width / 2,
                        LocationY = item.Height / 2,

                        LocationXRec = (item.Width - _CorrectionWidth) / 2,
                        LocationYRec = (item.Height - _CorrectionHeight) / 2,

                        AreaNumber = areaInfo.Number,
                        AreaID = areaInfo.ID,
                        AntennaType = AntennaType.Sub152
                    };

                    // This is half the area's diagonal in scaled units. For a 200 by 200 area it
                    // is about 141.4 times _ex. It is compared with each SR200 limit divided by
                    // √2.
                    dbl_Radius = Math.Sqrt(Math.Pow(item.Width / 2, 2) + Math.Pow(item.Height / 2, 2)) * _ex;

                    // The first band that fits wins; a half diagonal above _parameter7_2 / √2
                    // fails the area with AntennaNG and it never reaches GetSR152ListAntenna.
                    if (dbl_Radius <= _parameter5 / Math.Sqrt(2))
                    {
                        antennaModel.PowerSR200 = PowerSR200.Low;
                    }
                    else if (dbl_Radius > _parameter5 / Math.Sqrt(2) && dbl_Radius <= _parameter6 / Math.Sqrt(2))
                    {
                        antennaModel.PowerSR200 = PowerSR200.Middle;
                    }
                    else if (dbl_Radius > _parameter6 / Math.Sqrt(2) && dbl_Radius <= _parameter7 / Math.Sqrt(2))
                    {
                        antennaModel.PowerSR200 = PowerSR200.High;
                    }
                    else if (dbl_Radius > _parameter7 / Math.Sqrt(2) && dbl_Radius <= _parameter7_2 / Math.Sqrt(2))
                    {
                        antennaModel.PowerSR200 = PowerSR200.Max;
                    }
                    else
                    {
                        recAreaModel.RecErr = RecommendationErr.AntennaNG;

                        listRec.Add(recAreaModel);
                        continue;
                    }

                    // The antenna built above only carries the chosen power into GetSR152ListAntenna.
                    // That object itself is never added to any list.
                    GetSR152ListAntenna(listAntenna, item, areaInfo, recAreaModel, antennaModel.PowerSR200);
                }
                else
                {
                    // Interior SR100 works like the SR152 case but bands the half diagonal
                    // directly against _parameter18 to _parameter22, with no √2 divisor, into five
                    // steps from MinusTwo to Two.
                    int_Count++;
                    int_CountSR100++;

                    antennaModel = new AntennaModel
                    {
                        LocationX = item.Width / 2,
                        LocationY = item.Height / 2,

                        LocationXRec = (item.Width - _CorrectionWidth) / 2,
                        LocationYRec = (item.Height - _CorrectionHeight) / 2,

                        AreaNumber = areaInfo.Number,
                        AreaID = areaInfo.ID,
                        AntennaType = AntennaType.Sub100
                    };

                    // Example: a 300 by 400 area with _ex 0.1 gives √(150² + 200²) × 0.1 = 25,
                    // which falls in the first band whose upper bound is 25 or more.
                    double dbl_Radius100 = Math.Sqrt(Math.Pow(item.Width / 2, 2) + Math.Pow(item.Height / 2, 2)) * _ex;

                    if (dbl_Radius100 <= _parameter18)
                    {
                        antennaModel.PowerSR100 = PowerSR100.MinusTwo;
                    }
                    else if (dbl_Radius100 > _parameter18 && dbl_Radius100 <= _parameter19)
                    {
                        antennaModel.PowerSR100 = PowerSR100.MinusOne;
                    }
                    else if (dbl_Radius100 > _parameter19 && dbl_Radius100 <= _parameter20)
                    {
                        antennaModel.PowerSR100 = PowerSR100.Zero;
                    }
                    else if (dbl_Radius100 > _parameter20 && dbl_Radius100 <= _parameter21)
                    {
                        antennaModel.PowerSR100 = PowerSR100.One;
                    }
                    else if (dbl_Radius100 > _parameter21 && dbl_Radius100 <= _parameter22)
                    {
                        antennaModel.PowerSR100 = PowerSR100.Two;
                    }
                    else
                    {
                        // Above _parameter22 the area fails: the centred antenna is dropped, and
                        // only the error entry is listed.
                        recAreaModel.RecErr = RecommendationErr.AntennaNG;

                        listRec.Add(recAreaModel);
                        continue;
                    }

                    // Only the chosen power is passed on; the centred antennaModel built above is
                    // not added to any list.
                    GetSR100ListAntenna(listAntenna, item, areaInfo, recAreaModel, antennaModel.PowerSR100);
                }
            }
            else if (areaInfo.AreaType == AreaType.SR152)
            {
                // Border SR152 areas also feed hasMultiMic152.
                if (areaInfo.MicCount > 2) hasMultiMic152 = true;

                // A border SR152 area measures from the middle of its long side across the full
                // short side. So the distance is √((long / 2)² + short²) times _ex.
                double dbl_Long = item.Width > item.Height ? item.Width : item.Height;
                double dbl_Short = item.Width > item.Height ? item.Height : item.Width;

                // Example: a 400 by 100 area with _ex 0.1 gives √(200² + 100²) × 0.1 ≈ 22.4, which
                // is then banded against the SR200 limits over √2.
                dbl_Radius = Math.Sqrt(Math.Pow(dbl_Long / 2, 2) + Math.Pow(dbl_Short, 2)) * _ex;

                PowerSR200? powerSR200;

                // Same four bands as the interior SR152 case, applied to this border distance;
                // anything above _parameter7_2 / √2 fails with AntennaNG.
                if (dbl_Radius <= _parameter5 / Math.Sqrt(2))
                {
                    powerSR200 = PowerSR200.Low;
                }
                else if (dbl_Radius > _parameter5 / Math.Sqrt(2) && dbl_Radius <= _parameter6 / Math.Sqrt(2))
                {
                    powerSR200 = PowerSR200.Middle;
                }
                else if (dbl_Radius > _parameter6 / Math.Sqrt(2) && dbl_Radius <= _parameter7 / Math.Sqrt(2))
                {
                    powerSR200 = PowerSR200.High;
                }
                else if (dbl_Radius > _parameter7 / Math.Sqrt(2) && dbl_Radius <= _parameter7_2 / Math.Sqrt(2))
                {
                    powerSR200 = PowerSR200.Max;
                }
                else
                {
                    recAreaModel.RecErr = RecommendationErr.AntennaNG;

                    listRec.Add(recAreaModel);
                    continue;
                }

                // The power is passed as nullable, and GetSR152ListAntennaBorder positions the antennas
                // from the microphone location.
                GetSR152ListAntennaBorder(listAntenna, item, areaInfo, recAreaModel, powerSR200);
            }
            else if (areaInfo.MicLocation == MicLocation.Top
                || areaInfo.MicLocation == MicLocation.Bottom
                || (areaInfo.MicLocation == MicLocation.All && item.Width < item.Height))
            {
                // The spacing starts as the distance between the two edges, the width times _ex.
                dblDlim = item.Width * _ex;

                // Counted before any check, so an area that fails below still counts as an SR200
                // area.
                if (areaInfo.AreaType != AreaType.SR100 && areaInfo.AreaType != AreaType.SR152)
                {
                    int_AreaCountSR200++;
                }

                dbl_Rows = 0;

                // JP layouts let SetSR200AntennaForBorder give the row count. Other languages snap the
                // spacing with GetDlim, then take rows = ceiling(height × _ex /
                // spacing). For example, 25 / 10 gives 3 rows.
                if (Common.ToolLanguage == Language.JP)
                {
                    if (!SetSR200AntennaForBorder(item, item.Height, ref dblDlim, ref dbl_Rows))
                    {
                        recAreaModel.RecErr = RecommendationErr.BorderNG;
                        recAreaModel.DlimSR200 = dblDlim;
                        listRec.Add(recAreaModel);
                        continue;
                    }
                }
                else
                {
                    // GetDlim adjusts the spacing by ref, and its last argument is false only for
                    // SR100. On failure the area gets BorderNG without a DlimSR200 value, unlike
                    // the JP path.
                    if (!GetDlim(ref dblDlim, Common.GetDlim.Default, areaInfo.AreaType != AreaType.SR100))
                    {
                        recAreaModel.RecErr = RecommendationErr.BorderNG;
                        listRec.Add(recAreaModel);
                        continue;
                    }

                    dbl_Rows = Math.Ceiling((item.Height * _ex) / dblDlim);

                    // SR200A areas with nine or more microphones are held to two rows.
                    if (areaInfo.AreaType == AreaType.SR200A && areaInfo.MicCount >= 9 && dbl_Rows > 2)
                    {
                        dbl_Rows = 2;
                    }
                }

                // Each row adds a left and a right antenna at the row's vertical centre, counted
                // from the bottom; with 3 rows on a 300 high area they sit at Y = 250, 150 and 50.
                for (int_Ycount = 1; int_Ycount <= dbl_Rows; int_Ycount++)
                {
                    // Each row adds two antennas; SR200 pairs raise only int_Count here, since
                    // their area was already counted above.
                    int_Count = int_Count + 2;

                    if (areaInfo.AreaType == AreaType.SR100)
                    {
                        int_CountSR100 = int_CountSR100 + 2;
                    }
                    else if (areaInfo.AreaType == AreaType.SR152)
                    {
                        int_CountSR152 = int_CountSR152 + 2;
                    }

                    antennaModel1 = new AntennaModel
                    {
                        LocationX = 0,
                        LocationY = item.Height - item.Height / 2 / dbl_Rows * (2 * int_Ycount - 1),

                        LocationXRec = 0,
                        LocationYRec = item.Height - _CorrectionHeight - ((item.Height - _CorrectionHeight) / 2 / dbl_Rows * (2 * int_Ycount - 1)),

                        AreaNumber = areaInfo.Number,
                        AreaID = areaInfo.ID,
                        AntennaType = areaInfo.AreaType == AreaType.SR100 ? AntennaType.Sub100 : AntennaType.Antenna200
                    };

                    // SetAntennaPower picks the first antenna's power from the final spacing; the
                    // second antenna copies it below.
                    SetAntennaPower(dblDlim, areaInfo, antennaModel1);

                    antennaModel1.LocationByMainCanvasX = Canvas.GetLeft(item) + antennaModel1.LocationX;
                    antennaModel1.LocationByMainCanvasY = Canvas.GetTop(item) + antennaModel1.LocationY;

                    recAreaModel.ListAntenna.Add(antennaModel1);
                    listAntenna.Add(antennaModel1);

                    GetMaxAndMinLocation(antennaModel1, ref dbl_X1, ref dbl_X2, ref dbl_Y1, ref dbl_Y2);

                    antennaModel2 = new AntennaModel
                    {
                        LocationX = item.Width,
                        LocationY = item.Height - item.Height / 2 / dbl_Rows * (2 * int_Ycount - 1),

                        LocationXRec = item.Width,
                        LocationYRec = item.Height - _CorrectionHeight - ((item.Height - _CorrectionHeight) / 2 / dbl_Rows * (2 * int_Ycount - 1)),

                        AreaNumber = areaInfo.Number,
                        AreaID = areaInfo.ID,
                        AntennaType = areaInfo.AreaType == AreaType.SR100 ? AntennaType.Sub100 : AntennaType.Antenna200
                    };

                    // The pair's second antenna takes whichever power the first received:
                    // PowerSR100 when set, otherwise PowerSR200. The last list item is always
                    // antennaModel1, which was added just above.
                    if (recAreaModel.ListAntenna[recAreaModel.ListAntenna.Count - 1].PowerSR100 != null)
                    {
                        antennaModel2.PowerSR100 = recAreaModel.ListAntenna[recAreaModel.ListAntenna.Count - 1].PowerSR100;
                    }
                    else
                    {
                        antennaModel2.PowerSR200 = recAreaModel.ListAntenna[recAreaModel.ListAntenna.Count - 1].PowerSR200;
                    }

                    antennaModel2.LocationByMainCanvasX = Canvas.GetLeft(item) + antennaModel2.LocationX;
                    antennaModel2.LocationByMainCanvasY = Canvas.GetTop(item) + antennaModel2.LocationY;

                    recAreaModel.ListAntenna.Add(antennaModel2);
                    listAntenna.Add(antennaModel2);

                    GetMaxAndMinLocation(antennaModel2, ref dbl_X1, ref dbl_X2, ref dbl_Y1, ref dbl_Y2);
                }
            }
            else
            {
                // Remaining border areas get pairs on the bottom (Y = height) and top (Y = 0)
                // edges, with columns along the width. This covers microphone locations other than
                // Top and Bottom, and All when width is at least height; the spacing starts as the
                // height times _ex.
                dblDlim = item.Height * _ex;

                // Only SR100 is excluded here, because SR152 border areas were handled by the
                // earlier branch.
                if (areaInfo.AreaType != AreaType.SR100)
                {
                    int_AreaCountSR200++;
                }

                dbl_Columns = 0;

                if (Common.ToolLanguage == Language.JP)
                {
                    // JP layouts get the column count from SetSR200AntennaForBorder over the width
                    // and keep the spacing it reached when it fails.
                    if (!SetSR200AntennaForBorder(item, item.Width, ref dblDlim, ref dbl_Columns))
                    {
                        recAreaModel.RecErr = RecommendationErr.BorderNG;
                        recAreaModel.DlimSR200 = dblDlim;
                        listRec.Add(recAreaModel);
                        continue;
                    }
                }
                else
                {
                    if (!GetDlim(ref dblDlim, Common.GetDlim.Default, areaInfo.AreaType != AreaType.SR100))
                    {
                        recAreaModel.RecErr = RecommendationErr.BorderNG;
                        listRec.Add(recAreaModel);
                        continue;
                    }

                    // Columns = ceiling(width × _ex / spacing). SR200A areas with 9 or more
                    // microphones are held to 2 columns.
                    dbl_Columns = Math.Ceiling((item.Width * _ex) / dblDlim);

                    // Example: width 300 with _ex 0.1 is 30, and a spacing of 12 gives
                    // ceiling(2.5) = 3 columns; an SR200A area with nine microphones is cut back
                    // to 2.
                    if (areaInfo.AreaType == AreaType.SR200A && areaInfo.MicCount >= 9 && dbl_Columns > 2)
                    {
                        dbl_Columns = 2;
                    }
                }

                // Columns are centred as in the grid: with 2 columns on a 400 wide area, the pairs
                // sit at X = 100 and 300.
                for (int_Xcount = 1; int_Xcount <= dbl_Columns; int_Xcount++)
                {
                    int_Count = int_Count + 2;

                    if (areaInfo.AreaType == AreaType.SR100)
                    {
                        int_CountSR100 = int_CountSR100 + 2;
                    }
                    else if (areaInfo.AreaType == AreaType.SR152)
                    {
                        int_CountSR152 = int_CountSR152 + 2;
                    }

                    antennaModel1 = new AntennaModel
                    {
                        LocationX = item.Width / 2 / dbl_Columns * (2 * int_Xcount - 1),
                        LocationY = item.Height,

                        LocationXRec = (item.Width - _CorrectionWidth) / 2 / dbl_Columns * (2 * int_Xcount - 1),
                        LocationYRec = item.Height,

                        AreaNumber = areaInfo.Number,
                        AreaID = areaInfo.ID,
                        AntennaType = areaInfo.AreaType == AreaType.SR100 ? AntennaType.Sub100 : AntennaType.Antenna200
                    };

                    SetAntennaPower(dblDlim, areaInfo, antennaModel1);

                    antennaModel1.LocationByMainCanvasX = Canvas.GetLeft(item) + antennaModel1.LocationX;
                    antennaModel1.LocationByMainCanvasY = Canvas.GetTop(item) + antennaModel1.LocationY;

                    recAreaModel.ListAntenna.Add(antennaModel1);
                    listAntenna.Add(antennaModel1);

                    GetMaxAndMinLocation(antennaModel1, ref dbl_X1, ref dbl_X2, ref dbl_Y1, ref dbl_Y2);

                    antennaModel2 = new AntennaModel
                    {
                        LocationX = item.Width / 2 / dbl_Columns * (2 * int_Xcount - 1),
                        LocationY = 0,

                        LocationXRec = (item.Width - _CorrectionWidth) / 2 / dbl_Columns * (2 * int_Xcount - 1),
                        LocationYRec = 0,

                        AreaNumber = areaInfo.Number,
                        AreaID = areaInfo.ID,
                        AntennaType = areaInfo.AreaType == AreaType.SR100 ? AntennaType.Sub100 : AntennaType.Antenna200
                    };

                    // Copies the power of the bottom antenna added just above, as in the row case.
                    if (recAreaModel.ListAntenna[recAreaModel.ListAntenna.Count - 1].PowerSR100 != null)
                    {
                        antennaModel2.PowerSR100 = recAreaModel.ListAntenna[recAreaModel.ListAntenna.Count - 1].PowerSR100;
                    }
                    else
                    {
                        antennaModel2.PowerSR200 = recAreaModel.ListAntenna[recAreaModel.ListAntenna.Count - 1].PowerSR200;
                    }

                    antennaModel2.LocationByMainCanvasX = Canvas.GetLeft(item) + antennaModel2.LocationX;
                    antennaModel2.LocationByMainCanvasY = Canvas.GetTop(item) + antennaModel2.LocationY;

                    recAreaModel.ListAntenna.Add(antennaModel2);
                    listAntenna.Add(antennaModel2);

                    GetMaxAndMinLocation(antennaModel2, ref dbl_X1, ref dbl_X2, ref dbl_Y1, ref dbl_Y2);
                }
            }

            // Reached only by areas that didn't fail; each failure path has already added its own
            // entry.
            listRec.Add(recAreaModel);
        }

        #endregion

        #region 天线推荐结果

        //推荐结果
        Point center = new Point((dbl_X1 + dbl_X2) / 2, (dbl_Y1 + dbl_Y2) / 2);

        // Each area gets at most one Sub200 here, the Antenna200 nearest the centre of the bounds
        // gathered above, measured in canvas units. Areas whose list holds no Antenna200 are left
        // as they are.
        foreach (RecAreaModel recArea in listRec)
        {
            // The search starts from the canvas diagonal (500 on a 300 by 400 canvas), so any
            // antenna closer than that can be picked.
            double dbl_distanceMin = Math.Sqrt(Math.Pow(_canvas.Width, 2) + Math.Pow(_canvas.Height, 2));

            foreach (AntennaModel antennaInfo in recArea.ListAntenna)
            {
                if (antennaInfo.AntennaType == AntennaType.Antenna200)
                {
                    double dbl_distance = Math.Sqrt(Math.Pow(antennaInfo.LocationByMainCanvasX - center.X, 2) + Math.Pow(antennaInfo.LocationByMainCanvasY - center.Y, 2));
                    // A closer antenna first resets every antenna in the area to Antenna200, which
                    // demotes the previous pick, and then takes Sub200. With distances 120, 80 and
                    // 95 in list order, the second ends up Sub200 and the others Antenna200.
                    if (dbl_distance < dbl_distanceMin)
                    {
                        foreach (AntennaModel antennaArea in recArea.ListAntenna)
                        {
                            antennaArea.AntennaType = AntennaType.Antenna200;
                        }

                        dbl_distanceMin = dbl_distance;
                        antennaInfo.AntennaType = AntennaType.Sub200;
                    }
                }
            }
        }

        if (int_CountSR100 > 0 && int_CountSR100 <= int_Count)
        {
            // Only one interior SR100 area (border pairs add two), with no SR200 area and no SR152
            // count, marks every antenna in listAntenna StandAlone100 and overwrites the types set
            // above.
            if (int_CountSR100 == 1 && int_AreaCountSR200 == 0 && int_CountSR152 == 0)
            {
                foreach (AntennaModel antennaInfo in listAntenna)
                {
                    antennaInfo.AntennaType = AntennaType.StandAlone100;
                }
            }

            else
            {
                // Otherwise the bounds restart from the full canvas and are rebuilt from the sub
                // antennas of all three families, so the main SR100 is chosen near their shared
                // centre.
                dbl_X1 = 0;
                dbl_X2 = _canvas.Width;
                dbl_Y1 = 0;
                dbl_Y2 = _canvas.Height;
                foreach (AntennaModel item1 in listAntenna)
                {
                    if (item1.AntennaType == AntennaType.Sub100 || item1.AntennaType == AntennaType.Sub152 || item1.AntennaType == AntennaType.Sub200)
                    {
                        GetMaxAndMinLocation(item1, ref dbl_X1, ref dbl_X2, ref dbl_Y1, ref dbl_Y2);
                    }
                }
                center = new Point((dbl_X1 + dbl_X2) / 2, (dbl_Y1 + dbl_Y2) / 2);

                int int_main = -1; //中心に近いアンテナ
                double dbl_distanceMain = Math.Sqrt(Math.Pow(_canvas.Width, 2) + Math.Pow(_canvas.Height, 2));

                // Only a Sub100 can become main; if none exists, int_main stays -1 and the power
                // step is skipped.
                for (int i = 0; i < listAntenna.Count; i++)
                {
                    if (listAntenna[i].AntennaType == AntennaType.Sub100)
                    {
                        //天線の座標と中心点の距離
                        double dbl_distance = Math.Sqrt(Math.Pow(center.X - listAntenna[i].LocationByMainCanvasX, 2) + Math.Pow(center.Y - listAntenna[i].LocationByMainCanvasY, 2));

                        if (dbl_distance < dbl_distanceMain)
                        {
                            int_main = i;
                            dbl_distanceMain = dbl_distance;
                        }
                    }
                }
                if (int_main > -1)
                {
                    // Main100 replaces the Sub100 type, so the loop below, which looks only at Sub
                    // types, skips the main itself.
                    listAntenna[int_main].AntennaType = AntennaType.Main100;
                    double dbl_maxDistance = 0;

                    // Sub antennas of all three families drive the main antenna's power. A sub is
                    // looked at only when it is farther than every sub before it in list order, so
                    // a nearer sub that comes later cannot lower what a farther one set. If no
                    // band fires, the main keeps its power from placement.
                    foreach (AntennaModel antennaInfo in listAntenna)
                    {
                        if (antennaInfo.AntennaType == AntennaType.Sub100
                            || antennaInfo.AntennaType == AntennaType.Sub152
                            || antennaInfo.AntennaType == AntennaType.Sub200)
                        {
                            //主天線と副天線の距離
                            double dbl_distanceSub = Math.Sqrt(Math.Pow(listAntenna[int_main].LocationByMainCanvasX - antennaInfo.LocationByMainCanvasX, 2)
                                                  + Math.Pow(listAntenna[int_main].LocationByMainCanvasY - antennaInfo.LocationByMainCanvasY, 2)) * _ex;

                            if (dbl_distanceSub > dbl_maxDistance)
                            {
                                dbl_maxDistance = dbl_distanceSub;
                                // Each JP band sets the main only when the sub's PowerSR100
                                // compares below the next step up; beyond 40 the main goes to Two
                                // with no check. A null PowerSR100 makes the lifted comparison
                                // false. Example: subs at 18 then 27 give MinusTwo and then Zero,
                                // if their powers pass, and a later sub at 22 is skipped.
                                if (Common.ToolLanguage == Language.JP)
                                {
                                    //副天線からの距離が20m内
                                    if (dbl_distanceSub <= 20)
                                    {
                                        if (antennaInfo.PowerSR100 < PowerSR100.MinusOne)
                                        {
                                            listAntenna[int_main].PowerSR100 = PowerSR100.MinusTwo;
                                        }
                                    }
                                    //副天線からの距離が20～25mの場合
                                    else if (dbl_distanceSub > 20 && dbl_distanceSub <= 25)
                                    {
                                        if (antennaInfo.PowerSR100 < PowerSR100.Zero)
                                        {
                                            listAntenna[int_main].PowerSR100 = PowerSR100.MinusOne;
                                        }
                                    }
                                    //副天線からの距離が25～30mの場合
                                    else if (dbl_distanceSub > 25 && dbl_distanceSub <= 30)
                                    {
                                        if (antennaInfo.PowerSR100 < PowerSR100.One)
                                        {
                                            listAntenna[int_main].PowerSR100 = PowerSR100.Zero;
                                        }
                                    }
                                    else if (dbl_distanceSub > 30 && dbl_distanceSub <= 40)
                                    {
                                        if (antennaInfo.PowerSR100 < PowerSR100.Two)
                                        {
                                            listAntenna[int_main].PowerSR100 = PowerSR100.One;
                                        }
                                    }
                                    else if (dbl_distanceSub > 40)
                                    {
                                        listAntenna[int_main].PowerSR100 = PowerSR100.Two;
                                    }
                                }
                                else
                                {
                                    // The non-JP branch applies the same five bands and checks
                                    // with its own bounds.
                                    if (dbl_distanceSub <= 65.6168)
                                    {
                                        if (antennaInfo.PowerSR100 < PowerSR100.MinusOne)
                                        {
                                            listAntenna[int_main].PowerSR100 = PowerSR100.MinusTwo;
                                        }
                                    }
                                    else if (dbl_distanceSub > 65.6168 && dbl_distanceSub <= 82.021)
                                    {
                                        if (antennaInfo.PowerSR100 < PowerSR100.Zero)
                                        {
                                            listAntenna[int_main].PowerSR100 = PowerSR100.MinusOne;
                                        }
                                    }
                                    else if (dbl_distanceSub > 82.021 && dbl_distanceSub <= 98.4252)
                                    {
                                        if (antennaInfo.PowerSR100 < PowerSR100.One)
                                        {
                                            listAntenna[int_main].PowerSR100 = PowerSR100.Zero;
                                        }
                                    }
                                    else if (dbl_distanceSub > 98.4252 && dbl_distanceSub <= 131.2336)
                                    {
                                        if (antennaInfo.PowerSR100 < PowerSR100.Two)
                                        {
                                            listAntenna[int_main].PowerSR100 = PowerSR100.One;
                                        }
                                    }
                                    else if (dbl_distanceSub > 131.2336)
                                    {
                                        listAntenna[int_main].PowerSR100 = PowerSR100.Two;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        //SR200が含まれる場合のみ
        if (int_CountSR100 == 0)
        {
            //1つのSR200エリアしか存在しない場合
            if (int_AreaCountSR200 == 1 && int_CountSR152 == 0)
            {
                // Exactly one SR200 area with no SR152 count marks every antenna StandAlone200,
                // however many its grid holds.
                foreach (AntennaModel antennaInfo in listAntenna)
                {
                    antennaInfo.AntennaType = AntennaType.StandAlone200;
                }
            }
            //複数のSR200が含まれる場合
            else
            {
                // With no SR100, this path covers every other mix, including SR152-only and empty
                // layouts; in those, the Sub200 search below can find nothing and int_main stays
                // -1.
                dbl_X1 = 0;
                dbl_X2 = _canvas.Width;
                dbl_Y1 = 0;
                dbl_Y2 = _canvas.Height;
                // The bounds now come only from Sub200 antennas, at most one per area after the
                // pick above.
                foreach (AntennaModel item2 in listAntenna)
                {
                    if (item2.AntennaType == AntennaType.Sub200)
                    {
                        GetMaxAndMinLocation(item2, ref dbl_X1, ref dbl_X2, ref dbl_Y1, ref dbl_Y2);
                    }
                }

                center = new Point((dbl_X1 + dbl_X2) / 2, (dbl_Y1 + dbl_Y2) / 2);

                double dbl_distanceMain = Math.Sqrt(Math.Pow(_canvas.Width, 2) + Math.Pow(_canvas.Height, 2));
                int int_main = -1;

                // The nearest Sub200 becomes Main200 as soon as it leads, and the previous leader
                // is turned back to Sub200, so at most one Main200 remains.
                for (int i = 0; i < listAntenna.Count; i++)
                {
                    if (listAntenna[i].AntennaType == AntennaType.Sub200)
                    {
                        //天線の座標と中心点の距離
                        double dbl_distance = Math.Sqrt(Math.Pow(center.X - listAntenna[i].LocationByMainCanvasX, 2) +
                            Math.Pow(center.Y - listAntenna[i].LocationByMainCanvasY, 2));
                        if (dbl_distance < dbl_distanceMain)
                        {
                            if (int_main > -1)
                            {
                                listAntenna[int_main].AntennaType = AntennaType.Sub200;
                            }

                            int_main = i;
                            dbl_distanceMain = dbl_distance;
                            listAntenna[i].AntennaType = AntennaType.Main200;
                        }
                    }
                }

                // areaNum and the new centre come from the Main200. If there is none, areaNum
                // stays 0 and the centre falls back to dbl_X1 and dbl_Y1 as the bounds step left
                // them.
                areaNum = 0;
                foreach (AntennaModel antennaInfo in listAntenna)
                {
                    if (antennaInfo.AntennaType == AntennaType.Main200)
                    {
                        dbl_X1 = antennaInfo.LocationByMainCanvasX;
                        dbl_Y1 = antennaInfo.LocationByMainCanvasY;
                        areaNum = antennaInfo.AreaNumber;
                        break;
                    }
                }

                center = new Point(dbl_X1, dbl_Y1);

                // For every area except the main's, the Sub200 is chosen again as the Sub200 or
                // Antenna200 nearest the main antenna rather than the layout centre. Each closer
                // candidate sets that area's antennas in listAntenna to Antenna200 before it takes
                // Sub200.
                foreach (ContentControl areaControl in _listArea)
                {
                    // Reset for each area, so every area keeps its own nearest pick.
                    double dbl_distanceArea = Math.Sqrt(Math.Pow(_canvas.Width, 2) + Math.Pow(_canvas.Height, 2));
                    AreaModel areaModel = areaControl.Tag as AreaModel;
                    if (areaModel.Number != areaNum)
                    {
                        foreach (AntennaModel antennaInfo in listAntenna)
                        {
                            if (antennaInfo.AreaNumber == areaModel.Number
                                && (antennaInfo.AntennaType == AntennaType.Sub200 || antennaInfo.AntennaType == AntennaType.Antenna200))
                            {
                                double dbl_distance = Math.Sqrt(Math.Pow(antennaInfo.LocationByMainCanvasX - center.X, 2) + Math.Pow(antennaInfo.LocationByMainCanvasY - center.Y, 2));
                                if (dbl_distance < dbl_distanceArea)
                                {
                                    foreach (AntennaModel antennaArea in listAntenna)
                                    {
                                        if (antennaArea.AreaNumber == areaModel.Number
                                            && (antennaInfo.AntennaType == AntennaType.Sub200 || antennaInfo.AntennaType == AntennaType.Antenna200))
                                        {
                                            antennaArea.AntennaType = AntennaType.Antenna200;
                                        }
                                    }

                                    dbl_distanceArea = dbl_distance;
                                    antennaInfo.AntennaType = AntennaType.Sub200;
                                }
                            }
                        }
                    }
                }

                // The Main200 power follows the farthest Sub200 in the same farthest-so-far way as
                // the SR100 case. The JP bands, up to 30, 30 to 40 and above 40, give Low, Middle
                // and High, and the first two apply only when the sub's power compares below the
                // next step. Example: a sub at 35 whose power is below High sets the main to
                // Middle.
                if (int_main > -1)
                {
                    double dbl_maxDistance = 0;
                    foreach (AntennaModel antennaInfo in listAntenna)
                    {
                        if (antennaInfo.AntennaType == AntennaType.Sub200)
                        {
                            //中心アンテナから他のアンテナの距離
                            double dbl_DistantMainToSub = Math.Sqrt(Math.Pow(listAntenna[int_main].LocationByMainCanvasX - antennaInfo.LocationByMainCanvasX, 2)
                                                                   + Math.Pow(listAntenna[int_main].LocationByMainCanvasY - antennaInfo.LocationByMainCanvasY, 2)) * _ex;

                            if (dbl_DistantMainToSub > dbl_maxDistance)
                            {
                                dbl_maxDistance = dbl_DistantMainToSub;
                                if (Common.ToolLanguage == Language.JP)
                                {
                                    if (dbl_DistantMainToSub <= 30)
                                    {
                                        if (antennaInfo.PowerSR200 < PowerSR200.Middle)
                                        {
                                            listAntenna[int_main].PowerSR200 = PowerSR200.Low;
                                        }
                                    }
                                    else if (dbl_DistantMainToSub > 30 && dbl_DistantMainToSub <= 40)
                                    {
                                        if (antennaInfo.PowerSR200 < PowerSR200.High)
                                        {
                                            listAntenna[int_main].PowerSR200 = PowerSR200.Middle;
                                        }
                                    }
                                    else if (dbl_DistantMainToSub > 40)
                                    {
                                        listAntenna[int_main].PowerSR200 = PowerSR200.High;
                                    }
                                }
                                else
                                {
                                    // The non-JP branch applies the same three bands with its own
                                    // bounds.
                                    if (dbl_DistantMainToSub <= 98.4252)
                                    {
                                        if (antennaInfo.PowerSR200 < PowerSR200.Middle)
                                        {
                                            listAntenna[int_main].PowerSR200 = PowerSR200.Low;
                                        }
                                    }
                                    else if (dbl_DistantMainToSub > 98.4252 && dbl_DistantMainToSub <= 131.2336)
                                    {
                                        if (antennaInfo.PowerSR200 < PowerSR200.High)
                                        {
                                            listAntenna[int_main].PowerSR200 = PowerSR200.Middle;
                                        }
                                    }
                                    else if (dbl_DistantMainToSub > 131.2336)
                                    {
                                        listAntenna[int_main].PowerSR200 = PowerSR200.High;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        //SR152が含まれる場合のみ
        if (int_CountSR100 == 0 && int_AreaCountSR200 == 0 && int_CountSR152 > 0)
        {
            // Runs only when an interior SR152 area was counted and there is no SR100 or SR200
            // area; without hasMultiMic152 every antenna becomes StandAlone152.
            if (!hasMultiMic152)
            {
                foreach (AntennaModel antennaInfo in listAntenna)
                {
                    antennaInfo.AntennaType = AntennaType.StandAlone152;
                }
            }
            else
            {
                // The bounds and centre come from Sub152 antennas alone; the nearest becomes
                // Main152, and x stays -1 when none exists.
                dbl_X1 = 0;
                dbl_X2 = _canvas.Width;
                dbl_Y1 = 0;
                dbl_Y2 = _canvas.Height;
                foreach (AntennaModel item1 in listAntenna)
                {
                    if (item1.AntennaType == AntennaType.Sub152)
                    {
                        GetMaxAndMinLocation(item1, ref dbl_X1, ref dbl_X2, ref dbl_Y1, ref dbl_Y2);
                    }
                }

                center = new Point((dbl_X1 + dbl_X2) / 2, (dbl_Y1 + dbl_Y2) / 2);
                x = -1;
                double dbl_distanceMain = Math.Sqrt(Math.Pow(_canvas.Width, 2) + Math.Pow(_canvas.Height, 2));
                for (int k = 0; k < listAntenna.Count; k++)
                {
                    if (listAntenna[k].AntennaType == AntennaType.Sub152)
                    {
                        double dbl_distance = Math.Sqrt(Math.Pow(center.X - listAntenna[k].LocationByMainCanvasX, 2) + Math.Pow(center.Y - listAntenna[k].LocationByMainCanvasY, 2));
                        if (dbl_distance < dbl_distanceMain)
                        {
                            x = k;
                            dbl_distanceMain = dbl_distance;
                        }
                    }
                }

                if (x > -1)
                {
                    listAntenna[x].AntennaType = AntennaType.Main152;
                    double dbl_maxDistance = 0;
                    foreach (AntennaModel antennaInfo in listAntenna)
                    {
                        // Each JP band raises the main to that band's own power only when the
                        // sub's power is below it: over 8 up to 15 gives Middle, up to 30 High and
                        // above 30 Max. Other languages leave the Main152 power as placed.
                        // Example: subs at 12 and then 20, each with power below its band, leave
                        // the main at High.
                        if (antennaInfo.AntennaType == AntennaType.Sub152)
                        {
                            // dbl_distanceSub holds the distance from the main antenna to a sub
                            // antenna in scaled units. Within 8 units the main antenna's power is
                            // left unchanged.
                            double dbl_distanceSub = Math.Sqrt(Math.Pow(listAntenna[x].LocationByMainCanvasX - antennaInfo.LocationByMainCanvasX, 2)
                                                 + Math.Pow(listAntenna[x].LocationByMainCanvasY - antennaInfo.LocationByMainCanvasY, 2)) * _ex;

                            if (dbl_distanceSub > dbl_maxDistance)
                            {
                                dbl_maxDistance = dbl_distanceSub;
                                if (Common.ToolLanguage == Language.JP)
                                {
                                    if (dbl_distanceSub > 8 && dbl_distanceSub <= 15)
                                    {
                                        if (antennaInfo.PowerSR200 < PowerSR200.Middle)
                                        {
                                            listAntenna[x].PowerSR200 = PowerSR200.Middle;
                                        }
                                    }
                                    else if (dbl_distanceSub > 15 && dbl_distanceSub <= 30)
                                    {
                                        if (antennaInfo.PowerSR200 < PowerSR200.High)
                                        {
                                            listAntenna[x].PowerSR200 = PowerSR200.High;
                                        }
                                    }
                                    else if (dbl_distanceSub > 30)
                                    {
                                        if (antennaInfo.PowerSR200 < PowerSR200.Max)
                                        {
                                            listAntenna[x].PowerSR200 = PowerSR200.Max;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion

        // listRec follows _listArea order, and its antennas are the same objects as in
        // listAntenna, so both carry the final types and powers.
        return listRec;
    }
}
