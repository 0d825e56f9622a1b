/*
 * Carries one inspection as a flat record. The int fields sit beside kind names: ReportTests ticks
 * Banks and Other Financial Institutions and reads BOFI as 1 from the stored record. Areas,
 * employee counts and the like are strings, so numbers travel as the text the form holds. The
 * others, liquor and cig fields are text as well, not ints.
 */
namespace eInspection.Shared.SharedModel
{
    /// <summary>
    /// The inspection record that InspectionReport posts to create_tracking.
    /// </summary>
    public class InspectionModel
    {
        public string? TXN { get; set; }
        public string? trackingNo { get; set; }
        public string? DateOfInspection { get; set; }
        public string? taxName { get; set; }
        public string? BusName { get; set; }
        public string? TelNo { get; set; }
        public string? operational { get; set; }
        public string? KOB { get; set; }
        public string? contactPerson { get; set; }
        public string? contactPosition { get; set; }
        public string? contactNo { get; set; }
        public string? contactEmail { get; set; }
        public int BOFI { get; set; }
        public int contractors { get; set; }
        public int FCS { get; set; }
        public int HoldCom { get; set; }
        public int HotelOp { get; set; }
        public int manufaturers { get; set; }
        public int OAD { get; set; }
        public int OICT { get; set; }
        public int OROEE { get; set; }
        public int OSC { get; set; }
        public string? others { get; set; }
        public int peddlers { get; set; }
        public int PPB { get; set; }
        public int relNR { get; set; }
        public int relR { get; set; }
        public int RES { get; set; }
        public int retailers { get; set; }
        public int wholesalers { get; set; }
        public string? KOS { get; set; }
        public string? dotNo { get; set; }
        public string? KOP1 { get; set; }
        public string? KOE { get; set; }
        public string? liquor { get; set; }
        public string? cig { get; set; }
        public string? cigArea { get; set; }
        public string? kop2 { get; set; }
        public string? kop3 { get; set; }
        public string? noEmpT { get; set; }
        public string? noEmpM { get; set; }
        public string? noEmpF { get; set; }
        public string? delType { get; set; }
        public string? delNo { get; set; }
        public string? estArea { get; set; }
        public string? busArea { get; set; }
        public string? ownedName { get; set; }
        public string? ownedRent { get; set; }
        /// <summary>
        /// The stored record carries the signed-in inspector's name here: ReportTests signs in as
        /// the seed's inspector and reads Juan Dela Cruz, the name the dialog shows as Inspector.
        /// </summary>
        public string? inspectedBy { get; set; }
    }
}
