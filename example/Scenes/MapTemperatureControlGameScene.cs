// The MapTemperatureControlGame scene: three map spots, a target (a cold/hot thermometer and a cold/hot
// symbol group) that moves to a spot each question, a cold and a hot button, three lives and stars.
using EduUtils.Visual;
using UnityEngine;

public static class MapTemperatureControlGameScene
{
    public static MapTemperatureControlGame Build()
    {
        MapTemperatureControlGame game = Scene.Obj("Game").AddComponent<MapTemperatureControlGame>();
        game._goodFXClip = Scene.Clip("good");
        game._badFXClip = Scene.Clip("bad");
        game._lifeHud = Scene.Lives(3);
        game._particleEffect = Scene.Stars();

        // The game draws a spot without repeat per question, so it asks as many questions as there are spots.
        Transform map = Scene.Obj("Map").transform;
        game._mapPositions = new[] { Scene.Obj("Spot0", map, -5, 1).transform, Scene.Obj("Spot1", map, 0, 2).transform,
            Scene.Obj("Spot2", map, 5, 1).transform };
        game._toAsk = game._mapPositions.Length;

        // Thermometer and symbol group share the drawn index: cold first, then hot.
        game._target = Scene.Obj("Target").transform;
        game._thermometer = Scene.Seq("Thermometer", game._target, -0.6f, 0, "Cold", "Hot");
        GameObject symbol = Scene.Obj("Symbol", game._target, 0.6f, 0);
        Scene.Seq("ColdSymbols", symbol.transform, 0, 0, "Snow", "Ice");
        Scene.Seq("HotSymbols", symbol.transform, 0, 0, "Sun", "Fire").gameObject.SetActive(false);
        game._symbol = symbol.AddComponent<ObjectSequence>();

        game._coldButtons = new[] { Scene.Button("ColdButton", null, -2, -3.5f) };
        game._hotButtons = new[] { Scene.Button("HotButton", null, 2, -3.5f) };
        return game;
    }
}
