/*
 * Holds an annulus-volume method that ignores its arguments and returns a new empty list.
 */
using System.Collections.Generic;

namespace eRedbook
{
    public class TubInHoleBLL
    {
        public TubInHoleBLL()
        {
        }

        public List<string> CalculateAnnulusVolume(double holeDia, double od, double depth, double numberOfStrings, double excess)
        {
            List<string> returnList = new List<string>(); 
            return returnList;
        }
    }
}
