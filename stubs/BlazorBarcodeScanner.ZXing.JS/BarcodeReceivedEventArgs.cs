// Part of the BlazorBarcodeScanner.ZXing.JS stand-in (see BarcodeReader.cs).
namespace BlazorBarcodeScanner.ZXing.JS
{
    public class BarcodeReceivedEventArgs : EventArgs
    {
        public string BarcodeText { get; set; } = "";
    }
}
