/*
 * Fades MasterAudio's playlist master volume toward a target across the given seconds, lerping
 * each frame from the level read when the action started.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
using ParadoxNotion.Design;
using NodeCanvas.Framework;

namespace NodeCanvas.Tasks.MasterAudioIntegration
{
    [Category("Third Party/MasterAudio")]
    [Icon("MasterAudio")]
    public class SetMasterPlaylistVolume : ActionTask
    {
        [SliderField(0, 1)] public BBParameter<float> volume = 1;
        [SliderField(0, 1)] public BBParameter<float> time = 0.2f;

        private float original;

        protected override string info
        {
            get { return string.Format("Master Playlist Volume = {0}",volume); }
        }

        protected override void OnExecute()
        {
            // The start level is read only once, so each frame interpolates from a fixed start
            // rather than from the level the previous frame already moved.
            original = MasterAudio.PlaylistMasterVolume;
        }

        protected override void OnUpdate()
        {
            MasterAudio.PlaylistMasterVolume = Mathf.Lerp(original, volume.value, elapsedTime / time.value);
            if (elapsedTime >= time.value)
            {
                EndAction();
            }
        }
    }
}
