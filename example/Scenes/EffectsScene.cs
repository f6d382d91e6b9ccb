// The Effects scene: a ButtonEffect and a ChangeSpriteOnMouseOver to hover, a spinning AsteroidScript,
// a UGSInit whose UGSInitComplete is logged, and a HappyFace.
using EduUtils.Events;
using EduUtils.Visual;
using UnityEngine;

public static class EffectsScene
{
    public static void Build()
    {
        ObjectSequence button = Scene.Seq("Button", null, -4, 0, "Idle", "Hover");
        button.gameObject.AddComponent<BoxCollider2D>();
        button.gameObject.AddComponent<ButtonEffect>().thisObjectSequence = button;

        SpriteRenderer letter = Scene.Image("Letter", null, -2, 0);
        letter.gameObject.AddComponent<BoxCollider2D>();
        ChangeSpriteOnMouseOver change = letter.gameObject.AddComponent<ChangeSpriteOnMouseOver>();
        change.thisSpriteRenderer = letter;
        change.blueLetterColored = Scene.Blank("LetterBlue");

        SpriteRenderer asteroid = Scene.Image("Asteroid", null, 0, 0);
        asteroid.gameObject.AddComponent<AsteroidScript>().thisTransform = asteroid.transform;

        UGSInit ugs = Scene.Obj("UGSInit").AddComponent<UGSInit>();
        ugs.UGSInitComplete += ok => Debug.Log("UGSInitComplete " + ok);

        SpriteRenderer face = Scene.Image("Face", null, 2, 0);
        HappyFace happy = face.gameObject.AddComponent<HappyFace>();
        happy.happyFaceSprite = Scene.Blank("Happy");
        // The scene's own wiring: pressing the face makes it happy, releasing gives the old face back.
        face.gameObject.AddComponent<BoxCollider2D>();
        face.gameObject.AddComponent<MouseEventSystem>().MouseEvent += (target, type) =>
        {
            if (type == MouseEventType.PRESS || type == MouseEventType.MOUSE_UP)
            {
                if (type == MouseEventType.PRESS)
                {
                    happy.DoHappyFace();
                }
                else
                {
                    happy.DoOriginalFace();
                }
                Debug.Log("Face shows " + face.sprite.name);
            }
        };
    }
}
