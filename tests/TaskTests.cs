/*
 * Tests NodeCanvas action and condition tasks for CoreGameKit and MasterAudio against a scene
 * built fresh for each test. The scene holds a MasterAudio with the buses Music and Sfx, two
 * playing groups under it and a playing playlist. Each task runs through Tick, which steps one
 * quarter-second frame and then executes the task once. A task that takes time therefore returns
 * Running until its time is covered. Assertions then read the bus, group and playlist flags.
 */
using DarkTonic.CoreGameKit;
using DarkTonic.MasterAudio;
using NodeCanvas.Framework;
using NodeCanvas.Tasks.CoreGameKit;
using NodeCanvas.Tasks.MasterAudioIntegration;
using ParadoxNotion;
using UnityEngine;
using Xunit;

public class TaskTests
{
    readonly MasterAudio audio;
    readonly GroupBus music, sfx;
    readonly MasterAudioGroup explosions, voices;
    readonly PlaylistController playlist;

    /// <summary>A MasterAudio with two buses and two playing groups, and a playing playlist.</summary>
    public TaskTests()
    {
        Engine.Clear();
        audio = new GameObject("MasterAudio").AddComponent<MasterAudio>();
        audio.groupBuses.Add(music = new GroupBus { busName = "Music" });
        audio.groupBuses.Add(sfx = new GroupBus { busName = "Sfx" });
        explosions = Scene.Child<MasterAudioGroup>(audio);
        explosions.name = "Explosions";
        voices = Scene.Child<MasterAudioGroup>(audio);
        voices.name = "Voices";
        playlist = new GameObject("Playlist").AddComponent<PlaylistController>();
        // Everything starts playing so that the stop tasks show a change.
        explosions.isPlaying = voices.isPlaying = playlist.isPlaying = true;
    }

    /// <summary>One frame of the node that runs the task.</summary>
    static Status Tick(ActionTask task, Component agent = null)
    {
        Engine.Frame(0.25f);
        // A null agent is passed when none is given, since the bus and global tasks take none.
        return task.ExecuteAction(agent != null ? agent.gameObject : null);
    }

    [Fact]
    public void SpawnItemSpawnsTheCountFromTheAgentsSpawner()
    {
        var spawner = new GameObject("Spawner").AddComponent<WaveSyncroPrefabSpawner>();
        // spawnCount 3 must produce 3 items from the agent's spawner.
        Assert.Equal(Status.Success, Tick(new SpawnItem { spawnCount = 3 }, spawner));
        Assert.Equal(3, spawner.itemsSpawned);
    }

    [Fact]
    public void TakeDamageHitsTheAgentsKillable()
    {
        var killable = new GameObject("Enemy").AddComponent<Killable>();
        killable.hitPoints = 10;
        Assert.Equal(Status.Success, Tick(new TakeDamage { damage = 4 }, killable));
        // 10 hit points less 4 damage leaves 6.
        Assert.Equal(6, killable.hitPoints);
    }

    [Fact]
    public void UnpauseWaveLetsTheWavesGoOn()
    {
        LevelSettings.wavesPaused = true;
        Assert.Equal(Status.Success, Tick(new UnpauseWave()));
        Assert.False(LevelSettings.wavesPaused);
    }

    [Fact]
    public void CheckWorldFloatComparesByTheOperationAndEqualityWithinTheThreshold()
    {
        new GameObject("Score").AddComponent<WorldVariable>().CurrentFloatValue = 10f;
        // The default operation is equality, and it allows a small tolerance: 10.04 counts as
        // equal to 10 but 10.1 does not.
        Assert.True(new CheckWorldFloat { variableName = "Score", value = 10.04f }.CheckCondition(null));
        Assert.False(new CheckWorldFloat { variableName = "Score", value = 10.1f }.CheckCondition(null));
        // 10 > 5 holds and 10 < 5 fails.
        Assert.True(new CheckWorldFloat { variableName = "Score", value = 5f, operation = CompareMethod.GreaterThan }.CheckCondition(null));
        Assert.False(new CheckWorldFloat { variableName = "Score", value = 5f, operation = CompareMethod.LessThan }.CheckCondition(null));
    }

    [Fact]
    public void BusTasksActOnTheNamedBusOrOnAllBuses()
    {
        var fade = new FadeBus { busName = "Music", volume = 0.5f, fadeTime = 0.5f };
        // A 0.5 second fade takes two Running frames and succeeds on the third. Only Music moves
        // to 0.5, and Sfx keeps 1.
        Assert.Equal(new[] { Status.Running, Status.Running, Status.Success }, new[] { Tick(fade), Tick(fade), Tick(fade) });
        Assert.Equal(new[] { 0.5f, 1f }, new[] { music.volume, sfx.volume });
        Assert.Equal(Status.Success, Tick(new PauseBus { allBuses = true }));
        Tick(new UnpauseBus { busName = "Sfx" });
        // All buses were paused, then only Sfx was unpaused.
        Assert.Equal(new[] { true, false }, new[] { music.isPaused, sfx.isPaused });
        Tick(new SoloBus { busName = "Music" });
        Assert.Equal(new[] { true, false }, new[] { music.isSoloed, sfx.isSoloed });
        music.isMuted = sfx.isMuted = true;
        Tick(new UnmuteBus { allBuses = true });
        // With allBuses set, both muted buses are unmuted.
        Assert.Equal(new[] { false, false }, new[] { music.isMuted, sfx.isMuted });
    }

