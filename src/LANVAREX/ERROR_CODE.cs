namespace LANVAREX
{
    /// <summary>
    /// Server result codes under the name the reply commands use.
    /// </summary>
    public struct ERROR_CODE
    {
        public const string RET_OK = NetworkPacketResult.RESULT_SUCCESS;
    }
}
