/*
 * Wraps the CeVIO Talk remote service behind static methods that pass only structs, strings,
 * numbers and flags. Host methods forward straight to ServiceControl. Talker methods take a
 * TalkDataStructure and build a new Talker from it through GetTalkerAndSet, then read from it,
 * speak with it or write a wave file with it. GetTalker works the other way, filling the structure
 * from a cast's current settings. Lists come back as out arrays of structs, with their length as
 * the return value.
 */
using CeVIO.Talk.RemoteService;

namespace CeVIOJava
{
    public class CeVIOController
    {
        public delegate bool ResultCallBack(bool isSuccsessed, bool IsCompleted);

        /// <summary>
        /// Flat copy of a cast name and four voice parameters, filled by GetTalker and applied by
        /// GetTalkerAndSet.
        /// </summary>
        public struct TalkDataStructure
        {
            public string     cast;
            public uint      speed;
            public uint     volume;
            public uint      alpha;
            public uint  toneScale;
        }

        public struct TalkerComponentStructure
        {
            public string id;
            public string name;
            public uint  value;
        }

        public struct StringArrayStructure
        {
            public string name;
        }

        private static Talker currentTalker = null;


        public static string HostVersion()
        {
            return ServiceControl.HostVersion.ToString();
        }

        public static bool IsHostStarted()
        {
            return ServiceControl.IsHostStarted;
        }

        public static HostStartResult StartHost(bool noWait)
        {
            return ServiceControl.StartHost(noWait);
        }

        public static void CloseHost(HostCloseMode mode)
        {
            ServiceControl.CloseHost(mode);
        }

        /// <summary>
        /// Applies data to a new talker, then copies each component's id, name and value into
        /// array. With no components the result is an empty array and 0.
        /// </summary>
        public static int GetComponents(TalkDataStructure data, out TalkerComponentStructure[] array)
        {
            var pTalker = GetTalkerAndSet(data);
            var components = pTalker.Components;
            array = new TalkerComponentStructure[components.Length];

            for (int i = 0; i < components.Length; ++i)
            {
                var component = components[i];

                array[i].id    = component.Id;
                array[i].name  = component.Name;
                array[i].value = component.Value;
            }

            return array.Length;
        }

        /// <summary>
        /// Wraps each available cast name in its own struct, so the list travels as a struct array.
        /// </summary>
        public static int AvailableCasts(out StringArrayStructure[] array)
        {
            var casts = TalkerAgent.AvailableCasts;
            array = new StringArrayStructure[casts.Length];

            for (int i = 0; i < casts.Length; ++i)
            {
                array[i].name = casts[i];
            }

            return array.Length;
        }

        public static bool OutputWaveToFile(TalkDataStructure data, string text, string path)
        {
            var pTalker = GetTalkerAndSet(data);
            return pTalker.OutputWaveToFile(text, path);
        }

        public static void Speak(TalkDataStructure data, string text, bool wait)
        {
            var pTalker = GetTalkerAndSet(data);
            var pSpeakState = pTalker.Speak(text);

            // When wait is false, the method returns as soon as Speak does and does not wait on
            // the returned state.
            if (wait == true)
                pSpeakState.Wait();

            return;
        }

        public static void GetTalker(string cast, out TalkDataStructure data)
        {
            var pTalker = new Talker(cast);
            data = new TalkDataStructure();

            data.cast      = pTalker.Cast;
            data.speed     = pTalker.Speed;
            data.volume    = pTalker.Volume;
            data.alpha     = pTalker.Alpha;
            data.toneScale = pTalker.ToneScale;
        }

        /// <summary>
        /// Every talker operation goes through here, so the struct's parameters are applied to a
        /// fresh Talker before each action.
        /// </summary>
        private static Talker GetTalkerAndSet(TalkDataStructure data)
        {
            var pTalker = new Talker(data.cast);
            pTalker.Speed     = data.speed;
            pTalker.Volume    = data.volume;
            pTalker.Alpha     = data.alpha;
            pTalker.ToneScale = data.toneScale;
            return pTalker;
        }

        /// <summary>
        /// Builds and configures a Talker, then keeps no reference to it.
        /// </summary>
        public static void SetTalker(TalkDataStructure data)
        {
            GetTalkerAndSet(data);
        }
    }
}
