using System.Collections.Generic;

namespace eRedbook
{
    /// <summary>
    /// Converts between units by scaling to a base unit per quantity, then dividing by the
    /// destination factor.
    /// </summary>
    public class UnitConversions
    {
		/// <summary>
		/// Each value is how many meters one of the unit is. Every spelling of a unit must carry
		/// the same factor, or conversions between spellings drift apart. Example: 0.3048/0.0254
		/// gives 12 inches per foot.
		/// </summary>
		public static Dictionary<string, double> lengthConversionDictionary;
		/// <summary>
		/// Bare length names such as "m" and "ft" stand for the squared unit here. The same key
		/// gives a different factor in each table, so the unitType passed to ConvertUnit decides
		/// which one applies. Example: "ft" here is 0.3048*0.3048 = 0.09290304.
		/// </summary>
		public static Dictionary<string, double> areaConversionDictionary;
		/// <summary>
		/// Factors are cubic meters per unit. "oz" here is a fluid ounce while the mass table has
		/// its own "oz", so the chosen table decides which meaning applies.
		/// </summary>
		public static Dictionary<string, double> volumeConversionDictionary;
		/// <summary>
		/// Factors are pascals per unit, and keys are lower case, so "kPa" is not found. Example: 1
		/// psi to kpa is 6894.7572/1000 = 6.8947572.
		/// </summary>
		public static Dictionary<string, double> pressureConversionDictionary;
		/// <summary>
		/// Factors are kilograms per unit. Both "lb" and "lbs" are keys, and ConvertToMetric relies
		/// on each of them.
		/// </summary>
		public static Dictionary<string, double> masssConversionDictionary;

