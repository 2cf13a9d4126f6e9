using System;
using System.Linq;
using System.Windows.Media;

namespace EasyWxDesign;

public partial class Arithmetic
{
    /// <summary>
    /// Returns the signal reach for one antenna and sets color to Green when the -62 reach exceeds
    /// threshold scaled by the coefficient, else Black; the returned value is divided by the same
    /// coefficient.
    /// </summary>
    public double GetRSSIValidRadius(AntennaModel antennaModel, double threshold, ref SolidColorBrush color)
    {
        var coefficient = _ex;
        // Dividing _ex by SCALE_FT (feet per metre) makes the coefficient per metre in the
        // English build, so _ex 100 gives about 30.48.
        if (Common.ToolLanguage == Common.Language.EN)//英文版转换为米
            coefficient = _ex / SCALE_FT;
        var ptx = GetPtx1(antennaModel);
        var radius = GetDistanceForRssi(ptx, -62, antennaModel);

        color = Brushes.Black;
        if (radius > threshold * coefficient)
        {
            color = Brushes.Green;
            radius = GetDistanceForRssi(ptx, -59, antennaModel);
        }
        return radius / coefficient;
    }

    /// <summary> 
    /// 根据当前距离,衰减值。获取目标衰减值的距离
    /// </summary>
    /// <returns></returns>
    private double GetDistanceForRssi(double ptx, double rssi, AntennaModel antennaModel)
    {
        // Divisor defaults to 20; 200 or 152 series antennas use 23 at Low, Middle or High power
        // and 26 at Max.
        var divisor = 20;
        if (IsSR200(antennaModel) || IsSR152(antennaModel))
        {
            if (antennaModel.PowerSR200 == Common.PowerSR200.Low ||
            antennaModel.PowerSR200 == Common.PowerSR200.Middle ||
            antennaModel.PowerSR200 == Common.PowerSR200.High)
                divisor = 23;
            else if (antennaModel.PowerSR200 == Common.PowerSR200.Max)
                divisor = 26;
        }

        // Solves the log-distance formula for distance: with ptx 20, rssi -62 and
        // divisor 20, the exponent is (20+62-37.58)/20 = 2.221, about 166.3.
        return Math.Pow(10, (ptx - rssi - 37.58) / divisor);
    }
}
