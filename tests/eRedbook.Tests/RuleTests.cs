/*
 * Checks the app's rules directly: volume and conversion helpers and the Common favourite,
 * validation and picker lookups, against fixed numbers, plus an entry-check theory run through
 * Phone. The picker test launches the app itself rather than through Phone, so the static lists it
 * sets belong to the test's own load of the app.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace eRedbook.Tests
{
    /// <summary>The rules the jobs rest on: volumes, unit conversions, favourites, messages and picker lookups.</summary>
    public class RuleTests
    {
        [Fact]
        public void Capacity_volume_of_a_bore_given_in_metric_units()
        {
            // 159.4104 mm is 6.276 in and 304.8 m is 1000 ft, the capacity job's case, so 38.26
            // bbl. The per-metre figures are the totals over 304.8: 38.26 / 304.8 ≈ 0.1255.
            var volumes = Calculations.GetCapacityValumes(159.4104, "mm", 304.8, "m");
            Assert.Equal(38.26, volumes["bbl"]);
            Assert.Equal(6.08, volumes["m3"]);
            Assert.Equal(6083.28, volumes["liter"]);
            Assert.Equal(0.1255, volumes["bblpm"]);
            Assert.Equal(19.9583, volumes["lpm"]);
        }

        [Fact]
        public void Annulus_volume_takes_off_every_string_and_adds_the_excess()
        {
            // Two 2.375 in strings in an 8.5 in hole: (72.25 − 2 × 5.6406) / 1029.4 × 1000 × 1.1 =
            // 65.15 bbl, and × 42 ≈ 2736.3 gal.
            var volumes = Calculations.CalculateAnnulusVolume(8.5, "in", 2.375, "in", 2, 1000, "ft", 10);
            Assert.Equal(65.15, volumes["bbl"]);
            Assert.Equal(2736.27, volumes["gal"]);
        }

        [Fact]
        public void Unit_conversions_go_both_ways()
        {
            Assert.Equal(304.8, UnitConversions.ConvertUnit(Enums.unitType.Length, 1000, "ft", "m"), 9);
            Assert.Equal(1000, UnitConversions.ConvertUnit(Enums.unitType.Length, 304.8, "m", "ft"), 9);
            Assert.Equal(177.8, UnitConversions.ConvertToMetric(7, "in"), 9);
            Assert.Equal(38.692, UnitConversions.ConvertToMetric(26, "lbs/ft"), 3);
            Assert.Equal(6894.7572, UnitConversions.ConvertToMetric(1000, "psi"), 4);
            Assert.Equal(304.8, UnitConversions.ConvertToMetric(1000, "ft"), 9);
            // 100,000 parallel calls alternating two conversions must each still give the right
            // value.
            System.Threading.Tasks.Parallel.For(0, 100000, i => Assert.Equal(i % 2 == 0 ? 304.8 : 6894.7572,
                i % 2 == 0 ? UnitConversions.ConvertUnit(Enums.unitType.Length, 1000, "ft", "m") : UnitConversions.ConvertToMetric(1000, "psi"), 4));
        }

        [Fact]
        public void A_favourite_is_a_duplicate_only_when_od_weight_id_and_grade_all_match()
        {
            var saved = new List<FavouriteObject>
            {
                new FavouriteObject { odValueEnglish = "7", weightValueEnglish = 26, idValueEnglish = 6.276, gradeValueEnglish = "J-55" },
                new FavouriteObject { odValueEnglish = "7", weightValueEnglish = 26, idValueEnglish = 6.276, gradeValueEnglish = "N-80" },
            };
            // Returns the index of the match, here the N-80 entry at 1. A different grade or
            // weight gives -1.
            Assert.Equal(1, Common.CheckFavouriteExists(saved, new FavouriteObject { odValueEnglish = "7", weightValueEnglish = 26, idValueEnglish = 6.276, gradeValueEnglish = "N-80" }));
            Assert.Equal(-1, Common.CheckFavouriteExists(saved, new FavouriteObject { odValueEnglish = "7", weightValueEnglish = 26, idValueEnglish = 6.276, gradeValueEnglish = "P-110" }));
            Assert.Equal(-1, Common.CheckFavouriteExists(saved, new FavouriteObject { odValueEnglish = "7", weightValueEnglish = 23, idValueEnglish = 6.276, gradeValueEnglish = "J-55" }));
        }

        [Fact]
        public void A_negative_volume_is_blamed_on_a_too_large_pipe_or_on_too_many_strings()
        {
            // 7 in in an 8.5 in hole: two strings take 98 in² from 72.25, a negative volume; one
            // string takes 49, a positive one.
            Assert.True(Common.CheckNegativeResults(Calculations.CalculateAnnulusVolume(8.5, "in", 7, "in", 2, 1000, "ft")));
            Assert.False(Common.CheckNegativeResults(Calculations.CalculateAnnulusVolume(8.5, "in", 7, "in", 1, 1000, "ft")));
            // A container no wider than the pipe (100 mm is about 3.94 in) gets the
            // larger-container message. 215.9 mm is 8.5 in, wider than 7 in, so it gets the
            // many-strings message instead.
            Assert.Equal(AppResources.Neg_larger_container, Common.CheckValidationError(8.5, "in", 9.625, "in"));
            Assert.Equal(AppResources.Neg_larger_container, Common.CheckValidationError(100, "mm", 7, "in"));
            Assert.Equal(AppResources.Neg_manystrings_container, Common.CheckValidationError(215.9, "mm", 7, "in"));
        }

        [Fact]
        public void Picker_values_are_looked_up_between_english_and_metric_by_position()
        {
            // Launch reads HOME, so each run gets a fresh folder.
            Environment.SetEnvironmentVariable("HOME", Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "eRedbook.Tests", Guid.NewGuid().ToString("N"))).FullName);
            Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
            Program.Launch();
            Common.odPickerValuesEnglish = new List<string> { "4 1/2", "7" };
            Common.odPickerValuesMetric = new List<string> { "114.3", "177.8000001" };
            Common.wtPickerValuesEnglish = new List<string> { "23", "26" };
            Common.wtPickerValuesMetric = new List<string> { "34.227", "38.692" };
            // Lookups go by position after rounding: "177.8" matches "177.8000001" at index 1,
            // giving English "7". A value not in the list gives "", and English input comes back
            // unchanged.
            Assert.Equal("7", Common.GetEnglishPickerValue("177.8", "Metric", "OD"));
            Assert.Equal("", Common.GetEnglishPickerValue("190", "Metric", "OD"));
            Assert.Equal("177.8", Common.GetEnglishPickerValue("177.8", "English", "OD"));
            Assert.Equal("38.692", Common.GetMetricPickerValue("26", "English", "Weight"));
            Assert.Equal(1, Common.GetNewPickerIndex("38.692", "Weight"));
            Assert.Equal("177.8000001", Common.GetUnroundValue("177.8", "OD"));
        }

        /// <summary>
        /// Empty input must raise no dialog; each bad value must show "-- dialog --" followed by
        /// its message, with the entry page still open.
        /// </summary>
        [Theory]
        [InlineData("row: Depth", "", null)]
        [InlineData("row: Depth", "abc", "Please provide a valid number.")]
        [InlineData("row: Number of Strings", "2.5", "Please enter a whole number.")]
        [InlineData("row: Number of Strings", "4", "Number of Strings must be between 1 and 3.")]
        public void Entry_checks_refuse_bad_input_with_its_message(string field, string value, string message)
        {
            var phone = new Phone().AcceptTerms();
            phone.Tap("row: Pipe in Hole");
            phone.Enter(field, value);
            Assert.Contains("== NewEntry ==", phone.Screen);
            if (message == null) Assert.DoesNotContain("-- dialog", phone.Screen);
            else Assert.Contains("-- dialog --\n" + message + "\n", phone.Screen);
        }
    }
}
