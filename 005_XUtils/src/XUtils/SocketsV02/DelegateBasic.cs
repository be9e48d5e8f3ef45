/*
 * Defines a callback signature taking a multi-client server, one client object and a string value.
 */
namespace XUtils.SocketsV02
{
    public delegate void DelegateServerReceiveString(SocketServerMultiClient server, ClientBaseClass client, string value);
}
