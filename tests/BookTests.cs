/*
 * Checks the page areas of the virtual book: hovering an area shows its overlay at alpha 0.25 and
 * raises over, click and exit with the area's metadata. Switching CaptureEvents off silences those
 * events and leaves the overlay hidden. The second test checks that, with the same arguments, the
 * metadata generator gives "4_1" for a left area and "5_1" for a right one.
 */
using System.Collections.Generic;
using EduUtils.Interface.VirtualRevista.Areas.Internal;
using UnityEngine;
using Random = UnityEngine.Random;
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

            // Near a corner of the 4 x 3 area at (2, -1): the whole area takes the mouse.
            EngineHost.SetMouse(new Vector3(5.5f, 1.5f, 0));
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

    [Fact]
    public void BookMetadataIsPageAndIndex()
    {
        // Without a GameLog this test does the scene reset and seeding itself, and records no log.
        EngineHost.ResetScene(); Random.InitState(1);
        VirtualBookMetadataGenerator g = ScriptableObject.CreateInstance<VirtualBookMetadataGenerator>();
        Assert.Equal("4_1", g.Generate(new DrawnArea { Side = DrawnArea.EInAreaSide.AREA_LEFT }, 4, 0));
        Assert.Equal("5_1", g.Generate(new DrawnArea { Side = DrawnArea.EInAreaSide.AREA_RIGHT }, 4, 0));
    }
}
