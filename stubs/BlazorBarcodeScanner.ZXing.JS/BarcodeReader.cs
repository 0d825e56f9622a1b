// Stand-in for the BlazorBarcodeScanner.ZXing.JS package, which is not served here. It holds only
// what Verify uses. The camera is the browser's; the decoding is handed to the npm package
// @zxing/library (wwwroot/BlazorBarcodeScanner.js), and each decoded text comes back through
// ReceiveBarcode and is raised as OnBarcodeReceived. The Show* parameters are taken but the
// stand-in draws no buttons, device list or result of its own: only the video.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;

namespace BlazorBarcodeScanner.ZXing.JS
{
    public class BarcodeReader : ComponentBase, IAsyncDisposable
    {
        [Inject] private IJSRuntime _jsRuntime { get; set; } = null!;

        [Parameter] public string? Title { get; set; }
        [Parameter] public bool StartCameraAutomatically { get; set; }
        [Parameter] public bool ShowStart { get; set; }
        [Parameter] public bool ShowReset { get; set; }
        [Parameter] public bool ShowToggleTorch { get; set; }
        [Parameter] public bool ShowVideoDeviceList { get; set; }
        [Parameter] public bool ShowStop { get; set; }
        [Parameter] public bool ShowResult { get; set; }
        [Parameter] public int VideoWidth { get; set; } = 300;
        [Parameter] public int VideoHeight { get; set; } = 200;
        [Parameter] public EventCallback<BarcodeReceivedEventArgs> OnBarcodeReceived { get; set; }

        private ElementReference _video;
        private DotNetObjectReference<BarcodeReader>? _objRef;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddContent(0, Title);
            builder.OpenElement(1, "video");
            builder.AddAttribute(2, "width", VideoWidth);
            builder.AddAttribute(3, "height", VideoHeight);
            builder.AddAttribute(4, "muted", true);
            builder.AddAttribute(5, "playsinline", true);
            builder.AddElementReferenceCapture(6, element => _video = element);
            builder.CloseElement();
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender && StartCameraAutomatically)
            {
                await StartDecoding();
            }
        }

        public async Task StartDecoding()
        {
            _objRef ??= DotNetObjectReference.Create(this);
            await _jsRuntime.InvokeVoidAsync("BlazorBarcodeScanner.start", _video, _objRef);
        }

        public async Task StopDecoding()
        {
            await _jsRuntime.InvokeVoidAsync("BlazorBarcodeScanner.stop", _video);
        }

        public async Task ToggleTorch()
        {
            await _jsRuntime.InvokeVoidAsync("BlazorBarcodeScanner.toggleTorch", _video);
        }

        [JSInvokable]
        public Task ReceiveBarcode(string barcodeText)
        {
            return OnBarcodeReceived.InvokeAsync(new BarcodeReceivedEventArgs { BarcodeText = barcodeText });
        }

        public async ValueTask DisposeAsync()
        {
            if (_objRef == null)
            {
                return;
            }
            await StopDecoding();
            _objRef.Dispose();
        }
    }
}
