/*
 * Connects out to servers and exposes an event for server messages, reaching the service through
 * its static instance.
 */
using System;

using Selnetix.Comm;
using Selnetix.Communication;
using Selnetix.YKT.Protocol;
using Selnetix.YKT.Comm;
namespace Selnetix.Service
{
    public class ServerManager
    {
        public ServerManager()
        {
        }

        public BaseService BaseService
        {
            get 
            {
                // Returns the static SingleInstance, so every ServerManager refers to the same
                // service.
                return BaseService.SingleInstance;            
            }
        }


        public event EventHandler<Selnetix.Communication.MessageBagEventArgs<MessageBagHead, MessageBag<MessageBagHead>>> ServerMessageReceived;
        private void OnServerMessageReceived(MessageBagEventArgs<MessageBagHead, MessageBag<MessageBagHead>> e)
        {
            if (this.ServerMessageReceived != null)
            {
                this.ServerMessageReceived(this, e);
            }
        }

        public YKTCommunication ConnectTo(string ipAddress, int port)
        {
            // Address and port go to the ServerInfo constructor and are set again by the
            // initializer.
            YKTCommunication comm = new YKTCommunication(new ServerInfo(ipAddress, port) 
            { 
                ServerAddress = ipAddress, 
                ServerPort = port 
            });
            // BeginConnect is given an empty callback, so ConnectTo returns at once with a
            // communicator that may not be connected yet.
            comm.BeginConnect(() =>
            {
            });

            return comm;
        }
    }
}
