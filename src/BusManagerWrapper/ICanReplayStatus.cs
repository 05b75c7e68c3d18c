/*
 * COM dual interface with three bool-returning calls that prepare, start and stop a CAN replay.
 */
using System;
using ErrorModuleSupporter;
using System.Runtime.InteropServices;


namespace BusManagerWrapper
{
    [Guid("5D7A237B-D69F-4214-A245-7533A8EBE3C3")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ICanReplayStatus
    {
        bool PreStartCanReplay();
        bool StartCanReplay();
        bool StopCanReplay();
    }
}
