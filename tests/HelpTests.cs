/*
 * Covers tips, rewind history, gifts, ad offers and stone fragments in levels built by PlayLevel.
 * Game.Instance counts tips and rewinds, and HUDControl shows them. At zero, DialogUI offers a
 * video ad, but confirming it grants nothing; a count rises only when TGSDK.AdCloseCallback is
 * called with the TIP or BACK tag and a reward. Inputs are key presses and button clicks, and the
 * results are read back from dialog texts, HUD texts and whether objects are active.
 */
using System.Linq;
using Together;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HelpTests : Play
{
    static Image TipButton => HUDControl.Instance.TipBtn.GetComponent<Image>();

    [Fact]
    public void J12_HSpendsATipAndNumbersUpToFiveMoreMarks()
    {
        GameTip[] tips = null;
        // Seven Rect tips run from x -3 in steps of 0.8 up to 1.8, all at y 2 and all hidden at
        // first.
        PlayLevel(2, 2, l => tips = Enumerable.Range(0, 7).Select(i => Tip(l, "Rect", -3 + i * 0.8f, 2)).ToArray());
        Assert.Equal("L0Sprite_2", TipButton.sprite.name);
        Assert.False(tips[0].TipImg.activeSelf);

        // H spends a tip, leaving 2, and reveals the first five marks. Each mark's sprite is named
        // by its 1-based number and its target, so index 2 shows 3_Rect.
        Press(KeyCode.H);
        Assert.Equal(2, Game.Instance.GetGameTipCount());
        Assert.Equal("2", HUDControl.Instance.TipCountText.text);
        Assert.Equal(5, tips.Count(t => t.TipImg.activeSelf));
        Assert.Equal("3_Rect", tips[2]._Sprite1.GetComponent<SpriteRenderer>().sprite.name);

        // Placing Rect at a revealed tip removes that tip within two frames.
        Put(Scenes.Level.Rect, tips[0].transform.position.x, 2.1f);
        Frames(2);
        Assert.False(tips[0].gameObject.activeSelf);

        // The tip button works like H: it reveals the remaining marks through index 6, leaves 1
        // tip and changes the button's sprite.
        Click(HUDControl.Instance.TipBtn);
        Assert.Equal(1, Game.Instance.GetGameTipCount());
        Assert.True(tips[6].TipImg.activeSelf);
        Assert.Equal("L0Sprite_3", TipButton.sprite.name);

        // With every mark revealed, H only shows the no-more-tips alert and spends nothing.
        Press(KeyCode.H);
        Assert.Equal("没有更多提示了", DialogUI.Instance._AlertText.text);
        Assert.Equal(1, Game.Instance.GetGameTipCount());
    }

    [Fact]
    public void J24_AtNoTipsTheAdIsOfferedThereIsNoAdServiceAndOnlyAnAwardGivesTips()
    {
        PlayLevel(2, 2, l => Tip(l, "Rect", 2, 2));
        // With no tips, H opens the ad offer. Confirming closes it but grants nothing; the close
        // callback with the TIP tag and a reward then gives 3 tips.
        Game.Instance.SetGameTipCount(0);
        Press(KeyCode.H);
        Assert.True(DialogUI.Instance._ConfirmState);
        Assert.Equal("看一段视频广告，获得奖励？", DialogUI.Instance._ConfirmText.text);
        Assert.Equal("看广告", DialogUI.Instance._ConfirmBtnText.text);
        Press(KeyCode.Return);
        Assert.False(DialogUI.Instance._ConfirmState);
        Assert.Equal(0, Game.Instance.GetGameTipCount());

        TGSDK.AdCloseCallback("TIP", "video", true);
        Assert.Equal(3, Game.Instance.GetGameTipCount());
        Assert.Equal("3", HUDControl.Instance.TipCountText.text);
    }

    [Fact]
    public void J13_LeftShiftRewindsTheSavedStatesAndRightShiftResumes()
    {
        HideBrick hide = null;
        PlayLevel(2, 2, l =>
        {
            // Circle at (-3.64, -1.36) stands on the Hide brick, so its Tile renderer has started
            // fading by 0.5 s.
            hide = Brick<HideBrick>(-4, -2);
            hide.obj = GameBuilder.Add<MeshRenderer>("Tile", hide.transform).gameObject;
            Put(l.Circle, -3.64f, -1.36f);
        });
        var rect = Scenes.Level.Rect;
        var start = rect.transform.position;
        Run(0.5f);
        Assert.True(hide.Opacity < 1f);
        // Left shift pauses time with timeScale 0, shows 2 rewinds left and hides the HUD history
        // button.
        Put(rect, 1, 1);
        Press(KeyCode.LeftShift);
        Assert.True(Game.HistoryState);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(2, Game.Instance.GetHistoryCount());
        Assert.Equal("2", HUDControl.Instance.HistoryCountText.text);
        Assert.False(HUDControl.Instance.HistoryBtn.gameObject.activeSelf);

        // The left arrow steps back to the first saved state, and further presses stay there.
        // Three right presses reach the latest state at (1, 1), and PreBtn steps back again as the
        // left arrow does.
        Press(KeyCode.LeftArrow);
        Assert.Equal(start, rect.transform.position);
        for (int i = 0; i < 2; i++) Press(KeyCode.LeftArrow);
        Assert.Equal(start, rect.transform.position);
        for (int i = 0; i < 3; i++) Press(KeyCode.RightArrow);
        Assert.Equal(new Vector3(1, 1, 0), rect.transform.position);
        Assert.Empty(EngineHost.Errors);
        Click(HistoryControl.Instance.PreBtn);
        Assert.Equal(start, rect.transform.position);

        // Right shift leaves history and restores timeScale 1 and the HUD button.
        Press(KeyCode.RightShift);
        Assert.False(Game.HistoryState);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(HUDControl.Instance.HistoryBtn.gameObject.activeSelf);
    }

    [Fact]
    public void J13_NoRewindsLeftOffersTheAdAndTheExplainTryButtonOpensTheHistory()
    {
        ExplainScript explain = null;
        PlayLevel(2, 2, l =>
        {
            explain = GameBuilder.Node("Explain").AddComponent<ExplainScript>();
            explain.Container = GameBuilder.Node("Container", explain.transform, false);
            explain.RedPoint = GameBuilder.Node("RedPoint");
            explain.CloseBtn = GameBuilder.Button("CloseBtn", explain.transform);
            explain.TryBtn = GameBuilder.Button("TryBtn", explain.transform);
        });
        // Show opens the container and hides the red point. Try closes the panel and enters
        // history, and OverHistoryBtn leaves it.
        explain.Show();
        Assert.True(explain.Container.activeSelf);
        Assert.False(explain.RedPoint.activeSelf);
        Click(explain.TryBtn);
        Assert.False(explain.gameObject.activeSelf);
        Assert.True(Game.HistoryState);
        Click(HistoryControl.Instance.OverHistoryBtn);
        Assert.False(Game.HistoryState);

        // With no rewinds left, the history button only offers the ad; the BACK reward then enters
        // history with 2 rewinds.
        Game.Instance.SetHistoryCount(0);
        Click(HUDControl.Instance.HistoryBtn);
        Assert.False(Game.HistoryState);
        Assert.Equal("看一段视频广告，获得奖励？", DialogUI.Instance._ConfirmText.text);
        Press(KeyCode.Return);
        TGSDK.AdCloseCallback("BACK", "video", true);
        Assert.True(Game.HistoryState);
        Assert.Equal(2, Game.Instance.GetHistoryCount());
    }

    [Fact]
    public void J14_AGiftAsksCancelGivesOneAndConfirmGoesToTheAdOffer()
    {
        GiftScript[] gifts = null;
        // Only the first gift is given ID 1; the second keeps its default.
        PlayLevel(2, 2, l => gifts = new[] { 1, 2 }.Select(id => GameBuilder.Node("Gift" + id).AddComponent<GiftScript>()).ToArray());
        gifts[0].ID = 1;
        int before = Game.Instance.GetGameTipCount() + Game.Instance.GetHistoryCount();
        // A touched gift disappears and offers a threefold reward for watching a video. Escape
        // declines the offer and grants one tip or rewind, checked through their sum.
        Touch(gifts[0], Scenes.Level.Rect);
        Assert.False(gifts[0].gameObject.activeSelf);
        Assert.Contains("看视频广告可以获得3倍奖励", DialogUI.Instance._ConfirmText.text);
        Press(KeyCode.Escape);
        Assert.Equal(before + 1, Game.Instance.GetGameTipCount() + Game.Instance.GetHistoryCount());

        // Confirming a gift's offer leads on to the ad offer dialog.
        Touch(gifts[1], Scenes.Level.Circle);
        Press(KeyCode.Return);
        Assert.True(DialogUI.Instance._ConfirmState);
        Assert.Equal("看一段视频广告，获得奖励？", DialogUI.Instance._ConfirmText.text);
    }

    [Fact]
    public void J15_ATakenStoneIsSavedWithThePassedLevelAndStaysHidden()
    {
        DebrisScript stone = null;
        // This callback is reused for both plays, so each play builds a new stone with index 2,
        // hands it to History and marks the player as holding a stone.
        System.Action<Scenes.LevelScene> withStone = l =>
        {
            l.Player.HaveStone = true;
            stone = GameBuilder.Add<SpriteRenderer>("Stone", null).gameObject.AddComponent<DebrisScript>();
            stone.index = 2;
            stone.gameObject.AddComponent<Rigidbody2D>();
            stone.gameObject.AddComponent<PolygonCollider2D>();
            l.History.Stone = stone.gameObject;
        };
        PlayLevel(2, 2, withStone);
        var l = Scenes.Level;
        // Taking the stone shows the alert at once, but the fragment is recorded only when the
        // level is passed.
        Touch(stone, l.Rect);
        Assert.Equal("获得一块原石碎片！", DialogUI.Instance._AlertText.text);
        Assert.False(Game.Instance.GetDebrisState(2));
        Touch(l.EndRect, l.Rect);
        Touch(l.EndCircle, l.Circle);
        Run(1.5f);
        Assert.True(OverPage.Instance.PassPage.activeSelf);
        Assert.True(Game.Instance.GetDebrisState(2));

        // After a restart, level 2-3 hides the already taken stone 2. A stone picture with seven
        // slots shows slot 2 but not slot 0 after one frame.
        Restart();
        PlayLevel(2, 3, withStone);
        Assert.False(stone.gameObject.activeSelf);
        var picture = GameBuilder.Node("OriginStone").AddComponent<DebrisPicture>();
        for (int i = 0; i < 7; i++) picture._Debris.Add(GameBuilder.Node("Debris" + i));
        Frames(1);
        Assert.True(picture._Debris[2].activeSelf);
        Assert.False(picture._Debris[0].activeSelf);
    }
}
