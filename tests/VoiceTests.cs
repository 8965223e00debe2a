/*
 * Seat 0 holds the record button for a given time, and the other seats must hear the clip while
 * the server's output shows the upload.
 */
using Xunit;

/// <summary>Voice chat at the table: record, compress, sign, upload, relay, download, play.</summary>
public class VoiceTests
{
    /// <summary>
    /// A hold of 2.5 seconds is heard as a 3s clip and a hold of 31 as 30s; the longer case is
    /// given 60 seconds to arrive.
    /// </summary>
    [Theory]
    [InlineData("2.5", "3s", 30)]
    [InlineData("31", "30s", 60)]
    public void AVoiceMessageIsHeardAtTheOtherSeatsForAtMost30Seconds(string held, string heard, int seconds)
    {
        using (var t = new Table(hei3: false))
        {
            t.Players[0].Send("press UI_PlayGame/rightview/record " + held);
            t.Players[1].Expect("[audio] play newClip " + heard, seconds);
            t.Players[2].Expect("[audio] play newClip " + heard, seconds);
            Assert.Contains("http POST http://upload.example/pdk/upload.php", t.Server.Output);
        }
    }

    [Fact]
    public void ARecordingUnderTwoSecondsIsNotSent()
    {
        using (var t = new Table(hei3: false))
        {
            t.Players[0].Send("press UI_PlayGame/rightview/record 1");
            t.Players[0].Until("UI_Message", "请至少录音两秒哦");
            Assert.DoesNotContain("upload.php", t.Server.Output);
        }
    }
}
