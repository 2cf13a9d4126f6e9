/*
 * Builds the recommended antenna layout for the area controls on the design canvas and returns
 * RecAreaModel entries for them, appending placed AntennaModel objects to the caller's listAnt.
 * The area loop picks a power band or spacing for each area from its size multiplied by _ex.
 * Non-border areas go to Proc1 or the SR152 and SR100 antenna getters. Border areas get antennas
 * laid along two opposite edges at a spacing from GetDlim or a fallback ladder. Proc4 and Proc5
 * then run over the whole antenna list. Later passes assign roles (StandAlone, Main, Sub, plain
 * Antenna200) by distance to a layout centre and tune the main antenna's power to its farthest sub
 * antenna.
 */
namespace EasyWxDesign
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;

    public partial class Arithmetic
    {
        /// <summary>
        /// Every control in _listArea must carry an AreaModel in its Tag, because the tag is read
        /// without a null check. listAnt is both input and output: antennas are appended to it, and
        /// every antenna it holds, including any present on entry, takes part in the role and power
        /// passes after the area loop. For an area that Proc1 rejects, this loop adds no entry of
        /// its own.
        /// </summary>
        public List<RecAreaModel> ReduceMode(List<AntennaModel> listAnt)
        {
            // Normally gets one entry per area, added at the loop's end or before an early
            // continue; Proc1, Proc2 and Proc5 also receive this list.
            List<RecAreaModel> recAreas = new List<RecAreaModel>();
            // Collects the area controls counted as 200-type for the role passes. These are the
            // non-SR100, non-SR152 areas from the non-border and horizontal border paths, plus
            // every area on the vertical border path, which includes SR100 border areas. Its count
            // decides between stand-alone and main/sub assignment.
            List<ContentControl> areas200 = new List<ContentControl>();
            // Set when any SR152 area, border or not, has more than two mics; while it stays
            // false, an SR152-only layout makes every antenna StandAlone152.
            bool hasMultiMic152 = false;
            foreach (ContentControl control in this._listArea)
            {
                AreaModel tag = control.Tag as AreaModel;
                // AreaWidth and AreaHeight keep the raw control size, while every threshold test
                // below uses the size multiplied by _ex.
                RecAreaModel item = new RecAreaModel {
                    Number = tag.Number,
                    AreaType = tag.AreaType,
                    MicLocation = tag.MicLocation,
                    MicCount = tag.MicCount,
                    AreaWidth = control.Width,
                    AreaHeight = control.Height,
                    ListAntenna = new List<AntennaModel>()
                };
                // Non-border areas split three ways: neither SR100 nor SR152, then SR152, then
                // SR100; border areas are handled after this block.
                if (!tag.IsBorder)
                {
                    if ((tag.AreaType != Common.AreaType.SR100) && (tag.AreaType != Common.AreaType.SR152))
                    {
                        areas200.Add(control);
                        item.AreaType = tag.AreaType;
                        // The parameter is chosen from the longer side: each time the length
                        // exceeds the current value, the next parameter is taken. With _parameter5
                        // = 10 and _parameter6 = 20, a length of 15 picks _parameter6, and a
                        // length of exactly 10 keeps _parameter5. Unlike the other ladders, this
                        // one stops at _parameter7.
                        double length = ((control.Width > control.Height) ? control.Width : control.Height) * this._ex;
                        double param = this._parameter5;
                        if (length > param)
                        {
                            param = this._parameter6;
                            if (length > param)
                            {
                                param = this._parameter7;
                            }
                        }
                        // When Proc1 returns false, the loop skips its own recAreas.Add; when it
                        // returns true, the item is added at the end of the loop body.
                        if (!this.Proc1(param, control, tag, item, recAreas, listAnt, true))
                        {
                            continue;
                        }
                    }
                    else if (tag.AreaType != Common.AreaType.SR100)
                    {
                        // Marks the layout as multi-mic SR152, which later keeps SR152 antennas
                        // from all becoming StandAlone152.
                        if (tag.MicCount > 2)
                        {
                            hasMultiMic152 = true;
                        }
                        Common.PowerSR200 power;
                        // Uses half the diagonal, compared with each parameter divided by the
                        // square root of two. For a square of side a, the half diagonal is a over
                        // root two, so the test reduces to comparing a with the parameter.
                        // Example: a 10 by 10 area after scaling has a radius of about 7.07 and is
                        // Low exactly when _parameter5 is at least 10. A value equal to a bound
                        // stays in the lower band.
                        double radius = Math.Sqrt(Math.Pow(control.Width / 2.0, 2.0) + Math.Pow(control.Height / 2.0, 2.0)) * this._ex;
                        if (radius <= (this._parameter5 / Math.Sqrt(2.0)))
                        {
                            power = Common.PowerSR200.Low;
                        }
                        else if ((radius > (this._parameter5 / Math.Sqrt(2.0))) && (radius <= (this._parameter6 / Math.Sqrt(2.0))))
                        {
                            power = Common.PowerSR200.Middle;
                        }
                        else if ((radius > (this._parameter6 / Math.Sqrt(2.0))) && (radius <= (this._parameter7 / Math.Sqrt(2.0))))
                        {
                            power = Common.PowerSR200.High;
                        }
                        else if ((radius > (this._parameter7 / Math.Sqrt(2.0))) && (radius <= (this._parameter7_2 / Math.Sqrt(2.0))))
                        {
                            power = Common.PowerSR200.Max;
                        }
                        else
                        {
                            // Beyond _parameter7_2 over root two no power fits, so the area is
                            // recorded with AntennaNG and no antennas, and the getter is not
                            // called.
                            item.RecErr = Common.RecommendationErr.AntennaNG;
                            recAreas.Add(item);
                            continue;
                        }
                        // The chosen band is passed as a nullable together with listAnt and item.
                        this.GetSR152ListAntenna(listAnt, control, tag, item, new Common.PowerSR200?(power));
                    }
                    else
                    {
                        Common.PowerSR100 powerSR100;
                        // Uses the same half diagonal as the SR152 case, but compares it directly
                        // with _parameter18 to _parameter22, without the root-two factor. This
                        // gives five SR100 power steps from MinusTwo to Two, and a value equal to
                        // a bound stays in the lower step.
                        double radius = Math.Sqrt(Math.Pow(control.Width / 2.0, 2.0) + Math.Pow(control.Height / 2.0, 2.0)) * this._ex;
                        if (radius <= this._parameter18)
                        {
                            powerSR100 = Common.PowerSR100.MinusTwo;
                        }
                        else if ((radius > this._parameter18) && (radius <= this._parameter19))
                        {
                            powerSR100 = Common.PowerSR100.MinusOne;
                        }
                        else if ((radius > this._parameter19) && (radius <= this._parameter20))
                        {
                            powerSR100 = Common.PowerSR100.Zero;
                        }
                        else if ((radius > this._parameter20) && (radius <= this._parameter21))
                        {
                            powerSR100 = Common.PowerSR100.One;
                        }
                        else if ((radius > this._parameter21) && (radius <= this._parameter22))
                        {
                            powerSR100 = Common.PowerSR100.Two;
                        }
                        else
                        {
                            // Past _parameter22 the area gets AntennaNG and an empty antenna list.
                            item.RecErr = Common.RecommendationErr.AntennaNG;
                            recAreas.Add(item);
                            continue;
                        }
                        this.GetSR100ListAntenna(listAnt, control, tag, item, new Common.PowerSR100?(powerSR100));
                    }
                }
                else if (tag.AreaType == Common.AreaType.SR152)
                {
                    // Border SR152 areas raise the same multi-mic flag as non-border ones.
                    if (tag.MicCount > 2)
                    {
                        hasMultiMic152 = true;
                    }
                    Common.PowerSR200 power;
                    double longSide = (control.Width > control.Height) ? control.Width : control.Height;
                    double shortSide = (control.Width > control.Height) ? control.Height : control.Width;
                    // Measures from the midpoint of one long side to either corner on the opposite
                    // long side, rather than using the half diagonal. Example: a 20 by 10 area
                    // after scaling gives the square root of 10 squared plus 10 squared, about
                    // 14.14. The bands then follow the same root-two ladder as the non-border
                    // SR152 case.
                    double distance = Math.Sqrt(Math.Pow(longSide / 2.0, 2.0) + Math.Pow(shortSide, 2.0)) * this._ex;
                    if (distance <= (this._parameter5 / Math.Sqrt(2.0)))
                    {
                        power = Common.PowerSR200.Low;
                    }
                    else if ((distance > (this._parameter5 / Math.Sqrt(2.0))) && (distance <= (this._parameter6 / Math.Sqrt(2.0))))
                    {
                        power = Common.PowerSR200.Middle;
                    }
                    else if ((distance > (this._parameter6 / Math.Sqrt(2.0))) && (distance <= (this._parameter7 / Math.Sqrt(2.0))))
                    {
                        power = Common.PowerSR200.High;
                    }
                    else if ((distance > (this._parameter7 / Math.Sqrt(2.0))) && (distance <= (this._parameter7_2 / Math.Sqrt(2.0))))
                    {
                        power = Common.PowerSR200.Max;
                    }
                    else
                    {
                        item.RecErr = Common.RecommendationErr.AntennaNG;
                        recAreas.Add(item);
                        continue;
                    }
                    // Border SR152 areas use their own getter instead of the edge layouts below.
                    this.GetSR152ListAntennaBorder(listAnt, control, tag, item, new Common.PowerSR200?(power));
                }
                else if ((tag.MicLocation == Common.MicLocation.Top) || ((tag.MicLocation == Common.MicLocation.Bottom) || ((tag.MicLocation == Common.MicLocation.All) && (control.Width < control.Height))))
                {
                    // Reached by border, non-SR152 areas whose mics sit at the top or bottom, or
                    // on all sides of a taller-than-wide area. Antennas go along the left and
                    // right edges, so the starting spacing limit is the width multiplied by _ex.
                    double dlim = control.Width * this._ex;
                    // Added even for SR100, so SR100 border areas on this path raise area200Count.
                    areas200.Add(control);
                    item.AreaType = tag.AreaType;
                    // GetDlim may replace dlim through the ref parameter, and its third argument
                    // is false only for SR100. If it returns false, the area falls back to Proc2
                    // and skips the edge layout entirely.
                    if (!this.GetDlim(ref dlim, Common.GetDlim.Default, tag.AreaType != Common.AreaType.SR100))
                    {
                        // The fallback limit climbs the ladder _parameter5, _parameter6,
                        // _parameter7, _parameter7_2 while half the shorter side exceeds the
                        // current value. The last step is therefore taken whenever half the short
                        // side is above _parameter7.
                        double halfShortSide = ((control.Width < control.Height) ? control.Width : control.Height) * this._ex / 2.0;
                        dlim = this._parameter5;
                        if (halfShortSide > dlim)
                        {
                            dlim = this._parameter6;
                            if (halfShortSide > dlim)
                            {
                                dlim = this._parameter7;
                                if (halfShortSide > dlim)
                                {
                                    dlim = this._parameter7_2;
                                }
                            }
                        }
                        // A false result from Proc2 marks the area BorderNG, but the area is still
                        // added, with the fallback limit stored in DlimSR200.
                        if (!this.Proc2(dlim, control, tag, item, recAreas, listAnt))
                        {
                            item.RecErr = Common.RecommendationErr.BorderNG;
                        }
                        item.DlimSR200 = dlim;
                        recAreas.Add(item);
                        continue;
                    }
                    // Long-side override: under JP with a scaled height of 35 or more, or under EN
                    // with 114.8294 or more, dlim becomes _parameter6. Further down, every antenna
                    // of the area is also set to PowerSR200 Max. Any other language never takes
                    // this override.
                    double sideLength = control.Height * this._ex;
                    if (((Common.ToolLanguage == Common.Language.JP) && (sideLength >= 35.0)) || ((Common.ToolLanguage == Common.Language.EN) && (sideLength >= 114.8294)))
                    {
                        dlim = this._parameter6;
                    }
                    item.DlimSR200 = dlim;
                    // The antenna count equals segments: the scaled height divided by dlim,
                    // rounded up and never below two. Example: 45 over 20 gives 2.25, so three
                    // antennas.
                    double segments = Math.Ceiling((control.Height * this._ex) / dlim);
                    if (segments < 2.0)
                    {
                        segments = 2.0;
                    }
                    // Each step of two places one antenna on the left edge and one on the right,
                    // at odd multiples of a half segment measured up from the bottom, so the
                    // antennas zigzag between the edges. Example: height 100 with four segments
                    // gives a step of 12.5, placing right at 87.5, left at 62.5, right at 37.5 and
                    // left at 12.5. With three segments the step is about 16.67, placing right at
                    // 83.33, left at 50 and right at 16.67.
                    for (int i = 1; i <= segments; i += 2)
                    {
                        AntennaModel antenna;
                        // Drops the left antenna on the final step when segments is odd, keeping
                        // the total equal to segments; since segments is at least two, the first
                        // step always places it.
                        if (((2 * i) + 1) <= (2.0 * segments))
                        {
                            // The Rec coordinates repeat the layout on a height reduced by
                            // _CorrectionHeight, while LocationX and LocationY use the full
                            // control size.
                            antenna = new AntennaModel {
                                LocationX = 0.0,
                                LocationY = control.Height - ((control.Height / 2.0) / segments) * ((2 * i) + 1),
                                LocationXRec = 0.0,
                                LocationYRec = (control.Height - _CorrectionHeight) - (((control.Height - _CorrectionHeight) / 2.0) / segments) * ((2 * i) + 1),
                                AreaNumber = tag.Number,
                                AreaID = tag.ID,
                                AntennaType = (tag.AreaType == Common.AreaType.SR100) ? Common.AntennaType.Sub100 : Common.AntennaType.Antenna200
                            };
                            // SetAntennaPower gives the first antenna its power, and the Max
                            // override runs after it so that the override wins.
                            this.SetAntennaPower(dlim, tag, antenna);
                            if (((Common.ToolLanguage == Common.Language.JP) && (sideLength >= 35.0)) || ((Common.ToolLanguage == Common.Language.EN) && (sideLength >= 114.8294)))
                            {
                                antenna.PowerSR200 = Common.PowerSR200.Max;
                            }
                            antenna.LocationByMainCanvasX = Canvas.GetLeft(control) + antenna.LocationX;
                            antenna.LocationByMainCanvasY = Canvas.GetTop(control) + antenna.LocationY;
                            item.ListAntenna.Add(antenna);
                            listAnt.Add(antenna);
                        }
                        // The right-edge antenna lies one full segment nearer the bottom edge than
                        // the left antenna of the same step.
                        antenna = new AntennaModel {
                            LocationX = control.Width,
                            LocationY = control.Height - ((control.Height / 2.0) / segments) * ((2 * i) - 1),
                            LocationXRec = control.Width,
                            LocationYRec = (control.Height - _CorrectionHeight) - (((control.Height - _CorrectionHeight) / 2.0) / segments) * ((2 * i) - 1),
                            AreaNumber = tag.Number,
                            AreaID = tag.ID,
                            AntennaType = (tag.AreaType == Common.AreaType.SR100) ? Common.AntennaType.Sub100 : Common.AntennaType.Antenna200
                        };
                        // Copies the power of the most recently added antenna of this area, taking
                        // PowerSR100 when it is set and PowerSR200 otherwise, so the area's
                        // antennas share the first antenna's power.
                        if (item.ListAntenna.Count > 0)
                        {
                            if (item.ListAntenna[item.ListAntenna.Count - 1].PowerSR100 != null)
                            {
                                antenna.PowerSR100 = item.ListAntenna[item.ListAntenna.Count - 1].PowerSR100;
                            }
                            else
                            {
                                antenna.PowerSR200 = item.ListAntenna[item.ListAntenna.Count - 1].PowerSR200;
                            }
                        }
                        else
                        {
                            this.SetAntennaPower(dlim, tag, antenna);
                        }
                        if (((Common.ToolLanguage == Common.Language.JP) && (sideLength >= 35.0)) || ((Common.ToolLanguage == Common.Language.EN) && (sideLength >= 114.8294)))
                        {
                            antenna.PowerSR200 = Common.PowerSR200.Max;
                        }
                        // Canvas positions add the control's Canvas.Left and Canvas.Top to the
                        // in-area offset, and every distance test after the loop uses these.
                        antenna.LocationByMainCanvasX = Canvas.GetLeft(control) + antenna.LocationX;
                        antenna.LocationByMainCanvasY = Canvas.GetTop(control) + antenna.LocationY;
                        item.ListAntenna.Add(antenna);
                        listAnt.Add(antenna);
                    }
                }
                else
                {
                    // Horizontal border layout for mic locations other than top or bottom,
                    // excluding all sides on a taller area. Antennas go along the bottom and top
                    // edges, so the starting limit is the height multiplied by _ex.
                    double dlim = control.Height * this._ex;
                    // Only areas that are neither SR100 nor SR152 join areas200 here, unlike the
                    // vertical path.
                    if ((tag.AreaType != Common.AreaType.SR100) && (tag.AreaType != Common.AreaType.SR152))
                    {
                        areas200.Add(control);
                        item.AreaType = tag.AreaType;
                    }
                    // Applies the same GetDlim test and Proc2 fallback as the vertical path.
                    if (!this.GetDlim(ref dlim, Common.GetDlim.Default, tag.AreaType != Common.AreaType.SR100))
                    {
                        double halfShortSide = ((control.Width < control.Height) ? control.Width : control.Height) * this._ex / 2.0;
                        dlim = this._parameter5;
                        if (halfShortSide > dlim)
                        {
                            dlim = this._parameter6;
                            if (halfShortSide > dlim)
                            {
                                dlim = this._parameter7;
                                if (halfShortSide > dlim)
                                {
                                    dlim = this._parameter7_2;
                                }
                            }
                        }
                        if (!this.Proc2(dlim, control, tag, item, recAreas, listAnt))
                        {
                            item.RecErr = Common.RecommendationErr.BorderNG;
                        }
                        item.DlimSR200 = dlim;
                        recAreas.Add(item);
                        continue;
                    }
                    // The override and the segment count here use the scaled width.
                    double sideLength = control.Width * this._ex;
                    if (((Common.ToolLanguage == Common.Language.JP) && (sideLength >= 35.0)) || ((Common.ToolLanguage == Common.Language.EN) && (sideLength >= 114.8294)))
                    {
                        dlim = this._parameter6;
                    }
                    item.DlimSR200 = dlim;
                    double segments = Math.Ceiling((control.Width * this._ex) / dlim);
                    if (segments < 2.0)
                    {
                        segments = 2.0;
                    }
                    // Uses the same zigzag along X: bottom-edge antennas sit at (2i + 1) half
                    // steps from the left and top-edge antennas at (2i - 1). Example: width 100
                    // with four segments places top at 12.5, bottom at 37.5, top at 62.5 and
                    // bottom at 87.5.
                    for (int i = 1; i <= segments; i += 2)
                    {
                        AntennaModel antenna;
                        if (((2 * i) + 1) <= (2.0 * segments))
                        {
                            // LocationXRec spreads the same steps over the width reduced by
                            // _CorrectionWidth.
                            antenna = new AntennaModel {
                                LocationX = (control.Width / 2.0) / segments * ((2 * i) + 1),
                                LocationY = control.Height,
                                LocationXRec = ((control.Width - _CorrectionWidth) / 2.0) / segments * ((2 * i) + 1),
                                LocationYRec = control.Height,
                                AreaNumber = tag.Number,
                                AreaID = tag.ID
                            };
                            if (tag.AreaType == Common.AreaType.SR100)
                            {
                                antenna.AntennaType = Common.AntennaType.Sub100;
                            }
                            else if (tag.AreaType == Common.AreaType.SR152)
                            {
                                antenna.AntennaType = Common.AntennaType.Sub152;
                            }
                            else
                            {
                                antenna.AntennaType = Common.AntennaType.Antenna200;
                            }
                            this.SetAntennaPower(dlim, tag, antenna);
                            if (((Common.ToolLanguage == Common.Language.JP) && (sideLength >= 35.0)) || ((Common.ToolLanguage == Common.Language.EN) && (sideLength >= 114.8294)))
                            {
                                antenna.PowerSR200 = Common.PowerSR200.Max;
                            }
                            antenna.LocationByMainCanvasX = Canvas.GetLeft(control) + antenna.LocationX;
                            antenna.LocationByMainCanvasY = Canvas.GetTop(control) + antenna.LocationY;
                            item.ListAntenna.Add(antenna);
                            listAnt.Add(antenna);
                        }
                        antenna = new AntennaModel {
                            LocationX = (control.Width / 2.0) / segments * ((2 * i) - 1),
                            LocationY = 0.0,
                            LocationXRec = ((control.Width - _CorrectionWidth) / 2.0) / segments * ((2 * i) - 1),
                            LocationYRec = 0.0,
                            AreaNumber = tag.Number,
                            AreaID = tag.ID
                        };
                        if (tag.AreaType == Common.AreaType.SR100)
                        {
                            antenna.AntennaType = Common.AntennaType.Sub100;
                        }
                        else if (tag.AreaType == Common.AreaType.SR152)
                        {
                            antenna.AntennaType = Common.AntennaType.Sub152;
                        }
                        else
                        {
                            antenna.AntennaType = Common.AntennaType.Antenna200;
                        }
                        // Power copying follows the vertical path, so the top antenna takes the
                        // previous antenna's SR100 or SR200 power.
                        if (item.ListAntenna.Count > 0)
                        {
                            if (item.ListAntenna[item.ListAntenna.Count - 1].PowerSR100 != null)
                            {
                                antenna.PowerSR100 = item.ListAntenna[item.ListAntenna.Count - 1].PowerSR100;
                            }
                            else
                            {
                                antenna.PowerSR200 = item.ListAntenna[item.ListAntenna.Count - 1].PowerSR200;
                            }
                        }
                        else
                        {
                            this.SetAntennaPower(dlim, tag, antenna);
                        }
                        // The Max override is applied last, as on the vertical path.
                        if (((Common.ToolLanguage == Common.Language.JP) && (sideLength >= 35.0)) || ((Common.ToolLanguage == Common.Language.EN) && (sideLength >= 114.8294)))
                        {
                            antenna.PowerSR200 = Common.PowerSR200.Max;
                        }
                        antenna.LocationByMainCanvasX = Canvas.GetLeft(control) + antenna.LocationX;
                        antenna.LocationByMainCanvasY = Canvas.GetTop(control) + antenna.LocationY;
                        item.ListAntenna.Add(antenna);
                        listAnt.Add(antenna);
                    }
                }
                // Reached by every area except those sent on by an early continue, which either
                // add their own entry first or get none.
                recAreas.Add(item);
            }
            // Proc4 and Proc5 run on the full antenna list before any role is assigned, so the
            // passes below see their results.
            this.Proc4(listAnt);
            this.Proc5(areas200, listAnt, recAreas);
            // The bounds start at the whole canvas and are passed by ref to GetMaxAndMinLocation
            // once per antenna; their midpoint is the reference centre for choosing each area's
            // Sub200.
            double left = 0.0;
            double right = this._canvas.Width;
            double top = 0.0;
            double bottom = this._canvas.Height;
            foreach (AntennaModel antenna in listAnt)
            {
                this.GetMaxAndMinLocation(antenna, ref left, ref right, ref top, ref bottom);
            }
            Point center = new Point((left + right) / 2.0, (top + bottom) / 2.0);
            // Within each area, the Antenna200 nearest the centre becomes Sub200 and the rest of
            // the area is reset to Antenna200, with a tie keeping the earlier antenna. EN SR200A
            // areas with more than eight mics are skipped and keep their types.
            foreach (RecAreaModel recArea in recAreas)
            {
                if ((Common.ToolLanguage == Common.Language.EN) && (recArea.AreaType == Common.AreaType.SR200A) && (recArea.MicCount > 8))
                {
                    continue;
                }
                // The canvas diagonal serves as the starting minimum, since no distance between
                // in-canvas points can exceed it.
                double minDistance = Math.Sqrt(Math.Pow(this._canvas.Width, 2.0) + Math.Pow(this._canvas.Height, 2.0));
                foreach (AntennaModel antenna in recArea.ListAntenna)
                {
                    if (antenna.AntennaType != Common.AntennaType.Antenna200)
                    {
                        continue;
                    }
                    double distance = Math.Sqrt(Math.Pow(antenna.LocationByMainCanvasX - center.X, 2.0) + Math.Pow(antenna.LocationByMainCanvasY - center.Y, 2.0));
                    if (distance < minDistance)
                    {
                        // Resetting every antenna of the area before promoting the new nearest one
                        // leaves at most one Sub200 per area.
                        foreach (AntennaModel other in recArea.ListAntenna)
                        {
                            other.AntennaType = Common.AntennaType.Antenna200;
                        }
                        minDistance = distance;
                        antenna.AntennaType = Common.AntennaType.Sub200;
                    }
                }
            }
            // sr100Count and sr152Count are antenna counts, while area200Count counts areas.
            int antennaTotal = listAnt.Count;
            int sr100Count = 0;
            int sr152Count = 0;
            foreach (RecAreaModel recArea in recAreas)
            {
                if (recArea.AreaType == Common.AreaType.SR100)
                {
                    sr100Count += recArea.ListAntenna.Count;
                }
                if (recArea.AreaType == Common.AreaType.SR152)
                {
                    sr152Count += recArea.ListAntenna.Count;
                }
            }
            int area200Count = areas200.Count;
            // With SR100 antennas present, a single SR100 antenna and nothing else makes every
            // antenna StandAlone100; otherwise one Sub100 becomes Main100.
            if ((sr100Count > 0) && (sr100Count <= antennaTotal))
            {
                if ((sr100Count == 1) && ((area200Count == 0) && (sr152Count == 0)))
                {
                    foreach (AntennaModel antenna in listAnt)
                    {
                        antenna.AntennaType = Common.AntennaType.StandAlone100;
                    }
                }
                else
                {
                    // The bounds and centre are recomputed from Sub100, Sub152 and Sub200 antennas
                    // only, and the Sub100 nearest that centre becomes Main100. If no Sub100
                    // exists, mainIndex stays -1 and nothing changes.
                    left = 0.0;
                    right = this._canvas.Width;
                    top = 0.0;
                    bottom = this._canvas.Height;
                    foreach (AntennaModel antenna in listAnt)
                    {
                        if ((antenna.AntennaType == Common.AntennaType.Sub100) || ((antenna.AntennaType == Common.AntennaType.Sub152) || (antenna.AntennaType == Common.AntennaType.Sub200)))
                        {
                            this.GetMaxAndMinLocation(antenna, ref left, ref right, ref top, ref bottom);
                        }
                    }
                    center = new Point((left + right) / 2.0, (top + bottom) / 2.0);
                    int mainIndex = -1;
                    double minDistance = Math.Sqrt(Math.Pow(this._canvas.Width, 2.0) + Math.Pow(this._canvas.Height, 2.0));
                    for (int i = 0; i < listAnt.Count; i++)
                    {
                        if (listAnt[i].AntennaType == Common.AntennaType.Sub100)
                        {
                            double distance = Math.Sqrt(Math.Pow(center.X - listAnt[i].LocationByMainCanvasX, 2.0) + Math.Pow(center.Y - listAnt[i].LocationByMainCanvasY, 2.0));
                            if (distance < minDistance)
                            {
                                mainIndex = i;
                                minDistance = distance;
                            }
                        }
                    }
                    if (mainIndex > -1)
                    {
                        listAnt[mainIndex].AntennaType = Common.AntennaType.Main100;
                        // For each sub antenna whose distance from the main, multiplied by _ex,
                        // sets a new maximum, the main's PowerSR100 may be set by band. A later
                        // new maximum overwrites an earlier setting, so the result follows list
                        // order.
                        double maxDistance = 0.0;
                        foreach (AntennaModel antenna in listAnt)
                        {
                            if ((antenna.AntennaType == Common.AntennaType.Sub100) || ((antenna.AntennaType == Common.AntennaType.Sub152) || (antenna.AntennaType == Common.AntennaType.Sub200)))
                            {
                                double distance = Math.Sqrt(Math.Pow(listAnt[mainIndex].LocationByMainCanvasX - antenna.LocationByMainCanvasX, 2.0) + Math.Pow(listAnt[mainIndex].LocationByMainCanvasY - antenna.LocationByMainCanvasY, 2.0)) * this._ex;
                                if (distance > maxDistance)
                                {
                                    maxDistance = distance;
                                    // JP uses bands at 20, 25, 30 and 40, and any other language
                                    // uses 65.6168, 82.021, 98.4252 and 131.2336. In each band the
                                    // main gets that band's step only if the sub's PowerSR100 is
                                    // below the next step up; beyond the top band it gets Two
                                    // unconditionally. Example under JP: a new maximum of 27 falls
                                    // in the 25 to 30 band, so the main becomes Zero provided the
                                    // sub's power is below One.
                                    if (Common.ToolLanguage == Common.Language.JP)
                                    {
                                        if (distance <= 20.0)
                                        {
                                            // PowerSR100 is nullable, and for a sub whose
                                            // PowerSR100 is null the lifted comparison is false,
                                            // so only the unconditional top band can change the
                                            // main.
                                            if (antenna.PowerSR100 < Common.PowerSR100.MinusOne)
                                            {
                                                listAnt[mainIndex].PowerSR100 = Common.PowerSR100.MinusTwo;
                                            }
                                        }
                                        else if ((distance > 20.0) && (distance <= 25.0))
                                        {
                                            if (antenna.PowerSR100 < Common.PowerSR100.Zero)
                                            {
                                                listAnt[mainIndex].PowerSR100 = Common.PowerSR100.MinusOne;
                                            }
                                        }
                                        else if ((distance > 25.0) && (distance <= 30.0))
                                        {
                                            if (antenna.PowerSR100 < Common.PowerSR100.One)
                                            {
                                                listAnt[mainIndex].PowerSR100 = Common.PowerSR100.Zero;
                                            }
                                        }
                                        else if ((distance > 30.0) && (distance <= 40.0))
                                        {
                                            if (antenna.PowerSR100 < Common.PowerSR100.Two)
                                            {
                                                listAnt[mainIndex].PowerSR100 = Common.PowerSR100.One;
                                            }
                                        }
                                        else if (distance > 40.0)
                                        {
                                            listAnt[mainIndex].PowerSR100 = Common.PowerSR100.Two;
                                        }
                                    }
                                    else if (distance <= 65.6168)
                                    {
                                        if (antenna.PowerSR100 < Common.PowerSR100.MinusOne)
                                        {
                                            listAnt[mainIndex].PowerSR100 = Common.PowerSR100.MinusTwo;
                                        }
                                    }
                                    else if ((distance > 65.6168) && (distance <= 82.021))
                                    {
                                        if (antenna.PowerSR100 < Common.PowerSR100.Zero)
                                        {
                                            listAnt[mainIndex].PowerSR100 = Common.PowerSR100.MinusOne;
                                        }
                                    }
                                    else if ((distance > 82.021) && (distance <= 98.4252))
                                    {
                                        if (antenna.PowerSR100 < Common.PowerSR100.One)
                                        {
                                            listAnt[mainIndex].PowerSR100 = Common.PowerSR100.Zero;
                                        }
                                    }
                                    else if ((distance > 98.4252) && (distance <= 131.2336))
                                    {
                                        if (antenna.PowerSR100 < Common.PowerSR100.Two)
                                        {
                                            listAnt[mainIndex].PowerSR100 = Common.PowerSR100.One;
                                        }
                                    }
                                    else if (distance > 131.2336)
                                    {
                                        listAnt[mainIndex].PowerSR100 = Common.PowerSR100.Two;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Without SR100 antennas, one 200-type area and no SR152 antennas makes every antenna
            // StandAlone200, except under EN, where the types are left as they are; otherwise a
            // Main200 is chosen.
            if (sr100Count == 0)
            {
                if ((area200Count == 1) && (sr152Count == 0))
                {
                    foreach (AntennaModel antenna in listAnt)
                    {
                        if (Common.ToolLanguage != Common.Language.EN)
                        {
                            antenna.AntennaType = Common.AntennaType.StandAlone200;
                        }
                    }
                }
                else
                {
                    // Main200 selection happens only outside EN: the bounds come from Sub200
                    // antennas, and each nearer Sub200 takes the Main200 role while the previous
                    // candidate drops back to Sub200, leaving one Main200.
                    left = 0.0;
                    right = this._canvas.Width;
                    top = 0.0;
                    bottom = this._canvas.Height;
                    foreach (AntennaModel antenna in listAnt)
                    {
                        if ((Common.ToolLanguage != Common.Language.EN) && (antenna.AntennaType == Common.AntennaType.Sub200))
                        {
                            this.GetMaxAndMinLocation(antenna, ref left, ref right, ref top, ref bottom);
                        }
                    }
                    center = new Point((left + right) / 2.0, (top + bottom) / 2.0);
                    double minDistance = Math.Sqrt(Math.Pow(this._canvas.Width, 2.0) + Math.Pow(this._canvas.Height, 2.0));
                    int mainIndex = -1;
                    for (int i = 0; i < listAnt.Count; i++)
                    {
                        if ((Common.ToolLanguage != Common.Language.EN) && (listAnt[i].AntennaType == Common.AntennaType.Sub200))
                        {
                            double distance = Math.Sqrt(Math.Pow(center.X - listAnt[i].LocationByMainCanvasX, 2.0) + Math.Pow(center.Y - listAnt[i].LocationByMainCanvasY, 2.0));
                            if (distance < minDistance)
                            {
                                if (mainIndex > -1)
                                {
                                    listAnt[mainIndex].AntennaType = Common.AntennaType.Sub200;
                                }
                                mainIndex = i;
                                minDistance = distance;
                                listAnt[i].AntennaType = Common.AntennaType.Main200;
                            }
                        }
                    }
                    // The Main200's canvas position becomes the new centre and its area number is
                    // remembered. When no antenna is Main200, the centre is the left and top
                    // values from the bounds pass and mainAreaNumber stays 0.
                    int mainAreaNumber = 0;
                    foreach (AntennaModel antenna in listAnt)
                    {
                        if ((Common.ToolLanguage != Common.Language.EN) && (antenna.AntennaType == Common.AntennaType.Main200))
                        {
                            left = antenna.LocationByMainCanvasX;
                            top = antenna.LocationByMainCanvasY;
                            mainAreaNumber = antenna.AreaNumber;
                            break;
                        }
                    }
                    center = new Point(left, top);
                    // Every area other than the main's picks a new Sub200: its Sub200 or
                    // Antenna200 antenna nearest the Main200. The area's antennas are reset to
                    // Antenna200 before each promotion, so one Sub200 remains. EN SR200A areas
                    // with more than eight mics are skipped again, and the main's own area keeps
                    // the types from the earlier centre pass.
                    foreach (ContentControl areaControl in this._listArea)
                    {
                        // Reset per area, so each area's nearest antenna is found independently.
                        double nearest = Math.Sqrt(Math.Pow(this._canvas.Width, 2.0) + Math.Pow(this._canvas.Height, 2.0));
                        AreaModel area = areaControl.Tag as AreaModel;
                        if ((Common.ToolLanguage == Common.Language.EN) && (area.AreaType == Common.AreaType.SR200A) && (area.MicCount > 8))
                        {
                            continue;
                        }
                        if (area.Number != mainAreaNumber)
                        {
                            foreach (AntennaModel antenna in listAnt)
                            {
                                if (antenna.AreaNumber != area.Number)
                                {
                                    continue;
                                }
                                if ((antenna.AntennaType != Common.AntennaType.Sub200) && (antenna.AntennaType != Common.AntennaType.Antenna200))
                                {
                                    continue;
                                }
                                double distance = Math.Sqrt(Math.Pow(antenna.LocationByMainCanvasX - center.X, 2.0) + Math.Pow(antenna.LocationByMainCanvasY - center.Y, 2.0));
                                if (distance < nearest)
                                {
                                    foreach (AntennaModel other in listAnt)
                                    {
                                        if (other.AreaNumber != area.Number)
                                        {
                                            continue;
                                        }
                                        if ((antenna.AntennaType == Common.AntennaType.Sub200) || (antenna.AntennaType == Common.AntennaType.Antenna200))
                                        {
                                            other.AntennaType = Common.AntennaType.Antenna200;
                                        }
                                    }
                                    nearest = distance;
                                    antenna.AntennaType = Common.AntennaType.Sub200;
                                }
                            }
                        }
                    }
                }
            }
            // Runs after the Sub200 passes above, which also execute when area200Count is zero. An
            // SR152-only layout with no multi-mic SR152 area makes every antenna StandAlone152.
            if ((sr100Count == 0) && ((area200Count == 0) && (sr152Count > 0)))
            {
                if (!hasMultiMic152)
                {
                    foreach (AntennaModel antenna in listAnt)
                    {
                        antenna.AntennaType = Common.AntennaType.StandAlone152;
                    }
                }
                else
                {
                    // Otherwise the Sub152 nearest the centre of the Sub152 bounds becomes
                    // Main152; if there is none, nothing changes.
                    left = 0.0;
                    right = this._canvas.Width;
                    top = 0.0;
                    bottom = this._canvas.Height;
                    foreach (AntennaModel antenna in listAnt)
                    {
                        if (antenna.AntennaType == Common.AntennaType.Sub152)
                        {
                            this.GetMaxAndMinLocation(antenna, ref left, ref right, ref top, ref bottom);
                        }
                    }
                    center = new Point((left + right) / 2.0, (top + bottom) / 2.0);
                    int mainIndex = -1;
                    double minDistance = Math.Sqrt(Math.Pow(this._canvas.Width, 2.0) + Math.Pow(this._canvas.Height, 2.0));
                    for (int i = 0; i < listAnt.Count; i++)
                    {
                        if (listAnt[i].AntennaType == Common.AntennaType.Sub152)
                        {
                            double distance = Math.Sqrt(Math.Pow(center.X - listAnt[i].LocationByMainCanvasX, 2.0) + Math.Pow(center.Y - listAnt[i].LocationByMainCanvasY, 2.0));
                            if (distance < minDistance)
                            {
                                mainIndex = i;
                                minDistance = distance;
                            }
                        }
                    }
                    if (mainIndex > -1)
                    {
                        listAnt[mainIndex].AntennaType = Common.AntennaType.Main152;
                        // As in the SR100 case, each new farthest Sub152 may set the main's
                        // PowerSR200, but only under JP. Above 8 up to 15 gives Middle, up to 30
                        // gives High and beyond 30 gives Max, each only when the sub's power is
                        // below that level. At 8 or less, and in any other language, the main
                        // keeps its power. Example: a new maximum of 20 sets High when the sub's
                        // power is below High.
                        double maxDistance = 0.0;
                        foreach (AntennaModel antenna in listAnt)
                        {
                            if (antenna.AntennaType == Common.AntennaType.Sub152)
                            {
                                double distance = Math.Sqrt(Math.Pow(listAnt[mainIndex].LocationByMainCanvasX - antenna.LocationByMainCanvasX, 2.0) + Math.Pow(listAnt[mainIndex].LocationByMainCanvasY - antenna.LocationByMainCanvasY, 2.0)) * this._ex;
                                if (distance > maxDistance)
                                {
                                    maxDistance = distance;
                                    if (Common.ToolLanguage == Common.Language.JP)
                                    {
                                        if ((distance > 8.0) && (distance <= 15.0))
                                        {
                                            if (antenna.PowerSR200 < Common.PowerSR200.Middle)
                                            {
                                                listAnt[mainIndex].PowerSR200 = Common.PowerSR200.Middle;
                                            }
                                        }
                                        else if ((distance > 15.0) && (distance <= 30.0))
                                        {
                                            if (antenna.PowerSR200 < Common.PowerSR200.High)
                                            {
                                                listAnt[mainIndex].PowerSR200 = Common.PowerSR200.High;
                                            }
                                        }
                                        else if (distance > 30.0)
                                        {
                                            if (antenna.PowerSR200 < Common.PowerSR200.Max)
                                            {
                                                listAnt[mainIndex].PowerSR200 = Common.PowerSR200.Max;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Each area's ListAntenna holds the same AntennaModel objects appended to listAnt in
            // the edge layouts, so role and power changes made through listAnt show up in the
            // returned entries.
            return recAreas;
        }
    }
}
