/*
 * NodeCanvas action tasks that forward to MasterAudio's static API for buses, ducking, groups, the
 * mixer and all audio. Most tasks make one call, or one call per runtime bus or sound-group name
 * when their all-flag is set, then end in the same execution. FadeBus alone stays running until
 * its fade time has passed. Tasks with an all-flag check in OnInit that either the flag is set or
 * a name or group is given, and their info strings show the chosen target in the graph editor.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

using UnityEngine;

using DarkTonic.MasterAudio;

namespace NodeCanvas.Tasks.MasterAudioIntegration
{
	[Category("Third Party/MasterAudio/Bus")]
	[Icon("MasterAudio", false)]
	public class FadeBus : ActionTask
	{
		/// <summary>
		/// When true, busName is ignored and every name in MasterAudio.RuntimeBusNames is faded.
		/// </summary>
		public bool allBuses;
		public BBParameter<string> busName;
		/// <summary>
		/// Target volume, limited by the inspector slider to 0–1.
		/// </summary>
		[SliderField(0, 1)] public BBParameter<float> volume = 1;
		/// <summary>
		/// Fade duration in seconds, which is also how long the task keeps running; the slider
		/// limits it to 0–1.
		/// </summary>
		[SliderField(0, 1)] public BBParameter<float> fadeTime = 0.2f;

		protected override string info{
			get{ return "Fade Bus " + (allBuses ? "All" : busName.ToString()) + " to " + volume; }
		}

		protected override string OnInit(){
			// A non-null string from OnInit is reported as an initialization error, so a bus name
			// is required only when allBuses is off.
			if (!allBuses && busName.isNull){ return "Either check all AllBuses or specify a Bus Name"; }
			return null;
		}

		/// <summary>
		/// This only starts the fades and does not end the action; OnUpdate finishes it once the
		/// fade time has passed.
		/// </summary>
		protected override void OnExecute(){
			if (allBuses){
				foreach (var _busName in MasterAudio.RuntimeBusNames){
					MasterAudio.FadeBusToVolume(_busName, volume.value, fadeTime.value);
				}
			} else {
				MasterAudio.FadeBusToVolume(busName.value, volume.value, fadeTime.value);
			}
		}

		protected override void OnUpdate(){
			// With fadeTime 0.2, the action ends on the first update where elapsedTime reaches 0.2
			// seconds; with 0 it ends on the first update.
			if(elapsedTime >= fadeTime.value){
				EndAction();
			}
		}
	}

	[Category("Third Party/MasterAudio/Bus")]
	[Icon("MasterAudio", false)]
	public class PauseBus : ActionTask
	{
		public bool allBuses;
		public BBParameter<string> busName;

		protected override string info{
			get{ return "Pause Bus " + (allBuses ? "All" : busName.ToString()); }
		}

		protected override string OnInit(){
			if (!allBuses && busName.isNull){ return "Either check all AllBuses or specify a Bus Name"; }
			return null;
		}

		protected override void OnExecute(){
			if (allBuses){
				// Each runtime bus is paused by name, one call per bus.
				foreach (var _busName in MasterAudio.RuntimeBusNames){
					MasterAudio.PauseBus(_busName);
				}
			} else {
				MasterAudio.PauseBus(busName.value);
			}
			EndAction();
		}
	}

	[Category("Third Party/MasterAudio/Bus")]
	[Icon("MasterAudio", false)]
	public class SoloBus : ActionTask
	{
		/// <summary>
		/// RequiredField makes the editor demand a bus name; unlike the other bus tasks there is no
		/// all-buses option and no OnInit check.
		/// </summary>
		[RequiredField]
		public BBParameter<string> busName;

		protected override string info{
			get{ return "Solo Bus " + busName.ToString(); }
		}

		protected override void OnExecute(){
			MasterAudio.SoloBus(busName.value);
			EndAction();
		}
	}

	[Category("Third Party/MasterAudio/Bus")]
	[Icon("MasterAudio", false)]
	public class UnmuteBus : ActionTask
	{
		public bool allBuses;
		public BBParameter<string> busName;

		protected override string info{
			get{ return "Unmute Bus " + (allBuses ? "All" : busName.ToString()); }
		}

		protected override string OnInit(){
			if (!allBuses && busName.isNull){ return "Either check all AllBuses or specify a Bus Name"; }
			return null;
		}

		protected override void OnExecute(){
			if (allBuses){
				foreach (var _busName in MasterAudio.RuntimeBusNames){
					MasterAudio.UnmuteBus(_busName);
				}
			} else {
				MasterAudio.UnmuteBus(busName.value);
			}
			EndAction();
		}
	}

	[Category("Third Party/MasterAudio/Bus")]
	[Icon("MasterAudio", false)]
	public class UnpauseBus : ActionTask
	{
		public bool allBuses;
		public BBParameter<string> busName;

		protected override string info{
			get{ return "Upause Bus " + (allBuses ? "All" : busName.ToString()); }
		}

		protected override string OnInit(){
			if (!allBuses && busName.isNull){ return "Either check all AllBuses or specify a Bus Name"; }
			return null;
		}

		protected override void OnExecute(){
			if (allBuses){
				foreach (var _busName in MasterAudio.RuntimeBusNames){
					MasterAudio.UnpauseBus(_busName);
				}
			} else {
				MasterAudio.UnpauseBus(busName.value);
			}
			EndAction();
		}
	}

	[Category("Third Party/MasterAudio/Ducking")]
	[Icon("MasterAudio", false)]
	public class ToggleDucking : ActionTask
	{
		/// <summary>
		/// A blackboard-bound bool whose current value is read each time the task executes.
		/// </summary>
		public BBParameter<bool> enableDucking;

		protected override string info{
			get{ return "Set Ducking to " + enableDucking; }
		}

		protected override void OnExecute(){
			// Writes the property on MasterAudio.Instance rather than calling a static method.
			MasterAudio.Instance.EnableMusicDucking = enableDucking.value;
			EndAction();
		}
	}

	[Category("Third Party/MasterAudio/Everything")]
	[Icon("MasterAudio", false)]
	public class MuteEverything : ActionTask
	{
		protected override void OnExecute(){
			// The Everything tasks take no parameters; each makes one static call and ends
			// immediately.
			MasterAudio.MuteEverything();
			EndAction();
		}
	}

	[Category("Third Party/MasterAudio/Everything")]
	[Icon("MasterAudio", false)]
	public class PauseEverything : ActionTask
	{
		protected override void OnExecute(){
			MasterAudio.PauseEverything();
			EndAction();
		}
	}

	[Category("Third Party/MasterAudio/Everything")]
	[Icon("MasterAudio", false)]
	public class StopEverything : ActionTask
	{
		protected override void OnExecute(){
			MasterAudio.StopEverything();
			EndAction();
		}
	}

	[Category("Third Party/MasterAudio/Everything")]
	[Icon("MasterAudio", false)]
	public class UnmuteEverything : ActionTask
	{
		protected override void OnExecute(){
			MasterAudio.UnmuteEverything();
			EndAction();
		}
	}

	[Category("Third Party/MasterAudio/Everything")]
	[Icon("MasterAudio", false)]
	public class UnpauseEverything : ActionTask
	{
		protected override void OnExecute(){
			MasterAudio.UnpauseEverything();
			EndAction();
		}
	}

	[Category("Third Party/MasterAudio/Group")]
	[Icon("MasterAudio", false)]
	public class StopAllSoundsOf : ActionTask
	{
		public bool allGroups;
		/// <summary>
		/// Holds a group object; only its name is passed to MasterAudio.
		/// </summary>
		public BBParameter<MasterAudioGroup> soundGroup;

		protected override string info{
			get{ return "Stop Sounds of " + (allGroups ? "All Groups" : soundGroup.ToString()); }
		}

		protected override string OnInit(){
			if (!allGroups &&  soundGroup.isNull){ return "Either check all allGroups or specify a Group"; }
			return null;
		}

		protected override void OnExecute(){
			if (allGroups){
				// Iterates the sound-group names known at runtime, not the soundGroup field.
				foreach (var _soundGroup in MasterAudio.RuntimeSoundGroupNames){
					MasterAudio.StopAllOfSound(_soundGroup);
				}
			} else {
				// The group object's name serves as the sound-group identifier for StopAllOfSound.
				MasterAudio.StopAllOfSound(soundGroup.value.name);
			}
			EndAction();
		}
	}

	[Category("Third Party/MasterAudio/Group")]
	[Icon("MasterAudio", false)]
	public class UnsoloGroup : ActionTask
	{
		public bool allGroups;
		public BBParameter<MasterAudioGroup> soundGroup;

		protected override string info{
			get{ return "Unsolo Group " + (allGroups ? "All" : soundGroup.ToString()); }
		}

		protected override string OnInit(){
			if (!allGroups &&  soundGroup.isNull){ return "Either check all allGroups or specify a Group"; }
			return null;
		}

		protected override void OnExecute(){
			if (allGroups){
				foreach (var _soundGroup in MasterAudio.RuntimeSoundGroupNames){
					MasterAudio.UnsoloGroup(_soundGroup);
				}
			} else {
				// The same name lookup as StopAllSoundsOf: UnsoloGroup receives the group object's
				// name.
				MasterAudio.UnsoloGroup(soundGroup.value.name);
			}
			EndAction();
		}
	}

	[Category("Third Party/MasterAudio/Mixer")]
	[Icon("MasterAudio", false)]
	public class PauseMixer : ActionTask
	{
		/// <summary>
		/// The mixer tasks take no parameters and end right after their single call.
		/// </summary>
		protected override void OnExecute(){
			MasterAudio.PauseMixer();
			EndAction();
		}
	}

	[Category("Third Party/MasterAudio/Mixer")]
	[Icon("MasterAudio", false)]
	public class StopMixer : ActionTask
	{
		protected override void OnExecute(){
			MasterAudio.StopMixer();
			EndAction();
		}
	}

	[Category("Third Party/MasterAudio/Mixer")]
	[Icon("MasterAudio", false)]
	public class UnpauseMixer : ActionTask
	{
		protected override void OnExecute(){
			MasterAudio.UnpauseMixer();
			EndAction();
		}
	}
}
