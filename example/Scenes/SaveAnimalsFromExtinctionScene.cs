// The SaveAnimalsFromExtinction scene: two animal places, each a sequence of the eight endangered animals
// then six common ones, three lives, stars.
using System.Linq;
using EduUtils.Visual;
using UnityEngine;

public static class SaveAnimalsFromExtinctionScene
{
    public static SaveAnimalsFromExtinction Build()
    {
        SaveAnimalsFromExtinction game = Scene.Obj("Game").AddComponent<SaveAnimalsFromExtinction>();
        game.goodFXClip = Scene.Clip("Good");
        game.badFXClip = Scene.Clip("Bad");
        game.starsFX = Scene.Stars();
        game.lifeHUD = Scene.Lives(3);

        // Children below badAnimalsIndexStart (8) are the endangered ones, one asked a round, six rounds.
        // Each round shows one common animal a place but the good one's, unused so far in the game while
        // fewer than resetBadAnimalsAfter (15) are remembered: 6 rounds x 1 place = 6 common animals.
        string[] animals = Enumerable.Range(0, 8).Select(i => "Endangered" + i)
            .Concat(Enumerable.Range(0, 6).Select(i => "Common" + i)).ToArray();
        game.animalSequences = new ObjectSequence[2];
        for (int i = 0; i < 2; i++)
        {
            game.animalSequences[i] = Scene.Seq("Animal" + i, null, 4 * i - 2, 0, animals);
            game.animalSequences[i].gameObject.AddComponent<BoxCollider2D>();
        }
        return game;
    }
}
