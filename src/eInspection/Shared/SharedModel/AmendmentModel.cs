/*
 * Carries one amendment as a flat record: text for the identifying details, the inspection and
 * contact dates, the contact person and the remarks, and an int for each kind of change or
 * addition. The dates are strings, so their format is whatever the poster writes.
 */
namespace eInspection.Shared.SharedModel
{
    /// <summary>
    /// The amendment record that InspectionReport posts to createAmendment_tracking.
    /// </summary>
    public class AmendmentModel
    {
        public string? TXN { get; set; }
        public string? trackingNo { get; set; }
        public string? dateOfInspection { get; set; }
        public string? brgy { get; set; }
        public string? taxName { get; set; }
        public string? busName { get; set; }
        public string? telNo { get; set; }
        public string? operational { get; set; }
        public int changeOfAddress { get; set; }
        public int changeOfFloorArea { get; set; }
        public int changeOfLineOfBusiness { get; set; }
        public int changeOfBusinessName { get; set; }
        public int adjustmentOfTaxBase { get; set; }
        public string? CorrectionOf { get; set; }
        public int changeOfTradeName { get; set; }
        public int additionalLineOfBusiness { get; set; }
        public int additionalVan { get; set; }
        public int additionalTrucks { get; set; }
        public int additionalMotorcycle { get; set; }
        /// <summary>
        /// ReportTests reads this exact key from the stored amendment and expects 1 once the
        /// licence is ticked and an hours option is chosen.
        /// </summary>
        public int additionalLicenseToServeliquor { get; set; }
        /// <summary>
        /// Stays 0 in the stored amendment when the licence's first hours option is chosen, as
        /// ReportTests checks.
        /// </summary>
        public int additionalLiquor2am { get; set; }
        public int requestToSpecifyNatureOfBusiness { get; set; }
        public int additionalLiquor { get; set; }
        public int additionalSoftDrinks { get; set; }
        public int additionalCigarette { get; set; }
        public string? contactName { get; set; }
        public string? contactPosition { get; set; }
        public string? contactNo { get; set; }
        public string? contactDate { get; set; }
        public string? remarks { get; set; }
        public string? inspectedBy { get; set; }
    }
}
