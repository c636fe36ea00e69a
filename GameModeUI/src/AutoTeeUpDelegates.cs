/// <summary>
/// Callbacks for the auto tee-up link: timeout, bytes with length, connect, and failure with port
/// name.
/// </summary>
public delegate void OnAutoTeeUpRecivedTimeOutCallBack();

public delegate void OnAutoTeeUpRecvCallback(byte[] bytes, int len);

public delegate void OnAutoTeeUpRecvCallback_CT(byte[] bytes, int len);

public delegate void OnAutoTeeupConnect();

public delegate void OnAutoTeeupConnectFailed(string portName);
