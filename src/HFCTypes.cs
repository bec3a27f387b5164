namespace FenroLia
{
    /// <summary>
    /// HFC device types, named from sysObjectID or commonDeviceOID by CDeviceBase.GetHFCTypeByOid.
    /// </summary>
    public enum HFCTypes
    {
        UnknowDev,
        OpticalTransmitter,
        UpstreamReceiver,
        DownstreamReceiver,
        FiberNode,
        OpticalAmplifier,
        OpticalSwitch,
        Wos2000,
        Wos3000
    }
}
