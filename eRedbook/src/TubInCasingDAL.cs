/*
 * Builds the inner-OD picker choices for one tube type from the pipe_data table, ordered by
 * outside diameter and optionally limited to API rows. Nominal diameters form the English list,
 * and decimal outside diameters converted to millimetres form the metric list. Both lists are
 * stored in Common, and the one matching unitPreference is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace eRedbook
{
    public class TubInCasingDAL : eRedbookDAL
    {
        public List<string> GetInnerODpickerOptions(string tubeType, string unitPreference)
        {
            List<string> innerODnoms = new List<string>();
            List<string> innerODdecis = new List<string>();
			List<string> innerODpickerValues = new List<string>();
			List<string> innerODpickerValuesMetric = new List<string>();
			List<string> innerOds;
            try
            {
                var table = from pipeData in database.Table<pipe_data>()
                            where pipeData.xtube_type_nm == tubeType
                            orderby pipeData.out_dia
                            select pipeData;
				if (Constants.showOnlyAPIFlag)
                    table = from q in table
                        where q.api_flg == Constants.showOnlyAPIFlag select q;
                foreach (pipe_data e in table)
                {
                    innerODnoms.Add(e.nom_dia.ToString());
                    innerODdecis.Add(e.out_dia.ToString());
                }

                // Empty strings are dropped before de-duplication. The two lists are filtered and
                // de-duplicated separately, so their lengths can differ.
                innerODnoms.RemoveAll(item => item == "");
                innerODdecis.RemoveAll(item => item == "");

                innerODpickerValues = innerODnoms.Distinct().ToList();
                innerODpickerValuesMetric = innerODdecis.Distinct().ToList();
                Common.innerOdPickerValuesEnglish = innerODpickerValues.ToList<string>();
                // The copy is iterated because innerODpickerValuesMetric is cleared and refilled
                // with mm values; for example, "4.5" in becomes about 114.3.
                innerOds = innerODpickerValuesMetric.ToList<string>();
                innerODpickerValuesMetric.Clear();
                //convert to mm and show
                foreach (string oDdecis in innerOds)
                {
                    string val = System.Convert.ToString(UnitConversions.ConvertToMetric(System.Convert.ToDouble(oDdecis), "in"));
                    innerODpickerValuesMetric.Add(val);
                }
                Common.innerOdPickerValuesMetric = innerODpickerValuesMetric.ToList<string>();
            }
            catch (Exception e)
            {
            }

            // Also reached after a swallowed exception, in which case whatever was built so far,
            // possibly an empty list, is returned.
            if (unitPreference == Constants.englishUnit)
                return innerODpickerValues;
            else
                return innerODpickerValuesMetric;
        }
    }
}
