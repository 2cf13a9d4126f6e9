/*
 * Works out recommended antenna layouts for the areas drawn on a canvas, then checks each area's
 * microphone load against limits. The sub-antenna helpers place a centred block or edge line of
 * sub antennas. Proc1 fills an area with a grid whose size comes from SetSR200Antenna, and Proc2
 * places pairs on opposite edges whose count comes from SetSR200AntennaForBorder or a plain
 * division. GetDlim moves a level between fixed steps, and SetAntennaPower turns the chosen level
 * into a power setting. Every placed antenna goes into both the area's RecAreaModel.ListAntenna
 * and the shared listAnt; Proc4 turns listAnt into pairwise levels in _listAnalysis, and Proc5
 * reads pair values through GetLNM to set MicErr per area and pass overloaded areas to
 * MicAnalysisNG.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using EasyWxDesign.Properties;
using static EasyWxDesign.Common;

namespace EasyWxDesign
{
    /// <summary>
    /// 演算處理類別
    /// </summary>
    public partial class Arithmetic
    {
        #region 私有方法

        #region GetSR100ListAntenna

        /// <summary>
        /// 取SR100南佛列表
        /// </summary>
        /// <param name="listAnt"></param>
        /// <param name="area"></param>
        /// <param name="areaModel"></param>
        /// <param name="recModel"></param>
        private void GetSR100ListAntenna(List<AntennaModel> listAnt, ContentControl area, AreaModel areaModel, RecAreaModel recModel, PowerSR100? pwrSR100)
        {
            // The antenna count is half the microphone count, rounded up: MicCount 5 gives
            // ceil(2.5) = 3. MicCount 0 gives 0, which is raised to 1, so an area with no
            // microphones still gets one sub antenna.
            int micCount = Convert.ToInt32(Math.Ceiling(areaModel.MicCount / 2d));
            if (micCount == 0)
            {
                micCount = 1;
            }

            AntennaModel antModel;
            // Below 4 antennas the block is one column of micCount rows. From 4 up it is a square
            // with side ceil(sqrt(micCount)): micCount 5 gives a 3 by 3 grid, of which only 5
            // cells are filled.
            int repeatRow = micCount < 4 ? micCount : Convert.ToInt32(Math.Ceiling(Math.Sqrt(micCount)));
            int repeatColumn = micCount < 4 ? 1 : repeatRow;
            double lengthRow;
            double lengthColumn;

            // The starting offsets centre the block, and only the parity of repeatRow picks the
            // formula for both axes. Odd, repeatRow 3: the row offset is 11*3/2 = 16.5. Even:
            // repeatRow/2 is integer division, so repeatRow 2 gives 11*0.5 = 5.5. With
            // repeatColumn 1 in that case, 1/2 is 0, so the column term is
            // _CorrectionWidth*(-0.5), which adds half a _CorrectionWidth to lengthColumn.
            if (repeatRow % 2 > 0)
            {
                lengthRow = (area.Height - _CorrectionHeight) / 2d - (11 * repeatRow) / 2d;
                lengthColumn = (area.Width - _CorrectionWidth) / 2d - (_CorrectionWidth * repeatColumn) / 2d;
            }
            else
            {
                lengthRow = (area.Height - _CorrectionHeight) / 2d - (11 * ((repeatRow / 2) - 0.5));
                lengthColumn = (area.Width - _CorrectionWidth) / 2d - (_CorrectionWidth * ((repeatColumn / 2) - 0.5));
            }

            // Cells are filled column by column, with steps of _CorrectionWidth between columns
            // and 11 between rows. For micCount 5 on a 3 by 3 grid, the first column gets 3
            // antennas and the second gets 2.
            for (int i = 0; i < repeatColumn; i++)
            {
                for (int j = 0; j < repeatRow; j++)
                {
                    // LocationX and LocationY are the area centre for every sub antenna, so all of
                    // them share one main canvas point. Only the Rec coordinates spread them out.
                    antModel = new AntennaModel
                    {
                        LocationX = area.Width / 2d,                //右邊界
                        LocationY = area.Height / 2d,               //下邊界
                        LocationXRec = lengthColumn + _CorrectionWidth * i,         //left
                        LocationYRec = lengthRow + 11 * j,          //top
                        AreaNumber = areaModel.Number,
                        AreaID = areaModel.ID,
                        AntennaType = AntennaType.Sub100,
                        PowerSR100 = pwrSR100
                    };
                    antModel.LocationByMainCanvasX = Canvas.GetLeft(area) + antModel.LocationX;
                    antModel.LocationByMainCanvasY = Canvas.GetTop(area) + antModel.LocationY;

                    // The same object goes into both lists, so a later change made through either
                    // list shows in both.
                    recModel.ListAntenna.Add(antModel);
                    listAnt.Add(antModel);

                    // The grid always has at least micCount cells (micCount when below 4,
                    // ceil(sqrt)^2 otherwise), so the method always ends through this return once
                    // the count is placed.
                    micCount--;

                    if (micCount == 0)
                    {
                        return;
                    }
                }
            }
        }

        #endregion

        #region GetSR152ListAntenna

        /// <summary>
        /// 取SR152喇叭列表
        /// </summary>
        /// <param name="listAnt"></param>
        /// <param name="area"></param>
        /// <param name="areaModel"></param>
        /// <param name="recModel"></param>
        /// <param name="pwrSR200"></param>
        private void GetSR152ListAntenna(List<AntennaModel> listAnt, ContentControl area, AreaModel areaModel, RecAreaModel recModel,
            PowerSR200? pwrSR200)
        {
            // Same layout as GetSR100ListAntenna, but the antennas are Sub152 and carry a
            // PowerSR200. Changes to the grid maths need to be made in both methods.
            int micCount = Convert.ToInt32(Math.Ceiling(areaModel.MicCount / 2d));
            if (micCount == 0)
            {
                micCount = 1;
            }

            AntennaModel antModel;
            int repeatRow = micCount < 4 ? micCount : Convert.ToInt32(Math.Ceiling(Math.Sqrt(micCount)));
            int repeatColumn = micCount < 4 ? 1 : repeatRow;
            double lengthRow;
            double lengthColumn;

            if (repeatRow % 2 > 0)
            {
                lengthRow = (area.Height - _CorrectionHeight) / 2d - (11 * repeatRow) / 2d;
                lengthColumn = (area.Width - _CorrectionWidth) / 2d - (_CorrectionWidth * repeatColumn) / 2d;
            }
            else
            {
                lengthRow = (area.Height - _CorrectionHeight) / 2d - (11 * ((repeatRow / 2) - 0.5));
                lengthColumn = (area.Width - _CorrectionWidth) / 2d - (_CorrectionWidth * ((repeatColumn / 2) - 0.5));
            }

            for (int i = 0; i < repeatColumn; i++)
            {
                for (int j = 0; j < repeatRow; j++)
                {
                    // As in the SR100 version, every antenna gets the area centre as its canvas
                    // point; only the Rec offsets differ.
                    antModel = new AntennaModel
                    {
                        LocationX = area.Width / 2d,                //右邊界
                        LocationY = area.Height / 2d,               //下邊界
                        LocationXRec = lengthColumn + _CorrectionWidth * i,         //left
                        LocationYRec = lengthRow + 11 * j,          //top
                        AreaNumber = areaModel.Number,
                        AreaID = areaModel.ID,
                        AntennaType = AntennaType.Sub152,
                        PowerSR200 = pwrSR200
                    };

                    antModel.LocationByMainCanvasX = Canvas.GetLeft(area) + antModel.LocationX;
                    antModel.LocationByMainCanvasY = Canvas.GetTop(area) + antModel.LocationY;

                    recModel.ListAntenna.Add(antModel);
                    listAnt.Add(antModel);

                    micCount--;

                    if (micCount == 0)
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// SR152補正12預設位置
        /// </summary>
        /// <param name="listAnt"></param>
        /// <param name="area"></param>
        /// <param name="areaModel"></param>
        /// <param name="recModel"></param>
        /// <param name="pwrSR200"></param>
        private void GetSR152ListAntennaBorder(List<AntennaModel> listAnt, ContentControl area, AreaModel areaModel,
            RecAreaModel recModel, PowerSR200? pwrSR200)
        {
            // Unlike the grid versions, there is no floor of 1 here. MicCount 0 gives micCount 0,
            // so the line has zero cells and nothing is placed.
            int micCount = Convert.ToInt32(Math.Ceiling(areaModel.MicCount / 2d));
            AntennaModel antModel;
            int repeatRow = 0;
            int repeatColumn = 0;
            double lengthRow = 0;
            double lengthColumn = 0;

            // ALL top left right bottom 寬高相等
            if (area.Height == area.Width)
            {
                // A square area follows MicLocation directly, and All is handled the same as Top.
                switch (areaModel.MicLocation)
                {
                    case MicLocation.All:
                    case MicLocation.Top:          // Top
                        lengthRow = 0;
                        // The line is centred horizontally: micCount 3 gives lengthColumn =
                        // Width/2 - 1.5*_CorrectionWidth, so three columns of _CorrectionWidth sit
                        // around the middle.
                        lengthColumn = area.Width / 2d - (_CorrectionWidth * micCount) / 2d;
                        repeatRow = 1;
                        repeatColumn = micCount;
                        break;
                    case MicLocation.Left:         // Left
                        // The vertical block is centred using _CorrectionHeight per antenna, while
                        // the loop below steps rows by 11.
                        lengthRow = area.Height / 2d - (_CorrectionHeight * micCount) / 2d;
                        lengthColumn = 0;
                        repeatRow = micCount;
                        repeatColumn = 1;
                        break;
                    case MicLocation.Right:        // Right
                        lengthRow = area.Height / 2d - (_CorrectionHeight * micCount) / 2d;
                        // The right-hand column starts at Width - _CorrectionWidth - 2. The bottom
                        // row below uses the matching Height - _CorrectionHeight - 2.
                        lengthColumn = area.Width - _CorrectionWidth - 2;
                        repeatRow = micCount;
                        repeatColumn = 1;
                        break;
                    case MicLocation.Bottom:       // Bottom
                        lengthRow = area.Height - _CorrectionHeight - 2;
                        lengthColumn = area.Width / 2d - (_CorrectionWidth * micCount) / 2d;
                        repeatRow = 1;
                        repeatColumn = micCount;
                        break;
                    // Any other MicLocation value leaves both repeat counts at 0, so no antenna is
                    // placed.
                    default:
                        break;
                }
            }
            // 寬度 不等於 高度
            else
            {
                // 高度 大於 寬度
                if (area.Height > area.Width)
                {
                    // In a taller area, every location except Right, including Top, Bottom and
                    // All, puts the column on the left edge.
                    if (areaModel.MicLocation != MicLocation.Right)
                    {
                        lengthRow = area.Height / 2d - (_CorrectionHeight * micCount) / 2d;
                        lengthColumn = 0;
                        repeatRow = micCount;
                        repeatColumn = 1;
                    }
                    else
                    {
                        lengthRow = area.Height / 2d - (_CorrectionHeight * micCount) / 2d;
                        lengthColumn = area.Width - _CorrectionWidth - 2;
                        repeatRow = micCount;
                        repeatColumn = 1;
                    }
                }
                // 寬度 大於 高度
                else
                {
                    // In a wider area, every location except Bottom, including Left, Right and
                    // All, puts the row on the top edge.
                    if (areaModel.MicLocation != MicLocation.Bottom)
                    {
                        lengthRow = 0;
                        lengthColumn = area.Width / 2d - (_CorrectionWidth * micCount) / 2d;
                        repeatRow = 1;
                        repeatColumn = micCount;
                    }
                    else
                    {
                        lengthRow = area.Height - _CorrectionHeight - 2;
                        lengthColumn = area.Width / 2d - (_CorrectionWidth * micCount) / 2d;
                        repeatRow = 1;
                        repeatColumn = micCount;
                    }
                }
            }
            // One of the repeat counts is 1 and the other is micCount, so the line has exactly
            // micCount cells and the countdown return fires on the last one.
            for (int i = 0; i < repeatColumn; i++)
            {
                for (int j = 0; j < repeatRow; j++)
                {
                    // LocationX and LocationY are again the area centre; the edge position lives
                    // only in the Rec coordinates.
                    antModel = new AntennaModel
                    {
                        LocationX = area.Width / 2d,                //右邊界
                        LocationY = area.Height / 2d,               //下邊界
                        LocationXRec = lengthColumn + _CorrectionWidth * i,         //left
                        LocationYRec = lengthRow + 11 * j,          //top
                        AreaNumber = areaModel.Number,
                        AreaID = areaModel.ID,
                        AntennaType = AntennaType.Sub152,
                        PowerSR200 = pwrSR200

                    };
                    antModel.LocationByMainCanvasX = Canvas.GetLeft(area) + antModel.LocationX;
                    antModel.LocationByMainCanvasY = Canvas.GetTop(area) + antModel.LocationY;

                    recModel.ListAntenna.Add(antModel);
                    listAnt.Add(antModel);

                    micCount--;

                    if (micCount == 0)
                    {
                        return;
                    }
                }
            }
        }
        #endregion

        #region Proc1

        /// <summary>
        /// proc1
        /// </summary>
        /// <param name="fieldIntensity">設計場強</param>
        /// <param name="area"></param>
        /// <param name="areaModel"></param>
        /// <param name="recModel"></param>
        /// <param name="listResult"></param>
        /// <param name="listAnt"></param>
        /// <param name="createAnt"></param>
        /// <returns></returns>
        private bool Proc1(double fieldIntensity, ContentControl area, AreaModel areaModel, RecAreaModel recModel,
            List<RecAreaModel> listResult, List<AntennaModel> listAnt, bool createAnt = false)
        {
            // i and j receive the column and row counts worked out by SetSR200Antenna.
            double i = 0;
            double j = 0;


            // createAnt defaults to false here, so the distance adjustment in SetSR200Antenna runs
            // only when the caller asks for it. fieldIntensity can come back raised by one or more
            // steps, or lowered by the adjustment.
            var val = SetSR200Antenna(area, ref fieldIntensity, ref i, ref j, createAnt);

            // On failure the level left by SetSR200Antenna is recorded and recModel goes into
            // listResult with AntennaNG. The success path does not add recModel to listResult.
            if (val != true)
            {
                recModel.RecErr = RecommendationErr.AntennaNG;
                recModel.DlimSR200 = fieldIntensity;
                listResult.Add(recModel);
                return false;
            }

            recModel.DlimSR200 = fieldIntensity;

            // Only this recModel's own list is cleared; listAnt keeps any antennas added to it
            // before this call.
            recModel.ListAntenna.Clear();
            // Each antenna sits at a cell centre, Width/(2i)*(2m-1): Width 300 with i = 3 gives
            // 50, 150 and 250. Y is counted up from the bottom, so Height 200 with j = 2 gives 150
            // for n = 1 and 50 for n = 2.
            for (int m = 1; m <= i; m++)
            {
                for (int n = 1; n <= j; n++)
                {
                    AntennaModel antModel = new AntennaModel
                    {
                        LocationX = (area.Width / 2d) / i * ((2 * m) - 1),
                        LocationY = area.Height - ((area.Height / 2d) / j * ((2 * n) - 1)),
                        LocationXRec = ((area.Width - _CorrectionWidth) / 2d) / i * ((2 * m) - 1),
                        LocationYRec = area.Height - _CorrectionHeight - ((area.Height - _CorrectionHeight) / 2d) / j * ((2 * n) - 1),
                        AreaNumber = areaModel.Number,
                        AreaID = areaModel.ID,
                        AntennaType = AntennaType.Antenna200
                    };
                    // Besides the plain level, the adjusted level (level-8 in JP, level-26.24672
                    // in EN) maps to the same power, because SetSR200Antenna may have lowered
                    // fieldIntensity by that amount. Any other value leaves PowerSR200 unset.
                    if (fieldIntensity == _parameter5 || (Common.ToolLanguage == Language.JP && fieldIntensity == _parameter5 - 8) || (Common.ToolLanguage == Language.EN && fieldIntensity == (_parameter5 - 26.24672)))
                    {
                        antModel.PowerSR200 = PowerSR200.Low;
                    }
                    else if (fieldIntensity == _parameter6 || (Common.ToolLanguage == Language.JP && fieldIntensity == _parameter6 - 8) || (Common.ToolLanguage == Language.EN && fieldIntensity == (_parameter6 - 26.24672)))
                    {
                        antModel.PowerSR200 = PowerSR200.Middle;
                    }
                    else if (fieldIntensity == _parameter7 || (Common.ToolLanguage == Language.JP && fieldIntensity == _parameter7 - 8) || (Common.ToolLanguage == Language.EN && fieldIntensity == (_parameter7 - 26.24672)))
                    {
                        antModel.PowerSR200 = PowerSR200.High;
                    }
                    else if (fieldIntensity == _parameter7_2 || (Common.ToolLanguage == Language.JP && fieldIntensity == _parameter7_2 - 8) || (Common.ToolLanguage == Language.EN && fieldIntensity == (_parameter7_2 - 26.24672)))
                    {
                        antModel.PowerSR200 = PowerSR200.Max;
                    }

                    // The main canvas position is the area's Canvas left/top plus the local
                    // position; Proc4 measures distances with these values.
                    antModel.LocationByMainCanvasX = Canvas.GetLeft(area) + antModel.LocationX;
                    antModel.LocationByMainCanvasY = Canvas.GetTop(area) + antModel.LocationY;

                    recModel.ListAntenna.Add(antModel);
                    listAnt.Add(antModel);
                }
            }

            return true;
        }
        #endregion

        #region Proc2

        /// <summary>
        /// proc2
        /// </summary>
        /// <param name="fieldIntensity">設計場強</param>
        /// <param name="area"></param>
        /// <param name="areaModel"></param>
        /// <param name="recModel"></param>
        /// <param name="listResult"></param>
        /// <param name="listAnt"></param>
        /// <returns></returns>
        private bool Proc2(double fieldIntensity, ContentControl area, AreaModel areaModel, RecAreaModel recModel,
            List<RecAreaModel> listResult, List<AntennaModel> listAnt)
        {
            // A level above the top step fails before anything is cleared, so recModel keeps its
            // earlier antennas. No failure path in this method sets RecErr or adds to listResult.
            if (fieldIntensity > _parameter7_2)
            {
                return false;
            }

            recModel.ListAntenna.Clear();
            // Top, Bottom, and All in a taller area place pairs on the left (x = 0) and right (x =
            // Width) edges, spaced along the height. Everything else, including All in a square or
            // wider area, goes to the top/bottom branch.
            if (areaModel.MicLocation == MicLocation.Top || areaModel.MicLocation == MicLocation.Bottom ||
                (areaModel.MicLocation == MicLocation.All && area.Width < area.Height))
            {
                double i = 0;

                // JP goes through SR200AntennaForBorder, which may raise fieldIntensity and can
                // fail. EN uses the plain count ceil(length*_ex/fieldIntensity) and never fails
                // here.
                if (Common.ToolLanguage == Language.JP)
                {
                    if (!SetSR200AntennaForBorder(area, area.Height, ref fieldIntensity, ref i))
                    {
                        return false;
                    }
                }
                else
                {
                    // Example: Height*_ex = 50 with fieldIntensity 20 gives ceil(2.5) = 3
                    // positions, so 6 antennas.
                    i = Math.Ceiling(area.Height * _ex / fieldIntensity);
                }

                // Each step m places one antenna on each side at the same height, using the
                // cell-centre formula from Proc1; m = 1 is the lowest position.
                for (int m = 1; m <= i; m++)
                {
                    // SR100 areas get Main100, SR152 areas get Main200, and all other area types
                    // get Antenna200.
                    var b1 = new AntennaModel
                    {
                        LocationX = 0,     
                        LocationY = area.Height - ((area.Height / 2d) / i * ((2 * m) - 1)),     
                        LocationXRec = 0,     
                        LocationYRec = area.Height - _CorrectionHeight - ((area.Height - _CorrectionHeight) / 2d) / i * ((2 * m) - 1),      
                        AreaNumber = areaModel.Number,
                        AreaID = areaModel.ID,
                        AntennaType = (areaModel.AreaType == AreaType.SR100 || areaModel.AreaType == AreaType.SR152)
                        ? (areaModel.AreaType == AreaType.SR100 ? AntennaType.Main100 : AntennaType.Main200) : AntennaType.Antenna200
                    };
                    // The power comes from the level that may have been raised by
                    // SetSR200AntennaForBorder. SetAntennaPower fills only PowerSR100 for SR100
                    // areas and only PowerSR200 otherwise.
                    SetAntennaPower(fieldIntensity, areaModel, b1);
                    b1.LocationByMainCanvasX = Canvas.GetLeft(area) + b1.LocationX;
                    b1.LocationByMainCanvasY = Canvas.GetTop(area) + b1.LocationY;

                    recModel.ListAntenna.Add(b1);
                    listAnt.Add(b1);

                    var b2 = new AntennaModel
                    {
                        LocationX = area.Width,            
                        LocationY = area.Height - ((area.Height / 2d) / i * ((2 * m) - 1)),     
                        LocationXRec = area.Width,         
                        LocationYRec = area.Height - _CorrectionHeight - ((area.Height - _CorrectionHeight) / 2d) / i * ((2 * m) - 1),      
                        AreaNumber = areaModel.Number,
                        AreaID = areaModel.ID,
                        AntennaType = (areaModel.AreaType == AreaType.SR100 || areaModel.AreaType == AreaType.SR152)
                        ? (areaModel.AreaType == AreaType.SR100 ? AntennaType.Main100 : AntennaType.Main200) : AntennaType.Antenna200
                    };
                    // b2 takes its power from b1, the item just added. PowerSR100 is checked first
                    // because only SR100 areas set it; for the other areas it stays null and
                    // PowerSR200 is copied.
                    if (recModel.ListAntenna[recModel.ListAntenna.Count - 1].PowerSR100 != null)
                    {
                        b2.PowerSR100 = recModel.ListAntenna[recModel.ListAntenna.Count - 1].PowerSR100;
                    }
                    else
                    {
                        b2.PowerSR200 = recModel.ListAntenna[recModel.ListAntenna.Count - 1].PowerSR200;
                    }

                    b2.LocationByMainCanvasX = Canvas.GetLeft(area) + b2.LocationX;
                    b2.LocationByMainCanvasY = Canvas.GetTop(area) + b2.LocationY;

                    recModel.ListAntenna.Add(b2);
                    listAnt.Add(b2);
                }
            }
            else
            {
                // This branch places pairs on the bottom edge (Y = Height) and the top edge (Y =
                // 0), spaced across the width, with the same count rule as the left/right branch.
                double i = 0;

                if (Common.ToolLanguage == Language.JP)
                {
                    if (!SetSR200AntennaForBorder(area, area.Width, ref fieldIntensity, ref i))
                    {
                        return false;
                    }
                }
                else
                {
                    i = Math.Ceiling(area.Width * _ex / fieldIntensity);
                }

                for (int j = 1; j <= i; j++)
                {
                    // Here SR152 areas get Antenna200, not Main200 as in the left/right branch.
                    // LocationYRec is the full Height, with no _CorrectionHeight taken off.
                    AntennaModel a1 = new AntennaModel
                    {
                        LocationX = (area.Width / 2d) / i * ((2 * j) - 1),
                        LocationY = area.Height,
                        LocationXRec = ((area.Width - _CorrectionWidth) / 2d) / i * ((2 * j) - 1),
                        LocationYRec = area.Height,
                        AreaNumber = areaModel.Number,
                        AreaID = areaModel.ID,
                        AntennaType = areaModel.AreaType == AreaType.SR100
                                    ? AntennaType.Main100 : AntennaType.Antenna200
                    };
                    SetAntennaPower(fieldIntensity, areaModel, a1);
                    a1.LocationByMainCanvasX = Canvas.GetLeft(area) + a1.LocationX;
                    a1.LocationByMainCanvasY = Canvas.GetTop(area) + a1.LocationY;

                    recModel.ListAntenna.Add(a1);
                    listAnt.Add(a1);

                    var a2 = new AntennaModel
                    {
                        LocationX = (area.Width / 2d) / i * ((2 * j) - 1),
                        LocationY = 0,
                        LocationXRec = ((area.Width - _CorrectionWidth) / 2d) / i * ((2 * j) - 1),
                        LocationYRec = 0,
                        AreaNumber = areaModel.Number,
                        AreaID = areaModel.ID,
                        AntennaType = areaModel.AreaType == AreaType.SR100
                                    ? AntennaType.Main100 : AntennaType.Antenna200
                    };
                    // As with b2, a2 copies the power of a1, the antenna just added.
                    if (recModel.ListAntenna[recModel.ListAntenna.Count - 1].PowerSR100 != null)
                    {
                        a2.PowerSR100 = recModel.ListAntenna[recModel.ListAntenna.Count - 1].PowerSR100;
                    }
                    else
                    {
                        a2.PowerSR200 = recModel.ListAntenna[recModel.ListAntenna.Count - 1].PowerSR200;
                    }

                    a2.LocationByMainCanvasX = Canvas.GetLeft(area) + a2.LocationX;
                    a2.LocationByMainCanvasY = Canvas.GetTop(area) + a2.LocationY;

                    recModel.ListAntenna.Add(a2);
                    listAnt.Add(a2);
                }
            }

            return true;
        }
        #endregion

        #region Proc4
        /// <summary>
        /// Fills _listAnalysis with one entry for every ordered pair of antennas, self pairs
        /// included, from canvas distance, a fixed path-loss term and the losses of walls crossed
        /// on the way.
        /// </summary>
        private void Proc4(List<AntennaModel> listAnt)
        {
            // The list is rebuilt on every call: 3 antennas give 9 entries, with FromN and ToM as
            // 1-based positions in listAnt.
            _listAnalysis = new List<AnalysisModel>();

            for (int n = 1; n <= listAnt.Count; n++)
            {
                AntennaModel aN = listAnt[n - 1];
                for (int m = 1; m <= listAnt.Count; m++)
                {
                    AntennaModel aM = listAnt[m - 1];
                    // ptx1 belongs to the m antenna, so entry (n, m) uses the value of the second
                    // antenna in the pair.
                    double ptx1 = GetPtx1(aM);
                    // DNM is the straight-line distance between the two main canvas points,
                    // multiplied by _ex.
                    AnalysisModel analysis = new AnalysisModel
                    {
                        FromN = n,
                        ToM = m,
                        DNM = Math.Sqrt(Math.Pow(aN.LocationByMainCanvasX - aM.LocationByMainCanvasX, 2) + Math.Pow(aN.LocationByMainCanvasY - aM.LocationByMainCanvasY, 2)) * _ex
                    };
                    // A self pair keeps ptx1 unreduced. Two different antennas on the same canvas
                    // point, such as sub antennas placed at one area centre, have DNM 0;
                    // Math.Log10(0) is negative infinity, so LdNM becomes positive infinity.
                    analysis.LdNM = n == m ? ptx1 : ptx1 - (21.98 + 20 * Math.Log10(analysis.DNM) + 16.03);
                    // Antennas in the same area have no wall loss between them.
                    if (aN.AreaNumber == aM.AreaNumber)
                    {
                        analysis.LwNM = 0;
                    }
                    else
                    {
                        // Every area is tested, including the two antennas' own areas. Each
                        // crossed edge adds its own loss, so a line passing straight through an
                        // area adds both edges it crosses.
                        foreach (ContentControl area in _listArea)
                        {
                            Point p1 = new Point(aN.LocationByMainCanvasX, aN.LocationByMainCanvasY);
                            Point p2 = new Point(aM.LocationByMainCanvasX, aM.LocationByMainCanvasY);
                            double left = Canvas.GetLeft(area);
                            double top = Canvas.GetTop(area);
                            Point p3 = new Point(left, top);
                            Point p4 = new Point(left + area.Width, top);
                            Point p5 = new Point(left + area.Width, top + area.Height);
                            Point p6 = new Point(left, top + area.Height);
                            // Edges are tested as bottom (p6-p5), right (p5-p4), top (p4-p3) and
                            // left (p3-p6), each adding the matching Loss field of the area's
                            // AreaModel.
                            if (CheckIntersect(p1, p2, p6, p5))
                            {
                                analysis.LwNM += (area.Tag as AreaModel).LossBottom;
                            }

                            if (CheckIntersect(p1, p2, p5, p4))
                            {
                                analysis.LwNM += (area.Tag as AreaModel).LossRight;
                            }

                            if (CheckIntersect(p1, p2, p4, p3))
                            {
                                analysis.LwNM += (area.Tag as AreaModel).LossTop;
                            }

                            if (CheckIntersect(p1, p2, p3, p6))
                            {
                                analysis.LwNM += (area.Tag as AreaModel).LossLeft;
                            }
                        }
                    }

                    // LNM is the path level minus the total wall loss; Proc5 compares it against
                    // rlimOne.
                    analysis.LNM = analysis.LdNM - analysis.LwNM;

                    _listAnalysis.Add(analysis);
                }
            }
        }
        #endregion

        #region Proc5

        /// <summary>
        /// proc5
        /// </summary>
        /// <param name="listAnt"></param>
        /// <returns></returns>
        private bool Proc5(List<AntennaModel> listAnt)
        {
            // ret becomes true when at least one area goes over its limit.
            bool ret = false;

            foreach (ContentControl area in _listArea)
            {
                int a = 0;
                int c = 0;
                double ptxOne = 0;
                double rlimOne = 0;

                AreaModel areaModel = area.Tag as AreaModel;
                // SR100 areas use the Slim1/Rlim1 settings; every other type uses Slim2/Rlim2,
                // with an EN-specific Slim2. Project values are used instead of application values
                // when IsImportPrj is set.
                if (areaModel.AreaType != AreaType.SR100)
                {
                    ptxOne = Common.ToolLanguage == Language.EN ? (IsImportPrj ? Settings.Default.PrjSlim2en : Settings.Default.AppSlim2en) :
                        IsImportPrj ? Settings.Default.PrjSlim2 : Settings.Default.AppSlim2;
                    rlimOne = IsImportPrj ? Settings.Default.PrjRlim2 : Settings.Default.AppRlim2;
                }
                else
                {
                    ptxOne = IsImportPrj ? Settings.Default.PrjSlim1 : Settings.Default.AppSlim1;
                    rlimOne = IsImportPrj ? Settings.Default.PrjRlim1 : Settings.Default.AppRlim1;
                }

                // a is reset for each antenna in listAnt, whichever area the antenna belongs to.
                for (int j = 1; j <= listAnt.Count; j++)
                {
                    a = 0;
                    AntennaModel aN = listAnt[j - 1];
                    // Only antennas in this area count neighbours. Other antennas still reach the
                    // limit test below, with a equal to this area's MicCount alone.
                    if (aN.AreaNumber == areaModel.Number)
                    {
                        for (int m = 1; m <= listAnt.Count; m++)
                        {
                            c = 0;
                            int d = 0;
                            AntennaModel aM = listAnt[m - 1];
                            // c and d are filled only when aM is in a different area; for
                            // same-area pairs no share is added.
                            if (aM.AreaNumber == aN.AreaNumber)
                            {
                                d = 0;
                            }
                            else
                            {
                                // d counts the antennas placed in aM's area and c takes that
                                // area's MicCount. Example: MicCount 6 with 3 antennas gives c/d =
                                // 2.
                                foreach (ContentControl area2 in _listArea)
                                {
                                    AreaModel areaModel2 = area2.Tag as AreaModel;
                                    if (aM.AreaNumber == areaModel2.Number)
                                    {
                                        for (int l = 1; l <= listAnt.Count; l++)
                                        {
                                            if (listAnt[l - 1].AreaNumber == areaModel2.Number)
                                            {
                                                d++;
                                                c = areaModel2.MicCount;
                                            }
                                        }
                                    }
                                }
                            }
                            // GetLNM is called with the same 1-based positions that Proc4 stores
                            // as FromN and ToM. A null result makes the comparison false, so that
                            // pair is not counted.
                            double? val = GetLNM(j, m);
                            if (val > rlimOne)
                            {
                                // Each pair above rlimOne adds 4 for the 200A antenna types and 2
                                // for other antennas in non-SR100/SR152 areas. In SR100 and SR152
                                // areas it adds 1.
                                if (areaModel.AreaType != AreaType.SR100 && areaModel.AreaType != AreaType.SR152)
                                {
                                    if (aN.AntennaType == AntennaType.Antenna200A || aN.AntennaType == AntennaType.Main200A ||
                                        aN.AntennaType == AntennaType.StandAlone200A || aN.AntennaType == AntennaType.Sub200A)
                                    {
                                        a += 4;
                                    }
                                    else
                                    {
                                        a += 2;
                                    }
                                }
                                else
                                {
                                    a++;
                                }

                                // The share c/d is integer division: MicCount 5 over 2 antennas
                                // adds 2.
                                if (d > 0)
                                {
                                    a += c / d;
                                }
                            }
                        }

                        // AsDown and AsUp are added once per antenna, after its neighbours.
                        if (aN.AsDown)
                        {
                            a = areaModel.AreaType == AreaType.SR100 || areaModel.AreaType == AreaType.SR152 ? a + 1 : a + 2;
                        }

                        if (aN.AsUp)
                        {
                            a = areaModel.AreaType == AreaType.SR100 || areaModel.AreaType == AreaType.SR152 ? a + 1 : a + 2;
                        }
                    }

                    // Example for an SR100 area with MicCount 4: two pairs above rlimOne inside
                    // the area (+2), and one pair to an area with MicCount 6 and 3 antennas (+1
                    // +2), give a = 5 and then 9. A ptxOne of 8 would flag the area.
                    a += areaModel.MicCount;
                    // The break keeps MicErr true and skips this area's remaining antennas. A
                    // passing antenna resets MicErr to false, and with an empty listAnt MicErr is
                    // not touched at all.
                    if (a > ptxOne)
                    {
                        areaModel.MicErr = true;
                        ret = true;
                        break;
                    }

                    areaModel.MicErr = false;
                }
            }

            return ret;
        }

        /// <summary>
        /// proc5
        /// </summary>
        /// <param name="listAreaSR200"></param>
        /// <param name="listAnt"></param>
        /// <param name="listResult"></param>
        private void Proc5(List<ContentControl> listAreaSR200, List<AntennaModel> listAnt, List<RecAreaModel> listResult)
        {
            // Runs only when the load check flags at least one area and there are SR200 areas to
            // rework.
            if (Proc5(listAnt) && listAreaSR200.Count > 0)
            {
                // Sorting builds a new list, so the caller's list keeps its order; areas with the
                // most microphones are reworked first.
                listAreaSR200 = listAreaSR200.OrderByDescending(area => (area.Tag as AreaModel).MicCount).ToList();
                foreach (ContentControl area in listAreaSR200)
                {
                    AreaModel areaModel = area.Tag as AreaModel;
                    // The first result whose Number matches this area is the one reworked.
                    var scores = listResult.Where(result => result.Number == areaModel.Number);
                    // A missing result ends the whole loop at once; the remaining areas are not
                    // visited.
                    if (scores == null || scores.Count() == 0)
                    {
                        return;
                    }

                    RecAreaModel recModel = scores.ElementAt(0);

                    //若最麥克風較多的無法找到合解
                    //整個推薦解直接無效
                    if (!MicAnalysisNG(area, areaModel, recModel, listAnt, listResult))
                    {
                        return;
                    }
                }
            }
        }
        #endregion

        #region 其他

        #region GetDlim

        /// <summary>
        /// 取dlim
        /// </summary>
        /// <param name="dlim"></param>
        /// <param name="type"></param>
        /// <param name="isSR200"></param>
        /// <returns></returns>
        private bool GetDlim(ref double dlim, GetDlim type, bool isSR200)
        {
            // Default rounds dlim up to the nearest step: a value above _parameter5 but not above
            // _parameter6 becomes _parameter6. A value above the top step returns false and leaves
            // dlim unchanged.
            switch (type)
            {
                case Common.GetDlim.Default:
                    if (isSR200)
                    {
                        if (dlim <= _parameter5)
                        {
                            dlim = _parameter5;
                        }
                        else if (dlim > _parameter5 && dlim <= _parameter6)
                        {
                            dlim = _parameter6;
                        }
                        else if (dlim > _parameter6 && dlim <= _parameter7)
                        {
                            dlim = _parameter7;
                        }
                        else if (dlim > _parameter7 && dlim <= _parameter7_2)
                        {
                            dlim = _parameter7_2;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        // The SR100 steps run from _parameter18 to _parameter22 and are matched
                        // the same way.
                        if (dlim <= _parameter18)
                        {
                            dlim = _parameter18;
                        }
                        else if (dlim > _parameter18 && dlim <= _parameter19)
                        {
                            dlim = _parameter19;
                        }
                        else if (dlim > _parameter19 && dlim <= _parameter20)
                        {
                            dlim = _parameter20;
                        }
                        else if (dlim > _parameter20 && dlim <= _parameter21)
                        {
                            dlim = _parameter21;
                        }
                        else if (dlim > _parameter21 && dlim <= _parameter22)
                        {
                            dlim = _parameter22;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    break;
                // UpOne always uses the SR200 steps, whatever isSR200 says. Exactly _parameter6
                // rises to _parameter7; anything above _parameter6 up to _parameter7_2 rises to
                // _parameter7_2, and _parameter7_2 itself comes back unchanged with true.
                case Common.GetDlim.UpOne:
                    if (dlim <= _parameter5)
                    {
                        dlim = _parameter6;
                    }
                    else if (dlim > _parameter5 && dlim <= _parameter6)
                    {
                        dlim = _parameter7;
                    }
                    else if (dlim > _parameter6 && dlim <= _parameter7_2)
                    {
                        dlim = _parameter7_2;
                    }
                    else
                    {
                        return false;
                    }
                    break;
                // DownOne acts only on exact level values. Any other value, such as one lowered by
                // the distance adjustment, is left unchanged and returns false.
                case Common.GetDlim.DownOne:
                    // DownOne from the lowest step fails, because there is no lower step.
                    if (dlim == _parameter5)
                    {
                        return false;
                    }

                    if (dlim == _parameter6)
                    {
                        dlim = _parameter5;
                    }
                    else if (dlim == _parameter7)
                    {
                        dlim = _parameter6;
                    }
                    else if (dlim == _parameter7_2)
                    {
                        dlim = _parameter7;
                    }
                    else
                    {
                        return false;
                    }
                    break;
                // Any other request returns true and leaves dlim as it was.
                default:
                    break;
            }

            return true;
        }
        #endregion

        #region SetAntennaPower

        /// <summary>
        /// 設置AntennaPower
        /// </summary>
        /// <param name="dlim"></param>
        /// <param name="areaModel"></param>
        /// <param name="antModel"></param>
        private void SetAntennaPower(double dlim, AreaModel areaModel, AntennaModel antModel)
        {
            // Non-SR100 areas map exact step values to Low, Middle and High. Every other value,
            // including the top step and levels lowered by the distance adjustment, becomes Max.
            if (areaModel.AreaType != AreaType.SR100)
            {
                if (dlim == _parameter5)
                {
                    antModel.PowerSR200 = PowerSR200.Low;
                    return;
                }
                if (dlim == _parameter6)
                {
                    antModel.PowerSR200 = PowerSR200.Middle;
                    return;
                }
                if (dlim == _parameter7)
                {
                    antModel.PowerSR200 = PowerSR200.High;
                    return;
                }

                antModel.PowerSR200 = PowerSR200.Max;
            }
            else
            {
                // SR100 areas map _parameter18 to _parameter21 to MinusTwo to One by exact match;
                // any other value becomes Two.
                if (dlim == _parameter18)
                {
                    antModel.PowerSR100 = PowerSR100.MinusTwo;
                    return;
                }
                if (dlim == _parameter19)
                {
                    antModel.PowerSR100 = PowerSR100.MinusOne;
                    return;
                }
                if (dlim == _parameter20)
                {
                    antModel.PowerSR100 = PowerSR100.Zero;
                    return;
                }
                if (dlim == _parameter21)
                {
                    antModel.PowerSR100 = PowerSR100.One;
                    return;
                }

                antModel.PowerSR100 = PowerSR100.Two;
            }
        }
        #endregion

        #region SetSR200Antenna

        /// <summary>
        /// 設置SR200Antenna
        /// </summary>
        /// <param name="area"></param>
        /// <param name="dlim"></param>
        /// <param name="i"></param>
        /// <param name="j"></param>
        /// <param name="isCreateAnttena">是否為產生天線</param>
        /// <returns></returns>
        private bool SetSR200Antenna(ContentControl area, ref double dlim, ref double i, ref double j, bool isCreateAnttena = true)
        {
            // The longer side sets the distance. If it falls in the band, dlim drops by 8 in JP or
            // by 26.24672 in EN. The EN figures are the JP ones times 3.28084.
            double level = dlim;
            // The distance adjustment runs only when isCreateAnttena is set. Proc1 passes false
            // unless its caller asks otherwise.
            if (isCreateAnttena)
            {
                double distance;
                if (area.Width > area.Height)
                {
                    distance = area.Width * _ex;
                }
                else
                {
                    distance = area.Height * _ex;
                }

                if (Common.ToolLanguage == Language.JP)
                {
                    if (distance >= 35d && distance < 40d)
                        dlim = dlim - 8;
                }
                else
                {

                    if (distance >= 114.8294 && distance < 131.2336)
                        dlim = dlim - 26.24672;
                }
            }

            // The counts are ceil(length*_ex/dlim) on each side: Width*_ex 50 and Height*_ex 30 at
            // dlim 20 give 3 by 2 = 6 antennas, within the limit of 8. At dlim 10 they give 5 by 3
            // = 15, which forces a retry.
            i = Math.Ceiling(area.Width * _ex / dlim);
            j = Math.Ceiling(area.Height * _ex / dlim);

            AreaModel areaModel = area.Tag as AreaModel;
            int MAX = 8;
            // The limit is 8 antennas per area, or 4 for a JP SR200A area with more than 8
            // microphones.
            if (Common.ToolLanguage == Language.JP && areaModel.AreaType == AreaType.SR200A && areaModel.MicCount > 8) MAX = 4;

            // When over the limit, the level before the adjustment rises one step and the count is
            // redone, until it fits or the top level is reached. With isCreateAnttena set, each
            // retry runs the distance adjustment again on the raised level.
            if (i * j > MAX)
            {
                // dlim goes back to the level from before the adjustment, so the subtraction is
                // not applied twice on the retry. Each retry raises the level or stops at
                // _parameter7_2, so the recursion ends. On false, dlim holds that restored or
                // raised level and i and j hold the last counts.
                dlim = level;
                return dlim < _parameter7_2 && GetDlim(ref dlim, Common.GetDlim.UpOne, true) && SetSR200Antenna(area, ref dlim, ref i, ref j, isCreateAnttena);
            }
            return true;
        }
        #endregion

        #region SetSR200AntennaForBorder

        /// <summary>
        /// 設置SR200邊界線Antenna
        /// </summary>
        /// <param name="area"></param>
        /// <param name="lenght"></param>
        /// <param name="dlim"></param>
        /// <param name="i"></param>
        /// <returns></returns>
        private bool SetSR200AntennaForBorder(ContentControl area, double lenght, ref double dlim, ref double i)
        {
            //變更補點，原本天線只有中間一排改變成上下兩排，所以ptx / 2 所以若要預留X個天線點預留的X+X
            i = Math.Ceiling(lenght * _ex / dlim);
            // The count covers one line, but Proc2 places two lines, so the check doubles it. 2*i
            // > 4 means i of 3 or more: length*_ex 50 at dlim 20 gives i = 3, so 6 > 4 forces a
            // retry.
            AreaModel areaModel = area.Tag as AreaModel;

            // Only border SR200A areas with more than 8 microphones are limited; any other area
            // accepts any count. This path has no distance adjustment, and it fails once the level
            // has reached _parameter7_2.
            if (areaModel.IsBorder
                && areaModel.AreaType == AreaType.SR200A && areaModel.MicCount > 8 && 2 * i > 4)
            {
                return dlim < _parameter7_2 && GetDlim(ref dlim, Common.GetDlim.UpOne, true) && SetSR200AntennaForBorder(area, lenght, ref dlim, ref i);
            }
            return true;
        }
        #endregion

        #endregion

        #endregion

    }
}
