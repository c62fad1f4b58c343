// Stand-in for the XG push SDK's callbacks: what its init answers with (a device without an account never gets a token).
public delegate void XGInitSuccess(string token);
public delegate void XGInitFailed(string error);