		/// <summary>
		/// Runs once before the first use of any static member, so every table is filled before
		/// ConvertUnit can read it.
		/// </summary>
		static UnitConversions()
		{
			// base unit for length is meter
			lengthConversionDictionary = new Dictionary<string, double>()
			{
				{ "cm", 0.01 },
				{ "centimeter", 0.01 },
				{ "centimeters", 0.01 },
				{ "ft", 0.3048 },
				{ "feet", 0.3048 },
				{ "foot", 0.3048 },
				{ "in", 0.0254 },
				{ "inch", 0.0254 },
				{ "inches", 0.0254 },
				{ "fath", 1.8288 },
				{ "fathom", 1.8288 },
				{ "fathoms", 1.8288 },
				{ "km", 1000.0 },
				{ "kilometer", 1000.0 },
				{ "kilometers", 1000.0 },
				{ "m", 1.0 },
				{ "meter", 1.0 },
				{ "meters", 1.0 },
				{ "mil", 2.54E-05 },
				{ "mils", 2.54E-05 },
				{ "mi", 1609.344 },
				{ "mile", 1609.344 },
				{ "miles", 1609.344 },
				{ "mm", 0.001 },
				{ "millimeter", 0.001 },
				{ "millimeters", 0.001 },
				{ "yd", 0.9144 },
				{ "yard", 0.9144 },
				{ "yards", 0.9144 },
			};
			//  base unit for area is square meter
			areaConversionDictionary = new Dictionary<string, double>()
			{
				{ "m", 1.0 },
				{ "m2", 1.0 },
				{ "meter", 1.0 },
				{ "meters", 1.0 },
				{ "square meter", 1.0 },
				{ "square meters", 1.0 },
				{ "cm", 1.0 * 1.0 * 0.01 * 0.01 },              //cm2
				{ "cm2", 1.0 * 1.0 * 0.01 * 0.01 },        
				{ "centimeter", 1.0 * 1.0 * 0.01 * 0.01 },      
				{ "centimeters", 1.0 * 1.0 * 0.01 * 0.01 },    
				{ "mm", 1.0 * 1.0 * 0.01 * 0.01 * 0.01 },               //mm2
				{ "mm2", 1.0 * 1.0 * 0.01 * 0.01 * 0.01 },
				{ "millimeter", 1.0 * 1.0 * 0.01 * 0.01 * 0.01 },
				{ "millimeters", 1.0 * 1.0 * 0.01 * 0.01 * 0.01 },
				{ "km", 1.0E+06 },                                          //km2
				{ "km2", 1.0E+06 },
				{ "kilometer", 1.0E+06 },
				{ "kilometers", 1.0E+06 },
				{ "in", 0.0254 * 0.0254 },                      //square inch
				{ "in2", 0.0254 * 0.0254 },
				{ "inch", 0.0254 * 0.0254 },
				{ "inches", 0.0254 * 0.0254 },
				{ "square inch", 0.0254 * 0.0254 },
				{ "square inches", 0.0254 * 0.0254 },
				{ "ft", 0.3048 * 0.3048},                       //square foot
				{ "ft2", 0.3048 * 0.3048},
				{ "feet", 0.3048 * 0.3048},
				{ "foot", 0.3048 * 0.3048},
				{ "square foot", 0.3048 * 0.3048},
				{ "square feet", 0.3048 * 0.3048},
				{ "yd", 0.9144 * 0.9144 },                     //square yard
				{ "yd2", 0.9144 * 0.9144 },
				{ "yard", 0.9144 * 0.9144 },
				{ "yards", 0.9144 * 0.9144 },
				{ "square yard", 0.9144 * 0.9144 },
				{ "square yards", 0.9144 * 0.9144 },
			};
			//  base unit for volume is cubic meter
			volumeConversionDictionary = new Dictionary<string, double>()
			{
				{ "m", 1.0 },                                   //base units
				{ "m3", 1.0 },
				{ "meter", 1.0 },
				{ "meters", 1.0 },
				{ "cubic meter", 1.0 },
				{ "cubic meters", 1.0 },    
                { "cc", 1.0E-06 },                                   //cubic centimeter
				{ "cm", 1.0E-06 },                              //cm3
				{ "cm3", 1.0E-06 },                             //cm3
				{ "centimeter", 1.0E-06 },                      //centimeter 
				{ "cubic centimeter", 1.0E-06 },                //cubic centimeter
				{ "centimeters", 1.0E-06 },                    //centimeters
				{ "mm", 1.0E-09 },                              //mm3
				{ "mm3", 1.0E-09 },                             //mm3
				{ "millimeter", 1.0E-09 },                      //millimeter
				{ "cubic millimeter", 1.0E-09 },                //cubic millimeter
				{ "millimeters", 1.0E-09 },                    //millimeters
				{ "km", 1.0E+09 },                              //km3
				{ "km3", 1.0E+09 },                             //km3
				{ "kilometer", 1.0E+09 },                       //kilometer
				{ "cubic kilometer", 1.0E+09 },                 //cubic kilometer
				{ "kilometers", 1.0E+09 },                     //kilometers
				{ "l", 1.0E-03 },                               //liter
				{ "liter", 1.0E-03 },                           //liter
				{ "liters", 1.0E-03 },                         //liters
				{ "in", 0.0254 * 0.0254 * 0.0254 },             //cubic inch (in3)
				{ "in3", 0.0254 * 0.0254 * 0.0254 },            //cubic inch (in3)
				{ "inch", 0.0254 * 0.0254 * 0.0254 },           //inch 
				{ "inches", 0.0254 * 0.0254 * 0.0254 },        //inches
				{ "cubic inch", 0.0254 * 0.0254 * 0.0254 },     //cubic inch
				{ "cubic inches", 0.0254 * 0.0254 * 0.0254 },  //cubic inches
				{ "fl oz", 2.95735300E-05 },                    //fluid ounce
				{ "fluid ounce", 2.95735300E-05 },              //fluid ounce
				{ "fluid ounces", 2.95735300E-05 },            //fluid ounces
				{ "oz", 2.95735300E-05 },                       //ounce
				{ "ounce", 2.95735300E-05 },                    //ounce
				{ "ounces", 2.95735300E-05 },                  //ounces
				{ "pt", 4.73176473E-4 },                        //pint
				{ "pint", 4.73176473E-4 },                      //pint
				{ "pints", 4.73176473E-4 },                    //pints
				{ "qt", 9.46352946E-4 },                        //quart
				{ "quart", 9.46352946E-4 },                     //quart
				{ "quarts", 9.46352946E-4 },                   //quarts
				{ "gal", 0.0037854117840 },                     //gallon
				{ "gallon", 0.0037854117840 },	                //gallon
				{ "gallons", 0.0037854117840 },                //gallons
				{ "ft", 0.0283168465920 },                      //cubic foot (ft3)
				{ "ft3", 0.0283168465920 },                     //cubic foot (ft3)
				{ "feet", 0.0283168465920 },                    //feet
				{ "foot", 0.0283168465920 },                    //foot
				{ "cubic foot", 0.0283168465920 },              //cubic foot
				{ "cubic feet", 0.0283168465920 },             //cubic feet
				{ "yd", 0.76455485844},                          //cubic yard (yd3)
				{ "yd3", 0.76455485844},                        //cubic yard (yd3)
				{ "yard", 0.76455485844},                       //yard
				{ "yards", 0.76455485844},                      //yards
				{ "cubic yard", 0.76455485844},                 //cubic yard					
				{ "cubic yards", 0.76455485844},               //cubic yards	
				{ "bbl", 0.1589872949 },                        //barrel
				{ "barrel", 0.1589872949 },                     //barrel
				{ "barrels", 0.15898729490000002 },                  //barrels
			};

		    //  base unit for pressure is pascal (Newton/Meter^2)
            // also known as N/m2 or kg ms-2 m-2
 			pressureConversionDictionary = new Dictionary<string, double>()
			{	
				{ "nm2", 1.0 },             //Newton per square meter  *(1 N = 1 kg m s-2)
				{ "n m-2", 1.0 },           //Newton per square meter  *(1 N = 1 kg m s-2)
				{ "pa", 1.0 },              //pascal
				{ "pascal", 1.0 },          //pascal
				{ "kpa", 1.0E+03 },         //kilopascal
				{ "kilopascal", 1.0E+03 },  //kilopascal
				{ "mpa", 1.0E+06 },         //megapascal 
				{ "megapascal", 1.0E+06 },  //megapascal  
				{ "barye", 0.1 },           //barye
				{ "mbar", 100},             //millibars
				{ "millibar", 100},         //millibar
				{ "bar", 1.0E+05 },         //bar
				{ "atm", 101325},           //standard environment of atmosphere
				{ "atmosphere", 101325},    //atmosphere
				{ "psf", 47.880258 },       //pounds per square foot 
				{ "psi", 6894.7572 },       //pounds per square inch 
				{ "torr", 133.3223},        // torr
			};

            //  base unit for mass is kilograms
            masssConversionDictionary = new Dictionary<string, double>()
            {
                {"g", 1.0E-03 },            //gram 
				{ "gram", 1.0E-03 },        //gram 
				{ "grams", 1.0E-03 },      //grams	
				{ "kg", 1.0 },              //kilogram  
				{ "kilogram", 1.0 },        //kilogram   
				{ "t", 1.0E+03 },           //metric ton
				{ "metric ton", 1.0E+03 },  //metric ton
				{ "metric tons", 1.0E+03 }, //metric tons                   
				{ "slug", 14.5939029 },     //slug 
				{ "slugs", 14.5939029 },   //slugs
				{ "grain", 6.479891E-05 },              // 6.479891×10−5 kg
				{ "grains", 6.479891E-05 },             //6.479891×10−5 kg
				{ "dr", 0.001771845195 },               //1.7718451953125×10−3 kg
				{ "dram", 0.001771845195 },             //1.7718451953125×10−3 kg
				{ "drams", 0.001771845195 },            //1.7718451953125×10−3 kg
				{ "oz", 0.02834952313 },                //2.8349523125×10−2 kg				
				{ "ounce", 0.02834952313 },              //2.8349523125×10−2 kg
				{ "ounces", 0.02834952313 },             //2.8349523125×10−2 kg
				{ "lb", 0.45359237 },                   //pound
				{ "lbs", 0.45359237},                   //pounds
				{ "pound", 0.45359237 },                          
				{ "pounds", 0.45359237 },                         
				{ "tn", 907.18474 },                    //U.S. (or short) ton
				{ "ton", 907.18474 },                  //U.S. (or short) ton
				{ "tons", 907.18474 },                //U.S. (or short) ton
				{ "toz", 0.0311034768 },                //troy ounce
				{ "troy ounce", 0.0311034768 },         //troy ounce
				{ "troy ounces", 0.0311034768 },        //troy ounce
				{ "pennyweight", 0.001555174384 },       //pennyweight
				{ "pennyweights", 0.001555174384 },         //pennyweight
            };


        }

