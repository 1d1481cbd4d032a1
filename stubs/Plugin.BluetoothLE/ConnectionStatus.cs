/*
 * Stand-in for Plugin.BluetoothLE (not served by any registry here): the state of a connection.
 */
namespace Plugin.BluetoothLE
{
    /// <summary>
    /// State of a peripheral's connection
    /// </summary>
    public enum ConnectionStatus
    {
        Disconnected,
        Connected
    }
}
