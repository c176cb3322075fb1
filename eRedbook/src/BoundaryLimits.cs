/*
 * A static table of allowed input ranges, keyed by short field keys. Each entry pairs a localized
 * display name with separate minimum and maximum bounds for English and metric units. Nothing in
 * this file checks a value against the bounds; the table only supplies them.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace eRedbook
{
      public class BoundaryLimits
    {
        /// <summary>
        /// Keys are the strings callers look up. The metric bounds are the English bounds
        /// converted: Hole_Dia uses 25.4 (1 → 25.4, 99 → 2514.6), and Depth uses 0.3048 (1 →
        /// 0.3048, 328080.71 → about 99999). No_Strings and Excess are counts, so both unit systems
        /// share the same limits.
        /// </summary>
        public static Dictionary<String, boundaryLimitObjectTemplate> boundaryLimitsDictionary = new Dictionary<string, boundaryLimitObjectTemplate>()
        {
            { 
                "Hole_Dia",
                new boundaryLimitObjectTemplate()
                {
                    fieldName = AppResources.Hole_Diameter,
                    minValueEnglish = 1,
                    minValueMetric = 25.4,
                    maxValueEnglish = 99,
                    maxValueMetric = 2514.6
                }
            },

            { 
                "Depth",
                new boundaryLimitObjectTemplate()
                {
                    fieldName = AppResources.Depth,
                    minValueEnglish = 1,
                    minValueMetric = 0.3048,
                    maxValueEnglish = 328080.71,
                    maxValueMetric = 99999
                }
            },

             { 
                "No_Strings",
                new boundaryLimitObjectTemplate()
                {
                    fieldName = AppResources.Number_of_strings,
                    minValueEnglish = 1,
                    minValueMetric = 1,
                    maxValueEnglish = 3,
                    maxValueMetric = 3
                }
            },
              { 
                "Excess",
                new boundaryLimitObjectTemplate()
                {
                    fieldName = AppResources.Excess,
                    minValueEnglish = 0,
                    minValueMetric = 0,
                    maxValueEnglish = 999,
                    maxValueMetric = 999
                }
            },




        };

    }

     /// <summary>
     /// Holds one field's bounds. The caller picks the English or metric pair to match the active
     /// unit system, and fieldName gives the label to show.
     /// </summary>
     public class boundaryLimitObjectTemplate
    {
        public String fieldName { get; set; }
        public Double minValueEnglish { get; set; }
        public Double minValueMetric { get; set; }
        public Double maxValueEnglish { get; set; }
        public Double maxValueMetric { get; set; }

    }


}
