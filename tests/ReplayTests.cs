using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CanReplay;
using Xunit;

namespace BusManagerWrapper.Tests
{
    public class ReplayTests
    {
        /// <summary>Frames the loopback bus returns, waited for up to a few seconds.</summary>
        internal static uint[] Fetch(CANMMMonitorDAQ_4dNET.LoopbackCanBus bus, out uint[] lengthAndDir, out uint[] data1)
        {
            for (int i = 0; i < 100; i++)
            {
                int n = 0;
                object ids = null, times = null, lad = null, d1 = null, d2 = null;
                bus.GetNewMessages(ref n, ref ids, ref times, ref lad, ref d1, ref d2);
                if (n > 0) { lengthAndDir = (uint[])lad; data1 = (uint[])d1; return (uint[])ids; }
                Application.DoEvents();
                System.Threading.Thread.Sleep(50);
            }
            lengthAndDir = data1 = new uint[0];
            return new uint[0];
        }

        internal static string WriteCsv(string path)
        {
            // Header, then per message: id, direction, length, unique id, data 0-3, data 4-7, time, and five more fields.
            File.WriteAllLines(path, new[] {
                "MsgID,Direction,DataLen,CANUniqueID,MsgData1,MsgData2,Time,Deltatime,Dppf,Prio,Source,Ps",
                "291,1,2,1,513,0,0.100,0,0,0,0,0;",
                "1110,1,1,1,255,0,0.200,0.1,0,0,0,0" });
            return path;
        }

        [Fact]
        public void CsvAndVectorTracesReachTheBus()
        {
            using (Host host = new Host())
            {
                var bus = new CANMMMonitorDAQ_4dNET.LoopbackCanBus();
                string asc = host.File_("trace.asc");
                File.WriteAllLines(asc, new[] { "date Mon Jan 1", "0.100 1 1A2 Rx d 2 01 02", "0.150 1 18FF00x Tx d 1 7F" });
                foreach (string file in new[] { WriteCsv(host.File_("trace.csv")), asc })
                {
                    ReplayManager.instance.StartReplay(new CANReplayInfo { ControllerId = "7", FilterId = file, FileName = file, CANReplay = bus, IsFinished = true });
                    uint[] lad, data1;
                    uint[] ids = Fetch(bus, out lad, out data1);
                    if (file == asc)
                    {
                        Assert.Equal(new uint[] { 0x1A2, 0x18FF00 }, ids);
                        Assert.Equal(new uint[] { 0x0201, 0x7F }, data1);
                    }
                    else
                    {
                        Assert.Equal(new uint[] { 291, 1110 }, ids);
                        Assert.Equal(new uint[] { 513, 255 }, data1);
                    }
                    // Length in bits 1-8, the controller's unique id in bits 17-24.
                    Assert.Equal(2u, (lad[0] >> 1) & 0xFF);
                    Assert.Equal(7u, lad[1] >> 17);
                }
            }
        }

        [Fact]
        public void ParserRejectsUnknownExtensionAndMissingFile()
        {
            using (Host host = new Host())
            {
                File.WriteAllText(host.File_("trace.txt"), "x");
                Exception e = Assert.ThrowsAny<Exception>(() => CanReplayFileParser.GetParserObject(host.File_("trace.txt")));
                Assert.Equal(GUIResource.STR_CANREPLAY_FILEPARSER_InvalidExtension, e.Message);
                Assert.Throws<FileNotFoundException>(() => CanReplayFileParser.GetParserObject(host.File_("none.csv")));

                // Through a replay: the missing file is reported, and an empty list still goes to the bus.
                var bus = new CANMMMonitorDAQ_4dNET.LoopbackCanBus();
                ReplayManager.instance.StartReplay(new CANReplayInfo { ControllerId = "8", FilterId = "0", FileName = host.File_("none.csv"), CANReplay = bus });
                for (int i = 0; i < 100 && !host.Errors.Entries.Any(x => x.Id == DSErrorConstants.IDS_REPLAY_FILENOTFOUND_ERROR); i++)
                { Application.DoEvents(); System.Threading.Thread.Sleep(50); }
                Assert.Contains(host.Errors.Entries, x => x.Kind == "error" && x.Id == DSErrorConstants.IDS_REPLAY_FILENOTFOUND_ERROR);
            }
        }
    }
}
