/*
 * Builds level 2-2 with extra bricks through the PlayLevel setup callback, then advances simulated
 * time with Run and checks where the bricks and the characters standing on them end up. Each setup
 * stores the bricks it creates in locals, and the assertions read those locals after the level has
 * loaded. Scenes.Level supplies the Rect and Circle characters.
 */
using UnityEngine;
using Xunit;

public class BrickTests : Play
{
    // A character standing on a brick at (x, y): the brick's rays from its top reach the character's box.
    static void Stand(GameObject npc, Brick b) => Put(npc, b.transform.position.x + 0.36f, b.transform.position.y + 0.64f);

    [Fact]
    public void J9_UpAndMoveBricksCarryTheirCharactersToTheirEnds()
    {
        UpBrick up = null;
        MoveBrick move = null;
        // The Up brick's sprite is cleared. Stand puts Rect at (-2.64, -1.36), which is 0.36 right
        // of and 0.64 above the brick at (-3, -2).
        PlayLevel(2, 2, l =>
        {
            up = Brick<UpBrick>(-3, -2);
            up.EndPosi = -1.7f;
            up._Sprite = null;
            Stand(l.Rect, up);
            move = Brick<MoveBrick>(1, -2);
            move.Dir = 1;
            move.RightStopPosi = GameBuilder.Node("RightStop").transform;
            move.RightStopPosi.position = new Vector3(1.3f, -2, 0);
            Stand(l.Circle, move);
        });
        var l = Scenes.Level;
        Run(2f);
        // The Up brick rises 0.3, from -2 to its EndPosi of -1.7, and Rect rises with it from
        // -1.36 to -1.06. The Move brick travels from 1 to its right stop at 1.3, carrying Circle
        // from 1.36 to 1.66.
        Assert.Equal(-1.7f, up.transform.position.y, 2);
        Assert.Equal(-1.06f, l.Rect.transform.position.y, 2);
        Assert.Equal(1.3f, move.transform.position.x, 2);
        Assert.Equal(1.66f, l.Circle.transform.position.x, 2);
        // A further second leaves both bricks at their ends, so they stay there instead of going
        // on or coming back.
        Run(1f);
        Assert.Equal(-1.7f, up.transform.position.y, 2);
        Assert.Equal(1.3f, move.transform.position.x, 2);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void J9_ADownBrickStopsAtTheBrickBelowAndAHideBrickFadesAway()
    {
        DownBrick down = null;
        HideBrick hide = null;
        PlayLevel(2, 2, l =>
        {
            // Rect stands at (-2.64, 0.64) on the Down brick. The Floor node tagged Brick lies
            // below it, and its 0.48-high box spans y -0.84 to -0.36.
            down = Brick<DownBrick>(-3, 0);
            Stand(l.Rect, down);
            var below = GameBuilder.Node("Floor");
            below.tag = "Brick";
            below.transform.position = new Vector3(-2.64f, -0.6f, 0);
            below.AddComponent<BoxCollider2D>().size = new Vector2(0.72f, 0.48f);
            hide = Brick<HideBrick>(1, 0);
            // The Hide brick fades its own sprite, so the fade can be seen on the brick itself.
            hide.obj = hide._Sprite;
            Stand(l.Circle, hide);
        });
        var l = Scenes.Level;
        Run(0.5f);
        // Half a second in, the fade has started; by 3 s the brick has been deactivated.
        Assert.True(hide.Opacity < 1f);
        Run(2.5f);
        // The Down brick stops 0.35 lower, at -0.35, and Rect drops the same 0.35, from 0.64 to
        // 0.29.
        Assert.Equal(-0.35f, down.transform.position.y, 2);
        Assert.Equal(0.29f, l.Rect.transform.position.y, 2);
        Assert.False(hide.gameObject.activeSelf);
    }

    [Fact]
    public void J9_AnExchangeBrickMovesTheCharacterToItsPairAndAnUpItemLifts()
    {
        ExChangeBrick a = null, b = null;
        UpItem item = null;
        PlayLevel(2, 2, l =>
        {
            a = Brick<ExChangeBrick>(-3, -2);
            b = Brick<ExChangeBrick>(2, 1);
            a.OtherBrick = b.gameObject;
            b.OtherBrick = a.gameObject;
            Stand(l.Rect, a);
            item = GameBuilder.Node("UpItem").AddComponent<UpItem>();
        });
        var l = Scenes.Level;
        // Rect starts at (-2.64, -1.36) on brick a and ends on brick b at (2, 1), still 0.36 to
        // the right of it but 0.5 above instead of 0.64.
        Run(1f);
        Assert.Equal(2.36f, l.Rect.transform.position.x, 2);
        Assert.Equal(1.5f, l.Rect.transform.position.y, 2);

        // Touching the Up item lifts Circle by more than 1.5 within 0.2 s.
        Touch(item, l.Circle);
        float y = l.Circle.transform.position.y;
        Run(0.2f);
        Assert.True(l.Circle.transform.position.y > y + 1.5f);
        // The exit message goes both to Circle and to the item; afterwards Circle holds its height
        // for the next 0.2 s.
        l.Circle.SendMessage("OnTriggerExit2D", l.Circle.GetComponent<Collider2D>());
        item.gameObject.SendMessage("OnTriggerExit2D", l.Circle.GetComponent<Collider2D>());
        y = l.Circle.transform.position.y;
        Run(0.2f);
        Assert.Equal(y, l.Circle.transform.position.y);
    }

    [Fact]
    public void J9_AnAutoMoveBrickGoesBackAndForth()
    {
        MoveBrick auto = null;
        PlayLevel(2, 2, l =>
        {
            auto = Brick<MoveBrick>(0, -2);
            auto.IsAuto = true;
            auto.Dir = 1;
            auto.RightStopPosi = GameBuilder.Node("RightStop").transform;
            auto.RightStopPosi.position = new Vector3(0.2f, -2, 0);
        });
        // The auto brick reaches its stop at 0.2 within a second and turns its direction to -1.
        // After 2.5 s more it is back below 0.1.
        Run(1f);
        Assert.Equal(0.2f, auto.transform.position.x, 2);
        Assert.Equal(-1, auto.GetDir());
        Run(2.5f);
        Assert.True(auto.transform.position.x < 0.1f);
    }
}
