/*
 * Checks that SoundManager plays a registered clip for its length, raises SoundComplete exactly
 * once when it ends, and that StopAll ends every playing sound without raising it. Each test
 * resets the scene, seeds Random and resets the SoundManager before adding clips, so no sound from
 * an earlier test remains.
 */
using EduUtils.Sound;
using UnityEngine;
using Xunit;

public class SoundManagerTests
{
    static SoundClip Add(string name, float seconds)
    {
        // The clip has one channel at 1000 samples per second, so seconds * 1000 samples lasts
        // exactly that long; 1 gives 1000 samples, one second.
        return SoundManager.getInstance().addSound(AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false), "SFX");
    }

    [Fact]
    public void ClipPlaysForItsLengthThenCompletesOnce()
    {
        EngineHost.ResetScene(); Random.InitState(1);
        SoundManager.reset();
        SoundClip clip = Add("a", 1);
        int completed = 0;
        SoundManager.getInstance().Play(clip).SoundComplete += s => completed++;

        // 0.9 s is short of the 1 s clip, so it must still play; the next 0.5 s brings the total
        // to 1.4 s, past its end.
        EngineHost.Advance(0.9f);
        Assert.True(SoundManager.getInstance().IsPlaying(clip));
        Assert.Equal(0, completed);

        EngineHost.Advance(0.5f);
        Assert.False(SoundManager.getInstance().IsPlaying(clip));
        Assert.Equal(1, completed);
    }

    [Fact]
    public void StopAllStopsEverySoundWithoutCompleting()
    {
        EngineHost.ResetScene(); Random.InitState(1);
        SoundManager.reset();
        SoundClip a = Add("a", 1), b = Add("b", 2);
        int completed = 0;
        SoundManager.getInstance().Play(a).SoundComplete += s => completed++;
        SoundManager.getInstance().Play(b).SoundComplete += s => completed++;
        // One frame runs between Play and StopAll, so the stop is tested after the engine has
        // updated once.
        EngineHost.Frame();

        SoundManager.getInstance().StopAll();
        // 3 s outlasts the 2 s clip b, so any completion still pending would have fired by now.
        EngineHost.Advance(3);
        Assert.False(SoundManager.getInstance().IsPlaying(a));
        Assert.False(SoundManager.getInstance().IsPlaying(b));
        Assert.Equal(0, completed);
    }
}
