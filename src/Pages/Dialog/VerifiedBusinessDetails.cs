/*
 * Dialog that looks up a permit by its number, then the business record for that permit's
 * transaction number, and shows the fields alongside the permit's PDF. OnInitialized creates both
 * services from configuration. OnParametersSet starts PopulatePermitDetails without waiting for
 * it, and that method starts LoadPDF in the same way, each re-rendering when its data arrives. The
 * markup is built by hand with RenderTreeBuilder: a MudDialog holding a MudContainer with one
 * heading and one text line per field.
 */
using eInspection.Shared.SharedModel;
using eInspection.Client.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Configuration;
using Microsoft.JSInterop;
using MudBlazor;

namespace eInspection.Client.Pages.Dialog
{
    public class VerifiedBusinessDetails : ComponentBase
    {
        [Parameter]
        public string PermitNo { get; set; }

        /// <summary>
        /// Starts as an empty list so BuildContainerContent can count it before the lookup returns;
        /// until then the error heading is shown.
        /// </summary>
        private IEnumerable<BusinessPermitModel> _permitDetails { get; set; } = new List<BusinessPermitModel>();

        private IEnumerable<BusinessInformationModel> _businessDetails { get; set; } = new List<BusinessInformationModel>();

        public BusinessService _businessService;

        public FileService _fileService;

        [Inject]
        private IJSRuntime _jsRuntime { get; set; }

        [Inject]
        private IConfiguration _configuration { get; set; }

        public string _nob { get; set; }

        public string _address { get; set; }

        public string _txn { get; set; }

        public DateTime _datePrinted { get; set; }

        public string _tradeName { get; set; }

        public string _lcn { get; set; }

        public string _tor { get; set; }

        public string _kob { get; set; }

        public string _kobGender { get; set; }

        public string _doa { get; set; }

        public string _dtisecda { get; set; }

        public string _dtisecdaRegDate { get; set; }

        public string _tin { get; set; }

        public string _taxPayerName { get; set; }

        public double _busArea { get; set; }

        protected override void OnInitialized()
        {
            // Created here because OnInitialized runs before the first OnParametersSet, which
            // needs both services.
            _businessService = new BusinessService(_configuration);
            _fileService= new FileService(_configuration);
        }

        protected override void OnParametersSet()
        {
            // Runs each time parameters are set, including when the parent re-renders, so each
            // time both lookups are made again.
            PopulatePermitDetails();
        }

        /// <summary>
        /// async void lets OnParametersSet return at once, so the component first renders with the
        /// current values and the StateHasChanged calls below render again after the awaits.
        /// </summary>
        private async void PopulatePermitDetails()
        {
            // A null result is turned into an empty list, so Any and Count below never see null.
            _permitDetails = await _businessService.GetBusinessPermitDetails(PermitNo) ?? new List<BusinessPermitModel>();
            if (!_permitDetails.Any())
            {
                StateHasChanged();
                return;
            }
            // Only the first permit row is used, and its TXN becomes the key for the business
            // lookup and the PDF.
            _txn = _permitDetails.FirstOrDefault().TXN;
            _nob = _permitDetails.FirstOrDefault().NOB;
            _address = _permitDetails.FirstOrDefault().Address;
            _datePrinted = _permitDetails.FirstOrDefault().DatePrinted;
            _businessDetails = await _businessService.GetSelectedBusinessDetailsThroughTXN(_txn);
            // Guarded like the permit lookup above: when the TXN lookup returns no rows, the
            // business fields stay blank.
            if (_businessDetails.Any())
            {
                // Only the first business row is shown.
                _tradeName = _businessDetails.First().tradeName;
                _lcn = _businessDetails.First().LCN;
                _tor = _businessDetails.First().TOR;
                _kob = _businessDetails.First().KOB;
                _kobGender = _businessDetails.First().KOBGender;
                _doa = _businessDetails.First().DOA;
                _dtisecda = _businessDetails.First().dtiseccda;
                _dtisecdaRegDate = _businessDetails.First().dtiseccdaRegDate;
                _tin = _businessDetails.First().TIN;
                _taxPayerName = _businessDetails.First().TaxpayerName;
                _busArea = _businessDetails.First().busArea;
            }

            // LoadPDF is not awaited, so the text fields are rendered by the next line without
            // waiting for the file download.
            LoadPDF(_txn);
            StateHasChanged();
        }

        private async void LoadPDF(string txn)
        {
            var fileResults = await _fileService.GetFileByTXN(txn);
            if (_jsRuntime != null)
            {
                // Hands the file bytes to the JavaScript function pdfViewer.loadPdf along with the
                // container id "pdfViewerContainer" and an empty third argument.
                await _jsRuntime.InvokeVoidAsync("pdfViewer.loadPdf", fileResults, "pdfViewerContainer", "");
            }
            StateHasChanged();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are fixed literals so the renderer can match frames between
            // renders.
            builder.OpenComponent<MudDialog>(0);
            builder.AddComponentParameter(1, "Style", "overflow-x: hidden");
            builder.AddComponentParameter(2, "DialogContent", (RenderFragment)BuildDialogContent);
            builder.CloseComponent();
        }

        private void BuildDialogContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudContainer>(0);
            builder.AddComponentParameter(1, "ChildContent", (RenderFragment)BuildContainerContent);
            builder.CloseComponent();
        }

        private void BuildContainerContent(RenderTreeBuilder builder)
        {
            // The heading depends only on whether a permit row came back; its two branches use
            // different sequence numbers so the diff treats them as different frames. The field
            // lines below are always rendered, empty when the values are unset.
            if (_permitDetails.Count() != 0)
            {
                AddHeading(builder, 0, "Verified!", Color.Success);
            }
            else
            {
                AddHeading(builder, 1, "Business Don't Exist!", Color.Error);
            }
            AddField(builder, 2, "Trade Name: ", _tradeName);
            AddField(builder, 3, "LCN: ", _lcn);
            AddField(builder, 4, "TOR: ", _tor);
            AddField(builder, 5, "KOB: ", _kob);
            AddField(builder, 6, "KOB Gender: ", _kobGender);
            AddField(builder, 7, "DOA: ", _doa);
            AddField(builder, 8, "DTI/SEC/DA: ", _dtisecda);
            AddField(builder, 9, "DTi/SEC/DA Reg Date: ", _dtisecdaRegDate);
            AddField(builder, 10, "TIN: ", _tin);
            AddField(builder, 11, "Tax Payer Name: ", _taxPayerName);
            // _busArea is a double, so it shows 0 rather than a blank before data is loaded.
            AddField(builder, 12, "Bus Area: ", _busArea);
        }

        private static void AddHeading(RenderTreeBuilder builder, int sequence, string text, Color color)
        {
            // Each region has its own sequence space, so the inner numbers 0 to 3 can repeat
            // across calls without clashing.
            builder.OpenRegion(sequence);
            builder.OpenComponent<MudText>(0);
            builder.AddComponentParameter(1, "Typo", Typo.h1);
            builder.AddComponentParameter(2, "Color", color);
            builder.AddComponentParameter(3, "ChildContent", (RenderFragment)(content => content.AddContent(0, text)));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        private static void AddField(RenderTreeBuilder builder, int sequence, string label, object value)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<MudText>(0);
            builder.AddComponentParameter(1, "Typo", Typo.body1);
            builder.AddComponentParameter(2, "ChildContent", (RenderFragment)(content =>
            {
                content.AddContent(0, label);
                // The value is passed as object and rendered as text, with null producing no text.
                content.AddContent(1, value);
            }));
            builder.CloseComponent();
            builder.CloseRegion();
        }
    }
}
