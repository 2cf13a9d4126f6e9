/*
 * Widens a running bounding box, passed by reference, to cover one antenna's main-canvas position.
 */
using EasyWxDesign;

public sealed partial class AntennaLayoutPlanner
{
    /// <summary>
    /// Bounds only ever widen: if maxX and minX both start at 0, an antenna at X=5 raises maxX to 5
    /// and leaves minX at 0.
    /// </summary>
    private void UpdateBounds(AntennaModel antenna, ref double maxX, ref double minX, ref double maxY, ref double minY)
    {
        if (antenna.LocationByMainCanvasX > maxX)
        {
            maxX = antenna.LocationByMainCanvasX;
        }

        if (antenna.LocationByMainCanvasX < minX)
        {
            minX = antenna.LocationByMainCanvasX;
        }

        if (antenna.LocationByMainCanvasY > maxY)
        {
            maxY = antenna.LocationByMainCanvasY;
        }

        if (antenna.LocationByMainCanvasY < minY)
        {
            minY = antenna.LocationByMainCanvasY;
        }
    }
}
