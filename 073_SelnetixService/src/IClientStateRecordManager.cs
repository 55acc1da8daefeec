/*
 * Defines a source of client connection records that raises events as records are added or removed
 * and can return the current list.
 */
using System;
using System.Collections.Generic;


namespace Selnetix.Service
{
    public interface IClientStateRecordManager
    {
        event EventHandler<ClientStateRecordEventArgs> ClientStateRecordAdded;
        event EventHandler<ClientStateRecordEventArgs> ClientStateRecordRemoved;

        List<ClientStateRecord> GetClientStateRecordList();
    }
}
