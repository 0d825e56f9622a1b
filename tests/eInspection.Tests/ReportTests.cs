using AngleSharp.Dom;
using Bunit;
using eInspection.Client;
using Microsoft.AspNetCore.Components.Forms;
using MudBlazor;
using Xunit;

namespace eInspection.Tests
{
    /// <summary>
    /// The report dialog, opened from the Dashboard row as a user opens it.
    /// </summary>
    public class ReportTests : ClientTestContext
    {
        private async Task<IRenderedComponent<App>> OpenReport(string txn)
        {
            await SignIn("inspector", "inspect123");
            var cut = RenderApp("/Dashboard");
            // Dashboard rows arrive after an API call, so the test waits for the row before
            // clicking its button.
            cut.WaitForAssertion(() => Assert.Contains(txn, cut.Markup));
            cut.FindAll("tbody tr").First(r => r.TextContent.Contains(txn)).QuerySelector("button")!.Click();
            // Seeing the signed-in inspector's name means the dialog has opened and rendered.
            cut.WaitForAssertion(() => Assert.Contains("Inspector: Juan Dela Cruz", cut.Markup));
            return cut;
        }

        private static void Fill(IRenderedComponent<App> cut, string label, string value)
        {
            Field(cut, label).QuerySelector("input, textarea")!.Change(value);
        }

        private static IElement Field(IRenderedComponent<App> cut, string label)
        {
            // The label text is trimmed and a trailing * is dropped, so a required field labelled
            // "Report*" matches "Report"; a space before the * would remain and not match.
            return cut.FindAll(".mud-dialog .mud-input-control").First(c => c.QuerySelector("label")?.TextContent.Trim().TrimEnd('*') == label);
        }

        private static void Check(IRenderedComponent<App> cut, string label, bool value = true)
        {
            // Unlike Field, the label must match exactly after trimming; passing false unticks the
            // box.
            cut.FindAll(".mud-dialog label").First(l => l.TextContent.Trim() == label).QuerySelector("input")!.Change(value);
        }

        private static IElement SaveButton(IRenderedComponent<App> cut)
        {
            // Single throws unless exactly one Save Report button exists in the dialog.
            return cut.FindAll(".mud-dialog button").Single(b => b.TextContent.Trim() == "Save Report");
        }

        private void UploadPicture(IRenderedComponent<App> cut)
        {
            // The seed's TXN-1001 file supplies the picture bytes, so the stored upload can later
            // be compared byte for byte.
            cut.FindComponent<InputFile>().UploadFiles(InputFileContent.CreateFromBinary(Store.Files["TXN-1001"], "shop.png", contentType: "image/png"));
        }

        /// <summary>
        /// Opens TXN-1001's report and sets every required field but the report and the picture.
        /// </summary>
        private async Task<IRenderedComponent<App>> FillInspection()
        {
            var cut = await OpenReport("TXN-1001");
            // Waits until the seed's taxpayer shows in the form, so the fields are filled into a
            // loaded dialog.
            cut.WaitForAssertion(() => Assert.Equal("Pedro Reyes", Field(cut, "Tax Payer Name").QuerySelector("input")!.GetAttribute("value")));
            foreach (var (label, value) in new[] { ("Contact Person", "Ana Lim"), ("Contact Position", "Manager"), ("Contact No", "0917-555-0102"),
                ("Contact Email", "rep@example.com"), ("If place is Owned (Name of Owner)", "Pedro Reyes"), ("If place is Rented (Name of Owner)", "None"),
                ("Estimate Area", "40") })
            {
                Fill(cut, label, value);
            }
            Check(cut, "Banks and Other Financial Institutions");
            return cut;
        }

        [Fact]
        public async Task InspectionReportIsSavedWithItsRecordReportAndPicture()
        {
            var cut = await FillInspection();
            Assert.Contains("No Establishment Image", cut.Markup);
            UploadPicture(cut);
            // Every required field but the report is set.
            Assert.True(SaveButton(cut).HasAttribute("disabled"));
            Fill(cut, "Report", "Clean and operating");
            Assert.False(SaveButton(cut).HasAttribute("disabled"));

            SaveButton(cut).Click();

            cut.WaitForAssertion(() => Assert.Contains("Report Submitted", cut.Markup));
            cut.WaitForAssertion(() => Assert.DoesNotContain("TXN-1001", cut.Markup));
            var inspection = Assert.Single(Store["inspections"]);
            Assert.Equal("TXN-1001", (string?)inspection["TXN"]);
            Assert.Equal(1, (int)inspection["BOFI"]!);
            Assert.Equal("Juan Dela Cruz", (string?)inspection["inspectedBy"]);
            Assert.Equal("Clean and operating", (string?)Assert.Single(Store["reports"])["Report"]);
            Assert.Equal("Inspected", (string?)Store.Where("trackings", "TXN", "TXN-1001").Single()["InspectionStatus"]);
            cut.WaitForAssertion(() => Assert.Equal(Store.Files["TXN-1001"], Store.Files["TRK-5001/shop.png"]));
        }

