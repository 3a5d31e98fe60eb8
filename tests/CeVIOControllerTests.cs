/*
 * xUnit tests drive the static controller methods over the RemoteService types, from host start
 * and close through cast listing, settings, components, speech and wave output. Host state and the
 * casts field are static and shared, so parallel test runs are turned off to keep one test from
 * closing the host under another.
 */
using System;
using System.IO;
using CeVIO.Talk.RemoteService;
using Xunit;
using static CeVIOJava.CeVIOController;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class CeVIOControllerTests
{
    private static StringArrayStructure[] casts;

    /// <summary>
    /// Starts the host first because listing casts throws while it is closed, and refills casts for
    /// the caller's later checks.
    /// </summary>
    private static TalkDataStructure Cast(int index)
    {
        StartHost(false);
        AvailableCasts(out casts);
        GetTalker(casts[index].name, out var data);
        return data;
    }

    [Fact]
    public void HostStartsReportsVersionAndCloses()
    {
        Assert.Equal(HostStartResult.Succeeded, StartHost(true));
        Assert.True(IsHostStarted());
        Assert.Equal(ServiceControl.HostVersion.ToString(), HostVersion());
        CloseHost(HostCloseMode.Default);
        Assert.False(IsHostStarted());
    }

    [Fact]
    public void AvailableCastsCountsItsArray()
    {
        Cast(0);
        Assert.Equal(AvailableCasts(out _), casts.Length);
    }

    [Fact]
    public void GetTalkerReadsStartingSettings()
    {
        var data = Cast(1);
        Assert.Equal(casts[1].name, data.cast);
        Assert.Equal(new uint[] { 50, 50, 50, 50 }, new[] { data.speed, data.volume, data.alpha, data.toneScale });
    }

    [Fact]
    public void GetComponentsListsTheCastsEmotions()
    {
        int count = GetComponents(Cast(0), out var components);
        Assert.Equal(count, components.Length);
        Assert.Contains(components, c => c.id != null && c.name != null && c.value > 0);
    }

    [Fact]
    public void SetTalkerAppliesSettings()
    {
        var data = Cast(0);
        SetTalker(data);
        data.cast = "Nobody";
        Assert.Throws<ArgumentException>(() => SetTalker(data));
    }

    [Fact]
    public void SpeakPrintsCastAndTextWithAndWithoutWaiting()
    {
        var data = Cast(0);
        string text = new string('a', 200);
        var output = new StringWriter();
        Console.SetOut(output);
        var clock = System.Diagnostics.Stopwatch.StartNew();
        Speak(data, text, false);
        // At speed 50 the Talker delays 200 * 400 / (50 + 50) = 800 ms, so the call that does not
        // wait must return under 400 ms and the waiting one must push elapsed time to 700 ms or
        // more, leaving slack.
        Assert.True(clock.ElapsedMilliseconds < 400);
        Speak(data, text, true);
        Assert.True(clock.ElapsedMilliseconds >= 700);
        string line = data.cast + ": " + text + Environment.NewLine;
        Assert.Equal(line + line, output.ToString());
    }

    [Fact]
    public void OutputWaveToFileWritesShorterWaveAtHigherSpeed()
    {
        var data = Cast(0);
        string path = Path.GetTempFileName();
        Assert.True(OutputWaveToFile(data, "Hello there", path));
        byte[] slow = File.ReadAllBytes(path);
        data.speed = 100;
        OutputWaveToFile(data, "Hello there", path);
        byte[] fast = File.ReadAllBytes(path);
        File.Delete(path);
        Assert.Matches("^RIFF....WAVEfmt ", System.Text.Encoding.Latin1.GetString(slow));
        // Eleven characters give 4400 / 100 = 44 ms, or 704 data bytes, at speed 50, but 4400 /
        // 150 = 29 ms, or 464 bytes, at speed 100, after the same 44-byte header.
        Assert.True(fast.Length < slow.Length);
    }

    [Fact]
    public void ErrorPathsAreRefused()
    {
        var data = Cast(0);
        // The relative folder does not exist, so File.Create throws DirectoryNotFoundException, an
        // IOException that the Talker turns into false.
        Assert.False(OutputWaveToFile(data, "Hi", "missing/a.wav"));
        CloseHost(HostCloseMode.Default);
        Assert.Throws<InvalidOperationException>(() => AvailableCasts(out _));
    }
}