        /// <summary>
        /// Looks both units up in one table chosen by unitType; an unknown name throws
        /// KeyNotFoundException. Example: 2 ft to in is 2*0.3048/0.0254 = 24.
        /// </summary>
        public static double ConvertUnit(Enums.unitType unitType, double sourceValue, string sourceUnit, string destUnit)
        {
            double result = 0;
            double value = 0;
            // A unitType with no case below leaves this null, and the lookup that follows then
            // throws NullReferenceException.
            Dictionary<string, double> selectedConversionDictionary = null;
            switch (unitType)
            {
				case Enums.unitType.Length:
                    selectedConversionDictionary = lengthConversionDictionary;
                    break;
				case Enums.unitType.Area:
                    selectedConversionDictionary = areaConversionDictionary;
                    break;
				case Enums.unitType.Volume:
                    selectedConversionDictionary = volumeConversionDictionary;
                    break;
				case Enums.unitType.Pressure:
                    selectedConversionDictionary = pressureConversionDictionary;
                    break;
				case Enums.unitType.Mass:
					selectedConversionDictionary = masssConversionDictionary;
					break;
            }

            // Keys are matched exactly and case-sensitively, so "PSI" or "Ft" throws
            // KeyNotFoundException, and a null unit name throws ArgumentNullException. Example: 3
            // atm to kpa is 3*101325 = 303975 Pa, then 303975/1000 = 303.975.
            value = sourceValue * selectedConversionDictionary[sourceUnit];
            // Every factor in the tables is positive, so this division never divides by zero; a
            // new entry must keep that.
            result = value / selectedConversionDictionary[destUnit];
            return result;
        }

