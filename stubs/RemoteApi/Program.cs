// Stand-in for the remote API that the client's services call (see RemoteApi.cs).
var app = RemoteApi.RemoteApi.Build(args);
app.Run();
