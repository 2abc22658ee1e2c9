using System;

namespace RCHostManaged
{
    /// <summary>
    /// Handles the messages of one connection kind ("FSRV", "SCVR") once the handshake is done.
    /// A ConnectionHandlerException from HandleMessage is answered to the device with FEXC.
    /// </summary>
    public interface IConnectionHandler
    {
        void HandleMessage(Message message);
    }
}
