/*
 * Fades MasterAudio's master volume to a target over a duration. The start level is read when the
 * action begins, then interpolated each frame until the duration runs out.
 */
using UnityEngine;
using ParadoxNotion.Design;
using NodeCanvas.Framework;
using DarkTonic.MasterAudio;

namespace NodeCanvas.Tasks.MasterAudioIntegration
{
    [Icon("MasterAudio")]
    [Category("Third Party/MasterAudio")]
    public class SetMasterMixerVolume : ActionTask
    {
        [SliderField(0,1)] public BBParameter<float> volume = 1;
        [SliderField(0, 1)] public BBParameter<float> time = 0.2f;

        private float original;

        protected override string info
        {
            get { return string.Format("Master Mixer Volume = {0}",volume); }
        }

        protected override void OnExecute()
        {
            original = MasterAudio.MasterVolumeLevel;
        }

        protected override void OnUpdate()
        {
            // For example, 0.5 to 1 over 0.2 s gives 0.75 at 0.1 s, and Lerp clamps the level once
            // past the end.
            MasterAudio.MasterVolumeLevel = Mathf.Lerp(original, volume.value, elapsedTime / time.value);
            if (elapsedTime >= time.value)
            {
                EndAction();
            }
        }

    }
}
