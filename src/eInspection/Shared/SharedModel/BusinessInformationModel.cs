/*
 * Holds one business as the lookups return it. Names, address, registration details and DOA are
 * text, and the floor area is a double. Counts of employees and vehicles and the other int items
 * are whole numbers. Three contact blocks, Pres, DSO and Rep, each carry a name, mobile, telephone
 * and email.
 */
namespace eInspection.Shared.SharedModel
{
    /// <summary>
    /// A business as the Business lookups answer it, by TXN or by LCN.
    /// </summary>
    public class BusinessInformationModel
    {
        public string? LCN { get; set; }
        public string? busName { get; set; }
        public string? tradeName { get; set; }
        public string? Address { get; set; }
        public string? TaxpayerName { get; set; }
        public string? TIN { get; set; }
        public string? TOR { get; set; }
        public string? KOB { get; set; }
        public string? KOBGender { get; set; }
        public string? DOA { get; set; }
        public string? dtiseccda { get; set; }
        public string? dtiseccdaRegDate { get; set; }
        /// <summary>
        /// A double here but text in InspectionModel's busArea, so a value passed between the two
        /// models needs converting.
        /// </summary>
        public double busArea { get; set; }
        public int DSA { get; set; }
        public int retCigar { get; set; }
        public int LTSLT10 { get; set; }
        public int LTSLT2 { get; set; }
        public int retSoftdrinks { get; set; }
        public int LTSLW { get; set; }
        public int LTSLR { get; set; }
        public int empTelledor { get; set; }
        public int empFemale { get; set; }
        public int empMale { get; set; }
        public int noVehicle { get; set; }
        public int noVanTruck { get; set; }
        public string? PresName { get; set; }
        public string? presMobNo { get; set; }
        public string? presTelNo { get; set; }
        public string? presEmail { get; set; }
        public string? DSOName { get; set; }
        public string? dsoMobNo { get; set; }
        public string? dsoTelNo { get; set; }
        public string? dsoEmail { get; set; }
        public string? RepName { get; set; }
        public string? repMobNo { get; set; }
        public string? repTelNo { get; set; }
        public string? repEmail { get; set; }
    }
}
