/*
 * A dialog component that shows one business's details for the account number it receives as TXN
 * and lets the user open a report dialog from there. On initialization it builds a BusinessService
 * from the injected configuration. Each parameter set then fetches rows for the current TXN and
 * copies the first row into the fields that the render tree reads. A floating button opens
 * InspectionReport with values from that same first row, and when that dialog returns "Submitted"
 * this dialog closes with an Ok result. The service must exist before parameters are set, which
 * the lifecycle order of OnInitialized before OnParametersSetAsync ensures.
 */
using eInspection.Client.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Microsoft.Extensions.Configuration;
using eInspection.Shared.SharedModel;

namespace eInspection.Client.Pages.Dialog
{
    public class BusinessViewer : ComponentBase
    {
        /// <summary>
        /// The dialog instance hosting this component; CreateReport closes it through this once a
        /// report is submitted.
        /// </summary>
        [CascadingParameter] private MudDialogInstance _mudDialog { get; set; } = null!;
        [Inject] private IConfiguration _configuration { get; set; } = null!;
        /// <summary>
        /// Supplied by the caller; it is the lookup key, is shown as "Account No:" and is passed on
        /// to the report dialog.
        /// </summary>
        [Parameter] public string TXN { get; set; } = null!;
        [Inject] private IDialogService _dialogService { get; set; } = null!;

        /// <summary>
        /// Built in OnInitialized from the injected configuration rather than being injected
        /// itself.
        /// </summary>
        public BusinessService _businessSerivce = null!;
        private DialogOptions dialogOptions = new() { CloseButton = true };

        /// <summary>
        /// Replaced by each lookup that finishes for the current TXN; only its first element is
        /// ever read.
        /// </summary>
        private IEnumerable<BusinessInformationModel> _businessInformationDetails { get; set; } = new List<BusinessInformationModel>();
        public string _businessName { get; set; } = null!;
        public string _tradeName { get; set; } = null!;
        public string _address { get; set; } = null!;
        public string _lcn { get; set; } = null!;
        public string _tor { get; set; } = null!;
        public string _kob { get; set; } = null!;
        public string _kobGender { get; set; } = null!;
        public string _doa { get; set; } = null!;
        public string _dtisecda { get; set; } = null!;
        public string _dtisecdaRegDate { get; set; } = null!;
        public string _tin { get; set; } = null!;
        public string _taxPayerName { get; set; } = null!;
        /// <summary>
        /// Starts at 0.0, so the area line shows 0 until a lookup fills it.
        /// </summary>
        public double _busArea { get; set; } = 0.0;

        protected override void OnInitialized()
        {
            // Injected properties are set only after construction, so the service is made here and
            // not in a field initializer.
            _businessSerivce = new(_configuration);
        }

        /// <summary>
        /// This runs on every parameter update, so a new TXN triggers a fresh lookup and
        /// repopulates the fields. The framework awaits it and so sees its failures.
        /// </summary>
        protected override Task OnParametersSetAsync()
        {
            return PopulateBusinessDetails();
        }

        private async Task PopulateBusinessDetails()
        {
            // A copy taken before the await, because TXN itself may be replaced by a later
            // parameter set while the lookup runs.
            string txn = TXN;
            var details = await _businessSerivce.GetSelectedBusinessDetailsThroughTXN(txn);
            // A lookup overtaken by a newer TXN leaves the fields to the newer one.
            if (txn != TXN)
            {
                return;
            }
            _businessInformationDetails = details;

            // When the lookup yields null or no rows, the fields keep their earlier values, which
            // are null on the first load, and render as blank.
            if (_businessInformationDetails != null && _businessInformationDetails.Any())
            {
                // Every field is copied from the first row; any further rows are ignored.
                _businessName = _businessInformationDetails.First().busName;
                _tradeName = _businessInformationDetails.First().tradeName;
                _address = _businessInformationDetails.First().Address;
                _lcn = _businessInformationDetails.First().LCN;
                _tor = _businessInformationDetails.First().TOR;
                _kob = _businessInformationDetails.First().KOB;
                _kobGender = _businessInformationDetails.First().KOBGender;
                _doa = _businessInformationDetails.First().DOA;
                _dtisecda = _businessInformationDetails.First().dtiseccda;
                _dtisecdaRegDate = _businessInformationDetails.First().dtiseccdaRegDate;
                _tin = _businessInformationDetails.First().TIN;
                _taxPayerName = _businessInformationDetails.First().TaxpayerName;
                _busArea = _businessInformationDetails.First().busArea;
            }

            // Requests a render as soon as the fields hold the fetched values.
            StateHasChanged();
        }


