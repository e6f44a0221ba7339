/*
 * Plays level 2 through PlayLevel and checks the in-level rules: rolling and switching with the
 * camera follower, the HUD timer pausing under Esc, and R reloading. It also covers both
 * characters reaching their ends, a stone requirement, a door, and dying off screen or against a
 * brick. Wins and losses are read through Game.OverPageState, the OverPage pages and the saved
 * level, both in Game.Instance and in the save file. PlayLevel's callback adds objects while the
 * level scene is built, so they exist before the test first reads the level.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayTests : Play
{
    [Fact]
    public void J8_ArrowsRollSpaceSwitchesTheTimerRunsAndRReloads()
    {
        // FollowBrick follows the character under control, starting at Rect's x.
        PlayLevel(2, 2);
        var l = Scenes.Level;
        Assert.True(HUDControl.Instance.Gameing.activeSelf);
        Assert.Equal("L2", HUDControl.Instance._LevelText.text);
        Assert.True(FollowBrick.Instance.gameObject.activeSelf);
        Assert.Equal(l.Rect.transform.position.x, FollowBrick.Instance.transform.position.x);

        // Five held frames roll Rect past -40 degrees. Space then gives player index 1, Circle,
        // and FollowBrick moves to Circle's x.
        EngineHost.Hold(KeyCode.RightArrow);
        Frames(5);
        EngineHost.Release(KeyCode.RightArrow);
        Frames(1);
        Assert.True(l.Rect.GetComponent<Rigidbody2D>().rotation < -40f);
        Press(KeyCode.Space);
        Assert.Equal(1, l.Player.GetPlayerIndex());
        Assert.Equal(l.Circle.transform.position.x, FollowBrick.Instance.transform.position.x);
        Press(KeyCode.LeftArrow);
        Assert.True(l.Circle.GetComponent<Rigidbody2D>().rotation > 5f);

        // A 1.2 second run reads 00:01 on the HUD timer.
        Run(1.2f);
        Assert.Equal("00:01", HUDControl.Instance._GameTimer.GetComponent<Text>().text);
        // Esc opens the menu, and the timer keeps its value through a further second. The second
        // Esc closes the menu again.
        Press(KeyCode.Escape);
        float stopped = HUDControl.Instance.GetTimerValue();
        Run(1f);
        Assert.Equal(stopped, HUDControl.Instance.GetTimerValue());
        Press(KeyCode.Escape);

        // R reloads Level_2 as a new level scene object, with the timer back under 0.1.
        Press(KeyCode.R);
        Frames(2);
        Assert.NotSame(l, Scenes.Level);
        Assert.Equal("Level_2", Scene);
        Assert.True(HUDControl.Instance.GetTimerValue() < 0.1f);

        // no character can take over: Space keeps the current one
        foreach (var npc in Scenes.Level.Player.npcs) npc.GetComponent<NPC>().Runing = false;
        // After the reload, FollowBrick stays on Rect.
        Press(KeyCode.Space);
        Assert.Equal(Scenes.Level.Rect.transform.position.x, FollowBrick.Instance.transform.position.x);
    }

    [Fact]
    public void J10_AllHomeSavesTheBestTimeUnlocksTheNextLevelAndEnterPlaysIt()
    {
        // Rect reaching EndRect hides it but ends nothing. Only when Circle reaches EndCircle does
        // the pass page appear within 1.5 seconds, with level 3 unlocked and the save file holding
        // "Level":3.
        PlayLevel(2, 2);
        var l = Scenes.Level;
        Run(0.5f);
        Touch(l.EndRect, l.Rect);
        Run(0.5f);
        Assert.False(l.Rect.activeSelf);
        Assert.False(Game.OverPageState);
        Touch(l.EndCircle, l.Circle);
        Run(1.5f);
        Assert.True(Game.OverPageState);
        Assert.True(OverPage.Instance.PassPage.activeSelf);
        Assert.Equal(3, Game.Instance.GetLevel());
        Assert.Contains("\"Level\":3", File.ReadAllText(SaveFile));

        // Return on the pass page plays the next level and clears the over page state.
        Press(KeyCode.Return);
        Loaded("Level_3");
        Assert.False(Game.OverPageState);
    }

    [Fact]
    public void J10_ALevelWithAStoneFailsUnlessItWasTaken()
    {
        // HaveStone is set while the scene is built, so reaching both ends without taking a stone
        // shows the fail page and keeps level 2. Esc on that page goes to the panel.
        PlayLevel(2, 2, l => l.Player.HaveStone = true);
        var l = Scenes.Level;
        Touch(l.EndRect, l.Rect);
        Touch(l.EndCircle, l.Circle);
        Run(1.5f);
        Assert.True(OverPage.Instance.FailPage.activeSelf);
        Assert.Equal(2, Game.Instance.GetLevel());
        Press(KeyCode.Escape);
        Loaded("LevelPanel");
    }

    [Fact]
    public void J10_TheDoorLeadsToTheLevelPanel()
    {
        // The door is created inside the build callback and kept here so the test can touch it.
        GameObject door = null;
        PlayLevel(2, 2, l =>
        {
            door = GameBuilder.Add<Image>("Door", null).gameObject;
            var d = door.AddComponent<Door>();
            d.OpenDoor = Scenes.Art("L0Sprite_4");
            d.CloseDoor = Scenes.Art("L0Sprite_5");
        });
        var rect = Scenes.Level.Rect;
        // The touch shows the open sprite at once. Once Rect is deactivated the closed sprite is
        // back, then the panel loads with level 3 unlocked.
        Touch(door.GetComponent<Door>(), rect);
        Assert.Equal("L0Sprite_4", door.GetComponent<Image>().sprite.name);
        Assert.True(Until(() => !rect.activeSelf));
        Assert.Equal("L0Sprite_5", door.GetComponent<Image>().sprite.name);
        Loaded("LevelPanel");
        Assert.Equal(3, Game.Instance.GetLevel());
    }

    [Fact]
    public void J11_ACharacterOffScreenDiesAndEnterPlaysTheLevelAgain()
    {
        PlayLevel(2, 2);
        var l = Scenes.Level;
        Assert.Equal(new Color(201 / 255f, 201 / 255f, 201 / 255f), Camera.main.backgroundColor);
        // Pieces are nodes on layer 10 with a box collider. The camera trigger destroys both, one
        // touched 2.5 seconds before the other, within a frame of the second touch.
        GameObject Piece() { var p = GameBuilder.Node("Piece"); p.layer = 10; p.AddComponent<BoxCollider2D>(); return p; }
        GameObject first = Piece(), second = Piece();
        Touch(l.Camera, first);
        Run(2.5f);
        Touch(l.Camera, second);
        Frames(1);
        Assert.True(first == null && second == null);
        // A character touching the camera trigger is deactivated, a ghost appears and the fail
        // page opens, all within two frames.
        Touch(l.Camera, l.Rect);
        Frames(2);
        Assert.False(l.Rect.activeSelf);
        Assert.True(Game.OverPageState);
        Assert.True(OverPage.Instance.FailPage.activeSelf);
        Assert.Equal("ghost", GameObject.Find("New Game Object").GetComponent<SpriteRenderer>().sprite.name);

        // Return on the fail page reloads the same level as a new scene object with Rect active.
        Press(KeyCode.Return);
        Loaded("Level_2");
        Assert.NotSame(l, Scenes.Level);
        Assert.True(Scenes.Level.Rect.activeSelf);
    }

    [Fact]
    public void J11_ACharacterCrushedUnderABrickDies()
    {
        PlayLevel(2, 2);
        var l = Scenes.Level;
        // A brick set 0.3 left of and 0.2 below Circle, plus a stay collision with it, removes
        // Circle within 1.2 seconds and opens the fail page.
        var brick = Brick<Brick>(l.Circle.transform.position.x - 0.3f, l.Circle.transform.position.y - 0.2f);
        l.Circle.SendMessage("OnCollisionStay2D", new Collision2D(brick.gameObject));
        Run(1.2f);
        Assert.False(l.Circle.activeSelf);
        Assert.True(OverPage.Instance.FailPage.activeSelf);
    }
}
