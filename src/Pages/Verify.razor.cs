/*
 * Code-behind for the root page that verifies a business permit, either from a typed account
 * number or from a scanned QR code. A decoded barcode or the typed value goes to
 * LoadBusinessDetials. That method fetches the permit records and then the business information
 * for the first record's TXN, and fills the display fields from the last record. LoadBusinessLines
 * then fetches that TXN's business lines and keeps those from the year the permit was printed, so
 * _datePrinted has to be set before it runs. _verifyUsing selects the view and _isVerified carries
 * the outcome ("Idle", "Verified" or "NotFound").
 */
using eInspection.Client.Layout;
using eInspection.Client.Services;
using eInspection.Shared.SharedModel;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Web.Virtualization;
using Microsoft.Extensions.Configuration;
using Microsoft.JSInterop;
using MudBlazor;
using static System.Net.Mime.MediaTypeNames;

namespace eInspection.Client.Pages
{
    [Route("/")]
    [Layout(typeof(RawLayout))]
    public partial class Verify
    {
        [Inject] IConfiguration _configuration { get; set; }
        [Inject] ISnackbar _snackBar { get; set; }
        /// <summary>
        /// Start, Stop, Torch and GoBack call this reader directly, so it must be assigned before
        /// any of them runs.
        /// </summary>
        public BlazorBarcodeScanner.ZXing.JS.BarcodeReader barcodeReader;
        public BusinessService _businessService;
        /// <summary>
        /// Starts as an empty list so it can be enumerated before any lookup has filled it.
        /// </summary>
        public IEnumerable<BusinessLinesModel> _linesOfBusiness { get; set; } = new List<BusinessLinesModel>();
        /// <summary>
        /// Stays null until LoadBusinessLines first runs; after that it is a list that may be
        /// empty.
        /// </summary>
        public List<string> _finalLines { get; set; }
        /// <summary>
        /// Takes "AccountVerification", "QRVerification" or "MainPage" from the handlers below, and
        /// is null until one of them runs.
        /// </summary>
        public string _verifyUsing { get; set; }
        /// <summary>
        /// Holds the typed number that VerifyAccountNumber sends. A successful lookup overwrites it
        /// with the LCN from the business information, and GoBack clears it.
        /// </summary>
        public string _lcn { get; set; }
        private string resultText { get; set; }
        /// <summary>
        /// The print date of the last permit record; LoadBusinessLines uses its year to filter the
        /// lines.
        /// </summary>
        public DateTime _datePrinted { get; set; }

        private bool isScannerRunning;
        private string localBarcodeText;

        /// <summary>
        /// Lets GoBack stop decoding only when Start has turned the camera on.
        /// </summary>
        private bool isCameraOpen { get; set; }
        public string _isVerified { get; set; } = "Idle";
        public string _nameOfBusiness { get; set; }
        public string _tradeName { get; set; }
        public string _businessLocation { get; set; }
        public string _businessOwener { get; set; }
        public string _owenershipType { get; set; }
        public string _lcnNo { get; set; }
        public string _dateIssued { get; set; }
        public string _validUntil { get; set; }
        public string _orNumber { get; set; }
        public string _validity { get; set; }
        protected override void OnInitialized()
        {
            // Every lookup on this page goes through this one service instance, built from the
            // injected configuration.
            _businessService = new BusinessService(_configuration);
        }
        public async void Start()
        {
            await barcodeReader.StartDecoding();
            isCameraOpen = true;
            StateHasChanged();
        }

        public async void Stop()
        {
            await barcodeReader.StopDecoding();
            isCameraOpen = false;
            StateHasChanged();
        }

        public async void Torch()
        {
            await barcodeReader.ToggleTorch();
        }

        public void OnChangeVerificationAccount()
        {
            _verifyUsing = "AccountVerification";
            StateHasChanged();
        }
        public void OnChangeVerificationQR()
        {
            _verifyUsing = "QRVerification";
            StateHasChanged();
        }
        /// <summary>
        /// If StopDecoding throws, the mode, status and _lcn keep their old values, because the
        /// reset follows it in the same try; the page is re-rendered either way.
        /// </summary>
        public async void GoBack()
        {
            try
            {
                if (isCameraOpen)
                {
                    await barcodeReader.StopDecoding();
                    isCameraOpen = false;
                }
                _verifyUsing = "MainPage";
                _isVerified = "Idle";
                _lcn = "";
            }
            catch (Exception e)
            {
                Console.Write(e.Message);
            }
            StateHasChanged();
        }
        public void VerifyAccountNumber()
        {
            // Any idType other than "permit" takes the LCN branch of LoadBusinessDetials.
            LoadBusinessDetials("account",  _lcn);
        }
        public async void HandleBarcodeDecoded(BlazorBarcodeScanner.ZXing.JS.BarcodeReceivedEventArgs args)
        {
            localBarcodeText = args.BarcodeText;
            // For a text such as "BPLO/VerifyBusiness?id=12345", the part after the last '=' is
            // used, here "12345". If there is no '=', LastIndexOf gives -1 and Substring(0) passes
            // the whole text on.
            if (localBarcodeText.Contains("BPLO/VerifyBusiness"))
            {
                int lastIndex = localBarcodeText.LastIndexOf("=");
                LoadBusinessDetials("permit", localBarcodeText.Substring(lastIndex + 1));
            }
            else
            {
                // Any other scanned text is used unchanged as the permit id.
                LoadBusinessDetials("permit", localBarcodeText);
            }
        }

