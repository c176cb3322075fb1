/*
 * Reads pipe specification rows from the pipe_data table over a SQLite connection and turns them
 * into value lists for linked pickers: outer diameter, weight, inner diameter and grade.
 * GetODpickerOptions builds the outer-diameter list for a tube type, and each
 * GetAllPickerOptionsFor method narrows the remaining fields using the chosen outer diameter plus
 * whichever other selections are already made. Besides returning the list in the requested unit,
 * the methods write English and metric forms into static lists on Common, so the most recent call
 * overwrites what an earlier call stored. Failures inside the query blocks are swallowed, leaving
 * zero or empty lists instead of an exception.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using SQLite;
using Xamarin.Forms;

namespace eRedbook
{
	public class eRedbookDAL
	{
		/// <summary>
		/// The one connection every query in this class uses; it is public, so other code can reach
		/// or replace it.
		/// </summary>
		public SQLiteConnection database;

        public eRedbookDAL()
        {
            // The connection comes from whatever platform implementation of ISQLite is registered
            // with the Xamarin.Forms DependencyService.
            database = DependencyService.Get<ISQLite>().GetConnection();
        }

        //GetOutDia
        public double GetDoubleOutDia(string od)
        {
            double res = 0;
            try
            {
                // When no row has this nom_dia, FirstOrDefault yields null and reading out_dia
                // throws; the empty catch then leaves res at 0, so 0 means both "not found" and
                // "query failed".
                var data = database.Table<pipe_data>().Where(pipeData => pipeData.nom_dia == od).FirstOrDefault();
                res = data.out_dia;
            }
            catch
            {
            }
            return res;
        }

        public List<string> GetODpickerOptions(string tubeType, string unitPreference)
        {

            List<string> nomDiaList = new List<string>();
            List<string> oDList = new List<string>();
            List<string> nomDiaTempList = new List<string>();
            List<string> oDTempList = new List<string>();
            List<string> result = new List<string>();

            try
            {
                List<pipe_data> data;
                // With the API-only setting on, only rows with api_flg = 1 are offered. Both
                // queries sort by out_dia, so the nom_dia and out_dia lists below are filled in
                // ascending outer-diameter order.
                if (Constants.showOnlyAPIFlag)
                {
                    data = database.Query<pipe_data>("SELECT [nom_dia], [out_dia] FROM [pipe_data] WHERE [xtube_type_nm] = ? AND [api_flg] = 1 ORDER BY [out_dia] ASC", tubeType);
                }
                else
                {
                    data = database.Query<pipe_data>("SELECT [nom_dia], [out_dia] FROM [pipe_data] WHERE [xtube_type_nm] = ? ORDER BY [out_dia] ASC", tubeType);
                }
                foreach (var item in data)
                {
                    // nomDiaList holds nom_dia, the English label. oDList holds out_dia, which is
                    // the source for the metric values.
                    nomDiaList.Add(item.nom_dia.ToString());
                    oDList.Add(item.out_dia.ToString());
                }

                nomDiaList.RemoveAll(item => item == "");
                oDList.RemoveAll(item => item == "");

                // Distinct keeps the first occurrence of each value, so the ascending order from
                // the query survives. The two lists are deduplicated separately, so they line up
                // by position only while each nom_dia maps to a single out_dia.
                nomDiaTempList = nomDiaList.Distinct().ToList();
                oDTempList = oDList.Distinct().ToList();

                // ToList makes separate copies, so later changes to the inner-diameter copy in
                // Common do not alter the outer-diameter copy.
                Common.odPickerValuesEnglish = nomDiaTempList.ToList();
                Common.innerOdPickerValuesEnglish = nomDiaTempList.ToList();
                // result temporarily holds the deduplicated out_dia strings so oDTempList can be
                // cleared and refilled with their metric forms.
                result = oDTempList.ToList();

                ////Conversion to Metric
                oDTempList.Clear();
                foreach (string outDia in result)
                {
                    // Each outer diameter is parsed back from the string made by ToString above
                    // and converted with the unit "in"; both steps use the current culture.
                    string val = Convert.ToString(UnitConversions.ConvertToMetric(Convert.ToDouble(outDia), "in"));
                    oDTempList.Add(val);
                }

                //Assigning to Metric variables
                Common.odPickerValuesMetric = oDTempList.ToList();
                Common.innerOdPickerValuesMetric = oDTempList.ToList();

            }
            catch
            {
            }

            //UnitPreference to English or Metric
            if (unitPreference == Constants.englishUnit)
                result = nomDiaTempList;
            else
                result = oDTempList;

            // Any preference other than Constants.englishUnit returns the metric list. If the try
            // block threw partway, the list returned may be empty or only partly converted.
            return result;

        }

        /// <summary>
        /// Get Weight and Grade option
        /// </summary>
        /// <returns>Weight and Grade values</returns>
        /// <param name="tubeType">Tube type.</param>
        /// <param name="odInEnglish">Od in english.</param>
        public List<List<string>> GetAllPickerOptionsForOD(string tubeType, string odInEnglish,
                                                           string wtUnitPreference, string idUnitPreference)
        {

            List<double> linWTListOfDegree = new List<double>();
            List<double> innerDiaListOfDegree = new List<double>();
            List<string> weightList = new List<string>();
            List<string> weightTempListMetric = new List<string>();
            List<string> innerDiaList = new List<string>();
            List<string> innerDiaTempListMetric = new List<string>();
            List<string> gradesList = new List<string>();
            List<List<string>> tempValuesForODPicker = new List<List<string>>();

            try
            {
                //Fetching data for a specific od
                var data = database.Table<pipe_data>().Where(
                    pipeData => pipeData.xtube_type_nm == tubeType && pipeData.nom_dia == odInEnglish
                );

                //Filtering all data(irrespective of grade)based on api_flag=1(if api flag is selected in app)
                if (Constants.showOnlyAPIFlag)
                {
                    // Inside this branch the flag is true, so the comparison keeps only rows whose
                    // api_flg is set. The lambda is turned into a SQL condition and runs only when
                    // data is enumerated below.
                    data = data.Where(q => q.api_flg == Constants.showOnlyAPIFlag);
                }

                // Each matching row adds one weight, inner diameter and grade. After the separate
                // sorts and Distinct calls the three lists no longer line up by row.
                foreach (var result in data)
                {
                    linWTListOfDegree.Add(result.lin_wt);
                    innerDiaListOfDegree.Add(result.in_dia);
                    gradesList.Add(result.pipe_grad_cd.ToString());
                }

                // Sorting the doubles before turning them into strings gives numeric order;
                // sorting the strings instead would put "10.5" ahead of "9.2".
                linWTListOfDegree.Sort();
                innerDiaListOfDegree.Sort();

                foreach (var item in linWTListOfDegree)
                {
                    weightList.Add(item.ToString());
                }
                foreach (var item in innerDiaListOfDegree)
                {
                    innerDiaList.Add(item.ToString());
                }

                weightList.RemoveAll(item => item == "");
                innerDiaList.RemoveAll(item => item == "");
                gradesList.RemoveAll(item => item == "");

                weightList = weightList.Distinct().ToList();
                innerDiaList = innerDiaList.Distinct().ToList();
                // Grades are deduplicated but not sorted, so they stay in the order the rows were
                // read.
                gradesList = gradesList.Distinct().ToList();

				// English lists are stored before conversion. Each metric list below is built item
				// by item from its deduplicated English list, so index i in one matches index i in
				// the other.
				Common.wtPickerValuesEnglish = weightList.ToList();
				Common.idPickerValuesEnglish = innerDiaList.ToList();

                //Mertic conversion of linWT
                foreach (var item in weightList)
                {
                    // Weights are converted with the unit "lbs/ft" and inner diameters with "in",
                    // the same unit GetODpickerOptions uses for outer diameters.
                    var val = Convert.ToString(UnitConversions.ConvertToMetric(Convert.ToDouble(item), "lbs/ft"));
                    weightTempListMetric.Add(val);
                }

				Common.wtPickerValuesMetric = weightTempListMetric.ToList();

                //Mertric conversion of idInches
                foreach (var item in innerDiaList)
                {
                    var val = Convert.ToString(UnitConversions.ConvertToMetric(Convert.ToDouble(item), "in"));
                    innerDiaTempListMetric.Add(val);
                }

				Common.idPickerValuesMetric = innerDiaTempListMetric.ToList();

                //UnitPreference to English or Metric
                if (wtUnitPreference == Constants.englishUnit)
                    tempValuesForODPicker.Add(weightList);
                else
                    tempValuesForODPicker.Add(weightTempListMetric);
                
                if (idUnitPreference == Constants.englishUnit)
                    tempValuesForODPicker.Add(innerDiaList);
                else
                    tempValuesForODPicker.Add(innerDiaTempListMetric);
                
                // The grade list is added last whatever the unit preferences, giving the fixed
                // order weights, inner diameters, grades.
                tempValuesForODPicker.Add(gradesList);
            }
            catch
            {
            }

            // The three adds come after all conversions, so the result holds either all three
            // lists or none; on failure callers get an empty outer list, and indexing it throws.
            return tempValuesForODPicker;
        }

        /// <summary>
        /// Get InnerDd and Grade options
        /// </summary>
        /// <returns>InnerDia and Grade values</returns>
        /// <param name="tubeType">Tube type.</param>
        /// <param name="wtInEnglish">Weight in English.</param>
        public List<List<string>> GetAllPickerOptionsForWeight(string tubeType, string odInEnglish, string wtInEnglish, string _idEnglish, string _grade, string idUnitPreference)
        {

            double _innerDia = 0;
            double _weight = 0;
            try
            {
                // An unparseable weight leaves _weight at 0, so the query looks for rows whose
                // lin_wt is 0 rather than failing. A null string also converts to 0.
                _weight = Convert.ToDouble(wtInEnglish);
            }
            catch (System.FormatException fe)
            {
            }
            //Common method - To filter only innerdia, grades with given OD, weight
            List<double> innerDiaListOfDegree = new List<double>();
            List<string> innerDiaList = new List<string>();
            List<string> innerDiaTempListMetric = new List<string>();
            List<string> gradesList = new List<string>();
            List<List<string>> tempValuesForWTPicker = new List<List<string>>();

            try
            {
                // Every filter here is exact equality, so the weight and inner diameter strings
                // must parse to exactly the stored double values for any row to match.
                var data = database.Table<pipe_data>().Where(
                    pipeData => pipeData.xtube_type_nm == tubeType && pipeData.nom_dia == odInEnglish
                    && pipeData.lin_wt == _weight
                );

                //Filtering all data(irrespective of grade)based on api_flag=1(if api flag is selected in app)
                if (Constants.showOnlyAPIFlag)
                {
                    data = data.Where(q => q.api_flg == Constants.showOnlyAPIFlag);
                }

                //Filteing with User selected innerDia
                if (_idEnglish != "")
                {
                    // A null _idEnglish passes the != "" test and converts to 0. A malformed one
                    // throws into the outer catch, which returns an empty list.
                    _innerDia = Convert.ToDouble(_idEnglish);
                    // The lambdas capture _weight and _innerDia as variables and run only when the
                    // foreach enumerates, so reassigning these locals in between would change the
                    // query.
                    data = data.Where(r => r.in_dia == _innerDia);
                }

                //Filteing with User selected grade
                if (_grade != "")
                {
                    // The grade must match pipe_grad_cd exactly, including case and spacing.
                    data = data.Where(r => r.pipe_grad_cd == _grade);
                }

                foreach (var result in data)
                {
                    innerDiaListOfDegree.Add(result.in_dia);
                    gradesList.Add(result.pipe_grad_cd.ToString());
                }

                innerDiaListOfDegree.Sort();

                foreach (var item in innerDiaListOfDegree)
                {
                    innerDiaList.Add(item.ToString());
                }

                innerDiaList.RemoveAll(item => item == "");
                gradesList.RemoveAll(item => item == "");

                innerDiaList = innerDiaList.Distinct().ToList();
                gradesList = gradesList.Distinct().ToList();

				// Only the inner-diameter lists in Common are refreshed here; the weight lists
				// keep whatever an earlier call stored.
				Common.idPickerValuesEnglish = innerDiaList.ToList();

                //Mertric conversion of idInches
                foreach (var item in innerDiaList)
                {
                    var val = Convert.ToString(UnitConversions.ConvertToMetric(Convert.ToDouble(item), "in"));
                    innerDiaTempListMetric.Add(val);
                }

				Common.idPickerValuesMetric = innerDiaTempListMetric.ToList();

                //UnitPreference to English or Metric
                if (idUnitPreference == Constants.englishUnit)
                    tempValuesForWTPicker.Add(innerDiaList);
                else
                    tempValuesForWTPicker.Add(innerDiaTempListMetric);
                
                // The result is [inner diameters, grades]; the weight is not returned because it
                // was given.
                tempValuesForWTPicker.Add(gradesList);

            }
            catch
            {
            }

            // On failure before the adds, the returned outer list is empty.
            return tempValuesForWTPicker;
        }

        /// <summary>
        /// Get weight and Grade option
        /// </summary>
        /// <returns>Weight and Grade values</returns>
        /// <param name="tubeType">Tube type.</param>
        /// <param name="idInEnglish">InnerDia in English .</param>
        public List<List<string>> GetAllPickerOptionsForID(string tubeType, string odInEnglish, string idInEnglish, string _wtEnglish, string _grade, string wtUnitPreference)
        {

            double _innerDia = 0;
            double _weight = 0;
            try
            {
                // Same fallback as GetAllPickerOptionsForWeight: an unparseable inner diameter
                // becomes 0 and matches only rows whose in_dia is 0.
                _innerDia = Convert.ToDouble(idInEnglish);
            }
            catch (System.FormatException fe)
            {
            }

            //Common method - To filter only weight, grades with given OD, innerDia
            List<double> linWTListOfDegree = new List<double>();
            List<string> weightList = new List<string>();
            List<string> weightTempListMetric = new List<string>();
            List<string> gradesList = new List<string>();
            List<List<string>> tempValuesForIdPicker = new List<List<string>>();

            try
            {
                var data = database.Table<pipe_data>().Where(
                    pipeData => pipeData.xtube_type_nm == tubeType && pipeData.nom_dia == odInEnglish
                     && pipeData.in_dia == _innerDia
                );

                //Filtering all data(irrespective of grade)based on api_flag=1(if api flag is selected in app)
                if (Constants.showOnlyAPIFlag)
                {
                    data = data.Where(q => q.api_flg == Constants.showOnlyAPIFlag);
                }

                //Filteing with User selected weight
                if (_wtEnglish != "")
                {
                    // _weight is assigned before the foreach runs the deferred query, so the
                    // lambda sees the parsed value.
                    _weight = Convert.ToDouble(_wtEnglish);
                    data = data.Where(r => r.lin_wt == _weight);
                }

                //Filteing with User selected grade
                if (_grade != "")
                {
                    // Exact string match on the grade, as in GetAllPickerOptionsForWeight.
                    data = data.Where(r => r.pipe_grad_cd == _grade);
                }

                foreach (var result in data)
                {
                    linWTListOfDegree.Add(result.lin_wt);
                    gradesList.Add(result.pipe_grad_cd.ToString());
                }

                // Weights are sorted as numbers before conversion to strings, so the picker shows
                // them in numeric order.
                linWTListOfDegree.Sort();

                foreach (var item in linWTListOfDegree)
                {
                    weightList.Add(item.ToString());
                }

                weightList.RemoveAll(item => item == "");
                gradesList.RemoveAll(item => item == "");

                weightList = weightList.Distinct().ToList();
                gradesList = gradesList.Distinct().ToList();

				// Only the weight lists in Common are refreshed; the inner-diameter lists are left
				// unchanged.
				Common.wtPickerValuesEnglish = weightList.ToList();

                //Mertric conversion of linWT
                foreach (var item in weightList)
                {
                    // Metric weights are built from the deduplicated English list, keeping both
                    // lists aligned by index.
                    var val = Convert.ToString(UnitConversions.ConvertToMetric(Convert.ToDouble(item), "lbs/ft"));
                    weightTempListMetric.Add(val);
                }

				Common.wtPickerValuesMetric = weightTempListMetric.ToList();

                //UnitPreference to English or Metric
                if (wtUnitPreference == Constants.englishUnit)
                    tempValuesForIdPicker.Add(weightList);
                else
                    tempValuesForIdPicker.Add(weightTempListMetric);

                tempValuesForIdPicker.Add(gradesList);

            }
            catch (System.Exception ex)
            {
            }

            // Returns [weights, grades], or an empty list if the try block threw before the adds.
            return tempValuesForIdPicker;
        }

        /// <summary>
        /// Get W/T, InnerDia and Grade option
        /// </summary>
        /// <returns>Weight, InnerDia and Grade values</returns>
        /// <param name="tubeType">Tube type.</param>
        /// <param name="grade">Grade.</param>
        public List<List<string>> GetAllPickerOptionsForGrade(string tubeType, string odInEnglish, string grade, string _wtEnglish, string _idEnglish,
                                                              string wtUnitPreference, string idUnitPreference)
        {
            double _innerDia = 0;
            double _weight = 0;

            //Common method - To filter only weight, InnerDia with given OD,grade
            List<double> linWTListOfDegree = new List<double>();
            List<double> innerDiaListOfDegree = new List<double>();
            List<string> weightList = new List<string>();
            List<string> weightTempListMetric = new List<string>();
            List<string> innerDiaList = new List<string>();
            List<string> innerDiaTempListMetric = new List<string>();
            List<List<string>> tempValuesForGradePicker = new List<List<string>>();

            try
            {
                // Here the grade is a required filter, not an optional one; weight and inner
                // diameter narrow the rows further only when they are non-empty.
                var data = database.Table<pipe_data>().Where(
                    pipeData => pipeData.xtube_type_nm == tubeType && pipeData.nom_dia == odInEnglish
                    && pipeData.pipe_grad_cd == grade
                );

                //Filtering all data based on api_flag=1 (irrespective of grade)if api flag is selected in app
                if (Constants.showOnlyAPIFlag)
                {
                    // With the API-only setting on, rows whose api_flg is not set are dropped
                    // before the user's selections are applied.
                    data = data.Where(q => q.api_flg == Constants.showOnlyAPIFlag);
                }

                //Filteing with User selected weight
                if (_wtEnglish != "")
                {
                    // A malformed weight throws here into the outer catch, so the method returns
                    // an empty list.
                    _weight = Convert.ToDouble(_wtEnglish);
                    data = data.Where(r => r.lin_wt == _weight);
                }

                //Filteing with User selected innerDia
                if (_idEnglish != "")
                {
                    _innerDia = Convert.ToDouble(_idEnglish);
                    data = data.Where(r => r.in_dia == _innerDia);
                }

                foreach (var result in data)
                {
                    linWTListOfDegree.Add(result.lin_wt);
                    innerDiaListOfDegree.Add(result.in_dia);
                }

                linWTListOfDegree.Sort();
                // Both lists are sorted as numbers, independently of each other, so positions in
                // the two lists do not refer to the same row.
                innerDiaListOfDegree.Sort();

                foreach (var item in linWTListOfDegree)
                {
                    weightList.Add(item.ToString());
                }
                foreach (var item in innerDiaListOfDegree)
                {
                    innerDiaList.Add(item.ToString());
                }

                weightList.RemoveAll(item => item == "");
                innerDiaList.RemoveAll(item => item == "");

                weightList = weightList.Distinct().ToList();
                innerDiaList = innerDiaList.Distinct().ToList();

				// Both the weight and inner-diameter lists in Common are replaced, unlike the
				// single-field methods above.
				Common.wtPickerValuesEnglish = weightList.ToList();
				Common.idPickerValuesEnglish = innerDiaList.ToList();

                //Mertric conversion of linWT
                foreach (var item in weightList)
                {
                    var val = Convert.ToString(UnitConversions.ConvertToMetric(Convert.ToDouble(item), "lbs/ft"));
                    weightTempListMetric.Add(val);
                }

				Common.wtPickerValuesMetric = weightTempListMetric.ToList();

                //Mertric conversion of idInches
                foreach (var item in innerDiaList)
                {
                    // Inner diameters use the unit "in", the same as the outer-diameter conversion
                    // in GetODpickerOptions.
                    var val = Convert.ToString(UnitConversions.ConvertToMetric(Convert.ToDouble(item), "in"));
                    innerDiaTempListMetric.Add(val);
                }

				Common.idPickerValuesMetric = innerDiaTempListMetric.ToList();

                //UnitPreference to English or Metric
                if (wtUnitPreference == Constants.englishUnit)
                    tempValuesForGradePicker.Add(weightList);
                else
                    tempValuesForGradePicker.Add(weightTempListMetric);

                // The inner-diameter unit is chosen separately from the weight unit, so the two
                // lists may come back in different unit systems.
                if (idUnitPreference == Constants.englishUnit)
                    tempValuesForGradePicker.Add(innerDiaList);
                else
                    tempValuesForGradePicker.Add(innerDiaTempListMetric);

            }
            catch
            {
            }

            // Returns [weights, inner diameters] with no grade list because the grade was given,
            // or an empty list if the try block threw.
            return tempValuesForGradePicker;
        }



	}
}
