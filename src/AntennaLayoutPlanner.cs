/*
 * Reads spacing limits from application or project settings, finds the scale marker and the area
 * controls on a layout canvas, and post-processes recommended antenna layouts for each area. The
 * constructor does all of the setup: it fills the limit fields, derives Scale from a ScaleModel
 * control and collects each AreaModel control, so later calls work from that snapshot of the
 * canvas. BuildRecAreas runs the recommendation pass. For SR200A areas it then either switches
 * antenna types to their A variants or replaces each antenna with a vertically spaced group built
 * by AssignAntennaLayout, CreateAntennaGroup and CloneAntennaAt. AttachAntennas and
 * CollectAllAntennas turn area-relative antenna positions into main-canvas positions.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using EasyWxDesign;
using Properties = EasyWxDesign.Properties;

public sealed partial class AntennaLayoutPlanner
{
    /// <summary>
    /// Every settings choice reads this through GetUseProjectSettings. It starts false, and the
    /// constructor runs before any setter can be called, so the constructor always reads the App
    /// values.
    /// </summary>
    private bool useProjectSettings;
    private bool useAltSettings;
    /// <summary>
    /// Area controls found among the canvas's direct children, in child order. The constructor
    /// fills this once and CollectAllAntennas walks it.
    /// </summary>
    private List<ContentControl> areaControls;
    private List<ContentControl> antennaControls;
    private List<AnalysisModel> AnalysisResults;
    /// <summary>
    /// Length per canvas unit, derived from the scale marker. It stays 0 if the canvas holds no
    /// ScaleModel control.
    /// </summary>
    private double Scale;
    private Canvas MainCanvas;
    /// <summary>
    /// This limit and the three Sr200 limits below are stored already multiplied by the square root
    /// of 2; the five Sr100 limits are stored as read.
    /// </summary>
    private double MinimumSpacing;
    private double Sr200MiddleLimit;
    private double Sr200HighLimit;
    private double Sr200MaxLimit;
    private double Sr100MinusTwoLimit;
    private double Sr100MinusOneLimit;
    private double Sr100ZeroLimit;
    private double Sr100OneLimit;
    private double Sr100TwoLimit;

    public AntennaLayoutPlanner(Canvas e)
    {
        // Each ternary takes the Prj setting when project settings are active and the App setting
        // otherwise.
        MinimumSpacing = (this.GetUseProjectSettings() ? Properties.Settings.Default.PrjDlimLow : Properties.Settings.Default.AppDlimLow);
        Sr200MiddleLimit = (this.GetUseProjectSettings() ? Properties.Settings.Default.PrjDlimMiddle : Properties.Settings.Default.AppDlimMiddle);
        Sr200HighLimit = (this.GetUseProjectSettings() ? Properties.Settings.Default.PrjDlimHigh : Properties.Settings.Default.AppDlimHigh);
        Sr200MaxLimit = (this.GetUseProjectSettings() ? Properties.Settings.Default.PrjDlimMax : Properties.Settings.Default.AppDlimMax);
        // In English only the App branch changes, to the EN variants; the Prj values chosen are
        // the same as above.
        if (DesignState.GetLanguage() == DesignState.Language.English)
        {
            MinimumSpacing = (this.GetUseProjectSettings() ? Properties.Settings.Default.PrjDlimLow : Properties.Settings.Default.AppDlimLowEN);
            Sr200MiddleLimit = (this.GetUseProjectSettings() ? Properties.Settings.Default.PrjDlimMiddle : Properties.Settings.Default.AppDlimMiddleEN);
            Sr200HighLimit = (this.GetUseProjectSettings() ? Properties.Settings.Default.PrjDlimHigh : Properties.Settings.Default.AppDlimHighEN);
            Sr200MaxLimit = (this.GetUseProjectSettings() ? Properties.Settings.Default.PrjDlimMax : Properties.Settings.Default.AppDlimMaxEN);
        }
        Sr100MinusTwoLimit = (this.GetUseProjectSettings() ? Properties.Settings.Default.PrjDlimMinusTwo : Properties.Settings.Default.AppDlimMinusTwo);
        Sr100MinusOneLimit = (this.GetUseProjectSettings() ? Properties.Settings.Default.PrjDlimMinusOne : Properties.Settings.Default.AppDlimMinusOne);
        Sr100ZeroLimit = (this.GetUseProjectSettings() ? Properties.Settings.Default.PrjDlimZero : Properties.Settings.Default.AppDlimZero);
        Sr100OneLimit = (this.GetUseProjectSettings() ? Properties.Settings.Default.PrjDlimOne : Properties.Settings.Default.AppDlimOne);
        Sr100TwoLimit = (this.GetUseProjectSettings() ? Properties.Settings.Default.PrjDlimTwo : Properties.Settings.Default.AppDlimTwo);
        // Example: a read value of 10 becomes about 14.14. This runs after the language choice, so
        // both variants are scaled alike.
        MinimumSpacing *= Math.Sqrt(2.0);
        Sr200MiddleLimit *= Math.Sqrt(2.0);
        Sr200HighLimit *= Math.Sqrt(2.0);
        Sr200MaxLimit *= Math.Sqrt(2.0);
        MainCanvas = e;
        areaControls = new List<ContentControl>();
        if (e.Children != null)
        {
            // Only direct children are scanned; antennas nested inside area canvases are reached
            // later through AttachAntennas.
            for (int i = 0; i < e.Children.Count; i++)
            {
                ContentControl contentControl = e.Children[i] as ContentControl;
                if (contentControl != null && contentControl.Tag != null)
                {
                    ScaleModel scaleModel = contentControl.Tag as ScaleModel;
                    if (scaleModel != null)
                    {
                        // Example: StandardLength 5, GetScale() 2 and Height 50 give Scale 0.2. If
                        // several ScaleModel controls exist, the last one in child order wins.
                        Scale = scaleModel.StandardLength * DesignState.GetScale() / contentControl.Height;
                    }
                    else
                    {
                        // A control whose Tag is a ScaleModel is never also counted as an area.
                        AreaModel areaModel = contentControl.Tag as AreaModel;
                        if (areaModel != null)
                        {
                            areaControls.Add(contentControl);
                        }
                    }
                }
            }
        }
    }
    public bool GetUseProjectSettings()
    {
        return this.useProjectSettings;
    }
    public void SetUseProjectSettings(bool e)
    {
        this.useProjectSettings = e;
    }
    public bool GetUseAltSettings()
    {
        return this.useAltSettings;
    }
    public void SetUseAltSettings(bool e)
    {
        this.useAltSettings = e;
    }
    private static bool Is200SeriesAntenna(AntennaModel e)
    {
        // Covers Antenna200, Sub200, Main200, Sync200 and StandAlone200 plus the four A forms.
        return e.AntennaType == DesignState.AntennaType.Antenna200 || e.AntennaType == DesignState.AntennaType.Sub200 || e.AntennaType == DesignState.AntennaType.Main200 ||
            e.AntennaType == DesignState.AntennaType.Sync200 || e.AntennaType == DesignState.AntennaType.StandAlone200 || e.AntennaType == DesignState.AntennaType.Antenna200A ||
            e.AntennaType == DesignState.AntennaType.Sub200A || e.AntennaType == DesignState.AntennaType.Main200A || e.AntennaType == DesignState.AntennaType.StandAlone200A;
    }

    private static bool Is152SeriesAntenna(AntennaModel e)
    {
        return e.AntennaType == DesignState.AntennaType.Sub152 || e.AntennaType == DesignState.AntennaType.Main152 || e.AntennaType == DesignState.AntennaType.StandAlone152;
    }
    private bool IsSr200Area(ContentControl e)
    {
        // Walks up from the antenna control to its parent canvas, then to that canvas's
        // ContentControl, whose Tag must be an AreaModel. Any other structure makes an as-cast
        // yield null and the chain throw.
        DesignState.AreaType? areaType = (((e.Parent as Canvas).Parent as ContentControl).Tag as AreaModel).AreaType;
        // The null test is needed because GetValueOrDefault returns the enum default for a null
        // AreaType, which would match SR200 if that were the default value.
        return areaType.GetValueOrDefault() == DesignState.AreaType.SR200 & areaType != null;
    }
    private bool IsSr152Area(ContentControl e)
    {
        DesignState.AreaType? areaType = (((e.Parent as Canvas).Parent as ContentControl).Tag as AreaModel).AreaType;
        return areaType.GetValueOrDefault() == DesignState.AreaType.SR152 & areaType != null;
    }
    private bool IsSr200AArea(ContentControl e)
    {
        DesignState.AreaType? areaType = (((e.Parent as Canvas).Parent as ContentControl).Tag as AreaModel).AreaType;
        return areaType.GetValueOrDefault() == DesignState.AreaType.SR200A & areaType != null;
    }
    /// <summary>
    /// The area control's Content must be a Canvas. Each ContentControl on it must carry an
    /// AntennaModel Tag, which is updated in place.
    /// </summary>
    private List<ContentControl> AttachAntennas(ContentControl e)
    {
        Canvas canvas = e.Content as Canvas;
        List<ContentControl> list = new List<ContentControl>();
        foreach (object obj in canvas.Children)
        {
            ContentControl contentControl = obj as ContentControl;
            if (contentControl != null)
            {
                AntennaModel antennaModel = contentControl.Tag as AntennaModel;
                // Main-canvas position is the area's offset plus the antenna's offset inside the
                // area; for example, area left 100 and antenna left 30 give 130.
                antennaModel.LocationByMainCanvasX = Canvas.GetLeft(e) + Canvas.GetLeft(contentControl);
                antennaModel.LocationByMainCanvasY = Canvas.GetTop(e) + Canvas.GetTop(contentControl);
                // Stamps the owning area's number so each antenna can be traced back to its area
                // after the lists are flattened.
                antennaModel.AreaNumber = (e.Tag as AreaModel).Number;
                list.Add(contentControl);
            }
        }
        return list;
    }
    private List<ContentControl> CollectAllAntennas()
    {
        List<ContentControl> list = new List<ContentControl>();
        // Concatenates the per-area results in areaControls order, so positions and area numbers
        // are refreshed on every call.
        foreach (ContentControl contentControl in areaControls)
        {
            list.AddRange(AttachAntennas(contentControl));
        }
        return list;
    }

    public List<RecAreaModel> BuildRecAreas()
    {

        // Starts empty, and the same list instance is handed to each of the following calls.
        List<AntennaModel> baseList = new List<AntennaModel>();
        List<RecAreaModel> recList;
        // Reduce mode only runs RecommendAntennas; the other path also builds the analysis matrix
        // and may rebuild the recommendations.
        if (this.GetUseProjectSettings() ? Properties.Settings.Default.PrjReduceMode : Properties.Settings.Default.AppReduceMode)
        {
            // 进行缩小
            recList = RecommendAntennas(baseList);
        }
        else
        {
            recList = RecommendAntennas(baseList);
            this.BuildAnalysisMatrix(baseList);
            // When validation returns true, the shared list is cleared and the recommendations are
            // rebuilt from it. The result of the second validation is not read.
            if (this.ValidateMicCounts(baseList))
            {
                baseList.Clear();
                recList = this.BuildRecommendations(baseList);
                this.ValidateMicCounts(baseList);
            }
        }
        // Only SR200A areas are post-processed. In ZH with 9 or more mics the types are switched
        // in place, in English the antenna list is replaced by groups, and every other combination
        // is left unchanged.
        foreach (RecAreaModel item in recList)
        {
            DesignState.AreaType? areaType = item.AreaType;
            if (areaType.GetValueOrDefault() == DesignState.AreaType.SR200A & areaType != null)
            {
                if (DesignState.GetLanguage() == DesignState.Language.ZH && item.MicCount >= 9)
                {
                    // 低部双天线扩容
                    foreach (AntennaModel recAntenna in item.ListAntenna)
                    {
                        // Types without an A mapping here, such as Sync200, keep their type.
                        if (recAntenna.AntennaType == DesignState.AntennaType.Antenna200)
                        {
                            recAntenna.AntennaType = DesignState.AntennaType.Antenna200A;
                        }
                        else if (recAntenna.AntennaType == DesignState.AntennaType.Main200)
                        {
                            recAntenna.AntennaType = DesignState.AntennaType.Main200A;
                        }
                        else if (recAntenna.AntennaType == DesignState.AntennaType.Sub200)
                        {
                            recAntenna.AntennaType = DesignState.AntennaType.Sub200A;
                        }
                        else if (recAntenna.AntennaType == DesignState.AntennaType.StandAlone200)
                        {
                            recAntenna.AntennaType = DesignState.AntennaType.StandAlone200A;
                        }
                    }
                }
                else if (DesignState.GetLanguage() == DesignState.Language.English)
                {
                    this.AssignAntennaLayout(item);
                }
            }
        }
        return recList;
    }
    private void AssignAntennaLayout(RecAreaModel e)
    {
        // Group size by MicCount: 5-6 and 9-16 give 2, 17-24 give 3, and every other count,
        // including 7-8 and above 24, keeps 1. Example: MicCount 12 gives 2 antennas per
        // recommended one.
        int num = 1;
        if ((e.MicCount >= 5 && e.MicCount <= 6) || (e.MicCount > 8 && e.MicCount <= 16))
        {
            num = 2;
        }
        else if (e.MicCount > 16 && e.MicCount <= 24)
        {
            num = 3;
        }
        List<AntennaModel> list = new List<AntennaModel>();
        for (int i = 0; i < e.ListAntenna.Count; i++)
        {
            // Only the first recommended antenna gets the lead types, Sync200 or Main200; the rest
            // expand to plain Antenna200 copies.
            list.AddRange(this.CreateAntennaGroup(e.ListAntenna[i], num, i == 0));
        }
        // Replaces the whole list, so a list of N antennas becomes N times num antennas.
        e.ListAntenna = list;
    }
    private List<AntennaModel> CreateAntennaGroup(AntennaModel e, int at, bool by)
    {
        List<AntennaModel> list = new List<AntennaModel>();
        if (at == 1)
        {
            // A single-antenna group keeps the original position, at offset 0.
            list.Add(this.CloneAntennaAt(e, by ? DesignState.AntennaType.Sync200 : DesignState.AntennaType.Antenna200, 0));
        }
        else
        {
            for (int i = 0; i < at; i++)
            {
                if (by)
                {
                    if (i == 0)
                    {
                        list.Add(this.CloneAntennaAt(e, DesignState.AntennaType.Main200, 0));
                    }
                    else
                    {
                        // Offsets alternate: i=1 goes to -1 and i=2 to +1, so a group of 3 sits at
                        // 0, -13 and +13 in Y.
                        list.Add(this.CloneAntennaAt(e, DesignState.AntennaType.Sub200, (i % 2 == 0) ? 1 : -1));
                    }
                }
                else if (i == 0)
                {
                    list.Add(this.CloneAntennaAt(e, DesignState.AntennaType.Antenna200, 0));
                }
                else
                {
                    list.Add(this.CloneAntennaAt(e, DesignState.AntennaType.Antenna200, (i % 2 == 0) ? 1 : -1));
                }
            }
        }
        return list;
    }
    private AntennaModel CloneAntennaAt(AntennaModel e, DesignState.AntennaType at, int by)
    {
        // Builds a new model whose listed properties come from the source; properties not listed
        // keep their defaults. Only the three Y coordinates shift, by by times 13.0, and the X
        // values are unchanged.
        return new AntennaModel
        {
            Alvl = e.Alvl,
            AntennaType = at,
            AreaID = e.AreaID,
            AreaNumber = e.AreaNumber,
            AsDown = e.AsDown,
            AsUp = e.AsUp,
            Number = e.Number,
            PowerSR100 = e.PowerSR100,
            PowerSR200 = e.PowerSR200,
            LocationByMainCanvasX = e.LocationByMainCanvasX,
            LocationByMainCanvasY = e.LocationByMainCanvasY + by * 13.0,
            LocationX = e.LocationX,
            LocationY = e.LocationY + by * 13.0,
            LocationXRec = e.LocationXRec,
            LocationYRec = e.LocationYRec + by * 13.0
        };
    }
}
