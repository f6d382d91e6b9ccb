/*
 * Checks ObjectSequence, which shows one child of its object at a time, and PipeElement, which
 * Shown also reads as an ObjectSequence. Children are made under a fresh object before the
 * component is added. Shown lists the names of the children whose own active flag is set.
 */
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class ObjectSequenceTests
{
    static GameObject[] AddChildren(GameObject parent, params string[] names) => names.Select(n =>
    {
        GameObject child = new GameObject(n);
        child.transform.SetParent(parent.transform);
        return child;
    }).ToArray();

    /// <summary>
    /// It uses activeSelf, so the result does not depend on whether the parent itself is active.
    /// </summary>
    static string[] Shown(ObjectSequence s) => s.children.Where(c => c.activeSelf).Select(c => c.name).ToArray();

    [Fact]
    public void ShowsExactlyTheChosenChildByIntAndUint()
    {
        EngineHost.ResetScene(); Random.InitState(1);
        GameObject go = new GameObject("seq");
        AddChildren(go, "a", "b", "c");
        ObjectSequence s = go.AddComponent<ObjectSequence>();
        // With no index set yet, the current child is the first one.
        Assert.Equal("a", s.CurrentChild.name);
        s.setCurrentChildIndex(2);
        Assert.Equal(new[] { "c" }, Shown(s));
        Assert.Equal("c", s.CurrentChild.name);
        // The uint overload reaches the same single-child state as the int one and reports the
        // index as uint.
        s.setCurrentChildIndex(1u);
        Assert.Equal(new[] { "b" }, Shown(s));
        Assert.Equal(1u, s.CurrentChildIndex);
    }

    [Fact]
    public void PipeElementShowsThePieceOfItsType()
    {
        EngineHost.ResetScene(); Random.InitState(1);
        GameObject go = new GameObject("tile");
        GameObject[] pieces = AddChildren(go, "straight", "corner");
        Pipe corner = pieces[1].AddComponent<Pipe>();
        pieces[0].AddComponent<Pipe>();
        PipeElement e = go.AddComponent<PipeElement>();
        // The type is set before the frame runs. After one frame, only the child with the corner
        // Pipe is shown, and activePipe is that same Pipe.
        e._elementType = PipeElementType.CORNER;
        EngineHost.Frame();
        Assert.Equal(new[] { "corner" }, Shown(e));
        Assert.Same(corner, e.activePipe);
    }

    [Fact]
    public void SavedComponentsAreOnePerChildNamedAsIt()
    {
        EngineHost.ResetScene(); Random.InitState(1);
        GameObject go = new GameObject("seq");
        GameObject[] kids = AddChildren(go, "a", "b");
        // Only child b carries a component, yet SavedComponents has one entry per child, in child
        // order and named after it.
        ObjectSequence inner = kids[1].AddComponent<ObjectSequence>();
        ObjectSequence s = go.AddComponent<ObjectSequence>();
        Assert.Equal(new[] { "a", "b" }, s.SavedComponents.Select(c => c.name));
        Assert.Same(inner, s.GetSavedComponentAt<ObjectSequence>(1));
        s.setCurrentChildIndex(1);
        Assert.Same(inner, s.GetCurrentSavedComponent<ObjectSequence>());
    }
}
