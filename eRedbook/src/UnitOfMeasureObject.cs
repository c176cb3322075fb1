/*
 * Holds one unit-of-measure row's name, its unit, and its scale, which defaults to the
 * application's stored unit preference.
 */
using Xamarin.Forms;

namespace eRedbook
{
    public class UnitOfMeasureObject
    {
        public string name { get; set; }

        public string unit { get; set; }

        string scale = Common.GetUnitOfPreferenceFromApplicationproperties();

        public string unitScale
        {
            get { return scale; }
            set { scale = value; }
        }
    }
}
