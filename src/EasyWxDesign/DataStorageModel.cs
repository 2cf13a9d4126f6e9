namespace EasyWxDesign
{
    /// <summary>
    /// Plain data holder; properties have no validation or defaults beyond the type defaults.
    /// </summary>
    public class AnalysisModel
    {
        public int FromN { get; set; }
        public int ToAreaNumber { get; set; }
        public double DistanceNm { get; set; }
        public double LinkDistanceNm { get; set; }
        public double WidthNm { get; set; }
        public double? LengthNm { get; set; }
    }

    /// <summary>
    /// Plain data holder; nullable AreaType and Async may be unset.
    /// </summary>
    public class AreaModel
    {
        public int Number { get; set; }
        public int ID { get; set; }
        public DesignState.AreaType? AreaType { get; set; }
        public bool IsSR200 { get; set; }
        public bool IsBorder { get; set; }
        public DesignState.MicLocation MicLocation { get; set; }
        public double LossTop { get; set; }
        public double LossBottom { get; set; }
        public double LossRight { get; set; }
        public double LossLeft { get; set; }
        public bool MicErr { get; set; }
        public int MicCount { get; set; }
        public int InputMicCount { get; set; }
        public int? Async { get; set; }
    }
}
