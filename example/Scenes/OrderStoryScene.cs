// The OrderStory scene: two four-card stories (A, B) dealt to a pool of four cards (Card0..3), four
// numbers 1..4 (Number0..3) with a slot under each (Slot0..3), Check and Reset buttons, a ResetSpace
// that takes a card back off a selected number, three lives and stars.
using EduUtils.Visual;
using UnityEngine;

public static class OrderStoryScene
{
    // Child 0 of each card and number is its highlight marker; story S's cards are S_1..S_4.
    static readonly string[] cardChildren = { "Marker", "A_1", "A_2", "A_3", "A_4", "B_1", "B_2", "B_3", "B_4" };

    public static OrderStory Build()
    {
        OrderStory game = Scene.Obj("OrderStory").AddComponent<OrderStory>();
        game.goodFXClip = Scene.Clip("good");
        game.badFXClip = Scene.Clip("bad");
        game.starsFX = Scene.Stars();
        game.lifeHUD = Scene.Lives(3);
        game.checkButton = Scene.Button("Check", null, 7, -.5f);
        game.resetButton = Scene.Button("Reset", null, 7, -2.5f);
        game.resetSpace = Scene.Button("ResetSpace", null, 7, 2.5f);
        game.storyStartIndexes = new[] { 1, 5 };
        game.storyCards = new ObjectSequence[4];
        game.storyNumbers = new ObjectSequence[4];
        game.storyNumberCards = new ObjectSequence[4];
        for (int i = 0; i < 4; i++)
        {
            float x = i * 3 - 4.5f;
            game.storyCards[i] = Scene.Seq("Card" + i, null, x, 2.5f, cardChildren);
            game.storyCards[i].gameObject.AddComponent<BoxCollider2D>();
            game.storyNumbers[i] = Scene.Seq("Number" + i, null, x, -.5f, "Marker", "n_" + (i + 1));
            game.storyNumbers[i].setCurrentChildIndex(1);
            game.storyNumbers[i].gameObject.AddComponent<BoxCollider2D>();
            game.storyNumberCards[i] = Scene.Seq("Slot" + i, null, x, -2.5f, cardChildren);
            game.storyNumberCards[i].gameObject.SetActive(false);
        }
        return game;
    }
}