        /// <summary>
        /// Metric display name for each English unit; the two maps are inverses of each other.
        /// </summary>
        public static Dictionary<string, string> englishUnitNamesToMetricUnitNames = new Dictionary<string, string>() { 
            {"in", "mm"}, 
            {"ft", "m"}, 
            {"lbs/ft", "kg/m"}, 
            {"psi", "kpa"}, 
            {"lb", "kg"}, 
        };

        /// <summary>
        /// A unit added to the English map needs its reverse pair added here, or converting back
        /// finds no name.
        /// </summary>
        public static Dictionary<string, string> metricUnitNamesToEnglishUnitNames = new Dictionary<string, string>() { 
            {"mm", "in"}, 
            {"m", "ft"}, 
            {"kg/m", "lbs/ft"}, 
            {"kpa", "psi"},
            {"kg", "lb"},
        };

        /// <summary>
        /// Units not listed come back unchanged. lbs/ft to kg/m uses
        /// 0.45359237/0.3048, about 1.488 per lb/ft.
        /// </summary>
        public static double ConvertToMetric(double num, string unitInEnglish)
        {
            double retVal = num;
            // Plain string equality, so case must match exactly. A null unit matches no branch and
            // returns num unchanged. Example: 2 in gives 2*0.0254/0.001 = 50.8 mm.
            if (unitInEnglish == "in")
                retVal = ConvertUnit(Enums.unitType.Length, num, "in", "mm");
            else if (unitInEnglish == "ft")
                retVal = ConvertUnit(Enums.unitType.Length, num, "ft", "m");
            else if (unitInEnglish == "lbs/ft")
                retVal = num * (ConvertUnit(Enums.unitType.Mass, 1, "lbs", "kg") / ConvertUnit(Enums.unitType.Length, 1, "ft", "meter"));
            else if (unitInEnglish == "psi")
                retVal = ConvertUnit(Enums.unitType.Pressure, num, "psi", "kpa");
            else if (unitInEnglish == "lb")
                retVal = ConvertUnit(Enums.unitType.Mass, num, "lb", "kg");

            return retVal;
        }


        /// <summary>
        /// Maps GetConvertedVolumes keys to display labels for totals and per-length factors.
        /// </summary>
        public static Dictionary<string, string> TotalsEnglish = new Dictionary<string, string>()
        { 
            {"bbl", "bbl"}, 
            {"ft3", "ft³"}, 
            {"gal", "gal"}, 
        };

        /// <summary>
        /// The keys "bbl", "m3" and "liter", like "bbl", "ft3" and "gal" in TotalsEnglish, are also
        /// keys of the volume table, so they can be passed to ConvertUnit with Volume.
        /// </summary>
        public static Dictionary<string, string> TotalsMetric = new Dictionary<string, string>()
        { 
            {"bbl", "bbl"}, 
            {"m3", "m³"}, 
            {"liter", "liter"}, 
        };

        /// <summary>
        /// Each per-length label is paired with its reciprocal label, as bbl/ft with ft/bbl.
        /// </summary>
        public static Dictionary<string, string> FactorsEnglish = new Dictionary<string, string>() { 
            {"bblft", "bbl/ft"}, 
            {"ftbbl", "ft/bbl"}, 
            {"ft3ft", "ft³/ft"}, 
            {"ftft3", "ft/ft³"}, 
            {"galft", "gal/ft"}, 
            {"ftgal", "ft/gal"}, 
        };

        /// <summary>
        /// Here a "p" in the key stands where the label has "/", as in "lpm" for "l/m"; the English
        /// keys run the units together without it.
        /// </summary>
        public static Dictionary<string, string> FactorsMetric = new Dictionary<string, string>() { 
            {"bblpm", "bbl/m"}, 
            {"mpbbl", "m/bbl"}, 
            {"m3pm", "m³/m"}, 
            {"mpm3", "m/m³"}, 
            {"lpm", "l/m"}, 
            {"mpl", "m/l"}, 
        };
	
    }
}
