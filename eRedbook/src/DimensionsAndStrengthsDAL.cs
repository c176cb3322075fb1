/*
 * Looks up one pipe_data row by tube type, outside diameter, weight, inside diameter and grade,
 * and returns its dimension and strength values as a list of display strings. The query runs on
 * the inherited database connection. An optional filter keeps only API-flagged rows. The values
 * are then formatted either as stored or after conversion to metric, depending on the unit
 * preference in the application properties. Both branches emit the same 20 entries in the same
 * order, so callers can read each value by its position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SQLite;

namespace eRedbook
{
    public class DimensionsAndStrengthsDAL : eRedbookDAL
    {

        /// <summary>
        /// Any failure inside the lookup or formatting is swallowed, so the method returns whatever
        /// was added before the failure. If no row matches, FirstOrDefault yields null, the first
        /// Add throws, and the caller gets an empty list.
        /// </summary>
        public List<string> GetDimensionsAndStrengthsResult(string tubeType, string od, string wt, string id, string grade = "")
        {
            // wt and id are parsed before the try block, so a non-numeric string throws to the
            // caller instead of producing an empty list. Parsing follows the current culture's
            // number format.
            double weight = Convert.ToDouble(wt);
            double inDia = Convert.ToDouble(id);
            List<string> DimensionsAndStrengthsResult = new List<string>();
            try
            {
                // The numeric filters use exact double equality, so the parsed strings must
                // produce exactly the stored values. For example, "5.5" matches a stored 5.5 but
                // not 5.50001. od is compared as a string against nom_dia, so its text must match
                // the stored text exactly.
                TableQuery<pipe_data> pipeResult = database.Table<pipe_data>().Where(pd => pd.xtube_type_nm == tubeType && pd.nom_dia == od && pd.lin_wt == weight && pd.in_dia == inDia && pd.pipe_grad_cd == grade);

                // Applied only when the flag is true, so this keeps only rows whose api_flg is
                // true. When the flag is false, flagged and unflagged rows both stay in the
                // result.
                if (Constants.showOnlyAPIFlag) pipeResult = pipeResult.Where(r => r.api_flg == Constants.showOnlyAPIFlag);
                // When several rows match, only the first one returned by the query is used.
                pipe_data DimensionsAndStrengthsResultForSelectedData = pipeResult.FirstOrDefault();
                string formatString = Constants.dimensionsOutPutFormat;
                // Stored values are treated as English units and are shown unconverted in this
                // branch.
                if (Common.GetUnitOfPreferenceFromApplicationproperties() == Constants.englishUnit)
                {
                    // Entry order: drift diameter, coupling type, thread type, coupling OD,
                    // coupling ID and coupling length. These are followed by collapse pressure,
                    // internal yield pressure, tension strength, pre-expansion diameter, obslt_dt,
                    // joint yield strength, alloy code, upset diameter, and maximum and minimum
                    // make-up torque. The list ends with torsion strength, hydrostatic test
                    // pressure, body yield strength and plain-end weight. Any reordering here must
                    // be repeated in the metric branch.
                    DimensionsAndStrengthsResult.Add(Common.FormatNumber(DimensionsAndStrengthsResultForSelectedData.drift_dia,formatString));
                    DimensionsAndStrengthsResult.Add(DimensionsAndStrengthsResultForSelectedData.cplg_type_cd.ToString());
                    DimensionsAndStrengthsResult.Add(DimensionsAndStrengthsResultForSelectedData.thrd_type_cd.ToString());

                    DimensionsAndStrengthsResult.Add(Common.FormatNumber(DimensionsAndStrengthsResultForSelectedData.cplg_od, formatString));
                    DimensionsAndStrengthsResult.Add(Common.FormatNumber(DimensionsAndStrengthsResultForSelectedData.cplg_id, formatString));
                    DimensionsAndStrengthsResult.Add(Common.FormatNumber(DimensionsAndStrengthsResultForSelectedData.cplg_lnth, formatString));
                    DimensionsAndStrengthsResult.Add(Common.FormatNumber(DimensionsAndStrengthsResultForSelectedData.clps_press, formatString));
                    DimensionsAndStrengthsResult.Add(Common.FormatNumber(DimensionsAndStrengthsResultForSelectedData.int_yld_press, formatString));
                    DimensionsAndStrengthsResult.Add(Common.FormatNumber(DimensionsAndStrengthsResultForSelectedData.tens_strn, formatString));
                    DimensionsAndStrengthsResult.Add(Common.FormatNumber(DimensionsAndStrengthsResultForSelectedData.pre_expn_dia, formatString));
                    DimensionsAndStrengthsResult.Add(Common.FormatNumber(DimensionsAndStrengthsResultForSelectedData.obslt_dt, formatString));
                    DimensionsAndStrengthsResult.Add(Common.FormatNumber(DimensionsAndStrengthsResultForSelectedData.jnt_yld_strn, formatString));
                    DimensionsAndStrengthsResult.Add(DimensionsAndStrengthsResultForSelectedData.aly_cd.ToString());
                    DimensionsAndStrengthsResult.Add(Common.FormatNumber(DimensionsAndStrengthsResultForSelectedData.upst_dia, formatString));
                    DimensionsAndStrengthsResult.Add(Common.FormatNumber(DimensionsAndStrengthsResultForSelectedData.mkup_trq_max, formatString));
                    DimensionsAndStrengthsResult.Add(Common.FormatNumber(DimensionsAndStrengthsResultForSelectedData.mkup_trq_min, formatString));
                    DimensionsAndStrengthsResult.Add(Common.FormatNumber(DimensionsAndStrengthsResultForSelectedData.trsn_strn, formatString));
                    DimensionsAndStrengthsResult.Add(Common.FormatNumber(DimensionsAndStrengthsResultForSelectedData.hydstc_tst_press, formatString));
                    DimensionsAndStrengthsResult.Add(Common.FormatNumber(DimensionsAndStrengthsResultForSelectedData.body_yld_strn, formatString));
                    DimensionsAndStrengthsResult.Add(Common.FormatNumber(DimensionsAndStrengthsResultForSelectedData.plain_end_wt, formatString));
                }
                else
                {
                    // Each numeric value is converted with a unit label naming its stored unit:
                    // "in" for lengths and diameters, "psi" for pressures, "lbs/ft" for the
                    // strength values and "lb" for plain-end weight.
                    DimensionsAndStrengthsResult.Add(Common.FormatNumber(UnitConversions.ConvertToMetric(DimensionsAndStrengthsResultForSelectedData.drift_dia, "in"), formatString));
                    DimensionsAndStrengthsResult.Add(DimensionsAndStrengthsResultForSelectedData.cplg_type_cd.ToString());
                    DimensionsAndStrengthsResult.Add(DimensionsAndStrengthsResultForSelectedData.thrd_type_cd.ToString());
                    DimensionsAndStrengthsResult.Add(Common.FormatNumber(UnitConversions.ConvertToMetric(DimensionsAndStrengthsResultForSelectedData.cplg_od, "in"), formatString));
                    DimensionsAndStrengthsResult.Add(Common.FormatNumber(UnitConversions.ConvertToMetric(DimensionsAndStrengthsResultForSelectedData.cplg_id, "in"), formatString));
                    DimensionsAndStrengthsResult.Add(Common.FormatNumber(UnitConversions.ConvertToMetric(DimensionsAndStrengthsResultForSelectedData.cplg_lnth, "in"), formatString));
                    DimensionsAndStrengthsResult.Add(Common.FormatNumber(UnitConversions.ConvertToMetric(DimensionsAndStrengthsResultForSelectedData.clps_press, "psi"), formatString));

                    DimensionsAndStrengthsResult.Add(Common.FormatNumber(UnitConversions.ConvertToMetric(DimensionsAndStrengthsResultForSelectedData.int_yld_press, "psi"), formatString));
                    DimensionsAndStrengthsResult.Add(Common.FormatNumber(UnitConversions.ConvertToMetric(DimensionsAndStrengthsResultForSelectedData.tens_strn, "lbs/ft"), formatString));
                    DimensionsAndStrengthsResult.Add(Common.FormatNumber(UnitConversions.ConvertToMetric(DimensionsAndStrengthsResultForSelectedData.pre_expn_dia, "in"), formatString));
                    // obslt_dt is formatted without conversion in both branches.
                    DimensionsAndStrengthsResult.Add(Common.FormatNumber(DimensionsAndStrengthsResultForSelectedData.obslt_dt, formatString));

                    DimensionsAndStrengthsResult.Add(Common.FormatNumber(UnitConversions.ConvertToMetric(DimensionsAndStrengthsResultForSelectedData.jnt_yld_strn, "lbs/ft"), formatString));
                    DimensionsAndStrengthsResult.Add(DimensionsAndStrengthsResultForSelectedData.aly_cd.ToString());
                    DimensionsAndStrengthsResult.Add(Common.FormatNumber(UnitConversions.ConvertToMetric(DimensionsAndStrengthsResultForSelectedData.upst_dia, "in"), formatString));
                    // Make-up torques are not converted, so metric users see the same numbers as
                    // English users.
                    DimensionsAndStrengthsResult.Add(Common.FormatNumber(DimensionsAndStrengthsResultForSelectedData.mkup_trq_max, formatString));
                    DimensionsAndStrengthsResult.Add(Common.FormatNumber(DimensionsAndStrengthsResultForSelectedData.mkup_trq_min, formatString));
                    DimensionsAndStrengthsResult.Add(Common.FormatNumber(UnitConversions.ConvertToMetric(DimensionsAndStrengthsResultForSelectedData.trsn_strn, "lbs/ft"), formatString));
                    DimensionsAndStrengthsResult.Add(Common.FormatNumber(UnitConversions.ConvertToMetric(DimensionsAndStrengthsResultForSelectedData.hydstc_tst_press, "psi"), formatString));
                    DimensionsAndStrengthsResult.Add(Common.FormatNumber(UnitConversions.ConvertToMetric(DimensionsAndStrengthsResultForSelectedData.body_yld_strn, "lbs/ft"), formatString));
                    DimensionsAndStrengthsResult.Add(Common.FormatNumber(UnitConversions.ConvertToMetric(DimensionsAndStrengthsResultForSelectedData.plain_end_wt, "lb"), formatString));

                }
            }
            catch { }
            // On success the list always holds 20 entries; after a caught failure it can hold
            // fewer.
            return DimensionsAndStrengthsResult;
        }
    }
}