    [Fact]
    public void TasksWithNeitherATargetNorAllFailAtInitWithTheirMessage()
    {
        var log = Scene.Log(() =>
        {
            // A volume is set but neither a bus name nor allBuses, so the task fails; likewise
            // StopAllSoundsOf has no group and SoloBus no bus name.
            Assert.Equal(Status.Failure, Tick(new FadeBus { volume = 0f }));
            Assert.Equal(Status.Failure, Tick(new StopAllSoundsOf()));
            Assert.Equal(Status.Failure, Tick(new SoloBus()));
        });
        Assert.Contains("Either check all AllBuses or specify a Bus Name", log);
        Assert.Contains("Either check all allGroups or specify a Group", log);
        Assert.Contains("busName is required", log);
        // The failed tasks must leave the volume and the playing group untouched.
        Assert.Equal(1f, music.volume);
        Assert.True(explosions.isPlaying);
    }

    [Fact]
    public void ToggleDuckingSetsMusicDucking()
    {
        Tick(new ToggleDucking { enableDucking = true });
        Assert.True(audio.EnableMusicDucking);
        Tick(new ToggleDucking { enableDucking = false });
        Assert.False(audio.EnableMusicDucking);
    }

    [Fact]
    public void EverythingTasksReachEveryGroupAndPlaylist()
    {
        // Groups and the playlist share AudioState, so one check covers all three.
        var everything = new AudioState[] { explosions, voices, playlist };
        Tick(new MuteEverything());
        Tick(new PauseEverything());
        Assert.All(everything, s => Assert.True(s.isMuted && s.isPaused));
        Tick(new UnmuteEverything());
        Tick(new UnpauseEverything());
        Assert.All(everything, s => Assert.False(s.isMuted || s.isPaused));
        Tick(new StopEverything());
        Assert.All(everything, s => Assert.False(s.isPlaying));
    }

    [Fact]
    public void GroupTasksActOnTheChosenGroupOrOnAllGroups()
    {
        // Only the chosen group stops.
        Tick(new StopAllSoundsOf { soundGroup = explosions });
        Assert.Equal(new[] { false, true }, new[] { explosions.isPlaying, voices.isPlaying });
        explosions.isSoloed = voices.isSoloed = true;
        Tick(new UnsoloGroup { soundGroup = voices });
        Assert.Equal(new[] { true, false }, new[] { explosions.isSoloed, voices.isSoloed });
        Tick(new UnsoloGroup { allGroups = true });
        Assert.False(explosions.isSoloed);
    }

    [Fact]
    public void MixerTasksReachTheGroupsAndNotThePlaylist()
    {
        Tick(new PauseMixer());
        // The mixer covers the groups, while the playlist keeps its state.
        Assert.Equal(new[] { true, true, false }, new[] { explosions.isPaused, voices.isPaused, playlist.isPaused });
        Tick(new UnpauseMixer());
        Assert.False(explosions.isPaused || voices.isPaused);
        Tick(new StopMixer());
        Assert.Equal(new[] { false, false, true }, new[] { explosions.isPlaying, voices.isPlaying, playlist.isPlaying });
    }

    [Fact]
    public void PlayPlaylistClipPlaysTheClipOnThatController()
    {
        Assert.Equal(Status.Success, Tick(new PlayPlaylistClip { playlistController = playlist, clipName = "Theme" }));
        Assert.Equal("Theme", playlist.currentClip);
    }

    [Fact]
    public void MasterVolumesMoveToTheTargetOverTheTime()
    {
        var mixer = new SetMasterMixerVolume { volume = 0f, time = 0.5f };
        var playlistVolume = new SetMasterPlaylistVolume { volume = 0.5f, time = 0.5f };
        audio.playlistVolume = 0f;
        // Tick steps the frame once for both tasks, so the playlist task is executed directly
        // within the same frame.
        Assert.Equal(new[] { Status.Running, Status.Running }, new[] { Tick(mixer), playlistVolume.ExecuteAction(null) });
        Assert.Equal(new[] { Status.Running, Status.Running }, new[] { Tick(mixer), playlistVolume.ExecuteAction(null) });
        // After two frames both volumes are halfway: the playlist goes from 0 toward 0.5 and
        // reaches 0.25, and the master volume reads 0.5 on its way to 0.
        Assert.Equal(new[] { 0.5f, 0.25f }, new[] { MasterAudio.MasterVolumeLevel, MasterAudio.PlaylistMasterVolume });
        Assert.Equal(new[] { Status.Success, Status.Success }, new[] { Tick(mixer), playlistVolume.ExecuteAction(null) });
        // On the third frame both tasks succeed at their targets.
        Assert.Equal(new[] { 0f, 0.5f }, new[] { MasterAudio.MasterVolumeLevel, MasterAudio.PlaylistMasterVolume });
    }
}
