// Stand-in for the speech-synthesis host's API, with only the members the controller calls.
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace CeVIO.Talk.RemoteService
{
    public enum HostStartResult { Succeeded }

    public enum HostCloseMode { Default }

    public static class ServiceControl
    {
        /// <summary>
        /// Reports this assembly's version, not the version of an installed host as the real
        /// property does.
        /// </summary>
        public static Version HostVersion => typeof(ServiceControl).Assembly.GetName().Version;

        public static bool IsHostStarted { get; private set; }

        /// <summary>
        /// noWait is ignored and nothing is launched: the flag is set and Succeeded is always
        /// returned, whereas the real StartHost starts the CeVIO host process and can report
        /// failure results.
        /// </summary>
        public static HostStartResult StartHost(bool noWait)
        {
            IsHostStarted = true;
            return HostStartResult.Succeeded;
        }

        public static void CloseHost(HostCloseMode mode) => IsHostStarted = false;
    }

    public static class TalkerAgent
    {
        // Each cast an installed host would hold, then its emotions.
        internal static readonly string[][] Casts =
        {
            new[] { "Mia", "Normal", "Happy", "Angry" },
            new[] { "Leo", "Calm", "Sad" },
        };

        public static string[] AvailableCasts => ServiceControl.IsHostStarted
            ? Casts.Select(cast => cast[0]).ToArray()
            : throw new InvalidOperationException("The host is not started.");
    }

    public class Talker
    {
        public string Cast;
        public uint Speed = 50, Volume = 50, Alpha = 50, ToneScale = 50;
        public (string Id, string Name, uint Value)[] Components;

        public Talker(string cast)
        {
            if (!TalkerAgent.AvailableCasts.Contains(cast))
                throw new ArgumentException("Unknown cast: " + cast);
            Cast = cast;
            Components = TalkerAgent.Casts.First(c => c[0] == cast).Skip(1)
                .Select((name, i) => (i.ToString(), name, i == 0 ? 100u : 0))
                .ToArray();
        }

        public Task Speak(string text)
        {
            Console.WriteLine(Cast + ": " + text);
            return Task.Delay(Milliseconds(text));
        }

        // 16-bit mono PCM at 8000 Hz, as long as the speech and as loud as Volume.
        public bool OutputWaveToFile(string text, string path)
        {
            int bytes = Milliseconds(text) * 16;
            try
            {
                using (var writer = new BinaryWriter(File.Create(path)))
                {
                    writer.Write("RIFF".ToCharArray());
                    writer.Write(36 + bytes);
                    writer.Write("WAVEfmt ".ToCharArray());
                    foreach (int field in new[] { 16, 1 | 1 << 16, 8000, 16000, 2 | 16 << 16 })
                        writer.Write(field);
                    writer.Write("data".ToCharArray());
                    writer.Write(bytes);
                    for (int i = 0; i < bytes / 2; ++i)
                        writer.Write((short)(Math.Min(Volume, 100) * 300 * Math.Sin(i * 0.3)));
                }
                return true;
            }
            catch (IOException)
            {
                return false;
            }
        }

        private int Milliseconds(string text) => (int)(text.Length * 400 / (50 + Speed));
    }
}
