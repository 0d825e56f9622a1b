/*
 * Shows the signed-in inspector's assigned inspections and lets them open a report dialog for each
 * row. On start it decodes the JWT stored under "jwt_token", takes its "Name" claim as the
 * inspector and loads that inspector's list through InspectionService. PopulateInspection relabels
 * "Renewal" rows as "NEW", sets _noData and re-renders. BuildRenderTree shows a loading image, a
 * data grid or a "No inspection assigned." message, depending on _noData and the list. A row's
 * button opens InspectionReport, and a dialog that closes with data triggers a fresh load of the
 * list.
 */
using eInspection.Client.Helper;
using eInspection.Client.Pages.Dialog;
using eInspection.Client.Services;
using eInspection.Shared.SharedModel;
using MudBlazor;
using BlazorBarcodeScanner.ZXing.JS;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Configuration;
using Microsoft.JSInterop;
using System.IdentityModel.Tokens.Jwt;
using System.Linq.Expressions;
using Blazored.LocalStorage;
using System.Text.Json;

namespace eInspection.Client.Pages
{
    [Authorize]
    [Route("/Dashboard")]
    public class Dashboard : ComponentBase
    {
        #region MudDialog
        [CascadingParameter] private MudDialogInstance _mudDialog { get; set; }
        #endregion

        #region Inject
        [Inject] IJSRuntime _jsRuntime { get; set; }
        [Inject] private NavigationManager _navigationManager { get; set; }
        [Inject] private ILocalStorageService _localStorage { get; set; }
        [Inject] private IDialogService _dialogService { get; set; }
        [Inject] private ISnackbar _snackBar {  get; set; }
        [Inject] private IConfiguration _configuration { get; set; }
        #endregion

        #region Variables
        /// <summary>
        /// Built in OnInitializedAsync from the injected configuration rather than injected, so it
        /// is null until that runs; PopulateInspection calls it.
        /// </summary>
        public InspectionService _inspectionService { get; set; }
        /// <summary>
        /// Stays null when no token is stored, the token has no "Name" claim, or reading it throws;
        /// that null is still passed to the service.
        /// </summary>
        public string _inspector { get; set; }
        /// <summary>
        /// Stays false until a load comes back empty; the markup needs it to tell "still loading"
        /// from "loaded with no rows", since the list is empty in both.
        /// </summary>
        public bool _noData { get; set; } = false;
        #endregion

        #region Methods