        private async void CreateReport()
        {
            // BackdropClick false keeps a click outside the report dialog from closing it.
            var options = new DialogOptions { BackdropClick = false, MaxWidth = MaxWidth.Medium, CloseButton = true, FullWidth = true };
            var param = new DialogParameters();
            param.Add("TXN", TXN);
            // These keys are matched to InspectionReport parameter names, so renaming either side
            // silently drops the value. BusNumber receives the business name. Before the lookup
            // ends, or when it found nothing, they are null.
            param.Add("TaxName", _businessInformationDetails?.FirstOrDefault()?.TaxpayerName);
            param.Add("BusNumber", _businessInformationDetails?.FirstOrDefault()?.busName);
            param.Add("TelNo", _businessInformationDetails?.FirstOrDefault()?.repTelNo);
            param.Add("KOB", _businessInformationDetails?.FirstOrDefault()?.KOB);

            // The title uses _businessName, which is null before a lookup fills it; interpolation
            // turns null into an empty string, giving " (Report)".
            var dialog = _dialogService.Show<InspectionReport>($"{_businessName} (Report)", param, options);
            var result = await dialog.Result;

            // Only a "Submitted" result closes this viewer; a cancel or any other data leaves it
            // open.
            if (result.Data == "Submitted")
            {
                _mudDialog.Close(DialogResult.Ok("Success"));
            }
        }

        /// <summary>
        /// The MudDialog lists the detail lines in its DialogContent, and the button is added after
        /// it as a sibling, fixed to the bottom right corner.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudDialog>(0);
            builder.AddAttribute(1, "style", "overflow-x: hidden;");
            builder.AddAttribute(2, "DialogContent", (RenderFragment)(content =>
            {
                // Each call gets its own outer sequence number; AddDetailLine opens a region, so
                // its inner numbers start again at 0 without clashing.
                AddDetailLine(content, 3, "Trade Name: ", _tradeName);
                AddDetailLine(content, 4, "Address: ", _address);
                AddDetailLine(content, 5, "Account No: ", TXN);
                AddDetailLine(content, 6, "LCN: ", _lcn);
                AddDetailLine(content, 7, "TOR: ", _tor);
                AddDetailLine(content, 8, "KOB: ", _kob);
                AddDetailLine(content, 9, "KOB Gender: ", _kobGender);
                AddDetailLine(content, 10, "DOA: ", _doa);
                AddDetailLine(content, 11, "DTI/SEC/DA: ", _dtisecda);
                AddDetailLine(content, 12, "DTI/SEC/DA Reg Date: ", _dtisecdaRegDate);
                AddDetailLine(content, 13, "TIN: ", _tin);
                AddDetailLine(content, 14, "Tax Payer Name: ", _taxPayerName);
                // The double is boxed to object, and its string form is rendered.
                AddDetailLine(content, 15, "Business Area: ", _busArea);
            }));
            builder.CloseComponent();

            builder.OpenComponent<MudFab>(16);
            builder.AddAttribute(17, "Color", Color.Primary);
            builder.AddAttribute(18, "StartIcon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M3 17.25V21h3.75L17.81 9.94l-3.75-3.75L3 17.25zM20.71 7.04c.39-.39.39-1.02 0-1.41l-2.34-2.34c-.39-.39-1.02-.39-1.41 0l-1.83 1.83 3.75 3.75 1.83-1.83z\"/>");
            builder.AddAttribute(19, "style", "position: fixed; bottom: 0; right: 0; margin: 20px;");
            builder.AddAttribute(20, "Size", Size.Large);
            // The lambda ignores the event args and starts CreateReport without awaiting it.
            builder.AddAttribute(21, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, e => CreateReport()));
            builder.CloseComponent();
        }

        /// <summary>
        /// Renders "label" followed by the value in bold inside one MudText. Because of the region,
        /// every call can reuse the same inner sequence numbers 0 to 5.
        /// </summary>
        private static void AddDetailLine(RenderTreeBuilder builder, int sequence, string label, object? value)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<MudText>(0);
            builder.AddAttribute(1, "Typo", Typo.body1);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(text =>
            {
                text.AddContent(3, label);
                text.OpenElement(4, "b");
                // A null value adds empty text, so a field that was never filled shows only its
                // label.
                text.AddContent(5, value);
                text.CloseElement();
            }));
            builder.CloseComponent();
            builder.CloseRegion();
        }
    }
}
