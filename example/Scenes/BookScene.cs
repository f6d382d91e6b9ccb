// The Book scene: an open book with one clickable area on each page, whose metadata a
// VirtualBookMetadataGenerator makes; the area events are logged with their metadata.
using EduUtils.Interface.VirtualRevista.Areas.Internal;
using UnityEngine;

public static class BookScene
{
    public static ClickablePageArea[] Build()
    {
        AbstractMetadataGenerator generator = ScriptableObject.CreateInstance<VirtualBookMetadataGenerator>();
        ClickablePageArea left = Area("LeftArea", new Rect(-6, -1, 4, 3),
            generator.Generate(new DrawnArea { Side = DrawnArea.EInAreaSide.AREA_LEFT }, 4, 0));
        ClickablePageArea right = Area("RightArea", new Rect(2, -1, 4, 3),
            generator.Generate(new DrawnArea { Side = DrawnArea.EInAreaSide.AREA_RIGHT }, 4, 0));
        return new[] { left, right };
    }

    static ClickablePageArea Area(string name, Rect rect, string metadata)
    {
        ClickablePageArea area = Scene.Obj(name).AddComponent<ClickablePageArea>();
        area.InitArea(rect, metadata);
        area.OnAreaClick += m => Debug.Log("OnAreaClick " + m);
        area.OnAreaOver += m => Debug.Log("OnAreaOver " + m);
        area.OnAreaExit += () => Debug.Log("OnAreaExit " + name);
        return area;
    }
}
