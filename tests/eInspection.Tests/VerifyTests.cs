/*
 * Exercises the public verification flow from the home menu, either by typing an LCN or by feeding
 * a barcode text to the BarcodeReader. Each test checks the verdict, the business details and the
 * permit lines in the markup. Expected dates are written as 12/31 of Year or of the year before,
 * with Year read from the clock once. One test stops the API to show that a failed lookup is
 * reported apart from an unknown LCN. The scan test inserts an older record of the same permit so
 * that the latest record must be the one shown.
 */
using BlazorBarcodeScanner.ZXing.JS;
using Bunit;
using System.Text.Json.Nodes;
using eInspection.Client;
using Xunit;

namespace eInspection.Tests
{
    public class VerifyTests : ClientTestContext
    {
        private static readonly int Year = DateTime.Now.Year;

        private IRenderedComponent<App> VerifyLcn(string lcn)
        {
            var cut = RenderApp("/");
            // Clicking inside WaitForAssertion retries until the menu has rendered the Verify LCN
            // button; First throws while that button is absent.
            cut.WaitForAssertion(() => cut.FindAll("button").First(b => b.TextContent.Contains("Verify LCN")).Click());
            cut.Find("input").Change(lcn);
            // The submit is taken to be the last button in the markup.
            cut.FindAll("button").Last().Click();
            return cut;
        }

        [Fact]
        public void LcnWithAPermitOfThisYearIsVerified()
        {
            var cut = VerifyLcn("LCN-0001");

            cut.WaitForAssertion(() => Assert.Contains("Retailers - Bakery Products", cut.Markup));
            Assert.Contains("Verified!", cut.Markup);
            Assert.Contains("<b>LCN-0001</b>", cut.Markup);
            Assert.Contains("<b>Sunrise Bakery</b>", cut.Markup);
            Assert.Contains("<b>12 Rizal St., Poblacion</b>", cut.Markup);
            Assert.Contains("Manufacturers - Bread", cut.Markup);
            // The line of last year is not the printed year's.
            Assert.DoesNotContain("Retailers - Softdrinks", cut.Markup);
            // The space before the closing tag is part of the expected markup and must match
            // exactly.
            Assert.Contains($"<b>12/31/{Year} </b>", cut.Markup);
            Assert.DoesNotContain("(Expired)", cut.Markup);
        }

        [Fact]
        public void LcnWhoseLatestPermitIsOfAnEarlierYearIsExpired()
        {
            var cut = VerifyLcn("LCN-0003");

            cut.WaitForAssertion(() => Assert.Contains("Retailers - Hardware", cut.Markup));
            Assert.Contains("(Expired)", cut.Markup);
            // An expired permit still shows its end date, here 12/31 of the year before the
            // current one.
            Assert.Contains($"<b>12/31/{Year - 1} </b>", cut.Markup);
        }

        [Theory]
        [InlineData("LCN-0004")]
        [InlineData("")]
        public void UnknownOrEmptyLcnIsNotFoundAndGoBackReturnsToTheMenu(string lcn)
        {
            var cut = VerifyLcn(lcn);

            cut.WaitForAssertion(() => Assert.Contains("Not Found", cut.Markup));
            // Single requires exactly one Go Back button. Seeing the Verify QR text again proves
            // the page went back to its menu.
            cut.FindAll("button").Single(b => b.TextContent.Trim() == "Go Back").Click();
            cut.WaitForAssertion(() => Assert.Contains("Verify QR", cut.Markup));
        }

        [Fact]
        public async Task FailedLookupIsToldAsAFailureNotAsNotFound()
        {
            // Stopping Api before rendering makes the lookup request fail, and that failure must
            // not be reported as Not Found.
            await Api.StopAsync();

            var cut = VerifyLcn("LCN-0001");

            cut.WaitForAssertion(() => Assert.Contains("Verification failed, please try again", cut.Markup));
            Assert.DoesNotContain("Not Found", cut.Markup);
        }

        [Theory]
        [InlineData("https://bplo.example/BPLO/VerifyBusiness?id=PMT-0003")]
        [InlineData("PMT-0003")]
        public async Task ScannedPermitIsVerified(string barcodeText)
        {
            // An earlier record of the same permit: the latest one, this year's, decides.
            Store["permits"].Insert(0, new JsonObject { ["PermitNo"] = "PMT-0003", ["LCN"] = "LCN-0002", ["TXN"] = "TXN-1002", ["DatePrinted"] = new DateTime(Year - 1, 1, 15) });
            var cut = RenderApp("/");
            cut.WaitForAssertion(() => cut.FindAll("button").First(b => b.TextContent.Contains("Verify QR")).Click());
            // The card's start button.
            cut.Find(".mud-card button:not([disabled])").Click();

            var scanner = cut.FindComponent<BarcodeReader>();
            // ReceiveBarcode is run on the renderer's dispatcher, where component updates must
            // happen, to hand the text straight to the reader.
            await cut.InvokeAsync(() => scanner.Instance.ReceiveBarcode(barcodeText));

            cut.WaitForAssertion(() => Assert.Contains("Restaurants - Grill", cut.Markup));
            Assert.Contains("Verified!", cut.Markup);
            Assert.Contains("<b>LCN-0002</b>", cut.Markup);
            Assert.Contains("<b>Blue Harbor Grill</b>", cut.Markup);
            Assert.DoesNotContain("(Expired)", cut.Markup);
            // Pressing the start button must have called the scanner's JS start function.
            Assert.Contains(JSInterop.Invocations, i => i.Identifier == "BlazorBarcodeScanner.start");
        }
    }
}
