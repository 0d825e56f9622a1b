// Stand-in for the BlazorBarcodeScanner.ZXing.JS package's script. @zxing/library (zxing.min.js,
// copied from node_modules by the build) reads the camera into the <video> element and decodes
// each frame; every new text is sent to the component's ReceiveBarcode.
window.BlazorBarcodeScanner = {
    start: async function (video, dotNetRef) {
        BlazorBarcodeScanner.stop(video);
        const reader = new ZXing.BrowserMultiFormatReader();
        video.barcodeReader = reader;
        let last = null;
        await reader.decodeFromVideoDevice(null, video, function (result) {
            if (result && result.getText() !== last) {
                last = result.getText();
                dotNetRef.invokeMethodAsync('ReceiveBarcode', last);
            }
        });
    },
    stop: function (video) {
        if (video && video.barcodeReader) {
            video.barcodeReader.reset();
            video.barcodeReader = null;
        }
    },
    toggleTorch: async function (video) {
        const track = video && video.srcObject && video.srcObject.getVideoTracks()[0];
        if (!track || !track.getCapabilities || !track.getCapabilities().torch) {
            return;
        }
        video.torchOn = !video.torchOn;
        await track.applyConstraints({ advanced: [{ torch: video.torchOn }] });
    }
};
