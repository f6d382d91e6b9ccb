/*
 * Fades a screen in and out with FadeInOut(0.7, 0.5) and records each FadeState event with its
 * time and alpha. The expected times fit 0.7 seconds to become visible, 0.5 more before fading
 * out, and 0.7 more to vanish, with ranges wide enough for frame steps.
 */
using System.Collections.Generic;
using EduUtils.Visual.FadeScreen;
using UnityEngine;
using Xunit;

public class FadeScreenTests
{
    [Fact]
    public void FadeInOutRaisesEachStateOnceInOrderOverTime()
    {
        EngineHost.ResetScene(); Random.InitState(1);
        FadeScreen screen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "foreground9");
        SpriteRenderer sr = screen.GetComponent<SpriteRenderer>();
        List<FadeState> states = new List<FadeState>();
        List<float> times = new List<float>(), alphas = new List<float>();
        screen.FadeEvent += (s, state) =>
        {
            states.Add(state);
            times.Add(Time.time);
            alphas.Add(sr.color.a);
        };

        screen.FadeInOut(0.7f, 0.5f);
        EngineHost.Advance(3);

        Assert.Equal(new[] { FadeState.VISIBLE, FadeState.NO_CHANGE, FadeState.OUT, FadeState.INVISIBLE }, states);
        Assert.InRange(times[0], 0.69f, 0.75f);
        Assert.InRange(times[2], 1.19f, 1.27f);
        Assert.InRange(times[3], 1.89f, 1.99f);
        Assert.Equal(new[] { 1f, 1f, 1f, 0f }, alphas);
    }
}
