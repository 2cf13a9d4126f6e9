/*
 * Builds antenna recommendations for areas placed on a WPF canvas. The constructor scans the
 * canvas once: it takes the ratio _ex from a ScaleModel child, keeps AreaModel children as areas,
 * and loads the Dlim limits from the App* settings. Setting IsImportPrj reloads those limits from
 * the Prj* settings. GetAllAntennaList walks each area's inner canvas and writes main-canvas
 * coordinates and area numbers onto the antenna models. Recommendation chooses reduce or standard
 * mode, then post-processes SR200A areas: JP upgrades antenna types in place, while EN rebuilds
 * each antenna list as stacked copies offset vertically.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace EasyWxDesign
{
    /// <summary>
    /// Algorithm
    /// </summary>
    public partial class Arithmetic
    {
        #region "Parameter"

        /// <summary>
        /// List of the Area
        /// </summary>
        private List<ContentControl> _listArea;

        /// <summary>
        /// List of the Antennas
        /// </summary>
        private List<ContentControl> _listAnt;

        /// <summary>
        /// List of the analysis model
        /// </summary>
        private List<AnalysisModel> _listAnalysis;

        /// <summary>
        /// Has changed
        /// </summary>
        private double _ex;

        /// <summary>
        /// Canvas
        /// </summary>
        private Canvas _canvas;

        /// <summary>
        /// Const
        /// </summary>
        private const double _CorrectionWidth = 10;

        /// <summary>
        /// Const
        /// </summary>
        private const double _CorrectionHeight = 13;

        /// <summary>
        /// Dlim
        /// </summary>
        private double _parameter5;

        /// <summary>
        /// Dlim
        /// </summary>
        private double _parameter6;

        /// <summary>
        /// Dlim
        /// </summary>
        private double _parameter7;

        /// <summary>
        /// Dlim
        /// </summary>
        private double _parameter7_2;

        /// <summary>
        /// Dlim T??
        /// </summary>
        private double _parameter18;

        /// <summary>
        /// Dlim C1
        /// </summary>
        private double _parameter19;

        /// <summary>
        /// Dlim C2
        /// </summary>
        private double _parameter20;

        /// <summary>
        /// Dlim C3
        /// </summary>
        private double _parameter21;

        /// <summary>
        /// Dlim F1
        /// </summary>
        private double _parameter22;

        /// <summary>
        /// Ceiling height offset for 35-40 degree slope
        /// </summary>
        private const double CEILING_DLIM_OFFSET_35_40 = 8;

        /// <summary>
        /// Meters to feet
        /// </summary>
        private const double SCALE_FT = 3.28084;

        #region " Reduction Mode "

        /// <summary>
        /// Is import project
        /// </summary>
        public bool IsImportPrj
        {
            get { return _isImportPrj; }
            set
            {
                // The setter reloads every limit on each assignment, even when the value is
                // unchanged, so _parameter5 to _parameter22 always match the most recent source.
                _isImportPrj = value;
                LoadDlimParameters();
            }
        }

        /// <summary>
        /// Is import project
        /// </summary>
        private bool _isImportPrj;

        #endregion

        #endregion

        #region " Constructor "

        /// <summary>
        /// Constructor
        /// </summary>
        public Arithmetic(Canvas canvas)
        {
            #region " Reduction Mode "

            LoadDlimParameters();

            #endregion

            // _canvas is kept, but the area list below is taken from this scan only. Controls
            // added to the canvas later are not seen unless a new Arithmetic is built.
            _canvas = canvas;

            //Create a list of Area
            _listArea = new List<ContentControl>();

            // With no children, the method returns before the loop, so _listArea stays empty, _ex
            // stays 0 and GetAllAntennaList returns an empty list.
            if (canvas.Children == null) return;
            for (int i = 0; i < canvas.Children.Count; i++)
            {
                ContentControl ctr = canvas.Children[i] as ContentControl;
                // Children that are not ContentControls, or that have no Tag, are neither areas
                // nor the scale, so they are skipped.
                if (ctr == null || ctr.Tag == null) continue;
                var scaleModel = ctr.Tag as ScaleModel;
                if (scaleModel != null)
                {
                    // Suppose StandardLength times Common.ConvertRatio is 500 and the control is
                    // 50 high; then _ex is 10. If several ScaleModel children exist, the last one
                    // scanned wins. A zero Height would give infinity or NaN.
                    _ex = scaleModel.StandardLength * Common.ConvertRatio / ctr.Height;
                }
                else
                {
                    // Only AreaModel-tagged controls become areas. Tags of any other type are
                    // ignored.
                    if (ctr.Tag is AreaModel)
                    {
                        _listArea.Add(ctr);
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Load Dlim parameters
        /// </summary>
        private void LoadDlimParameters()
        {
            // IsImportPrj can only be set after construction, so the constructor loads the App*
            // settings; setting IsImportPrj loads these limits again for the chosen source.
            _parameter5 = IsImportPrj ? Properties.Settings.Default.PrjDlimLow : Properties.Settings.Default.AppDlimLow;
            _parameter6 = IsImportPrj ? Properties.Settings.Default.PrjDlimMiddle : Properties.Settings.Default.AppDlimMiddle;
            _parameter7 = IsImportPrj ? Properties.Settings.Default.PrjDlimHigh : Properties.Settings.Default.AppDlimHigh;
            _parameter7_2 = IsImportPrj ? Properties.Settings.Default.PrjDlimMax : Properties.Settings.Default.AppDlimMax;
            // In EN only the App* source changes to its *EN settings. When IsImportPrj is true,
            // both languages read the same Prj* values.
            if (Common.ToolLanguage == Common.Language.EN)
            {
                _parameter5 = IsImportPrj ? Properties.Settings.Default.PrjDlimLow : Properties.Settings.Default.AppDlimLowEN;
                _parameter6 = IsImportPrj ? Properties.Settings.Default.PrjDlimMiddle : Properties.Settings.Default.AppDlimMiddleEN;
                _parameter7 = IsImportPrj ? Properties.Settings.Default.PrjDlimHigh : Properties.Settings.Default.AppDlimHighEN;
                _parameter7_2 = IsImportPrj ? Properties.Settings.Default.PrjDlimMax : Properties.Settings.Default.AppDlimMaxEN;
            }

            // Parameters 18 to 22 do not depend on language and are not scaled by the square root
            // of two below.
            _parameter18 = IsImportPrj ? Properties.Settings.Default.PrjDlimMinusTwo : Properties.Settings.Default.AppDlimMinusTwo;
            _parameter19 = IsImportPrj ? Properties.Settings.Default.PrjDlimMinusOne : Properties.Settings.Default.AppDlimMinusOne;
            _parameter20 = IsImportPrj ? Properties.Settings.Default.PrjDlimZero : Properties.Settings.Default.AppDlimZero;
            _parameter21 = IsImportPrj ? Properties.Settings.Default.PrjDlimOne : Properties.Settings.Default.AppDlimOne;
            _parameter22 = IsImportPrj ? Properties.Settings.Default.PrjDlimTwo : Properties.Settings.Default.AppDlimTwo;

            // Values are reread from settings on every call before scaling, so repeated calls
            // through the IsImportPrj setter never compound the factor. A setting of 10 becomes
            // about 14.14.
            _parameter5 = _parameter5 * Math.Sqrt(2); // 実用上の天井高さ
            _parameter6 = _parameter6 * Math.Sqrt(2); // 危険率１％／年以下
            _parameter7 = _parameter7 * Math.Sqrt(2); //　危険率１０％／年以下
            _parameter7_2 = _parameter7_2 * Math.Sqrt(2); // 危険率5%/年
        }

        /// <summary>
        /// Is ant SR200
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        private bool IsSR200(AntennaModel model)
        {
            // This matches nine antenna types, covering the plain 200 types and their A variants.
            // Sync200 has no A variant in the set.
            return model.AntennaType == Common.AntennaType.Antenna200
                   || model.AntennaType == Common.AntennaType.Sub200
                   || model.AntennaType == Common.AntennaType.Main200
                   || model.AntennaType == Common.AntennaType.Sync200
                   || model.AntennaType == Common.AntennaType.StandAlone200
                   || model.AntennaType == Common.AntennaType.Antenna200A
                   || model.AntennaType == Common.AntennaType.Sub200A
                   || model.AntennaType == Common.AntennaType.Main200A
                   || model.AntennaType == Common.AntennaType.StandAlone200A;
        }

        /// <summary>
        /// Is ant SR152
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        private bool IsSR152(AntennaModel model)
        {
            // This matches only the three 152 types.
            return model.AntennaType == Common.AntennaType.Sub152
                   || model.AntennaType == Common.AntennaType.Main152
                   || model.AntennaType == Common.AntennaType.StandAlone152;
        }

        /// <summary>
        /// Is ant SR200
        /// </summary>
        /// <param name="ant"></param>
        /// <returns></returns>
        private bool IsSR200WithoutA(ContentControl ant)
        {
            // The area type is read by walking up the tree: the antenna's parent Canvas, then that
            // canvas's parent ContentControl, then its AreaModel Tag. This works only when the
            // antenna sits directly inside an area's content canvas, as GetAntennaListByArea
            // expects.
            return (((ant.Parent as Canvas).Parent as ContentControl).Tag as AreaModel).AreaType ==
                   Common.AreaType.SR200;
        }

        /// <summary>
        /// Is ant SR152
        /// </summary>
        /// <param name="ant"></param>
        /// <returns></returns>
        private bool IsSR152(ContentControl ant)
        {
            return (((ant.Parent as Canvas).Parent as ContentControl).Tag as AreaModel).AreaType ==
                   Common.AreaType.SR152;
        }

        /// <summary>
        /// Is ant SR200A
        /// </summary>
        /// <param name="ant"></param>
        /// <returns></returns>
        private bool IsSR200A(ContentControl ant)
        {
            return (((ant.Parent as Canvas).Parent as ContentControl).Tag as AreaModel).AreaType ==
                   Common.AreaType.SR200A;
        }

        /// <summary>
        /// Get ant list by area
        /// </summary>
        /// <param name="area"></param>
        /// <returns></returns>
        private List<ContentControl> GetAntennaListByArea(ContentControl area)
        {
            // The area's Content must be a Canvas, and every ContentControl in it must carry an
            // AntennaModel Tag.
            var canvas = area.Content as Canvas;
            var list = new List<ContentControl>();

            foreach (UIElement item in canvas.Children)
            {
                var ant = item as ContentControl;
                if (ant == null) continue;
                var antModel = ant.Tag as AntennaModel;
                // Absolute position is the area's offset plus the antenna's offset inside it; for
                // example, an area left of 100 and an antenna left of 20 give X = 120. An unset
                // Canvas.Left returns NaN, which would pass into the sum. The model is changed in
                // place, not copied.
                antModel.LocationByMainCanvasX = Canvas.GetLeft(area) + Canvas.GetLeft(ant);
                antModel.LocationByMainCanvasY = Canvas.GetTop(area) + Canvas.GetTop(ant);
                // The area number is written onto each antenna so that antennas from different
                // areas remain distinguishable once they are merged into one list.
                antModel.AreaNumber = (area.Tag as AreaModel).Number;
                list.Add(ant);
            }

            return list;
        }

        /// <summary>
        /// Get all antenna list
        /// </summary>
        /// <returns></returns>
        private List<ContentControl> GetAllAntennaList()
        {
            var list = new List<ContentControl>();
            foreach (var item in _listArea)
            {
                // Antennas appear area by area, in the order the areas were found during the
                // constructor's scan.
                list.AddRange(GetAntennaListByArea(item));
            }

            return list;
        }

        #region " Procedure "

        /// <summary>
        /// Reduction mode
        /// </summary>
        /// <returns></returns>
        public List<RecAreaModel> Recommendation()
        {
            // This one list instance is handed to every mode step below, so steps called later can
            // see what earlier steps left in it.
            var listAnt = new List<AntennaModel>();
            List<RecAreaModel> list;

            // The mode flag comes from the Prj or App settings, following IsImportPrj, just like
            // the Dlim limits.
            if (IsImportPrj ? Properties.Settings.Default.PrjReduceMode : Properties.Settings.Default.AppReduceMode) // 減アンテナモードの場合
            {
                list = ReduceMode(listAnt);
            }
            else // 標準モードの場合
            {
                 list = ReduceMode(listAnt);
                Proc4(listAnt);
                // When Proc5 returns true, listAnt is cleared and the result is rebuilt with
                // StandardMode. Proc5 is then run again on the new antennas, and its second result
                // is not used.
                if (Proc5(listAnt))
                {
                    listAnt.Clear();
                    list = StandardMode(listAnt);
                    Proc5(listAnt);
                }
            }

            // Special processing for SR200A
            foreach (var recModel in list)
            {
                // This post-processing applies only to SR200A areas. The JP language with 9 or
                // more mics upgrades the types in place to their A variants. The EN language
                // regenerates the list through SetSR200AntennaEN. Any other combination leaves the
                // list unchanged.
                if (recModel.AreaType == Common.AreaType.SR200A)
                {
                    // MicCount 9 or more in JP maps each plain 200 type to its A variant. Sync200,
                    // the 152 types and types that already end in A are left as they are.
                    if (Common.ToolLanguage == Common.Language.JP && recModel.MicCount >= 9)
                    {
                        foreach (var antModel in recModel.ListAntenna)
                        {
                            if (antModel.AntennaType == Common.AntennaType.Antenna200)
                            {
                                antModel.AntennaType = Common.AntennaType.Antenna200A;
                            }
                            else if (antModel.AntennaType == Common.AntennaType.Main200)
                            {
                                antModel.AntennaType = Common.AntennaType.Main200A;
                            }
                            else if (antModel.AntennaType == Common.AntennaType.Sub200)
                            {
                                antModel.AntennaType = Common.AntennaType.Sub200A;
                            }
                            else if (antModel.AntennaType == Common.AntennaType.StandAlone200)
                            {
                                antModel.AntennaType = Common.AntennaType.StandAlone200A;
                            }
                        }
                    }
                    // Expand antennas by mic count for SR200A areas in English version
                    else if (Common.ToolLanguage == Common.Language.EN)
                    {
                        SetSR200AntennaEN(recModel);
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Set SR200 Antenna for EN
        /// </summary>
        /// <param name="recModel"></param>
        private void SetSR200AntennaEN(RecAreaModel recModel)
        {
            // Antennas per source position: 1 for MicCount of 8 or less (including zero), 2 for 9
            // to 16, 3 for 17 to 24. Above 24 it falls back to 1.
            var countOf200Ant = 1;
            if (recModel.MicCount > 8 && recModel.MicCount <= 16)
            {
                countOf200Ant = 2;
            }
            else if (recModel.MicCount > 16 && recModel.MicCount <= 24)
            {
                countOf200Ant = 3;
            }

            var list = new List<AntennaModel>();
            for (int i = 0; i < recModel.ListAntenna.Count; i++)
            {
                // Only the first source antenna (index 0) is expanded as a main group; every other
                // source becomes plain Antenna200 copies. An empty ListAntenna yields an empty
                // list.
                list.AddRange(GetSR200AntennaListEN(recModel.ListAntenna[i], countOf200Ant, i == 0));
            }

            // The list is replaced rather than edited, so the source models are not changed by the
            // expansion.
            recModel.ListAntenna = list;
        }

        /// <summary>
        /// Create sr200 antenna list
        /// </summary>
        /// <param name="sourceAnt"></param>
        /// <param name="count"></param>
        /// <param name="isMainAnt"></param>
        /// <returns></returns>
        private List<AntennaModel> GetSR200AntennaListEN(AntennaModel sourceAnt, int count, bool isMainAnt = false)
        {
            var list = new List<AntennaModel>();
            // With a single copy the source position is kept as it is, with no vertical offset.
            if (count == 1)
            {
                list.Add(CreateAntennaModelEN(sourceAnt, isMainAnt ? Common.AntennaType.Main200 : Common.AntennaType.Antenna200));
                return list;
            }

            // Copies alternate around the source: index 0 gets offset 0, index 1 gets -1, index 2
            // gets +1. With count 3 and isMainAnt true, the result is Main200 at the source
            // position, then Sub200 shifted up by _CorrectionHeight and Sub200 shifted down by it.
            for (int i = 0; i < count; i++)
            {
                if (isMainAnt)
                {
                    if (i == 0)
                    {
                        list.Add(CreateAntennaModelEN(sourceAnt, Common.AntennaType.Main200));
                    }
                    else
                    {
                        // The ternary gives +1 for even i and -1 for odd i. Index 0 never reaches
                        // it, because that copy is added without an offset.
                        list.Add(CreateAntennaModelEN(sourceAnt, Common.AntennaType.Sub200, i % 2 == 0 ? 1 : -1));
                    }
                }
                else
                {
                    if (i == 0)
                    {
                        list.Add(CreateAntennaModelEN(sourceAnt, Common.AntennaType.Antenna200));
                    }
                    else
                    {
                        list.Add(CreateAntennaModelEN(sourceAnt, Common.AntennaType.Antenna200, i % 2 == 0 ? 1 : -1));
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Create SR200 Antenna by sourceAnt
        /// </summary>
        /// <param name="sourceAnt"></param>
        /// <param name="antennaType"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        private AntennaModel CreateAntennaModelEN(AntennaModel sourceAnt, Common.AntennaType antennaType, int offset = 0)
        {
            // Only the properties listed here are copied; any other AntennaModel property keeps
            // its default. X values are kept, while all three Y values move by offset times
            // _CorrectionHeight, so an offset of -1 lowers Y by 13.
            return new AntennaModel
            {
                Alvl = sourceAnt.Alvl,
                AntennaType = antennaType,
                AreaID = sourceAnt.AreaID,
                AreaNumber = sourceAnt.AreaNumber,
                AsDown = sourceAnt.AsDown,
                AsUp = sourceAnt.AsUp,
                Number = sourceAnt.Number,
                PowerSR100 = sourceAnt.PowerSR100,
                PowerSR200 = sourceAnt.PowerSR200,
                LocationByMainCanvasX = sourceAnt.LocationByMainCanvasX,
                LocationByMainCanvasY = sourceAnt.LocationByMainCanvasY + offset * _CorrectionHeight,
                LocationX = sourceAnt.LocationX,
                LocationY = sourceAnt.LocationY + offset * _CorrectionHeight,
                LocationXRec = sourceAnt.LocationXRec,
                LocationYRec = sourceAnt.LocationYRec + offset * _CorrectionHeight
            };
        }
        #endregion
    }
}
