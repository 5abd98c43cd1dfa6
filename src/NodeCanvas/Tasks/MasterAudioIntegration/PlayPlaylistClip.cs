/*
 * Action task that asks MasterAudio to play a named clip on a playlist controller, then finishes
 * in the same call without waiting for playback.
 */
using DarkTonic.MasterAudio;
using UnityEngine;
using ParadoxNotion.Design;
using NodeCanvas.Framework;

namespace NodeCanvas.Tasks.MasterAudioIntegration
{
    [Category("Third Party/MasterAudio/Playlist")]
    [Icon("MasterAudio")]
    public class PlayPlaylistClip : ActionTask
    {
        [RequiredField] public BBParameter<PlaylistController> playlistController;
        [RequiredField] public BBParameter<string> clipName;

        protected override string info
        {
            get { return string.Format("Play Clip {0} in {1}", clipName, playlistController); }
        }

        protected override void OnExecute()
        {
            // The controller is handed to MasterAudio by its object name, not by reference.
            MasterAudio.TriggerPlaylistClip(playlistController.value.name, clipName.value);
            EndAction();
        }
    }
}
