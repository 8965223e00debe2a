/*
 * Feeds hand-built frames to CHandleMgrBase.ReceiveByte, a loopback socket to ClientNetMgr, and
 * byte arrays to MResult and CReadPacket. Each handler that Dispatch registers logs its id and the
 * first body int at offset 8, so the list shows what arrived and in which order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using MyGameConnect;
using Xunit;

/// <summary>The long connection's framing, the short reply's reading and CReadPacket.</summary>
public class WireTests
{
    // [int32 total length incl. the 8-byte header][int32 id][body], little-endian.
    static byte[] Frame(int id, params byte[] body)
    {
        return BitConverter.GetBytes(body.Length + 8).Concat(BitConverter.GetBytes(id)).Concat(body).ToArray();
    }

    static List<string> Dispatch(CHandleMgrBase mgr, params short[] ids)
    {
        var got = new List<string>();
        foreach (short id in ids)
        {
            mgr.RegistHandle(id, p => { got.Add(p.GetMessageID() + ":" + BitConverter.ToInt32(p.GetPacketByte(), 8)); return true; });
        }
        return got;
    }

    [Fact]
    public void ReceiveByteDispatchesWholeAndCoalescedFrames()
    {
        var mgr = new CHandleMgrBase();
        var got = Dispatch(mgr, 13, 14);
        byte[] one = Frame(13, BitConverter.GetBytes(5));
        Assert.Equal(0, mgr.ReceiveByte(one, (uint)one.Length));
        byte[] two = Frame(14, BitConverter.GetBytes(7)).Concat(Frame(13, BitConverter.GetBytes(9))).ToArray();
        mgr.ReceiveByte(two, (uint)two.Length);
        Assert.Equal(new[] { "13:5", "14:7", "13:9" }, got);
    }

    [Fact]
    public void AFrameWithNoHandlerIsSkippedAndTheNextStillArrives()
    {
        var mgr = new CHandleMgrBase();
        var got = Dispatch(mgr, 16);
        // Id 99 has no handler; its length still lets the manager skip its 12 bytes and reach the
        // frame for 16.
        byte[] data = Frame(99, 1, 2, 3, 4).Concat(Frame(16, BitConverter.GetBytes(3))).ToArray();
        mgr.ReceiveByte(data, (uint)data.Length);
        Assert.Equal(new[] { "16:3" }, got);
    }

    [Fact]
    public void EnteringATableStopsReadingUntilTheSceneStarts()
    {
        var mgr = new CHandleMgrBase();
        var got = Dispatch(mgr, 30, 31);
        // Read is static and shared between tests, so it is set here rather than assumed. After
        // the frame with id 30 is handled, Read is false, ReceiveByte returns 10, and the frame
        // with id 31 in the same buffer is not dispatched.
        ClientNetMgr.Read = true;
        byte[] data = Frame(30, BitConverter.GetBytes(12345)).Concat(Frame(31, BitConverter.GetBytes(1))).ToArray();
        Assert.Equal(10, mgr.ReceiveByte(data, (uint)data.Length));
        Assert.False(ClientNetMgr.Read);
        Assert.Equal(new[] { "30:12345" }, got);
    }

    [Fact]
    public void ABrokenLengthDropsTheBufferAndACutFrameWaitsForItsRest()
    {
        var mgr = new CHandleMgrBase();
        var got = Dispatch(mgr, 13);
        // A length of 2 is smaller than the 8-byte header, so this buffer is expected to return 1
        // and be dropped.
        byte[] shortLength = BitConverter.GetBytes(2).Concat(BitConverter.GetBytes(13)).ToArray();
        Assert.Equal(1, mgr.ReceiveByte(shortLength, 8));
        byte[] cut = Frame(13, BitConverter.GetBytes(5));
        // The 12-byte frame cut after 10 bytes returns 0 and dispatches nothing; its last 2 bytes
        // complete it, and the later whole frame arrives too.
        Assert.Equal(0, mgr.ReceiveByte(cut.Take(10).ToArray(), 10));
        Assert.Empty(got);
        mgr.ReceiveByte(cut.Skip(10).ToArray(), 2);
        byte[] good = Frame(13, BitConverter.GetBytes(6));
        mgr.ReceiveByte(good, (uint)good.Length);
        Assert.Equal(new[] { "13:5", "13:6" }, got);
    }

    [Fact]
    public void PacketsSplitAcrossReadsOfTheGateConnectionArriveWhole()
    {
        var mgr = new CHandleMgrBase();
        var got = Dispatch(mgr, 13, 14);
        var net = new ClientNetMgr();
        net.SetClientSendDataMgr(new ClientSendDataBase(), mgr);
        ClientNetMgr.Read = true;
        // Port 0 lets the system choose a free port. NoDelay sends each small write on its own,
        // and the pause before each Update lets that read arrive, so the client meets each split
        // as written.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        net.StartConnect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
        using (var server = listener.AcceptTcpClient())
        {
            server.NoDelay = true;
            byte[] a = Frame(13, BitConverter.GetBytes(5)), b = Frame(14, BitConverter.GetBytes(7)), c = Frame(13, BitConverter.GetBytes(9));
            // A whole packet and the start of the next; that packet's rest; a read shorter than its packet; its rest.
            foreach (byte[] read in new[] { a.Concat(b.Take(6)).ToArray(), b.Skip(6).ToArray(), c.Take(6).ToArray(), c.Skip(6).ToArray() })
            {
                server.GetStream().Write(read, 0, read.Length);
                Thread.Sleep(300);
                net.Update();
            }
        }
        net.StopConnect();
        listener.Stop();
        Assert.Equal(new[] { "13:5", "14:7", "13:9" }, got);
    }

    [Fact]
    public void MResultSucceedsOnlyWhenTheWholeReplyArrived()
    {
        // The reply is 16 bytes: the 8-byte header, an error code of 2 and a value of 77; four
        // bytes short, the same reply must fail.
        byte[] reply = Frame(1, BitConverter.GetBytes(2).Concat(BitConverter.GetBytes(77)).ToArray());
        var whole = new MResult(reply, reply.Length);
        Assert.True(whole.isSuccess());
        Assert.Equal(2, whole.errorCodeID);
        Assert.Equal(77, BitConverter.ToInt32(whole.data, 4));
        Assert.False(new MResult(reply, reply.Length - 4).isSuccess());
    }

    [Fact]
    public void CReadPacketReadsFieldsInOrderAndNothingPastTheLength()
    {
        // The body is an int 42, a byte 7 and a string stored as a length byte 3 followed by abc,
        // giving a 17-byte frame followed by four stray bytes.
        byte[] body = BitConverter.GetBytes(42).Concat(new byte[] { 7, 3, (byte)'a', (byte)'b', (byte)'c' }).ToArray();
        var packet = new CReadPacket(Frame(50, body).Concat(new byte[] { 9, 9, 9, 9 }).ToArray());
        Assert.Equal(50, packet.GetMessageID());
        // Reading starts past the 8-byte header; the last read, at offset 17, must return 0 rather
        // than the trailing 9s.
        int pos = 8;
        Assert.Equal(42, packet.ReadInt(ref pos));
        Assert.Equal(7, packet.ReadByte(ref pos));
        Assert.Equal("abc", packet.ReadString(ref pos));
        Assert.Equal(0, packet.ReadInt(ref pos));
    }
}
