/*
 * Builds a LifeHUD with three child lives and checks that each decreaseLifes call hides one and
 * returns how many remain, and that once none are left further calls return 0.
 */
using System.Linq;
using EduUtils.Interface;
using UnityEngine;
using Xunit;

public class LifeHudTests
{
    [Fact]
    public void CountsDownHidingOneLifeEachTimeNeverBelowZero()
    {
        EngineHost.ResetScene(); Random.InitState(1);
        LifeHUD hud = new GameObject("hud").AddComponent<LifeHUD>();
        GameObject[] lives = Enumerable.Range(0, 3).Select(i => new GameObject("life" + i)).ToArray();
        foreach (GameObject life in lives)
            life.transform.SetParent(hud.transform);
        Assert.Equal(2, hud.decreaseLifes());
        Assert.Equal(2, lives.Count(l => l.activeSelf));
        Assert.Equal(1, hud.decreaseLifes());
        Assert.Equal(0, hud.decreaseLifes());
        Assert.Equal(0, hud.decreaseLifes());
        Assert.DoesNotContain(lives, l => l.activeSelf);
    }
}
