/*
 * Computes pipe and annulus capacities and expands each into a dictionary of per-length factors
 * and totals in several units. Inputs are first converted to inches and feet through
 * UnitConversions.ConvertUnit. CalculateTubeVolume then builds a volume in cubic inches per foot,
 * and GetConvertedVolumes turns that single number into the keyed results such as galft, bbl and
 * lpm. CalculateAnnulusVolume and GetCapacityValumes are the two entry points; both feed
 * GetConvertedVolumes and share no state.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace eRedbook
{
    public class Calculations
    {
        public Calculations()
        {
        }

        public static Dictionary<string, double> CalculateAnnulusVolume(double od, string odUnit, double id, string idUnit, double noOfStrings, double length, string lengthUnit, double excess = 0.0)
		{
			// calculate through tube volume
			Dictionary<string, double> annulusCapacityValues = new Dictionary<string, double>();
            // Any exception, such as the lookup failure ConvertUnit raises for an unknown unit
            // name, is swallowed, and the empty dictionary created above is returned.
            try
            {
                double odnew = UnitConversions.ConvertUnit(Enums.unitType.Length, od, odUnit, "in");
                double idnew = UnitConversions.ConvertUnit(Enums.unitType.Length, id, idUnit, "in");
                double lengthnew = UnitConversions.ConvertUnit(Enums.unitType.Length, length, lengthUnit, "ft");
                double baseVolume_in3 = 0.0;
                // CalculateTubeVolume with length 1.0 gives an area in in², and the factor 12
                // turns it into in³ per foot. Example: od 8 in, id 4 in, one string gives (16π -
                // 4π) * 12 ≈ 452.39 in³/ft, about 1.958 gal/ft.
                baseVolume_in3 = ((Calculations.CalculateTubeVolume(odnew, 1.0) - Calculations.CalculateTubeVolume(idnew, 1.0) * noOfStrings) * 12.0);
                if (excess != 0.0)
                {
                    // excess is a percentage: 10 gives a multiplier of 0.1, so the volume grows by
                    // 10%. A negative value shrinks it.
                    double multipler = excess / 100;
                    baseVolume_in3 = baseVolume_in3 + (baseVolume_in3 * multipler);
                }
                annulusCapacityValues = Calculations.GetConvertedVolumes(baseVolume_in3, lengthnew);
            }
			catch (Exception e) { }
			return annulusCapacityValues;
		}

		/// <summary>
		/// Computes πr² times length; the result is in whatever unit the inputs share, so inches
		/// for both give in³.
		/// </summary>
		public static double CalculateTubeVolume(double diameter, double length)
		{
			double volume = 0.0;
			volume = Math.Pow(diameter / 2.0, 2) * Math.PI * length;
			return volume;
		}

		/// <summary>
		/// baseVolume_in3 must be cubic inches per foot of length. Per-foot factors derive from it,
		/// totals multiply by length_ft, and per-metre factors divide by 0.3048 m/ft. Factors are
		/// rounded to 4 places and totals to 2.
		/// </summary>
		public static Dictionary<string, double> GetConvertedVolumes(double baseVolume_in3, double length_ft)
		{
			Dictionary<string, double> result = new Dictionary<string, double>();
			
			double capacity = 0.0;
			double reverseCapacity = 0.0;

			/////////////////////////////////////
			//  conversion coefficients used   //
			/////////////////////////////////////

			//Distance
			double convertFttoMeter = UnitConversions.ConvertUnit(Enums.unitType.Length, 1.0, "feet", "meter");

			//Volume
			double convertCubicInchToCubicMeter = UnitConversions.ConvertUnit(Enums.unitType.Volume, 1.0, "cubic inch", "cubic meter");
			double convertCubicInchtoGallons = UnitConversions.ConvertUnit(Enums.unitType.Volume, 1.0, "cubic inch", "gallon");
			double convertCubicInchtoBarrels = UnitConversions.ConvertUnit(Enums.unitType.Volume, 1.0, "cubic inch", "barrel");
			double convertCubicInchtoCubicFeets = UnitConversions.ConvertUnit(Enums.unitType.Volume, 1.0, "cubic inch", "cubic feet");
			double convertCubicInchtoLiter = UnitConversions.ConvertUnit(Enums.unitType.Volume, 1.0, "cubic inch", "liter");


			////////////////////
			//  calculations  //
			////////////////////

			// * * * * * galft * * * * *
			capacity = baseVolume_in3 * convertCubicInchtoGallons;
			// The reciprocal (feet per unit) is taken only above 0.0001, so a zero or tiny
			// capacity yields 0 instead of infinity.
			if (capacity > 0.0001)
			{
				reverseCapacity = 1.0 / capacity;
            }
			//galft is "gallon per feet"
			result["galft"] = Math.Round(capacity, 4);
			//ftgal reverse of galft
			result["ftgal"] = Math.Round(reverseCapacity, 4);

			// * * * * * gal * * * * *
			result["gal"] = Math.Round(capacity * length_ft, 2);

			// * * * * * liter * * * * *
			result["liter"] = Math.Round(UnitConversions.ConvertUnit(Enums.unitType.Volume, capacity * length_ft, "gal", "liter"), 2);

			// * * * * * m3 * * * * *
			result["m3"] = Math.Round(UnitConversions.ConvertUnit(Enums.unitType.Volume, capacity * length_ft, "gal", "m3"), 2);

			// * * * * * bblft * * * * *
			capacity = baseVolume_in3 * convertCubicInchtoBarrels;
			// Reset so the previous unit's reciprocal does not carry over when this capacity falls
			// below the threshold.
			reverseCapacity = 0.0;
			if (capacity > 0.0001)
			{
				reverseCapacity = 1.0 / capacity;
			}
			//bblft is "barrel per feet"
			result["bblft"] = Math.Round(capacity, 4);

			// * * * * * bbl * * * * *
			result["bbl"] = Math.Round(capacity * length_ft, 2);

			// * * * * * ftbbl * * * * *
			//ftbbl reverse of bblft
			result["ftbbl"] = Math.Round(reverseCapacity, 4);

			// * * * * * ft3ft * * * * *
			capacity = baseVolume_in3 * convertCubicInchtoCubicFeets;
			reverseCapacity = 0.0;
			if (capacity > 0.0001)
			{
				reverseCapacity = 1.0 / capacity;
			}
			//ft3ft is "cubic feet per feet"
			result["ft3ft"] = Math.Round(capacity, 4);

			// * * * * * ft3 * * * * *
			result["ft3"] = Math.Round(capacity * length_ft, 2);

			// * * * * * ftft3 * * * * *
			//ftft3 reverse of ft3ft
			result["ftft3"] = Math.Round(reverseCapacity, 4);

			// * * * * * lpm * * * * *
			capacity = (baseVolume_in3 * convertCubicInchtoLiter) / convertFttoMeter;
			reverseCapacity = 0.0;
			if (capacity > 0.0001)
			{
				reverseCapacity = 1.0 / capacity;
			}
			//lpm is "liter per meter"
			result["lpm"] = Math.Round(capacity, 4);

			// * * * * * mpl * * * * *
			//mpl reverse of lpm
			result["mpl"] = Math.Round(reverseCapacity, 4);

			// * * * * * bblpm * * * * *
			capacity = (baseVolume_in3 * convertCubicInchtoBarrels) / convertFttoMeter;
			reverseCapacity = 0.0;
			if (capacity > 0.0001)
			{
				reverseCapacity = 1.0 / capacity;
			}
			//bbpm is "barrel per meter"
			result["bblpm"] = Math.Round(capacity, 4);

			// * * * * * mpbbl * * * * *
			//mpbbl reverse of bbpm
			result["mpbbl"] = Math.Round(reverseCapacity, 4);

			// * * * * * m3pm * * * * *
			capacity = (baseVolume_in3 * convertCubicInchToCubicMeter) / convertFttoMeter;
			reverseCapacity = 0.0;
			if (capacity > 0.0001)
			{
				reverseCapacity = 1.0 / capacity;
			}
			//m3pm is "m3 per meter"
			result["m3pm"] = Math.Round(capacity, 4);

			// * * * * * mpm3 * * * * *
			//mpm3 reverse of m3pm
			result["mpm3"] = Math.Round(reverseCapacity, 4);

			return result;
		}

		/// <summary>
		/// Bore capacity of one pipe: the tube volume over 12 in is in³ per foot. Example: a 4 in
		/// diameter gives 48π ≈ 150.8 in³/ft, about 0.653 gal/ft. Unlike CalculateAnnulusVolume,
		/// this method lets conversion errors reach the caller.
		/// </summary>
		public static Dictionary<string, double> GetCapacityValumes(double diameter, string diameterUnit, double length, string lengthUnit)
		{
			Dictionary<string, double> capacityValues = new Dictionary<string, double>();
			double diameterNew, lengthNew;
			diameterNew = UnitConversions.ConvertUnit(Enums.unitType.Length, diameter, diameterUnit, "in");
			lengthNew = UnitConversions.ConvertUnit(Enums.unitType.Length, length, lengthUnit, "ft");
			// calculate through tube volume
			double baseVolume_in3 = 0.0;
			baseVolume_in3 = (Calculations.CalculateTubeVolume(diameterNew, 12.0));
			capacityValues = Calculations.GetConvertedVolumes(baseVolume_in3, lengthNew);
			return capacityValues;
		}


    }
}
