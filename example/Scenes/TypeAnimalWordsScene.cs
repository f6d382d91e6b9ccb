// The TypeAnimalWords scene: three animals, each with its word's letter slots, a key per letter used, a cursor,
// a re-listen button, three lives and the stars prefab.
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Visual;
using UnityEngine;

public static class TypeAnimalWordsScene
{
    public static TypeAnimalWords Build()
    {
        string[] animals = { "urs", "lup", "cal" };
        // Holds each distinct letter of the three words once, in order of first use: "urs" gives u
        // r s, "lup" adds l p, and "cal" adds c a, so there are seven keys.
        string keys = "urslpca";
        TypeAnimalWords game = Scene.Obj("TypeAnimalWords").AddComponent<TypeAnimalWords>();
        game.animalSequence = Scene.Seq("Animal", null, 0, 2.5f, animals);
        // Both arrays are indexed by the animal's position in animals, which matches the child
        // order of animalSequence.
        game.lettersWritten = new MultiDimensionalSpriteArray[animals.Length];
        game.requirementClips = new AudioClip[animals.Length];
        for (int a = 0; a < animals.Length; a++)
        {
            // The slots are children of their animal, so only the current word shows.
            game.lettersWritten[a] = new MultiDimensionalSpriteArray(animals[a].Length);
            for (int i = 0; i < animals[a].Length; i++)
            {
                string letter = animals[a][i].ToString();
                // The slots sit at x = i - 1, so a three-letter word gets slots at -1, 0 and 1,
                // below its animal.
                ObjectSequence slot = Scene.Seq("Slot" + i, game.animalSequence.children[a].transform, i - 1, -1.5f, letter);
                // whiteLetter is the sprite the slot was built with. blueLetter is a second sprite
                // named after the letter plus "Blue".
                LetterScript ls = slot.CurrentChild.AddComponent<LetterScript>();
                ls.spriteRenderer = slot.CurrentChild.GetComponent<SpriteRenderer>();
                ls.whiteLetter = ls.spriteRenderer.sprite;
                ls.blueLetter = Scene.Blank(letter + "Blue");
                game.lettersWritten[a].elements[i] = slot;
            }
            game.requirementClips[a] = Scene.Clip(animals[a], 1);
        }
        game.lettersToPress = new ObjectSequence[keys.Length];
        for (int k = 0; k < keys.Length; k++)
        {
            // Keys are spaced 1.5 apart from -4.5, so the seven keys run from -4.5 to 4.5, centred
            // on the view.
            game.lettersToPress[k] = Scene.Seq("Key" + char.ToUpper(keys[k]), null, k * 1.5f - 4.5f, -3, keys[k].ToString());
            game.lettersToPress[k].gameObject.AddComponent<BoxCollider2D>();
        }
        // One round is asked for each word, three in all.
        game.toAsk = animals.Length;
        game.blinkingCursor = Scene.Image("Cursor", null, 0, 0.2f).transform;
        game.reListenButton = Scene.Button("ReListen", null, 7, 2.5f);
        game.lifeHUD = Scene.Lives(3);
        game.starsFX = Scene.Stars();
        game.goodFXClip = Scene.Clip("good");
        game.badFXClip = Scene.Clip("bad");
        return game;
    }
}
