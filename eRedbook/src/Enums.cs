/*
 * Enumerations for target pages, unit kinds, result kinds and device orientation, all nested in
 * one class.
 */
namespace eRedbook
{
    public class Enums
    {
        public enum targetPageIds { DimensionsStrengths, TubInHole, TubInCasing, Capacity };
        public enum unitType { Length, Area, Volume, Pressure, Mass };
        public enum resultType { Totals, Factors };
        public enum deviceOrientation { Portrait, Landscape };
    }
}