        private async void LoadBusinessDetials(string idType, string Id)
        {
          
            // Cleared first so that an "Expired" flag from an earlier lookup does not carry over
            // to this one.
            _validity = string.Empty;
            if (idType == "permit")
            {
                try
                {
                    IEnumerable<BusinessPermitModel> permitDetails = await _businessService.GetBusinessPermitDetails(Id);
                    // The last record, the one shown, decides whether the permit is expired, as on
                    // the LCN path; an empty answer throws here and shows NotFound.
                    if (permitDetails.Last().DatePrinted.Year != DateTime.Now.Year)
                    {
                        // For example, a permit printed in 2023 and checked in 2024 is marked
                        // Expired, but it is still shown as Verified with its details.
                        _validity = "Expired";
                    }
                    if (permitDetails.Count() != 0)
                    {
                        // The business information comes from the first permit record's TXN, while
                        // the fields shown below come from the last record.
                        IEnumerable<BusinessInformationModel> information = await _businessService.GetSelectedBusinessDetailsThroughTXN(permitDetails.First().TXN);

                        if (permitDetails != null && permitDetails.Count() != 0)
                        {
                            _isVerified = "Verified";
                            BusinessPermitModel businessPermitDetails = permitDetails.Last();
                            _datePrinted = businessPermitDetails.DatePrinted;
                            if (businessPermitDetails != null)
                            {
                                _lcn = information.First().LCN;
                                _nameOfBusiness = businessPermitDetails.NOB;
                                _businessLocation = businessPermitDetails.Address;
                                // The year is taken from the print date, so printing in 2024 gives
                                // "12/31/2024 " with a trailing space.
                                _validUntil = $"12/31/{businessPermitDetails.DatePrinted.Year} ";
                                // _datePrinted was set a few lines above, which has to happen
                                // before this call because the line filter reads it.
                                LoadBusinessLines(businessPermitDetails.TXN);
                            }
                        }
                        else
                        {
                            _isVerified = "NotFound";
                        }
                    }
                    else
                    {
                        _isVerified = "NotFound";
                    }
                }
                catch (InvalidOperationException)
                {
                    // Only an empty answer (First() or Last() of no rows) means not found.
                    _isVerified = "NotFound";
                }
                catch (Exception)
                {
                    // A failed lookup, which the service answers with null, is told as such.
                    _isVerified = "Idle";
                    _snackBar.Add("Verification failed, please try again", Severity.Error);
                }
            }
            else
            {
                try
                {
                    // Follows the same steps as the permit branch, but the records are looked up
                    // by LCN.
                    IEnumerable<BusinessPermitModel> permitDetails = await _businessService.GetBusinessPermitDetailsThroughLCN(Id);
                    if (permitDetails.Last().DatePrinted.Year != DateTime.Now.Year)
                    {
                        _validity = "Expired";
                    }
                    if (permitDetails.Count() != 0)
                    {
                        IEnumerable<BusinessInformationModel> information = await _businessService.GetSelectedBusinessDetailsThroughTXN(permitDetails.First().TXN);
                        if (permitDetails != null && permitDetails.Count() != 0)
                        {
                            _isVerified = "Verified";
                            BusinessPermitModel businessPermitDetails = permitDetails.Last();
                            _datePrinted = businessPermitDetails.DatePrinted;
                            if (businessPermitDetails != null)
                            {
                                _lcn = information.First().LCN;
                                _nameOfBusiness = businessPermitDetails.NOB;
                                _businessLocation = businessPermitDetails.Address;
                                _validUntil = $"12/31/{businessPermitDetails.DatePrinted.Year} ";
                                LoadBusinessLines(businessPermitDetails.TXN);
                            }
                        }
                        else
                        {
                            _isVerified = "NotFound";
                        }
                    }
                    else
                    {
                        _isVerified = "NotFound";
                    }
                }
                catch (InvalidOperationException)
                {
                    _isVerified = "NotFound";
                }
                catch (Exception)
                {
                    _isVerified = "Idle";
                    _snackBar.Add("Verification failed, please try again", Severity.Error);
                }
            }
            // Renders the outcome of either branch. The business lines may still be loading at
            // this point and re-render on their own when they finish.
            StateHasChanged();
        }

        /// <summary>
        /// Because this runs separately from LoadBusinessDetials, it calls StateHasChanged itself
        /// once the lines are ready.
        /// </summary>
        private async void LoadBusinessLines(string txn)
        {
            try
            {
                _linesOfBusiness = await _businessService.GetSelectedBusinessLinesThroughTXN(txn);
                _finalLines = new();
                foreach (var l in _linesOfBusiness)
                {
                    // For example, with lines from 2023 and 2024 and a permit printed in 2024,
                    // only the 2024 lines are kept, each formatted as "MainLine - SubLine".
                    if (l.year == _datePrinted.Year)
                    {
                        _finalLines.Add(l.MainLine + " - " + l.SubLine);
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                // On any failure the list is left empty rather than partly filled.
                _finalLines = new();
            }
            StateHasChanged();
        }
    }
}
