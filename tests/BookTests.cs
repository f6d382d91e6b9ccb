using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BookTests
{
    [Fact]
    public void HoverShowsTheOverlayAndAreaEventsCarryTheMetadata()
    {
        using (GameLog log = new GameLog())
        {
            ClickablePageArea[] areas = BookScene.Build();
            List<string> events = new List<string>();
            areas[1].OnAreaOver += m => events.Add("over " + m);
            areas[1].OnAreaExit += () => events.Add("exit");
            areas[1].OnAreaClick += m => events.Add("click " + m);
            SpriteRenderer overlay = areas[1].GetComponent<SpriteRenderer>();
            EngineHost.Frame();

            EngineHost.SetMouse(areas[1].gameObject);
            EngineHost.Frame();
            Assert.Equal(.25f, overlay.color.a);
            EngineHost.Click(areas[1].gameObject);
            EngineHost.SetMouse(new Vector3(0, -4, 0));
            EngineHost.Frame();
            Assert.Equal(0f, overlay.color.a);
            Assert.Equal(new[] { "over 5_1", "click 5_1", "exit" }, events);

            events.Clear();
            areas[1].CaptureEvents = false;
            EngineHost.Click(areas[1].gameObject);
            EngineHost.SetMouse(new Vector3(0, -4, 0));
            EngineHost.Frame();
            Assert.Empty(events);
            Assert.Equal(0f, overlay.color.a);
        }
    }
}
