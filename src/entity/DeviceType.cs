namespace SIW.entity
{
    /// <summary>
    /// Values of the DEVICE_TYPE attribute, compared with SwitchInfo.deviceType.
    /// </summary>
    public class DeviceType
    {
        public const int GALMEBEX = 1;
    }
}
