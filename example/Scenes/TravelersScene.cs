// The Travelers scene: two travellers (Turist, Bunica), each listing two of three vehicle stops (Aeroport,
// Gara, Port) with a voice clip "<stop>_<traveller>" a pair; the vehicles avion, tren and vapor beside
// their stops and a place each drives to (the avion's has a child it flies on to), a re-listen button,
// stars and three lives.
using UnityEngine;

public static class TravelersScene
{
    static readonly string[] stops = { "Aeroport", "Gara", "Port" };
    static readonly string[] vehicles = { "avion", "tren", "vapor" };

    public static Travelers Build()
    {
        Travelers game = Scene.Obj("Travelers").AddComponent<Travelers>();
        game.goodFXClip = Scene.Clip("good");
        game.badFXClip = Scene.Clip("bad");
        game.starsFX = Scene.Stars();
        game.lifeHUD = Scene.Lives(3);
        game.reListenButton = Scene.Button("ReListen", null, -6, -3);
        // Stops, vehicles and move positions share one index; a row each.
        game.travelerVehicleStops = new Transform[3];
        game.vehiclesTransform = new Transform[3];
        game.vehiclesMovePosition = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            float y = 3 - i * 3;
            game.travelerVehicleStops[i] = Scene.Button(stops[i], null, -2, y).transform;
            game.vehiclesTransform[i] = Scene.Image(vehicles[i], null, 0, y).transform;
            game.vehiclesMovePosition[i] = Scene.Obj(vehicles[i] + "Target", null, i == 0 ? 5 : 8, y).transform;
        }
        Scene.Obj("avionSky", game.vehiclesMovePosition[0], 3, 1.5f);
        // Each traveller lists two stops, so a vehicle other than last round's can always be asked.
        game.travelerSequence = Scene.Seq("Traveler", null, -6, 0, "Turist", "Bunica");
        int[][] lists = { new[] { 0, 1 }, new[] { 0, 2 } };
        game.requirementClips = new AudioClip[4];
        for (int t = 0; t < 2; t++)
        {
            Transform traveler = game.travelerSequence.transform.GetChild(t);
            TravelerVehicle vehicle = traveler.gameObject.AddComponent<TravelerVehicle>();
            vehicle.travelers = new Transform[2];
            for (int k = 0; k < 2; k++)
            {
                vehicle.travelers[k] = game.travelerVehicleStops[lists[t][k]];
                game.requirementClips[t * 2 + k] = Scene.Clip(stops[lists[t][k]] + "_" + traveler.name, 3);
            }
        }
        return game;
    }
}
