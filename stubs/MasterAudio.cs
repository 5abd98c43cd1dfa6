// Stand-in for MasterAudio: not the audio engine, no sound plays. It keeps the state that its calls change,
// for the engine's part to read: its buses, its MasterAudioGroup children and the scene's PlaylistControllers.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    /// <summary>What a sound group or a playlist is doing.</summary>
    public class AudioState : MonoBehaviour
    {
        public bool isPlaying, isPaused, isMuted;

        internal void Stop() { isPlaying = isPaused = false; }
    }

    public class MasterAudioGroup : AudioState
    {
        public bool isSoloed;
    }

    public class PlaylistController : AudioState
    {
        public string currentClip;
    }

    public class GroupBus
    {
        public string busName;
        public float volume = 1f;
        public bool isPaused, isSoloed, isMuted;
    }

    public class MasterAudio : MonoBehaviour
    {
        public bool EnableMusicDucking;
        public float masterVolume = 1f, playlistVolume = 1f;
        public List<GroupBus> groupBuses = new List<GroupBus>();

        public static MasterAudio Instance { get { return FindObjectOfType<MasterAudio>(); } }

        public static float MasterVolumeLevel
        {
            get { return Instance.masterVolume; }
            set { Instance.masterVolume = value; }
        }

        public static float PlaylistMasterVolume
        {
            get { return Instance.playlistVolume; }
            set { Instance.playlistVolume = value; }
        }

        public static List<string> RuntimeBusNames { get { return Instance.groupBuses.Select(b => b.busName).ToList(); } }
        public static List<string> RuntimeSoundGroupNames { get { return Groups.Select(g => g.name).ToList(); } }

        static IEnumerable<MasterAudioGroup> Groups
        {
            get
            {
                var holder = Instance.transform;
                for (int i = 0; i < holder.childCount; i++)
                {
                    var group = holder.GetChild(i).GetComponent<MasterAudioGroup>();
                    if (group != null) yield return group;
                }
            }
        }

        static IEnumerable<AudioState> Everything { get { return Groups.Concat<AudioState>(Engine.Active<PlaylistController>()); } }
        static GroupBus Bus(string busName) { return Instance.groupBuses.First(b => b.busName == busName); }
        static MasterAudioGroup Group(string groupName) { return Groups.First(g => g.name == groupName); }

        public static void FadeBusToVolume(string busName, float newVolume, float fadeTime) { Bus(busName).volume = newVolume; }
        public static void PauseBus(string busName) { Bus(busName).isPaused = true; }
        public static void UnpauseBus(string busName) { Bus(busName).isPaused = false; }
        public static void SoloBus(string busName) { Bus(busName).isSoloed = true; }
        public static void UnmuteBus(string busName) { Bus(busName).isMuted = false; }
        public static void StopAllOfSound(string groupName) { Group(groupName).Stop(); }
        public static void UnsoloGroup(string groupName) { Group(groupName).isSoloed = false; }

        public static void PauseMixer() { foreach (var group in Groups) group.isPaused = true; }
        public static void StopMixer() { foreach (var group in Groups) group.Stop(); }
        public static void UnpauseMixer() { foreach (var group in Groups) group.isPaused = false; }

        public static void MuteEverything() { foreach (var state in Everything) state.isMuted = true; }
        public static void PauseEverything() { foreach (var state in Everything) state.isPaused = true; }
        public static void StopEverything() { foreach (var state in Everything) state.Stop(); }
        public static void UnmuteEverything() { foreach (var state in Everything) state.isMuted = false; }
        public static void UnpauseEverything() { foreach (var state in Everything) state.isPaused = false; }

        public static void TriggerPlaylistClip(string playlistControllerName, string clipName)
        {
            var controller = Engine.Active<PlaylistController>().First(p => p.name == playlistControllerName);
            controller.currentClip = clipName;
            controller.isPlaying = true;
            controller.isPaused = false;
        }
    }
}
