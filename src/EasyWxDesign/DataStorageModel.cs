/*
 * Plain property bags carried by the designer. Canvas items keep an AreaModel, AntennaModel or
 * ScaleModel in their Tag. MoveThumb pushes RevokeModel records onto a shared stack to remember
 * where a drag began. None of the classes hold logic; their values are set and read by the code
 * that uses them.
 */
using System.Collections.Generic;
using System.Windows.Controls;

namespace EasyWxDesign
{
    public class AnalysisModel
    {
        public int FromN { get; set; }
        public int ToM { get; set; }
        public double DNM { get; set; }
        public double LdNM { get; set; }
        public double LwNM { get; set; }
        public double? LNM { get; set; }
    }

    public class AreaModel
    {
        public int Number { get; set; }
        public int ID { get; set; }
        public Common.AreaType? AreaType { get; set; }
        public bool IsSR200 { get; set; }
        public bool IsBorder { get; set; }
        public Common.MicLocation MicLocation { get; set; }
        public double LossTop { get; set; }
        public double LossBottom { get; set; }
        public double LossRight { get; set; }
        public double LossLeft { get; set; }
        public bool MicErr { get; set; }
        public int MicCount { get; set; }
        public int InputMicCount { get; set; }
        public int? Async { get; set; }
    }

    public class AntennaModel
    {
        public int Number { get; set; }
        public int AreaNumber { get; set; }
        public int AreaID { get; set; }
        public Common.AntennaType AntennaType { get; set; }
        public Common.PowerLvl Alvl { get; set; }
        public Common.PowerSR100? PowerSR100 { get; set; }
        public Common.PowerSR200? PowerSR200 { get; set; }
        public bool AsDown { get; set; }
        public bool AsUp { get; set; }
        /// <summary>
        /// Top-left of the antenna item inside its area's canvas, written when a drag of the
        /// antenna completes.
        /// </summary>
        public double LocationX { get; set; }
        public double LocationY { get; set; }
        public double LocationXRec { get; set; }
        public double LocationYRec { get; set; }
        /// <summary>
        /// Same point in the outer canvas: the enclosing ContentControl's canvas offset plus
        /// LocationX/LocationY. For example, an area at left 100 holding an antenna at 20 gives
        /// 120.
        /// </summary>
        public double LocationByMainCanvasX { get; set; }
        public double LocationByMainCanvasY { get; set; }
    }

    public class RecAreaModel
    {
        public int Number { get; set; }
        public Common.AreaType? AreaType { get; set; }
        public Common.MicLocation MicLocation { get; set; }
        public int MicCount { get; set; }
        public double AreaWidth { get; set; }
        public double AreaHeight { get; set; }
        public double DlimSR200 { get; set; }
        public Common.RecommendationErr RecErr { get; set; }
        public List<AntennaModel> ListAntenna { get; set; }
    }

    /// <summary>
    /// One undo entry. For a move, Left/Top hold the item's position before the drag and
    /// RemovedControl holds the dragged item itself.
    /// </summary>
    public class RevokeModel
    {
        /// <summary>
        /// False for antenna and scale items; an antenna's AreaNumber/AreaID are then copied from
        /// the antenna's own fields.
        /// </summary>
        public bool IsArea { get; set; }
        public bool IsMove { get; set; }
        public ContentControl RemovedControl { get; set; }
        public double Left { get; set; }
        public double Top { get; set; }
        public int AreaNumber { get; set; }
        public int AreaID { get; set; }
    }

    public class ScaleModel
    {
        public double OldScale { get; set; }
        public double StandardLength { get; set; }
    }
}
