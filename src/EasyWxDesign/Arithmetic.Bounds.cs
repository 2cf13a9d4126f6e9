/*
 * Grows a caller-held bounding box of antenna positions on the main canvas; each call pushes the
 * four ref extremes outward just enough to include one antenna's X and Y.
 */
using System.Windows;
using System.Xml.Serialization;
using System.Windows.Controls;

namespace EasyWxDesign
{
    public partial class Arithmetic
    {
        private void GetMaxAndMinLocation(AntennaModel antModel, ref double xMax, ref double xMin, ref double yMax, ref double yMin)
        {
            // The checks are separate ifs, not else-if, so one point can set both the max and the
            // min of an axis, as happens when the bounds are seeded from extreme values.
            if (antModel.LocationByMainCanvasX > xMax)
            {
                xMax = antModel.LocationByMainCanvasX;
            }
            if (antModel.LocationByMainCanvasX < xMin)
            {
                xMin = antModel.LocationByMainCanvasX;
            }
            if (antModel.LocationByMainCanvasY > yMax)
            {
                yMax = antModel.LocationByMainCanvasY;
            }
            if (antModel.LocationByMainCanvasY < yMin)
            {
                yMin = antModel.LocationByMainCanvasY;
            }
        }
    }

}
