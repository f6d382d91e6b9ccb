/*
 * Plays the travellers scene by reading which stop the playing voice clip names and clicking that
 * stop or another one. It checks a full win with two "Good!" lines and all three lives kept. It
 * also checks a game where every traveller has a single stop, so the same stop is asked in both
 * rounds, and the loss of all lives through wrong stops, with a repeated wrong click counted once.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TravelersTests
{
    /// <summary>
    /// The clickable stop object names; a voice clip's prefix must match one of them.
    /// </summary>
    static readonly string[] stops = { "Aeroport", "Gara", "Port" };

    // The stops the voice clip now playing ("<stop>_<traveller>") asks for, or the others.
    static string[] Stops(bool right)
    {
        // Single fails the test unless exactly one playing source has a clip name with an
        // underscore; the part before the first underscore is the asked stop.
        string asked = Object.FindObjectsOfType<AudioSource>().Single(s => s.isPlaying && s.clip.name.Contains('_')).clip.name.Split('_')[0];
        // With right true this is a one-element array with the asked stop; with false it is the
        // other two, in the order of stops.
        return stops.Where(s => (s == asked) == right).ToArray();
    }

    [Fact]
    public void PlayerWinsTheWholeGame()
    {
        using (GameLog log = new GameLog())
        {
            TravelersScene.Build();
            EngineHost.Frame();
            for (int round = 0; round < 2; round++)
            {
                Assert.False(log.Won);
                Scene.Click(Stops(true).Single());
                // 3 s lets the round finish and the next traveller's clip start before Stops is
                // read again.
                EngineHost.Advance(3);
            }
            Assert.Equal(2, log.Lines.Count(l => l == "Good!"));
            Assert.Equal(3, log.Lives);
            Assert.True(log.Won);
        }
    }

    [Fact]
    public void AStopIsAskedAgainWhenTheTravellerHasNoOther()
    {
        using (GameLog log = new GameLog())
        {
            Travelers game = TravelersScene.Build();
            // Passing true includes inactive travellers, so those not yet shown are changed too;
            // this happens before the first frame, so the game starts with them.
            foreach (TravelerVehicle traveller in game.travelerSequence.GetComponentsInChildren<TravelerVehicle>(true))
            {
                // Every traveller gets only the first vehicle stop, which the clicks on "Aeroport"
                // below take to be that stop.
                traveller.travelers = new[] { game.travelerVehicleStops[0] };
            }
            EngineHost.Frame();
            for (int round = 0; round < 2; round++)
            {
                Scene.Click("Aeroport");
                EngineHost.Advance(3);
            }
            Assert.Equal(2, log.Lines.Count(l => l == "Good!"));
            Assert.True(log.Won);
        }
    }

    [Fact]
    public void WrongStopsCostLivesUntilTheGameIsLost()
    {
        using (GameLog log = new GameLog())
        {
            TravelersScene.Build();
            EngineHost.Frame();
            string[] wrongs = Stops(false);
            Scene.Click(wrongs[0]);
            Assert.Equal(2, log.Lives);
            Scene.Click(wrongs[0]);
            Assert.Equal(2, log.Lives);
            Scene.Click(wrongs[1]);
            Assert.Equal(1, log.Lives);
            Scene.Click(Stops(true).Single());
            EngineHost.Advance(3);
            Assert.False(log.Lost);
            // Stops is read again because the asked stop changed after the right answer.
            Scene.Click(Stops(false)[0]);
            Assert.Equal(0, log.Lives);
            Assert.True(log.Lost);
        }
    }
}
