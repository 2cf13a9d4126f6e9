/*
 * Builds antenna and booster recommendations for every area control on the main canvas, then gives
 * each placed booster its role. For each area it picks a placement method and a power tier from
 * the area's type, border flag, mic location and scaled size. The resulting AntennaModel entries
 * go into the area's RecAreaModel.ListAntenna and into the caller's antennas list, which the
 * placement helpers also receive. BuildAnalysisMatrix and PlaceAntennasForAreas then run over the
 * finished list. The role passes must come after placement because they read the canvas positions
 * and types set there. They mark per-area Sub200 boosters, choose one main booster nearest the
 * centre of the sub boosters or switch everything to a stand-alone type, and in the SR100 and
 * SR152 cases set the main's power from its distance to the subs.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using EasyWxDesign;

public sealed partial class AntennaLayoutPlanner
{
    /// <summary>
    /// Appends to antennas without clearing it, so entries already in the list take part in the
    /// matrix, bounds and role passes below. Each area adds at most one RecAreaModel directly here,
    /// and an area whose grid placement fails adds none here. Every Tag in areaControls must be an
    /// AreaModel: otherwise the as-cast yields null and the first property read throws a
    /// NullReferenceException.
    /// </summary>
    public List<RecAreaModel> RecommendAntennas(List<AntennaModel> antennas)
    {
        //안테나 배치 추천 기본 모델
        List<RecAreaModel> recommendations = new List<RecAreaModel>();

        // SR200m, SR200m-A 영역
        List<ContentControl> sr200Areas = new List<ContentControl>();

        // 마이크가 2개를 초과하는 SR152m 영역 존재 여부
        bool hasMultiMic = false;

        // Areas are visited in areaControls order, which fixes the order of antennas and of
        // recommendations. The nearest-booster searches below use a strict less-than, so among
        // equal distances the first in that order wins.
        foreach (ContentControl item in this.areaControls)
        {
            // 현재 Area의 속성 정보
            var area = item.Tag as AreaModel;

            // 추천 안테나 배치정보 초기화(일단 영역과 상관없이 기본 속성 업데이트 수행)
            var recArea = new RecAreaModel()
            {
                Number = area.Number,
                AreaType = area.AreaType,
                MicLocation = area.MicLocation,
                MicCount = area.MicCount,
                AreaWidth = item.Width,
                AreaHeight = item.Height,
                ListAntenna = new List<AntennaModel>(),
            };

            // 경계영역이 아니면
            if (area.IsBorder == false)
            {
                // Non-border areas of any type other than SR100 and SR152 take the grid path and
                // are counted in sr200Areas, which later decides between stand-alone and main/sub
                // roles.
                if (area.AreaType != DesignState.AreaType.SR100 && area.AreaType != DesignState.AreaType.SR152)
                {
                    sr200Areas.Add(item);

                    // 추천 안테나 배치정보에 영역 유형 추가
                    recArea.AreaType = area.AreaType;

                    // The scaled longer side selects the spacing tier. Up to MinimumSpacing it
                    // keeps MinimumSpacing, up to Sr200MiddleLimit it gives Sr200MiddleLimit, and
                    // anything longer gives Sr200HighLimit. For instance, a 300 by 200 control at
                    // Scale 0.05 gives longSide 15.
                    double longSide = (item.Width > item.Height ? item.Width : item.Height) * this.Scale;
                    double dlim = this.MinimumSpacing;
                    if (longSide > dlim)
                    {
                        dlim = this.Sr200MiddleLimit;
                        if (longSide > dlim)
                        {
                            dlim = this.Sr200HighLimit;
                        }
                    }

                    // A false result skips the closing Add for this area, so this method records
                    // no RecAreaModel for it. The helper receives dlim together with the
                    // recommendations and antennas lists.
                    if (!this.TryPlaceGridAntennas(dlim, item, area, recArea, recommendations, antennas, true))
                    {
                        continue;
                    }
                }
                else if (area.AreaType != DesignState.AreaType.SR100)
                {
                    // hasMultiMic is set only by SR152 areas. It matters only in the final
                    // SR152-only pass, where it decides between StandAlone152 and a Main152 with
                    // Sub152 boosters.
                    if (area.MicCount > 2)
                    {
                        hasMultiMic = true;
                    }

                    // 안테나 배치 방식 구분
                    double radius = Math.Sqrt(Math.Pow(item.Width / 2, 2) + Math.Pow(item.Height / 2, 2)) * this.Scale;

                    // radius is the scaled half-diagonal, the distance from the area's centre to a
                    // corner. Each limit is divided by √2 because a square of side L has
                    // half-diagonal L/√2, so the tiers compare the area with squares of side
                    // MinimumSpacing, Sr200MiddleLimit, Sr200HighLimit and Sr200MaxLimit. Example:
                    // a 300 by 400 control at Scale 0.05 has radius √(150²+200²)·0.05 = 12.5.
                    DesignState.PowerSR200? power = null;
                    if (radius <= this.MinimumSpacing / Math.Sqrt(2))
                    {
                        power = DesignState.PowerSR200.Low;
                    }
                    else if (radius > this.MinimumSpacing / Math.Sqrt(2) && radius <= this.Sr200MiddleLimit / Math.Sqrt(2))
                    {
                        power = DesignState.PowerSR200.Middle;
                    }
                    else if (radius > this.Sr200MiddleLimit / Math.Sqrt(2) && radius <= this.Sr200HighLimit / Math.Sqrt(2))
                    {
                        power = DesignState.PowerSR200.High;
                    }
                    else if (radius > this.Sr200HighLimit / Math.Sqrt(2) && radius <= this.Sr200MaxLimit / Math.Sqrt(2))
                    {
                        power = DesignState.PowerSR200.Max;
                    }
                    else
                    {
                        // An area beyond the Max tier gets AntennaNG and places no antennas. It is
                        // recorded with an empty ListAntenna, and continue skips the closing Add
                        // so the record is not added twice.
                        recArea.RecErr = DesignState.RecommendationErr.AntennaNG;

                        recommendations.Add(recArea);

                        continue;
                    }

                    // SR152 areas pass a PowerSR200 tier to the same row helper that SR100 areas
                    // call with a PowerSR100 tier.
                    this.PlaceSub100Row(antennas, item, area, recArea, power);
                }
                else
                {
                    // 안테나 배치 방식 구분
                    double radius = Math.Sqrt(Math.Pow(item.Width / 2, 2) + Math.Pow(item.Height / 2, 2)) * this.Scale;

                    DesignState.PowerSR100? power = null;
                    // SR100 tiers compare the half-diagonal directly with the Sr100 limits,
                    // without the √2 division used for the SR152 and SR200 tiers. They run from
                    // MinusTwo for the smallest areas up to Two.
                    if (radius <= this.Sr100MinusTwoLimit)
                    {
                        power = DesignState.PowerSR100.MinusTwo;
                    }
                    else if (radius > this.Sr100MinusTwoLimit && radius <= this.Sr100MinusOneLimit)
                    {
                        power = DesignState.PowerSR100.MinusOne;
                    }
                    else if (radius > this.Sr100MinusOneLimit && radius <= this.Sr100ZeroLimit)
                    {
                        power = DesignState.PowerSR100.Zero;
                    }
                    else if (radius > this.Sr100ZeroLimit && radius <= this.Sr100OneLimit)
                    {
                        power = DesignState.PowerSR100.One;
                    }
                    else if (radius > this.Sr100OneLimit && radius <= this.Sr100TwoLimit)
                    {
                        power = DesignState.PowerSR100.Two;
                    }
                    else
                    {
                        // Beyond Sr100TwoLimit no tier fits, so the area is handled as in the
                        // SR152 case: AntennaNG and a single empty record.
                        recArea.RecErr = DesignState.RecommendationErr.AntennaNG;

                        recommendations.Add(recArea);

                        continue;
                    }

                    this.PlaceSub100Row(antennas, item, area, recArea, power);
                }
            }
            else
            {
                // Border areas of type SR152 are tested before mic location, so they never reach
                // the edge-row branches below.
                if (area.AreaType == DesignState.AreaType.SR152)
                {
                    if (area.MicCount > 2)
                    {
                        hasMultiMic = true;
                    }

                    // 안테나 배치 방식 구분
                    double longSide = item.Width > item.Height ? item.Width : item.Height;
                    double shortSide = item.Width > item.Height ? item.Height : item.Width;
                    // For a border area the reach runs from the middle of one long edge to a far
                    // corner: half the long side across and the full short side deep. A 400 by 200
                    // control gives √(200²+200²) ≈ 282.8 before scaling, against a half-diagonal
                    // of about 223.6 for the same control off the border.
                    double radius = Math.Sqrt(Math.Pow(longSide / 2, 2) + Math.Pow(shortSide, 2)) * this.Scale;

                    DesignState.PowerSR200? power = null;
                    if (radius <= this.MinimumSpacing / Math.Sqrt(2))
                    {
                        power = DesignState.PowerSR200.Low;
                    }
                    else if (radius > this.MinimumSpacing / Math.Sqrt(2) && radius <= this.Sr200MiddleLimit / Math.Sqrt(2))
                    {
                        power = DesignState.PowerSR200.Middle;
                    }
                    else if (radius > this.Sr200MiddleLimit / Math.Sqrt(2) && radius <= this.Sr200HighLimit / Math.Sqrt(2))
                    {
                        power = DesignState.PowerSR200.High;
                    }
                    else if (radius > this.Sr200HighLimit / Math.Sqrt(2) && radius <= this.Sr200MaxLimit / Math.Sqrt(2))
                    {
                        power = DesignState.PowerSR200.Max;
                    }
                    else
                    {
                        recArea.RecErr = DesignState.RecommendationErr.AntennaNG;

                        recommendations.Add(recArea);

                        continue;
                    }

                    // Placement of SR152 border areas is left entirely to PlaceMicAntennas, which
                    // receives the chosen PowerSR200 tier.
                    this.PlaceMicAntennas(antennas, item, area, recArea, power);
                }
                else if (area.MicLocation == DesignState.MicLocation.Top || area.MicLocation == DesignState.MicLocation.Bottom || (area.MicLocation == DesignState.MicLocation.None && item.Width < item.Height))
                {
                    // 중심부터 부스터에서 컨텐츠 모서리까지의 거리
                    double dlim = item.Width * this.Scale;

                    // Areas with a top or bottom mic, or with no mic and a taller-than-wide shape,
                    // get boosters down their left and right edges, so dlim starts as the scaled
                    // width between them. Unlike the other edge branch, this one adds the area to
                    // sr200Areas whatever its type, SR100 included.
                    sr200Areas.Add(item);

                    // 추천 안테나 배치정보에 영역 유형 추가
                    recArea.AreaType = area.AreaType;

                    // 부스터 가감 거리 구하기
                    if (!this.AdjustDlimToStep(ref dlim, DesignState.GetDlim.SR200A, area.AreaType != DesignState.AreaType.SR100))
                    {
                        // This fallback runs when AdjustDlimToStep returns false. dlim is rebuilt
                        // from half the short side through the four SR200 tiers, from
                        // MinimumSpacing up to Sr200MaxLimit, and each step is taken only while
                        // halfShortSide exceeds the current value. Example: a halfShortSide above
                        // Sr200MiddleLimit but not above Sr200HighLimit ends at Sr200HighLimit.
                        double halfShortSide = (item.Width < item.Height ? item.Width : item.Height) * this.Scale / 2;
                        dlim = this.MinimumSpacing;
                        if (halfShortSide > dlim)
                        {
                            dlim = this.Sr200MiddleLimit;

                            if (halfShortSide > dlim)
                            {
                                dlim = this.Sr200HighLimit;
                                if (halfShortSide > dlim)
                                {
                                    dlim = this.Sr200MaxLimit;
                                }
                            }
                        }

                        // PlaceBorderAntennas places the boosters with the fallback dlim. A false
                        // result marks the area BorderNG, but the record is still added with that
                        // dlim stored in DlimSR200.
                        var placed = this.PlaceBorderAntennas(dlim, item, area, recArea, recommendations, antennas);

                        if (!placed)
                        {
                            recArea.RecErr = DesignState.RecommendationErr.BorderNG;
                        }

                        recArea.DlimSR200 = dlim;

                        recommendations.Add(recArea);

                        // Leaving here keeps the closing Add from recording this area a second
                        // time.
                        continue;
                    }

                    // areaLength is the scaled height, the run along which the boosters are
                    // spread.
                    double areaLength = item.Height * this.Scale;
                    // Long areas use Sr200MiddleLimit as spacing regardless of the adjusted dlim:
                    // 35 or more in Korean mode, or 114.8294 or more in English mode. Each English
                    // threshold in this method equals the Korean one times 3.28084, for example 35
                    // × 3.28084 = 114.8294. Any other language matches neither test.
                    if ((DesignState.GetLanguage() == DesignState.Language.Korean && areaLength >= 35) || (DesignState.GetLanguage() == DesignState.Language.English && areaLength >= 114.8294))
                    {
                        // The override happens before DlimSR200 is stored and before the count
                        // below, so both reflect Sr200MiddleLimit.
                        dlim = this.Sr200MiddleLimit;
                    }

                    // 추천 영역에 사용된 안테나 악세사리 부스터 정보 저장
                    recArea.DlimSR200 = dlim;

                    // 부스터 개수 추천(무조건 2개 이상)
                    double boosterCount = Math.Ceiling(item.Height * this.Scale / dlim);
                    // The booster count is the scaled height divided by dlim, rounded up and never
                    // below 2. Example: Height·Scale = 25 with dlim 10 gives Ceiling(2.5) = 3.
                    if (boosterCount < 2)
                    {
                        boosterCount = 2;
                    }

                    // i steps through the odd values 1, 3, 5… and each pass places up to one left
                    // and one right booster. They sit at odd multiples of Height/(2·boosterCount)
                    // measured up from the bottom, so the sides alternate and the total equals
                    // boosterCount. Trace for boosterCount 3: i=1 gives a left at Y=H/2 and a
                    // right at Y=5H/6; i=3 skips the left and gives a right at Y=H/6.
                    for (int i = 1; i <= boosterCount; i += 2)
                    {
                        // The left booster is placed only while 2i+1 ≤ 2·boosterCount, that is i <
                        // boosterCount. When the count is odd, this leaves the last odd slot to a
                        // right booster.
                        if (2 * i + 1 <= 2 * boosterCount)
                        {
                            // 좌측 부스터 추천
                            var leftAntenna = new AntennaModel()
                            {
                                LocationX = 0, //연결부 기준
                                LocationY = item.Height - (item.Height / 2 / boosterCount * ((i * 2) + 1)), //연결부 기준
                                LocationXRec = 0, //부스터 이미지 기준
                                LocationYRec = item.Height - 13 - ((item.Height - 13) / 2 / boosterCount * ((i * 2) + 1)), //부스터 이미지 기준
                                AreaNumber = area.Number,
                                AreaID = area.ID,
                                AntennaType = area.AreaType == DesignState.AreaType.SR100 ? DesignState.AntennaType.Sub100 : DesignState.AntennaType.None,
                            };

                            // SetAntennaPower derives this booster's power from dlim and the area.
                            // The long-area test below may then overwrite PowerSR200 with Max.
                            this.SetAntennaPower(dlim, area, leftAntenna);

                            // 추가로 상한 SR200dB, SR200-A에는 연장 케이블이 없으므로 부스터 출력 값을 변경해주면 연장케이블이 자동으로 추가됨
                            if ((DesignState.GetLanguage() == DesignState.Language.Korean && areaLength >= 35) || (DesignState.GetLanguage() == DesignState.Language.English && areaLength >= 114.8294))
                            {
                                leftAntenna.PowerSR200 = DesignState.PowerSR200.Max;
                            }

                            // 부스터 정위치 계산
                            leftAntenna.LocationByMainCanvasX = Canvas.GetLeft(item) + leftAntenna.LocationX;
                            // Canvas.GetLeft and GetTop turn the area-local position into
                            // main-canvas coordinates, which every distance calculation below
                            // uses. WPF returns NaN from them for a control whose Canvas.Left or
                            // Canvas.Top was never set.
                            leftAntenna.LocationByMainCanvasY = Canvas.GetTop(item) + leftAntenna.LocationY;

                            // q-1. 현재 영역에서 추천된 X,Y,RecX,RecY 정보만 별도로 저장
                            recArea.ListAntenna.Add(leftAntenna);

                            // q-2. 기본 배치 완료 콜렉션에 추가
                            antennas.Add(leftAntenna);
                        }

                        // 우측 부스터 추천
                        var rightAntenna = new AntennaModel()
                        {
                            LocationX = item.Width, //연결부 기준
                            LocationY = item.Height - (item.Height / 2 / boosterCount * ((i * 2) - 1)), //연결부 기준
                            LocationXRec = item.Width, //부스터 이미지 기준
                            LocationYRec = item.Height - 13 - ((item.Height - 13) / 2 / boosterCount * ((i * 2) - 1)), //부스터 이미지 기준
                            AreaNumber = area.Number,
                            AreaID = area.ID,
                            AntennaType = area.AreaType == DesignState.AreaType.SR100 ? DesignState.AntennaType.Sub100 : DesignState.AntennaType.None,
                        };

                        // 2개이상의 부스터를 사용할때는 좌측 부스터를 기준으로 출력 레벨을 설정해주는것이 맞음
                        if (recArea.ListAntenna.Count > 0)
                        {
                            // The right booster copies the power of the booster added just before
                            // it in this area: its PowerSR100 if that is set, otherwise its
                            // PowerSR200. Each right booster therefore follows its predecessor
                            // instead of calling SetAntennaPower.
                            if (recArea.ListAntenna[recArea.ListAntenna.Count - 1].PowerSR100 != null)
                            {
                                rightAntenna.PowerSR100 = recArea.ListAntenna[recArea.ListAntenna.Count - 1].PowerSR100;
                            }
                            else
                            {
                                rightAntenna.PowerSR200 = recArea.ListAntenna[recArea.ListAntenna.Count - 1].PowerSR200;
                            }
                        }
                        else
                        {
                            this.SetAntennaPower(dlim, area, rightAntenna);
                        }

                        // 추가로 상한 SR200dB, SR200-A에는 연장 케이블이 없으므로 부스터 출력 값을 변경해주면 연장케이블이 자동으로 추가됨
                        if ((DesignState.GetLanguage() == DesignState.Language.Korean && areaLength >= 35) || (DesignState.GetLanguage() == DesignState.Language.English && areaLength >= 114.8294))
                        {
                            // Applied after the copy, so on long areas it replaces any copied
                            // PowerSR200.
                            rightAntenna.PowerSR200 = DesignState.PowerSR200.Max;
                        }

                        // 부스터 정위치 계산
                        rightAntenna.LocationByMainCanvasX = Canvas.GetLeft(item) + rightAntenna.LocationX;
                        rightAntenna.LocationByMainCanvasY = Canvas.GetTop(item) + rightAntenna.LocationY;

                        // q-1. 현재 영역에서 추천된 X,Y,RecX,RecY 정보만 별도로 저장
                        recArea.ListAntenna.Add(rightAntenna);

                        // q-2. 기본 배치 완료 콜렉션에 추가
                        antennas.Add(rightAntenna);
                    }
                }
                else
                {
                    // 중심부터 부스터에서 컨텐츠 모서리까지의 거리
                    double dlim = item.Height * this.Scale;

                    // The remaining border areas, those with a left or right mic or with no mic
                    // and width at least height, get rows along the top and bottom edges. dlim
                    // therefore starts as the scaled height between the rows, and only non-SR100
                    // areas join sr200Areas here.
                    if (area.AreaType != DesignState.AreaType.SR100 && area.AreaType != DesignState.AreaType.SR152)
                    {
                        sr200Areas.Add(item);

                        // 추천 안테나 배치정보에 영역 유형 추가
                        recArea.AreaType = area.AreaType;
                    }

                    // 부스터 가감 거리 구하기
                    if (!this.AdjustDlimToStep(ref dlim, DesignState.GetDlim.SR200A, area.AreaType != DesignState.AreaType.SR100))
                    {
                        // Same four-tier fallback from half the short side as in the left/right
                        // branch.
                        double halfShortSide = (item.Width < item.Height ? item.Width : item.Height) * this.Scale / 2;
                        dlim = this.MinimumSpacing;
                        if (halfShortSide > dlim)
                        {
                            dlim = this.Sr200MiddleLimit;

                            if (halfShortSide > dlim)
                            {
                                dlim = this.Sr200HighLimit;
                                if (halfShortSide > dlim)
                                {
                                    dlim = this.Sr200MaxLimit;
                                }
                            }
                        }

                        // As in the left/right branch, a failed PlaceBorderAntennas marks BorderNG
                        // and the record is still added only once.
                        var placed = this.PlaceBorderAntennas(dlim, item, area, recArea, recommendations, antennas);

                        if (!placed)
                        {
                            recArea.RecErr = DesignState.RecommendationErr.BorderNG;
                        }

                        recArea.DlimSR200 = dlim;

                        recommendations.Add(recArea);

                        continue;
                    }

                    // Here the run is the scaled width; the long-area test and the booster count
                    // both use it.
                    double areaLength = item.Width * this.Scale;

                    if ((DesignState.GetLanguage() == DesignState.Language.Korean && areaLength >= 35) || (DesignState.GetLanguage() == DesignState.Language.English && areaLength >= 114.8294))
                    {
                        dlim = this.Sr200MiddleLimit;
                    }

                    // 추천 영역에 사용된 안테나 악세사리 부스터 정보 저장
                    recArea.DlimSR200 = dlim;

                    // 부스터 개수 추천(무조건 2개 이상)
                    double boosterCount = Math.Ceiling(item.Width * this.Scale / dlim);
                    // At least two boosters, from Ceiling(Width·Scale / dlim).
                    if (boosterCount < 2)
                    {
                        boosterCount = 2;
                    }

                    // Same staggered pattern turned onto X. Bottom boosters sit at the odd
                    // multiples 3, 7, … and top boosters at 1, 5, … of Width/(2·boosterCount).
                    // With boosterCount 2 there is one top booster at X=W/4 and one bottom booster
                    // at X=3W/4.
                    for (int i = 1; i <= boosterCount; i += 2)
                    {
                        if (2 * i + 1 <= 2 * boosterCount)
                        {
                            // 하단 부스터 추천
                            var bottomAntenna = new AntennaModel()
                            {
                                LocationX = item.Width / 2 / boosterCount * ((i * 2) + 1), //연결부 기준
                                LocationY = item.Height, //연결부 기준
                                LocationXRec = (item.Width - 10) / 2 / boosterCount * ((i * 2) + 1), //부스터 이미지 기준
                                LocationYRec = item.Height, //부스터 이미지 기준
                                AreaNumber = area.Number,
                                AreaID = area.ID,
                                AntennaType = area.AreaType == DesignState.AreaType.SR100 ? DesignState.AntennaType.Sub100 : (area.AreaType == DesignState.AreaType.SR152 ? DesignState.AntennaType.Sub152 : DesignState.AntennaType.None),
                            };

                            // Bottom boosters get their own SetAntennaPower call. Top boosters
                            // copy from the booster added just before them, as the right boosters
                            // do in the other branch.
                            this.SetAntennaPower(dlim, area, bottomAntenna);

                            // 추가로 상한 SR200dB, SR200-A에는 연장 케이블이 없으므로 부스터 출력 값을 변경해주면 연장케이블이 자동으로 추가됨
                            if ((DesignState.GetLanguage() == DesignState.Language.Korean && areaLength >= 35) || (DesignState.GetLanguage() == DesignState.Language.English && areaLength >= 114.8294))
                            {
                                bottomAntenna.PowerSR200 = DesignState.PowerSR200.Max;
                            }

                            // 부스터 정위치 계산
                            bottomAntenna.LocationByMainCanvasX = Canvas.GetLeft(item) + bottomAntenna.LocationX;
                            bottomAntenna.LocationByMainCanvasY = Canvas.GetTop(item) + bottomAntenna.LocationY;

                            // q-1. 현재 영역에서 추천된 X,Y,RecX,RecY 정보만 별도로 저장
                            recArea.ListAntenna.Add(bottomAntenna);

                            // q-2. 기본 배치 완료 콜렉션에 추가
                            antennas.Add(bottomAntenna);
                        }

                        // 상단 부스터 추천
                        var topAntenna = new AntennaModel()
                        {
                            LocationX = item.Width / 2 / boosterCount * ((i * 2) - 1), //연결부 기준
                            LocationY = 0, //연결부 기준
                            LocationXRec = (item.Width - 10) / 2 / boosterCount * ((i * 2) - 1), //부스터 이미지 기준
                            LocationYRec = 0, //부스터 이미지 기준
                            AreaNumber = area.Number,
                            AreaID = area.ID,
                            AntennaType = area.AreaType == DesignState.AreaType.SR100 ? DesignState.AntennaType.Sub100 : (area.AreaType == DesignState.AreaType.SR152 ? DesignState.AntennaType.Sub152 : DesignState.AntennaType.None),
                        };

                        // 2개이상의 부스터를 사용할때는 하단 부스터를 기준으로 출력 레벨을 설정해주는것이 맞음
                        if (recArea.ListAntenna.Count > 0)
                        {
                            if (recArea.ListAntenna[recArea.ListAntenna.Count - 1].PowerSR100 != null)
                            {
                                topAntenna.PowerSR100 = recArea.ListAntenna[recArea.ListAntenna.Count - 1].PowerSR100;
                            }
                            else
                            {
                                topAntenna.PowerSR200 = recArea.ListAntenna[recArea.ListAntenna.Count - 1].PowerSR200;
                            }
                        }
                        else
                        {
                            this.SetAntennaPower(dlim, area, topAntenna);
                        }

                        // 추가로 상한 SR200dB, SR200-A에는 연장 케이블이 없으므로 부스터 출력 값을 변경해주면 연장케이블이 자동으로 추가됨
                        if ((DesignState.GetLanguage() == DesignState.Language.Korean && areaLength >= 35) || (DesignState.GetLanguage() == DesignState.Language.English && areaLength >= 114.8294))
                        {
                            topAntenna.PowerSR200 = DesignState.PowerSR200.Max;
                        }

                        // 부스터 정위치 계산
                        topAntenna.LocationByMainCanvasX = Canvas.GetLeft(item) + topAntenna.LocationX;
                        // Canvas position of the top booster, read by the bounding-box and
                        // nearest-booster passes below.
                        topAntenna.LocationByMainCanvasY = Canvas.GetTop(item) + topAntenna.LocationY;

                        // q-1. 현재 영역에서 추천된 X,Y,RecX,RecY 정보만 별도로 저장
                        recArea.ListAntenna.Add(topAntenna);

                        // q-2. 기본 배치 완료 콜렉션에 추가
                        antennas.Add(topAntenna);
                    }
                }
            }

            // Areas that reach here, having placed antennas through a helper or an edge row, are
            // recorded exactly once.
            recommendations.Add(recArea);
        }

        // q-3. 안테나 초기 배치 완료 콜렉션
        this.BuildAnalysisMatrix(antennas);

        // 배치 중인 안테나를 안테나 배치 방식에 맞는 범위 내로 반영
        this.PlaceAntennasForAreas(sr200Areas, antennas, recommendations);

        // 연장케이블 최대 길이 체크에 사용할 범위
        double maxX = 0;
        // The bounds start inverted, with min at the canvas size and max at zero, and UpdateBounds
        // receives them by ref for each antenna. Their midpoint is the centre used to pick each
        // area's Sub200.
        double minX = this.MainCanvas.Width;
        double maxY = 0;
        double minY = this.MainCanvas.Height;

        foreach (var antenna in antennas)
        {
            this.UpdateBounds(antenna, ref maxX, ref minX, ref maxY, ref minY);
        }

        // If no antenna updated the bounds, the centre is ((0+Width)/2, (0+Height)/2), the middle
        // of the canvas.
        Point center = new Point((maxX + minX) / 2, (maxY + minY) / 2);

        // 영역별로 중심에 가장 가까운 안테나를 SR200 서브 부스터로 지정
        foreach (RecAreaModel rec in recommendations)
        {
            // In English mode an SR200A area with more than eight mics keeps the types its
            // placement gave it. The same skip recurs in the Sub200 reassignment further down.
            if (DesignState.GetLanguage() == DesignState.Language.English)
            {
                if (rec.AreaType == DesignState.AreaType.SR200A && rec.MicCount > 8)
                {
                    continue;
                }
            }

            // minDistance starts at the canvas diagonal, which no distance between two points on
            // the canvas exceeds, so the first untyped antenna on the canvas qualifies.
            double minDistance = Math.Sqrt(Math.Pow(this.MainCanvas.Width, 2) + Math.Pow(this.MainCanvas.Height, 2));
            foreach (var antenna in rec.ListAntenna)
            {
                // Only antennas still typed None are candidates in this pass.
                if (antenna.AntennaType == DesignState.AntennaType.None)
                {
                    // 중심으로부터의 거리 추출
                    double distance = Math.Sqrt(Math.Pow(antenna.LocationByMainCanvasX - center.X, 2) + Math.Pow(antenna.LocationByMainCanvasY - center.Y, 2));

                    if (distance < minDistance)
                    {
                        // A closer candidate first sets every antenna of this area, whatever its
                        // type, to Antenna200, then marks the candidate Sub200. Because the reset
                        // also turns the remaining None antennas into Antenna200, later antennas
                        // in the list no longer pass the None test.
                        foreach (var other in rec.ListAntenna)
                        {
                            other.AntennaType = DesignState.AntennaType.Antenna200;
                        }

                        minDistance = distance;

                        antenna.AntennaType = DesignState.AntennaType.Sub200;
                    }
                }
            }
        }

        // 배치 중인 안테나 수
        int antennaCount = antennas.Count;

        // These two counts are antenna counts summed from the ListAntenna of the SR100 and SR152
        // records. sr200AreaCount counts areas, and it includes SR100 border areas added in the
        // top/bottom-mic branch.
        int sr100Count = 0; // SR100 안테나 수량
        int sr152Count = 0; // SR152 안테나 수량

        foreach (var rec in recommendations)
        {
            if (rec.AreaType == DesignState.AreaType.SR100)
            {
                sr100Count += rec.ListAntenna.Count;
            }

            if (rec.AreaType == DesignState.AreaType.SR152)
            {
                sr152Count += rec.ListAntenna.Count;
            }
        }

        int sr200AreaCount = sr200Areas.Count;

        // SR100 메인 부스터 배치
        if (sr100Count > 0 && sr100Count <= antennaCount)
        {
            // 100m만 있는 경우
            if (sr100Count == 1 && sr200AreaCount == 0 && sr152Count == 0)
            {
                // A single SR100 booster with no SR200 areas and no SR152 antennas stands alone,
                // and every antenna in the list becomes StandAlone100.
                foreach (AntennaModel antenna in antennas)
                {
                    antenna.AntennaType = DesignState.AntennaType.StandAlone100;
                }
            }
            else
            {
                // Otherwise the centre is the middle of the bounding box of all Sub100, Sub152 and
                // Sub200 boosters, and the Sub100 closest to it becomes Main100. If no booster has
                // one of those types, the bounds stay inverted and the centre falls at the middle
                // of the canvas.
                maxX = 0;
                minX = this.MainCanvas.Width;
                maxY = 0;
                minY = this.MainCanvas.Height;

                // 연장케이블 중심 X, Y 구하기
                foreach (AntennaModel antenna in antennas)
                {
                    if (antenna.AntennaType == DesignState.AntennaType.Sub100 || antenna.AntennaType == DesignState.AntennaType.Sub152 || antenna.AntennaType == DesignState.AntennaType.Sub200)
                    {
                        this.UpdateBounds(antenna, ref maxX, ref minX, ref maxY, ref minY);
                    }
                }

                center = new Point((maxX + minX) / 2, (maxY + minY) / 2);

                // 선택된 안테나 인덱스 초기화
                int mainIndex = -1;

                double minDistance = Math.Sqrt(Math.Pow(this.MainCanvas.Width, 2) + Math.Pow(this.MainCanvas.Height, 2));
                for (int i = 0; i < antennas.Count; i++)
                {
                    // Only Sub100 boosters can become the main here, even when Sub152 or Sub200
                    // boosters shaped the centre.
                    if (antennas[i].AntennaType == DesignState.AntennaType.Sub100)
                    {
                        double distance = Math.Sqrt(Math.Pow(center.X - antennas[i].LocationByMainCanvasX, 2) + Math.Pow(center.Y - antennas[i].LocationByMainCanvasY, 2));

                        if (distance < minDistance)
                        {
                            // 선택된 안테나 인덱스 변경
                            mainIndex = i;

                            // 가장 작은 거리 변경
                            minDistance = distance;
                        }
                    }
                }

                // 메인 부스터 타입 변경(SR100m 영역은 무조건 SR100 메인 부스터)
                if (mainIndex > -1)
                {
                    // Changing the type first keeps the main out of the Sub100/Sub152/Sub200
                    // filter in the length loop. If no Sub100 exists, mainIndex stays −1 and
                    // neither the main nor its power is set.
                    antennas[mainIndex].AntennaType = DesignState.AntennaType.Main100;

                    // 연장 케이블 길이 체크
                    double maxLength = 0;
                    foreach (var sub in antennas)
                    {
                        if (sub.AntennaType == DesignState.AntennaType.Sub100 || sub.AntennaType == DesignState.AntennaType.Sub152 || sub.AntennaType == DesignState.AntennaType.Sub200)
                        {
                            // Cable length is the straight-line canvas distance from the main to
                            // each sub, multiplied by Scale.
                            double length = Math.Sqrt(Math.Pow(antennas[mainIndex].LocationByMainCanvasX - sub.LocationByMainCanvasX, 2) +
                                               Math.Pow(antennas[mainIndex].LocationByMainCanvasY - sub.LocationByMainCanvasY, 2)) * this.Scale;
                            // Only a length beyond the running maximum re-evaluates the main's
                            // power, so the result depends on list order. The main keeps the level
                            // from the last new maximum whose band condition held; a later, longer
                            // sub whose condition fails leaves that earlier level in place.
                            if (length > maxLength)
                            {
                                // 최대 길이 업데이트
                                maxLength = length;

                                // Korean bands: up to 20 sets MinusTwo if the sub is below
                                // MinusOne, 20–25 sets MinusOne if below Zero, 25–30 sets Zero if
                                // below One, and 30–40 sets One if below Two. Above 40 always sets
                                // Two. Example: a sub 27 away whose PowerSR100 compares below One
                                // makes the main Zero.
                                if (DesignState.GetLanguage() == DesignState.Language.Korean)
                                {
                                    if (length <= 20)
                                    {
                                        // When sub.PowerSR100 is null, the lifted < yields false,
                                        // so for such a sub only the above-40 band can change the
                                        // main.
                                        if (sub.PowerSR100 < DesignState.PowerSR100.MinusOne)
                                        {
                                            antennas[mainIndex].PowerSR100 = DesignState.PowerSR100.MinusTwo;
                                        }
                                    }
                                    else if (length > 20 && length <= 25)
                                    {
                                        if (sub.PowerSR100 < DesignState.PowerSR100.Zero)
                                        {
                                            antennas[mainIndex].PowerSR100 = DesignState.PowerSR100.MinusOne;
                                        }
                                    }
                                    else if (length > 25 && length <= 30)
                                    {
                                        if (sub.PowerSR100 < DesignState.PowerSR100.One)
                                        {
                                            antennas[mainIndex].PowerSR100 = DesignState.PowerSR100.Zero;
                                        }
                                    }
                                    else if (length > 30 && length <= 40)
                                    {
                                        if (sub.PowerSR100 < DesignState.PowerSR100.Two)
                                        {
                                            antennas[mainIndex].PowerSR100 = DesignState.PowerSR100.One;
                                        }
                                    }
                                    else if (length > 40)
                                    {
                                        antennas[mainIndex].PowerSR100 = DesignState.PowerSR100.Two;
                                    }
                                }
                                else
                                {
                                    // English bands mirror the Korean ones with thresholds
                                    // 65.6168, 82.021, 98.4252 and 131.2336, each the Korean value
                                    // times 3.28084.
                                    if (length <= 65.6168)
                                    {
                                        if (sub.PowerSR100 < DesignState.PowerSR100.MinusOne)
                                        {
                                            antennas[mainIndex].PowerSR100 = DesignState.PowerSR100.MinusTwo;
                                        }
                                    }
                                    else if (length > 65.6168 && length <= 82.021)
                                    {
                                        if (sub.PowerSR100 < DesignState.PowerSR100.Zero)
                                        {
                                            antennas[mainIndex].PowerSR100 = DesignState.PowerSR100.MinusOne;
                                        }
                                    }
                                    else if (length > 82.021 && length <= 98.4252)
                                    {
                                        if (sub.PowerSR100 < DesignState.PowerSR100.One)
                                        {
                                            antennas[mainIndex].PowerSR100 = DesignState.PowerSR100.Zero;
                                        }
                                    }
                                    else if (length > 98.4252 && length <= 131.2336)
                                    {
                                        if (sub.PowerSR100 < DesignState.PowerSR100.Two)
                                        {
                                            antennas[mainIndex].PowerSR100 = DesignState.PowerSR100.One;
                                        }
                                    }
                                    else if (length > 131.2336)
                                    {
                                        antennas[mainIndex].PowerSR100 = DesignState.PowerSR100.Two;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        // Runs only when no SR100 antennas were placed. The SR152-only block further down also
        // requires this, so both blocks can run in turn.
        if (sr100Count == 0)
        {
            // 200m만 있는 경우
            if (sr200AreaCount == 1 && sr152Count == 0)
            {
                foreach (AntennaModel antenna in antennas)
                {
                    // A lone SR200 area with no SR152 antennas makes every antenna StandAlone200,
                    // except in English mode, where the types stay as they are.
                    if (DesignState.GetLanguage() != DesignState.Language.English)
                    {
                        antenna.AntennaType = DesignState.AntennaType.StandAlone200;
                    }
                }
            }
            else
            {
                // Bounds and main selection consider Sub200 boosters only outside English mode. In
                // English mode no bound is updated and no Main200 is chosen, so the centre
                // computed below falls at the middle of the canvas.
                maxX = 0;
                minX = this.MainCanvas.Width;
                maxY = 0;
                minY = this.MainCanvas.Height;

                // 연장케이블 중심 X, Y 구하기
                foreach (AntennaModel antenna in antennas)
                {
                    if ((DesignState.GetLanguage() != DesignState.Language.English) && (antenna.AntennaType == DesignState.AntennaType.Sub200))
                    {
                        this.UpdateBounds(antenna, ref maxX, ref minX, ref maxY, ref minY);
                    }
                }

                center = new Point((maxX + minX) / 2, (maxY + minY) / 2);

                // 가장 가까운 것을 찾기 위해 거리 정보 초기화
                double minDistance = Math.Sqrt(Math.Pow(this.MainCanvas.Width, 2) + Math.Pow(this.MainCanvas.Height, 2));

                // 선택된 안테나 인덱스 초기화
                int mainIndex = -1;

                // Each closer Sub200 becomes Main200 at once and the previous holder reverts to
                // Sub200, so of the candidates in this loop only the closest keeps Main200.
                for (int i = 0; i < antennas.Count; i++)
                {
                    if ((DesignState.GetLanguage() != DesignState.Language.English) && (antennas[i].AntennaType == DesignState.AntennaType.Sub200))
                    {
                        double distance = Math.Sqrt(Math.Pow(center.X - antennas[i].LocationByMainCanvasX, 2) + Math.Pow(center.Y - antennas[i].LocationByMainCanvasY, 2));

                        // 가장 최소인 부스터를 메인으로 배치
                        if (distance < minDistance)
                        {
                            // 이전에 선택된 메인은 서브로 되돌림
                            if (mainIndex > -1)
                            {
                                antennas[mainIndex].AntennaType = DesignState.AntennaType.Sub200;
                            }

                            // 선택된 안테나 인덱스 변경
                            mainIndex = i;

                            // 가장 작은 거리 변경
                            minDistance = distance;

                            // 메인 부스터 타입 변경
                            antennas[i].AntennaType = DesignState.AntennaType.Main200;
                        }
                    }
                }

                // The first Main200 in list order supplies the centre for the per-area pass, and
                // its AreaNumber marks the area to skip. If there is none, mainAreaNumber stays 0
                // and the centre is whatever maxX and maxY the bounds pass left.
                int mainAreaNumber = 0;
                foreach (AntennaModel antenna in antennas)
                {
                    if ((DesignState.GetLanguage() != DesignState.Language.English) && (antenna.AntennaType == DesignState.AntennaType.Main200))
                    {
                        maxX = antenna.LocationByMainCanvasX;
                        maxY = antenna.LocationByMainCanvasY;
                        mainAreaNumber = antenna.AreaNumber;
                        break;
                    }
                }

                // maxX and maxY now hold the main booster's coordinates rather than bounds.
                center = new Point(maxX, maxY);

                foreach (ContentControl item in this.areaControls)
                {
                    // 가장 가까운 것을 찾기 위해 거리 정보 초기화
                    double areaMinDistance = Math.Sqrt(Math.Pow(this.MainCanvas.Width, 2) + Math.Pow(this.MainCanvas.Height, 2));

                    // 구역 정보
                    var area = item.Tag as AreaModel;

                    if (DesignState.GetLanguage() == DesignState.Language.English)
                    {
                        if ((area.AreaType == DesignState.AreaType.SR200A) && (area.MicCount > 8))
                        {
                            continue;
                        }
                    }

                    // 메인 부스터가 있는 구역이 아니면
                    if (area.Number != mainAreaNumber)
                    {
                        // 현재 구역 부스터 중 메인에 가장 가까운 것을 SR200 서브로 지정
                        foreach (var antenna in antennas)
                        {
                            // For each area other than the main's, that area's antennas typed
                            // Sub200 or None are measured against the main booster's position.
                            if (antenna.AreaNumber == area.Number)
                            {
                                if (antenna.AntennaType == DesignState.AntennaType.Sub200 || antenna.AntennaType == DesignState.AntennaType.None)
                                {
                                    double distance = Math.Sqrt(Math.Pow(antenna.LocationByMainCanvasX - center.X, 2) + Math.Pow(antenna.LocationByMainCanvasY - center.Y, 2));
                                    if (distance < areaMinDistance)
                                    {
                                        // The inner condition repeats the test on antenna, which
                                        // already holds, so every antenna of the area becomes
                                        // Antenna200 before the candidate is set to Sub200.
                                        // Afterwards the other antennas of the area are Antenna200
                                        // and fail the Sub200-or-None test.
                                        foreach (var other in antennas)
                                        {
                                            if (other.AreaNumber == area.Number)
                                            {
                                                if (antenna.AntennaType == DesignState.AntennaType.Sub200 || antenna.AntennaType == DesignState.AntennaType.None)
                                                {
                                                    other.AntennaType = DesignState.AntennaType.Antenna200;
                                                }
                                            }
                                        }

                                        areaMinDistance = distance;

                                        antenna.AntennaType = DesignState.AntennaType.Sub200;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        // The SR152-only case: no SR100 antennas, no areas in sr200Areas and at least one SR152
        // antenna. Unless some SR152 area has more than two mics, every antenna becomes
        // StandAlone152.
        if (sr100Count == 0 && sr200AreaCount == 0 && sr152Count > 0)
        {
            // 152만 있는 경우
            if (!hasMultiMic)
            {
                foreach (AntennaModel antenna in antennas)
                {
                    antenna.AntennaType = DesignState.AntennaType.StandAlone152;
                }
            }
            else
            {
                // Otherwise the Sub152 closest to the centre of the Sub152 bounding box becomes
                // Main152. With no Sub152 boosters, mainIndex stays −1 and nothing is promoted.
                maxX = 0;
                minX = this.MainCanvas.Width;
                maxY = 0;
                minY = this.MainCanvas.Height;

                // 연장케이블 중심 X, Y 구하기
                foreach (AntennaModel antenna in antennas)
                {
                    if (antenna.AntennaType == DesignState.AntennaType.Sub152)
                    {
                        this.UpdateBounds(antenna, ref maxX, ref minX, ref maxY, ref minY);
                    }
                }

                center = new Point((maxX + minX) / 2, (maxY + minY) / 2);

                // 선택된 안테나 인덱스 초기화
                int mainIndex = -1;

                // 가장 작은 거리
                double minDistance = Math.Sqrt(Math.Pow(this.MainCanvas.Width, 2) + Math.Pow(this.MainCanvas.Height, 2));
                for (int i = 0; i < antennas.Count; i++)
                {
                    if (antennas[i].AntennaType == DesignState.AntennaType.Sub152)
                    {
                        double distance = Math.Sqrt(Math.Pow(center.X - antennas[i].LocationByMainCanvasX, 2) + Math.Pow(center.Y - antennas[i].LocationByMainCanvasY, 2));

                        // 가장 최소인 부스터를 메인으로 배치
                        if (distance < minDistance)
                        {
                            // 선택된 안테나 인덱스 변경
                            mainIndex = i;

                            // 가장 작은 거리 변경
                            minDistance = distance;
                        }
                    }
                }

                // 메인 부스터 타입 변경
                if (mainIndex > -1)
                {
                    // Setting Main152 before the length loop keeps the main out of its own Sub152
                    // filter.
                    antennas[mainIndex].AntennaType = DesignState.AntennaType.Main152;

                    // 연장 케이블 길이 체크
                    double maxLength = 0;
                    foreach (var sub in antennas)
                    {
                        if (sub.AntennaType == DesignState.AntennaType.Sub152)
                        {
                            double length = Math.Sqrt(Math.Pow(antennas[mainIndex].LocationByMainCanvasX - sub.LocationByMainCanvasX, 2) +
                                               Math.Pow(antennas[mainIndex].LocationByMainCanvasY - sub.LocationByMainCanvasY, 2)) * this.Scale;
                            // As in the SR100 pass, only a new maximum length re-evaluates the
                            // main's power, so the outcome depends on list order.
                            if (length > maxLength)
                            {
                                // 최대 길이 업데이트
                                maxLength = length;

                                // Only Korean mode adjusts the Main152 power. 8–15 sets Middle,
                                // 15–30 sets High and over 30 sets Max, each only when the sub's
                                // PowerSR200 compares below that level; lengths up to 8 and
                                // English mode leave it unchanged. Example: a sub 20 away whose
                                // PowerSR200 is below High makes the main High.
                                if (DesignState.GetLanguage() == DesignState.Language.Korean)
                                {
                                    if (length > 8 && length <= 15)
                                    {
                                        if (sub.PowerSR200 < DesignState.PowerSR200.Middle)
                                        {
                                            antennas[mainIndex].PowerSR200 = DesignState.PowerSR200.Middle;
                                        }
                                    }
                                    else if (length > 15 && length <= 30)
                                    {
                                        if (sub.PowerSR200 < DesignState.PowerSR200.High)
                                        {
                                            antennas[mainIndex].PowerSR200 = DesignState.PowerSR200.High;
                                        }
                                    }
                                    else if (length > 30)
                                    {
                                        if (sub.PowerSR200 < DesignState.PowerSR200.Max)
                                        {
                                            antennas[mainIndex].PowerSR200 = DesignState.PowerSR200.Max;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        // For the edge-row boosters created here, each record's ListAntenna holds the same objects
        // as the caller's antennas list. Type and power changes made through one list therefore
        // show in the other.
        return recommendations;
    }
}