        [Fact]
        public async Task SaveReportStaysDisabledWithoutAPictureABusinessKindOrTheOperationalDate()
        {
            var cut = await OpenReport("TXN-1002");
            cut.WaitForAssertion(() => Assert.Equal("Blue Harbor Grill", Field(cut, "Business Name").QuerySelector("input")!.GetAttribute("value")));
            foreach (var (label, value) in new[] { ("Contact Person", "Ana Lim"), ("Contact Position", "Manager"), ("Contact No", "0917-555-0102"),
                ("Contact Email", "rep@example.com"), ("If place is Owned (Name of Owner)", "None"), ("If place is Rented (Name of Owner)", "Harbor Foods Inc."),
                ("Estimate Area", "120"), ("Report", "Operating") })
            {
                Fill(cut, label, value);
            }
            // Peddlers alone needs no details: once the picture is added the button enables.
            Check(cut, "Peddlers");
            Assert.True(SaveButton(cut).HasAttribute("disabled"));

            UploadPicture(cut);
            Assert.False(SaveButton(cut).HasAttribute("disabled"));

            // Operational asks for its date.
            Check(cut, "Operational: YES/NO If yes, since when?");
            Assert.True(SaveButton(cut).HasAttribute("disabled"));
            // Sets the date through the picker's DateChanged callback on the renderer's
            // dispatcher, rather than by opening its popup.
            await cut.InvokeAsync(() => cut.FindComponent<MudDatePicker>().Instance.DateChanged.InvokeAsync(DateTime.Today));
            Assert.False(SaveButton(cut).HasAttribute("disabled"));

            // A kind that asks for details counts only with them.
            Check(cut, "Peddlers", false);
            Check(cut, "Contractors");
            Assert.True(SaveButton(cut).HasAttribute("disabled"));
            Fill(cut, "Kind/s of Service", "Carpentry");
            Assert.False(SaveButton(cut).HasAttribute("disabled"));
        }

        [Fact]
        public async Task RefusedPictureUploadSavesNoReportAndKeepsTheDialogOpen()
        {
            var cut = await FillInspection();
            Fill(cut, "Report", "Clean and operating");
            // Larger than the API takes in one request.
            cut.FindComponent<InputFile>().UploadFiles(InputFileContent.CreateFromBinary(new byte[31_000_000], "shop.png", contentType: "image/png"));

            SaveButton(cut).Click();

            cut.WaitForAssertion(() => Assert.Contains("Something went wrong, Try again", cut.Markup));
            Assert.Contains("Save Report", cut.Markup);
            // Neither record reaches the API when the picture upload fails.
            Assert.Empty(Store["reports"]);
            Assert.Empty(Store["inspections"]);
        }

        [Fact]
        public async Task AmendmentReportIsSavedWithTheChosenLiquorLicence()
        {
            var cut = await OpenReport("TXN-1003");
            // The CS remark marks TXN-1003's tracking as an amendment. Its form labels the number
            // field "Contact No." with a period, not "Contact No".
            cut.WaitForAssertion(() => Assert.Contains("CS Remarks: Confirm the liquor licence hours", cut.Markup));
            Assert.Contains("Additional Remarks: Owner asks for a liquor licence", cut.Markup);
            foreach (var (label, value) in new[] { ("Contact Person", "Lito Cruz"), ("Contact Position", "Owner"), ("Contact No.", "0917-555-0199") })
            {
                Fill(cut, label, value);
            }
            UploadPicture(cut);
            Check(cut, "Additional License to Serve Liquor");
            // The licence counts only once one of its hours is chosen.
            Assert.True(SaveButton(cut).HasAttribute("disabled"));
            // Picks the second hours option by index, so reordering the radios changes which one
            // is picked.
            cut.FindAll(".mud-dialog .mud-radio input")[1].Click();
            cut.WaitForAssertion(() => Assert.False(SaveButton(cut).HasAttribute("disabled")));
            // Unticking the licence drops the hours chosen for it.
            Check(cut, "Additional License to Serve Liquor", false);
            Check(cut, "Additional License to Serve Liquor");
            Assert.True(SaveButton(cut).HasAttribute("disabled"));
            cut.FindAll(".mud-dialog .mud-radio input")[0].Click();
            cut.WaitForAssertion(() => Assert.False(SaveButton(cut).HasAttribute("disabled")));

            SaveButton(cut).Click();

            cut.WaitForAssertion(() => Assert.Contains("Report Submitted", cut.Markup));
            var amendment = Assert.Single(Store["amendments"]);
            // The amendment carries TXN-1003's tracking number, TRK-5003.
            Assert.Equal("TRK-5003", (string?)amendment["trackingNo"]);
            Assert.Equal(1, (int)amendment["additionalLicenseToServeliquor"]!);
            // Choosing the first hours option leaves additionalLiquor2am at 0.
            Assert.Equal(0, (int)amendment["additionalLiquor2am"]!);
            cut.WaitForAssertion(() => Assert.True(Store.Files.ContainsKey("TRK-5003/shop.png")));
        }
    }
}
