/*
 * Drives pointer and mouse input through the test host and checks how the game's touch UI
 * responds, using the Play base helpers to load a level, step frames or run seconds of game time.
 * The first test drags on the left half of the screen to roll the level, then presses the
 * right-hand switch panel to change character. The second checks a button's pressed sprite and
 * text offset, and that the event listener only calls the callbacks assigned to it. The third
 * covers a timer's text, a toggled bar, fading text and list selection.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class TouchTests : Play
{
    [Fact]
    public void J25_ALeftHalfDragRollsAndTheRightHalfSwitchesTheCharacter()
    {
        PlayLevel(2, 2);
        var panel = ControlPanel.Instance;
        var l = Scenes.Level;
        Assert.True(panel.gameObject.activeSelf);
        // The press starts at x 200, on the left half, so one frame later the move panel must be
        // shown.
        EngineHost.MouseMove(new Vector2(200, 300));
        EngineHost.MouseDown(0);
        Frames(1);
        Assert.True(panel.MovePanel.activeSelf);
        EngineHost.MouseMove(new Vector2(260, 300));
        Frames(3);
        // A 60 pixel drag from x 200 to 260 leaves the child at x 30, half the distance. A
        // rigidbody rotation below -20 shows that the level has rolled.
        Assert.Equal(30f, panel.MovePanelChild.transform.localPosition.x);
        Assert.True(l.Rect.GetComponent<Rigidbody2D>().rotation < -20f);
        EngineHost.MouseUp(0);
        Frames(1);
        Assert.False(panel.MovePanel.activeSelf);

        // x 1000 falls on the right half, and one pointer-down switches to player index 1. It also
        // shows the click button, which hides again within 0.3 seconds.
        EngineHost.Pointer(panel.SwitchPanel, EventTriggerType.PointerDown, new Vector2(1000, 300));
        Assert.Equal(1, l.Player.GetPlayerIndex());
        Assert.True(panel.ClickBtn.activeSelf);
        Run(0.3f);
        Assert.False(panel.ClickBtn.activeSelf);
    }

    [Fact]
    public void J25_APressedButtonSwapsItsSpriteAndTheListenerHandsPointerEventsOn()
    {
        Frames(2);
        var btn = GameBuilder.Button("Btn", null);
        var img = btn.GetComponent<Image>();
        img.sprite = Scenes.Art("L0Sprite_0");
        var change = btn.gameObject.AddComponent<BtnChangeEvent>();
        change.DownSprite = Scenes.Art("L0Sprite_1");
        change._text = GameBuilder.Add<Text>("Text", btn.transform);
        Frames(1);
        EngineHost.Pointer(btn.gameObject, EventTriggerType.PointerDown, Vector2.zero);
        Assert.Equal("L0Sprite_1", img.sprite.name);
        // The press lowers the text's bottom offset to -3 along with the sprite swap, and the
        // release restores both.
        Assert.Equal(-3f, change._text.rectTransform.offsetMin.y);
        EngineHost.Pointer(btn.gameObject, EventTriggerType.PointerUp, Vector2.zero);
        Assert.Equal("L0Sprite_0", img.sprite.name);
        Assert.Equal(0f, change._text.rectTransform.offsetMin.y);

        var target = GameBuilder.Node("Target");
        string got = "";
        var listener = EventTriggerListener.Get(target);
        // Asking twice for the same object returns the same listener, not a second one.
        Assert.Same(listener, EventTriggerListener.Get(target));
        listener.onClick = d => got += "click@" + d.position.x;
        listener.onDraging = d => got += " drag";
        EngineHost.Pointer(target, EventTriggerType.PointerClick, new Vector2(7, 0));
        EngineHost.Pointer(target, EventTriggerType.Drag, Vector2.zero);
        // No callback is set for PointerEnter, so only click and drag append text. The click
        // reports its x of 7.
        EngineHost.Pointer(target, EventTriggerType.PointerEnter, Vector2.zero);
        Assert.Equal("click@7 drag", got);
    }

    [Fact]
    public void J26_TimerShrinkBlinkingTextAndListItems()
    {
        ToHome();
        var timer = GameBuilder.Add<Text>("Timer", null).gameObject.AddComponent<GameTimer>();
        Frames(1);
        timer.StartRun();
        // 61.5 seconds of running is shown as minutes and seconds, 01:01.
        Run(61.5f);
        Assert.Equal("01:01", timer.GetComponent<Text>().text);
        timer.StopRun();
        timer.ResetTime();
        Assert.Equal("00:00", timer.GetTimeString());

        var shrink = GameBuilder.Button("Shrink", null).gameObject.AddComponent<ShrinkScript>();
        shrink.bar = GameBuilder.Node("Bar", null, false);
        shrink.IsShow = true;
        var blink = GameBuilder.Add<Text>("Blink", null).gameObject.AddComponent<OpacityText>();
        var item = GameBuilder.Button("Item", null).gameObject.AddComponent<ListItem>();
        item.SelectBg = GameBuilder.Add<Image>("SelectBg", item.transform);
        var drop = item.gameObject.AddComponent<DropList>();
        Frames(1);
        Click(shrink.GetComponent<Button>());
        Assert.True(shrink.bar.activeSelf);
        // Each click sets the bar to match IsShow: shown when true, hidden when false.
        shrink.IsShow = false;
        Click(shrink.GetComponent<Button>());
        Assert.False(shrink.bar.activeSelf);

        Frames(10);
        // The blinking text's alpha falls below 0.85 within 10 frames and is back above 0.15 by
        // frame 60.
        Assert.True(blink.GetComponent<Text>().color.a < 0.85f);
        Frames(50);
        Assert.True(blink.GetComponent<Text>().color.a > 0.15f);

        Assert.False(item.SelectBg.gameObject.activeSelf);
        // Choose and UnChoose on the drop list show and hide the item's selection background.
        drop.Choose();
        Assert.True(item.SelectBg.gameObject.activeSelf);
        drop.UnChoose();
        Assert.False(item.SelectBg.gameObject.activeSelf);
    }
}
