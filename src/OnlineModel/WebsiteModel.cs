/*
 * Holds one record of f_-prefixed fields, all strings except the bool f_msgstatus, plus an int
 * ReturnStatus; it has no logic, so unset strings are null, the flag false and ReturnStatus 0, and
 * f_phnno and f_age stay text.
 */
namespace OnlineModel
{
    public class WebsiteModel
    {
        public string f_headerfrm { get; set; } 
        public string f_name { get; set; } 
        public string f_email { get; set; } 
        public string f_phnno { get; set; } 
        public bool f_msgstatus { get; set; } 
        /// <summary>
        /// The class does not tie this to f_msgstatus; it may be set or null whatever the flag
        /// holds.
        /// </summary>
        public string f_Msg_content_if_yes { get; set; } 
        public string f_Source { get; set; } 
        public string f_Campaign { get; set; } 
        public string f_Medium { get; set; } 
        public string f_URL { get; set; } 
        public string f_Dept { get; set; } 
        public string f_loc { get; set; } 
        public string f_Org { get; set; } 
        public string f_country { get; set; }
        public string f_state { get; set; }
        public string f_city { get; set; }
        public string f_speciality { get; set; }
        public string f_pastvisited { get; set; }
        public string f_Formname { get; set; }
        public string f_age { get; set; }
        public string f_procedure { get; set; }
        public string f_Designation { get; set; }
        public string f_Activitycodes { get; set; }
        public int ReturnStatus { get; set; }
    }
}
