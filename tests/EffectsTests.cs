/*
 * Checks small visual helpers in the effects scene: hover swaps on an ObjectSequence button and a
 * letter sprite, and the spinning asteroid. It also checks the single UGSInitComplete log line,
 * HappyFace sprite switches, and SetColorWithChildren.
 */
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class EffectsTests
{
    [Fact]
    public void HoverSwapsTheButtonChildAndTheLetterSpriteAndExitRestoresThem()
    {
        using (GameLog log = new GameLog())
        {
            EffectsScene.Build();
            EngineHost.Frame();
            ObjectSequence button = Scene.Find("Button").GetComponent<ObjectSequence>();
            SpriteRenderer letter = Scene.Find("Letter").GetComponent<SpriteRenderer>();

            EngineHost.SetMouse(button.gameObject);
            EngineHost.Frame();
            Assert.Equal("Hover", button.CurrentChild.name);
            // Moving straight from the button to the letter both restores the button's Idle child
            // and gives the letter its blue sprite.
            EngineHost.SetMouse(letter.gameObject);
            EngineHost.Frame();
            Assert.Equal("Idle", button.CurrentChild.name);
            Assert.Equal("LetterBlue", letter.sprite.name);
            EngineHost.SetMouse(new Vector3(0, -4, 0));
            EngineHost.Frame();
            Assert.Equal("Letter", letter.sprite.name);
        }
    }

    [Fact]
    public void AsteroidSpinsWithinItsSpeedRangeAndUgsInitCompletesOnce()
    {
        using (GameLog log = new GameLog())
        {
            EffectsScene.Build();
            EngineHost.Frame();
            Transform asteroid = Scene.Find("Asteroid").transform;
            float before = asteroid.eulerAngles.z;
            EngineHost.Advance(.1f);
            // Repeat wraps the angle change into -180 to 180, so crossing 0 counts as a small
            // turn: from 355 to 2 gives -353 + 180 = -173, which repeats to 187, and minus 180
            // leaves 7 degrees, or 70 per second.
            float speed = System.Math.Abs(Mathf.Repeat(asteroid.eulerAngles.z - before + 180, 360) - 180) / .1f;
            Assert.InRange(speed, 10f, 100f);
            Assert.Single(log.Lines, "UGSInitComplete True");
        }
    }

    [Fact]
    public void HappyFaceSwitchesAndSetColorWithChildrenReachesInactiveChildren()
    {
        using (GameLog log = new GameLog())
        {
            EffectsScene.Build();
            EngineHost.Frame();
            HappyFace face = Scene.Find("Face").GetComponent<HappyFace>();
            face.DoHappyFace();
            Assert.Equal("Happy", face.GetComponent<SpriteRenderer>().sprite.name);
            face.DoOriginalFace();
            Assert.Equal("Face", face.GetComponent<SpriteRenderer>().sprite.name);

            ObjectSequence button = Scene.Find("Button").GetComponent<ObjectSequence>();
            // Adding a SpriteRenderer to the button itself gives a parent to call
            // SetColorWithChildren on. GetComponentsInChildren(true) then covers inactive children
            // and the button too.
            SpriteRenderer parent = button.gameObject.AddComponent<SpriteRenderer>();
            parent.SetColorWithChildren(Color.red);
            Assert.All(button.GetComponentsInChildren<SpriteRenderer>(true), sr => Assert.Equal(Color.red, sr.color));
        }
    }
}
