/*
 * Holds one pipe record as plain auto-properties with no logic. The fields are text codes and
 * names, numeric dimensions, pressures, strengths, torques and weights, and one boolean flag.
 */
using Xamarin.Forms;
using SQLite;

namespace eRedbook
{
    /*********************************************************
     * Entities
     ********************************************************/
    public class pipe_data
    {
        public string xtube_type_nm { get; set; } 
        /// <summary>
        /// nom_dia is a string while out_dia is a double, so the nominal size is kept as written
        /// rather than as a number.
        /// </summary>
        public string nom_dia { get; set; }
        /// <summary>
        /// No units are recorded in this type; each double holds whatever unit its source supplied.
        /// </summary>
        public double out_dia { get; set; } 
        public double lin_wt { get; set; } 
        public double in_dia { get; set; } 
        public double drift_dia { get; set; }
        public string pipe_grad_cd { get; set; } 
        public string cplg_type_cd { get; set; } 
        public string thrd_type_cd { get; set; } 
        public double cplg_od { get; set; } 
        public double cplg_id { get; set; } 
        public double cplg_lnth { get; set; } 
        public double clps_press { get; set; } 
        public double int_yld_press { get; set; } 
        public double tens_strn { get; set; } 
        public double pre_expn_dia { get; set; } 
        public double obslt_dt { get; set; } 
        public double jnt_yld_strn { get; set; } 
        public bool api_flg { get; set; } 
        public string aly_cd { get; set; } 
        public double upst_dia { get; set; } 
        /// <summary>
        /// Maximum and minimum torque are separate fields, and nothing here relates one to the
        /// other.
        /// </summary>
        public double mkup_trq_max { get; set; } 
        public double mkup_trq_min { get; set; } 
        public double trsn_strn { get; set; } 
        public double hydstc_tst_press { get; set; } 
        public double body_yld_strn { get; set; } 
        public double plain_end_wt { get; set; } 
        public string xtube_data_src_nm { get; set; }
        public string xtube_data_src_1_nm { get; set; }
        /// <summary>
        /// tube_sz_oid is text, so any comparison against it is a string comparison.
        /// </summary>
        public string tube_sz_oid { get; set; }
    }
}