        #region Page
        /// <summary>
        /// The framework renders while this runs, and PopulateInspection calls StateHasChanged
        /// itself to show the loaded rows. An exception after the try block, such as one from the
        /// service call, is not caught here: the framework hands it to the layout's error boundary.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            _inspectionService = new InspectionService(_configuration);
            #region Get Role && user
            try
            {
                var token = await _localStorage.GetItemAsStringAsync("jwt_token");

                if (!string.IsNullOrEmpty(token))
                {
                    // Only decodes the token to read its claims; a malformed string throws and is
                    // caught below, leaving _inspector null.
                    var jwt = new JwtSecurityTokenHandler().ReadJwtToken(token);

                    // Matches the claim type "Name" exactly, case-sensitive, and takes the first
                    // such claim.
                    _inspector = jwt?.Claims?.FirstOrDefault(c => c.Type == "Name")?.Value;
                }
                else
                {
                    Console.WriteLine("Token not found");
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            #endregion
            // Sits outside the try, so the list is requested even when reading the token failed.
            await PopulateInspection(_inspector);
        }
        #endregion

        #region Tables
        /// <summary>
        /// Raw rows as returned by the service for the current inspector.
        /// </summary>
        public IEnumerable<TrackingModel> _forInspectionList { get; set; } = new List<TrackingModel>();
        /// <summary>
        /// Rows the grid binds to: every row of the service's list, none removed, with "Renewal"
        /// shown as "NEW".
        /// </summary>
        public IEnumerable<TrackingModel> _filteredInspectionList { get; set; } = new List<TrackingModel>();
        #endregion
        #endregion

        #region BackEndFunctions
        private async Task PopulateInspection(string inspector)
        {
            _forInspectionList = await _inspectionService.GetForInspectionList(inspector);
            // Example: a process of "renewal" or "RENEWAL" becomes "NEW", while "Renewal Fee" or
            // any other value is kept, because the match is a whole-string equality ignoring case.
            // ToList runs the projection once, so Any() and the grid reuse the result.
            _filteredInspectionList = _forInspectionList.Select(item =>
            {
                if (item.process.Equals("Renewal", StringComparison.OrdinalIgnoreCase))
                {
                    item.process = "NEW";
                }
                return item;
            }).ToList();
            // Set both ways so a reload that finds rows again leaves the empty state.
            if (!_filteredInspectionList.Any()) _noData = true; else _noData = false;
            StateHasChanged();
        }
        #endregion

        #region Dialogs
        /// <summary>
        /// Opens InspectionReport for one row and waits for it to close. The dialog parameter keys
        /// are matched by name to the dialog component's parameters, so renaming either side breaks
        /// the hand-off.
        /// </summary>
        private async Task ViewBusiness(TrackingModel trackingDetails)
        {
            // With BackdropClick off, a click outside does not close the dialog; only the close
            // button or the dialog's own actions end it.
            var options = new DialogOptions
            {
                BackdropClick = false,
                MaxWidth = MaxWidth.Medium,
                CloseButton = true,
                FullWidth = true,
            };
            var parameters = new DialogParameters
                {
                    { "TXN", trackingDetails.TXN },
                    { "TrackingNo", trackingDetails.TrackingNo },
                    { "Process", trackingDetails.process },
                    { "AdditionRemarks", trackingDetails.additionalRemarks }
                };
            // Awaiting Result suspends here until the dialog closes. Non-null Data is taken as a
            // submitted report; a close with no data, such as the close button, skips the refresh.
            var result = await _dialogService.Show<InspectionReport>(trackingDetails.BusinessName + " (Report)", parameters, options).Result;
            if (result.Data != null)
            {
                _snackBar.Add("Report Submitted", Severity.Success);
                // The refresh is awaited, so its failure reaches the framework; PopulateInspection
                // calls StateHasChanged itself when the new list arrives.
                await PopulateInspection(_inspector);
            }
            // Runs on both paths, so the page re-renders after a cancelled dialog as well.
            StateHasChanged();
        }
        #endregion

        #region Markup
        /// <summary>
        /// Sequence numbers are fixed literals so the renderer can diff frames between renders;
        /// they must stay unique and in this order. Example: before the load _noData is false and
        /// the list empty, so the loading image shows; a load of 3 rows shows the grid; a load of 0
        /// rows sets _noData and shows the message.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, "Dashboard")));
            builder.CloseComponent();
            builder.AddMarkupContent(3, "\r\n");
            builder.OpenComponent<MudContainer>(4);
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(content =>
            {
                // Not marked empty yet and no rows: the first load has not finished, so only the
                // loading image is drawn.
                if (!_noData && (_filteredInspectionList == null || !_filteredInspectionList.Any()))
                {
                    content.AddMarkupContent(6, "<div style=\"display:flex; flex-flow: column; justify-content: center; align-items: center; height: 80vh;\"><img src=\"/plain_loading.gif\" alt=\"Loading...\" style=\"width: 120px; height: 50px;\"></div>");
                    return;
                }
                // Any rows show the grid whatever _noData says, and the early return skips the
                // message.
                if (_filteredInspectionList != null && _filteredInspectionList.Any())
                {
                    content.OpenComponent<MudDataGrid<TrackingModel>>(7);
                    content.AddComponentParameter(8, "Items", _filteredInspectionList);
                    content.AddAttribute(9, "Columns", (RenderFragment)(columns =>
                    {
                        columns.OpenComponent<TemplateColumn<TrackingModel>>(10);
                        columns.AddComponentParameter(11, "Title", "Account No.");
                        // The "Account No." column shows the row's TXN value in a span.
                        columns.AddComponentParameter(12, "CellTemplate", (RenderFragment<CellContext<TrackingModel>>)(context => cell =>
                        {
                            cell.OpenElement(13, "span");
                            cell.AddContent(14, context.Item.TXN);
                            cell.CloseElement();
                        }));
                        columns.CloseComponent();

                        columns.OpenComponent<PropertyColumn<TrackingModel, string>>(15);
                        // The property expression lets the column read the value from each row.
                        columns.AddComponentParameter(16, "Property", (Expression<Func<TrackingModel, string>>)(x => x.BusinessName));
                        columns.AddComponentParameter(17, "Title", "Business Name");
                        columns.CloseComponent();

                        columns.OpenComponent<PropertyColumn<TrackingModel, string>>(18);
                        // Shows process after the relabeling, so renewals read "NEW" here.
                        columns.AddComponentParameter(19, "Property", (Expression<Func<TrackingModel, string>>)(x => x.process));
                        columns.AddComponentParameter(20, "Title", "Inspection Type");
                        columns.CloseComponent();

                        columns.OpenComponent<TemplateColumn<TrackingModel>>(21);
                        // The action column is right-aligned and left out of sorting.
                        columns.AddComponentParameter(22, "CellClass", "d-flex justify-end");
                        columns.AddComponentParameter(23, "Sortable", false);
                        columns.AddComponentParameter(24, "CellTemplate", (RenderFragment<CellContext<TrackingModel>>)(context => cell =>
                        {
                            cell.OpenComponent<MudStack>(25);
                            cell.AddComponentParameter(26, "Row", true);
                            cell.AddAttribute(27, "ChildContent", (RenderFragment)(stack =>
                            {
                                stack.OpenComponent<MudTooltip>(28);
                                stack.AddComponentParameter(29, "Text", "Create Report ");
                                stack.AddAttribute(30, "ChildContent", (RenderFragment)(tooltip =>
                                {
                                    tooltip.OpenComponent<MudIconButton>(31);
                                    tooltip.AddComponentParameter(32, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M3 17.25V21h3.75L17.81 9.94l-3.75-3.75L3 17.25zM20.71 7.04c.39-.39.39-1.02 0-1.41l-2.34-2.34c-.39-.39-1.02-.39-1.41 0l-1.83 1.83 3.75 3.75 1.83-1.83z\"/>");
                                    tooltip.AddComponentParameter(33, "Size", Size.Medium);
                                    tooltip.AddComponentParameter(34, "Color", Color.Error);
                                    // Each row's button captures its own context.Item, so the
                                    // dialog opens for the row that was clicked.
                                    tooltip.AddComponentParameter(35, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewBusiness(context.Item)));
                                    tooltip.CloseComponent();
                                }));
                                stack.CloseComponent();
                            }));
                            cell.CloseComponent();
                        }));
                        columns.CloseComponent();
                    }));
                    content.CloseComponent();
                    return;
                }
                // Reached only once a load has set _noData and there are no rows.
                content.OpenElement(36, "div");
                content.AddAttribute(37, "style", "display:flex; flex-flow: column; justify-content: center; align-items: center; height: 80vh;");
                content.OpenComponent<MudText>(38);
                content.AddComponentParameter(39, "Typo", Typo.h4);
                content.AddComponentParameter(40, "Style", "text-align: center;");
                content.AddAttribute(41, "ChildContent", (RenderFragment)(text => text.AddMarkupContent(42, "\r\n                No inspection assigned.\r\n            ")));
                content.CloseComponent();
                content.CloseElement();
            }));
            builder.CloseComponent();
        }
        #endregion
    }
}
