/*
 * Tests the popup manager end to end against pooled popup instances built by Scene. Each test gets
 * a fresh manager and fills the "Popup" pool with instances under a prefab name. It then calls a
 * Show method and presses buttons, types into inputs or steps quarter-second frames. Callbacks
 * land in the pressed and typed lists, whose contents the tests compare. Many tests check that the
 * popup goes inactive and the manager drops its active popup, and several check that a second show
 * while one is up is ignored.
 */
using System.Collections.Generic;
using System.Linq;
using Elnovex;
using MadLevelManager;
using PathologicalGames;
using UnityEngine;
using Xunit;

public class PopupTests
{
    /// <summary>
    /// xUnit builds a new test class instance for each test, so every test starts from
    /// Scene.Manager's cleared engine with despawnDelay 0.5.
    /// </summary>
    readonly GoodPopupManager manager = Scene.Manager();
    /// <summary>
    /// Button indices received by popup callbacks, in order of arrival.
    /// </summary>
    readonly List<int> pressed = new List<int>();
    /// <summary>
    /// Text values reported by input callbacks, in order of arrival.
    /// </summary>
    readonly List<string> typed = new List<string>();

    /// <summary>A press calls back with the button's index, and the popup goes back to the pool after despawnDelay.</summary>
    void AssertPressHides(GoodPopupWindow popup, int button)
    {
        Scene.Press(popup, button);
        // Only this button's index may be in the list, so callers clear pressed first when an
        // earlier press is still in it.
        Assert.Equal(new[] { button }, pressed);
        // despawnDelay is 0.5 and each frame 0.25, so the popup must still be shown after one
        // frame and gone after the second.
        Scene.Frames(1);
        Assert.True(popup.gameObject.activeSelf);
        Scene.Frames(1);
        Assert.False(popup.gameObject.activeSelf);
        Assert.False(manager.HasActivePopup);
    }

    [Fact]
    public void GenericPopupFillsItsButtonsReportsItsNameAndIgnoresASecondOne()
    {
        var popup = Scene.Popup<GoodPopupWindow>("generic-popup", 3);
        var started = new List<string>();
        GoodPopupManager.PopupStartedDelegate onStarted = started.Add;
        GoodPopupManager.OnPopupStarted += onStarted;
        manager.ShowGenericPopup("generic-popup", "Title", "Body", "A", "B", "C", pressed.Add);
        // Shown while the first is still up, so it must change nothing: the labels keep the first
        // call's text and OnPopupStarted fires only once.
        manager.ShowGenericPopup("generic-popup", "Other", "Other", "X", pressed.Add);
        GoodPopupManager.OnPopupStarted -= onStarted;
        Assert.Equal(new[] { "Title", "Body", "A", "B", "C" },
            new[] { popup.titleLabel.text, popup.bodyLabel.text, Scene.ButtonText(popup, 0), Scene.ButtonText(popup, 1), Scene.ButtonText(popup, 2) });
        // The started event carries the prefab name.
        Assert.Equal(new[] { "generic-popup" }, started);
        AssertPressHides(popup, 2);

        // The hidden instance is back in the pool and is spawned again, now labelled for two
        // buttons.
        manager.ShowGenericPopup("generic-popup", "Two", "Buttons", "Yes", "No", pressed.Add);
        Assert.Equal("No", Scene.ButtonText(popup, 1));
        // Removes index 2 from the first showing so AssertPressHides sees only this press.
        pressed.Clear();
        AssertPressHides(popup, 1);
    }

    [Fact]
    public void PopupCallsBackOnceEachTimeItShowsThoughPressedTwice()
    {
        var popup = Scene.Popup<GoodPopupWindow>("generic-popup", 1);
        manager.ShowGenericPopup("generic-popup", "First", "Body", "OK", pressed.Add);
        Scene.Press(popup, 0);
        // A second press on the same showing must not call back again.
        Scene.Press(popup, 0);
        // Two frames cover the 0.5 despawnDelay, so the popup is back in the pool before it is
        // shown again.
        Scene.Frames(2);
        manager.ShowGenericPopup("generic-popup", "Second", "Body", "OK", pressed.Add);
        Scene.Press(popup, 0);
        // One index per showing: the repeated press added nothing.
        Assert.Equal(new[] { 0, 0 }, pressed);
    }

    [Fact]
    public void SecondManagerDestroysItself()
    {
        var second = new GameObject("PopupManager 2").AddComponent<GoodPopupManager>();
        // Unity's overloaded == reports a destroyed component as null, so this checks that the new
        // manager removed itself while the first stays the singleton.
        Assert.True(second == null);
        Assert.NotNull(ElnovexSingleton<GoodPopupManager>.Instance);
    }

    [Fact]
    public void PrefabPopupWiresEveryButtonByIndexAndShowsTheOverlay()
    {
        var overlay = Scene.Decor(manager, "overlay");
        var popup = Scene.Popup<GoodPopupWindow>("reward-popup", 3);
        // Two instances under one prefab name, so the second show must leave the spare unspawned.
        var spare = Scene.Popup<GoodPopupWindow>("reward-popup", 3);
        manager.ShowGenericPopup("reward-popup", pressed.Add);
        manager.ShowGenericPopup("reward-popup", pressed.Add);
        Assert.False(spare.gameObject.activeSelf);
        // The overlay goes up for this prefab although no decor list is passed.
        Assert.True(overlay.activeSelf);
        AssertPressHides(popup, 2);
        // Hiding the popup also takes the overlay down.
        Assert.False(overlay.activeSelf);
    }

    [Fact]
    public void ErrorPopupShowsItsTextAndButton()
    {
        var popup = Scene.Popup<GoodPopupWindow>("error-popup", 1);
        // Error popups take body text and one button label; the title is not checked.
        manager.ShowErrorPopup("No connection", "Retry", pressed.Add);
        Assert.Equal(new[] { "No connection", "Retry" }, new[] { popup.bodyLabel.text, Scene.ButtonText(popup, 0) });
        AssertPressHides(popup, 0);
    }

    [Fact]
    public void ConfirmationPopupShowsTitleTwoButtonsAndOverlay()
    {
        var overlay = Scene.Decor(manager, "overlay");
        var popup = Scene.Popup<GoodPopupWindow>("confirmation-popup", 2);
        // The body text comes before the title in the arguments, so "Leave the level?" must land
        // in bodyLabel and "Quit" in titleLabel.
        manager.ShowConfirmationPopup("Leave the level?", "Quit", "Yes", "No", pressed.Add);
        Assert.Equal(new[] { "Quit", "Leave the level?", "Yes", "No" },
            new[] { popup.titleLabel.text, popup.bodyLabel.text, Scene.ButtonText(popup, 0), Scene.ButtonText(popup, 1) });
        Assert.True(overlay.activeSelf);
        AssertPressHides(popup, 1);
    }

    [Fact]
    public void SettingsPopupWiresTwoButtonsAndShowsTheOverlay()
    {
        var overlay = Scene.Decor(manager, "overlay");
        // The prefab name is used with exactly this casing.
        var popup = Scene.Popup<GoodPopupWindow>("settings-Popup", 2);
        // Only the first callback is given and the second is null; pressing button 1 must still
        // report through the first.
        manager.ShowSettingsPopup(pressed.Add, null);
        Assert.True(overlay.activeSelf);
        AssertPressHides(popup, 1);
    }

    [Fact]
    public void InputPopupReportsEachEditAndItsButtonHidesIt()
    {
        var popup = Scene.Popup<GoodPopupInput>("input-popup", 1);
        manager.ShowInputPopup("Your name?", "OK", "Name", "", typed.Add);
        // The third argument becomes the input's defaultText.
        Assert.Equal("Name", popup.input.defaultText);
        popup.input.value = "A";
        popup.input.value = "Ann";
        // Every change of value is reported, not only the last one.
        Assert.Equal(new[] { "A", "Ann" }, typed);
        Scene.Press(popup, 0);
        // Two frames cover the despawnDelay, so input popups leave after a press just as window
        // popups do.
        Scene.Frames(2);
        Assert.False(popup.gameObject.activeSelf);
    }

    [Theory]
    [InlineData("PromoCode-Popup")]
    [InlineData("PromoCodeWithSubBtn-Popup-Globe")]
    [InlineData("PromoCodeWithSubBtn-Popup-Smart")]
    [InlineData("AutoSubscribeSuccess-Popup")]
    [InlineData("Register-Popup")]
    public void CodePopupsStayOpenReportTheTextAndStatusAndHideInputClosesThem(string prefab)
    {
        var popup = Scene.Popup<GoodPopupInput>(prefab, 3);
        var log = Scene.Log(() =>
        {
            // Each prefab has its own Show method. The sub-button variants also pass the prefab
            // name's last hyphen-separated part upper-cased, so "PromoCodeWithSubBtn-Popup-Globe"
            // gives "GLOBE".
            if (prefab == "PromoCode-Popup") manager.ShowPromoCodePopup("Promo", "Enter a code", "OK", "Cancel", pressed.Add, "Code", "", typed.Add);
            else if (prefab == "AutoSubscribeSuccess-Popup") manager.ShowAutoSubscribeSuccessPopup("Done", "Subscribed", "OK", pressed.Add, "Code", "", typed.Add);
            else if (prefab == "Register-Popup") manager.ShowRegistrationPopup("Register", "OK", pressed.Add, "Mobile", "", typed.Add);
            else manager.ShowPromoCodeWithSubBtnPopup("Promo", "Enter a code", "OK", "Cancel", "Subscribe", pressed.Add, "Code", "", typed.Add, prefab.Split('-').Last().ToUpper());
        });
        popup.input.value = "ABC123";
        Scene.Press(popup, 0);
        // Sets the text of the open input popup's statusLabel.
        manager.ChangeInputPopupStatus("Checking");
        // Three frames are 0.75 seconds, past the 0.5 despawnDelay, so for these popups a press
        // must not start the return to the pool.
        Scene.Frames(3);
        Assert.True(popup.gameObject.activeSelf);
        Assert.Equal(new[] { 0 }, pressed);
        Assert.Equal(new[] { "ABC123" }, typed);
        Assert.Equal("Checking", popup.statusLabel.text);
        // Only the registration popup logs an analytics view here.
        Assert.Equal(prefab == "Register-Popup", log.Contains("Analytics view: Registration"));
        // HideInput closes the popup with no frames stepped and clears HasActivePopup.
        manager.HideInput();
        Assert.False(popup.gameObject.activeSelf);
        Assert.False(manager.HasActivePopup);
    }

    [Fact]
    public void VerificationPopupReportsItsButtonsInputAndToggle()
    {
        // Three buttons are built, but only the first two labels are checked below.
        var popup = Scene.Popup<GoodPopupVerify>("Verify-Popup", 3);
        var toggled = new List<bool>();
        var log = Scene.Log(() => manager.ShowVerificationPopup("Enter the PIN", "OK", "Resend", pressed.Add, "PIN", "", typed.Add, "Remember me", toggled.Add));
        popup.input.value = "1234";
        // Setting the toggle reports the new value through the toggle callback.
        popup.toggle.value = true;
        // The third button reports index 2 through the same callback as the labelled ones.
        Scene.Press(popup, 2);
        Assert.Equal(new[] { "Enter the PIN", "OK", "Resend" }, new[] { popup.bodyLabel.text, Scene.ButtonText(popup, 0), Scene.ButtonText(popup, 1) });
        Assert.Equal(new[] { "1234" }, typed);
        Assert.Equal(new[] { true }, toggled);
        Assert.Equal(new[] { 2 }, pressed);
        Assert.Contains("Analytics view: Verification", log);
    }

    [Fact]
    public void MysteryBoxStaysOpenOnPressAndPlaysAStepAfterItsDelay()
    {
        var popup = Scene.Popup<GoodPopupWindow>("MysteryBox-Popup", 1);
        var mysteryBox = popup.gameObject.AddComponent<GoodPopupMysteryBox>();
        // The box tween sits on a child sprite under the id "open".
        mysteryBox.box = Scene.Tween(Scene.Child<UISprite>(popup).gameObject, "open");
        var log = Scene.Log(() => manager.ShowMysteryBoxPopup("Mystery box", "Tap to open", pressed.Add));
        Scene.Press(popup, 0);
        // Starts the box's animation step after a 0.5 second delay.
        manager.MysteryBoxPlayAnim("Open", 0.5f);
        Scene.Frames(1);
        // One frame is 0.25 seconds, short of the delay, so the tween must not have started; the
        // second frame reaches 0.5 and it plays.
        Assert.False(mysteryBox.box.isPlaying);
        Scene.Frames(1);
        Assert.True(mysteryBox.box.isPlaying);
        // Unlike a generic popup, the mystery box stays open after its button is pressed.
        Assert.True(popup.gameObject.activeSelf);
        Assert.Equal(new[] { 0 }, pressed);
        Assert.Contains("Analytics view: Mystery Box", log);
    }

    [Fact]
    public void NotificationShowsForItsSecondsThenPlaysItsExitAndGoesBack()
    {
        var notification = new GameObject("notification").AddComponent<GoodPopupNotification>();
        notification.bodyLabel = Scene.Child<UILabel>(notification);
        notification.icon = Scene.Child<UISprite>(notification);
        var enter = Scene.Tween(notification.gameObject, "enter");
        var exit = Scene.Tween(notification.gameObject, "exit");
        // Wired as a prefab would be, so the end of the exit tween reaches AnimExitComplete.
        exit.onComplete.AddListener(notification.AnimExitComplete);
        PoolManager.Pools["Popup"].Add("notification", notification.transform);
        var panel = new GameObject("Level map").AddComponent<MadPanel>();
        // A level map in the scene, so the test can check afterwards that the notification leaves
        // its input unlocked.
        panel.gameObject.AddComponent<MadDragStopDraggable>();
        manager.ShowNotificationPopup("notification", "Level up!", 1f, "star");
        // A notification is still timed, so this second one is ignored and "Ignored" never reaches
        // the label.
        manager.ShowNotificationPopup("notification", "Ignored", 1f);
        Assert.Equal(new[] { "Level up!", "star" }, new[] { notification.bodyLabel.text, notification.icon.spriteName });
        Assert.True(enter.isPlaying);
        // Four frames make the 1 second, after which the exit tween plays while the object is
        // still active.
        Scene.Frames(4);
        Assert.True(exit.isPlaying);
        Assert.True(notification.gameObject.activeSelf);
        // The exit tween lasts 0.2 seconds, inside one frame, so by the next frame it has
        // completed and the notification is inactive.
        Scene.Frames(1);
        Assert.False(notification.gameObject.activeSelf);
        Assert.False(manager.HasTimedPopup);
        Assert.False(panel.ignoreInput);
    }

    [Fact]
    public void LoadingPopupShowsOnceAndHidesOnCallOrTimeout()
    {
        // Loading popups time out after the backend's timeout, set to one second here.
        Engine.SetField(BackendController.Instance, "timeout", 1f);
        var loading = new GameObject("Loading-Popup").AddComponent<GoodPopupLoading>();
        var spare = new GameObject("Loading-Popup").AddComponent<GoodPopupLoading>();
        PoolManager.Pools["Popup"].Add("Loading-Popup", loading.transform);
        PoolManager.Pools["Popup"].Add("Loading-Popup", spare.transform);
        manager.ShowLoadingPopup();
        // The second call must not spawn the spare instance.
        manager.ShowLoadingPopup();
        Assert.True(loading.gameObject.activeSelf);
        Assert.False(spare.gameObject.activeSelf);
        Scene.Frames(2);
        manager.HideLoadingPopup();
        Assert.False(loading.gameObject.activeSelf);

        manager.ShowLoadingPopup();
        // Three frames are 0.75 seconds, short of the timeout; the fourth frame reaches 1 second
        // and the popup must hide on its own.
        Scene.Frames(3);
        Assert.True(loading.gameObject.activeSelf);
        Scene.Frames(1);
        Assert.False(loading.gameObject.activeSelf);

        Scene.Popup<GoodPopupWindow>("generic-popup", 1);
        manager.ShowLoadingPopup();
        // Showing another popup hides the loading popup.
        manager.ShowGenericPopup("generic-popup", "Title", "Body", "OK", pressed.Add);
        Assert.False(loading.gameObject.activeSelf);
    }

    [Fact]
    public void DialogPlaysItsTweensOrHidesAtOnceWithoutThem()
    {
        var dialog = new GameObject("dialog").AddComponent<GoodPopupDialog>();
        dialog.label = Scene.Child<UILabel>(dialog);
        // The dialog starts hidden and is assigned straight to currentDialog rather than taken
        // from the pool.
        dialog.gameObject.SetActive(false);
        var enter = Scene.Tween(dialog.gameObject, "enter");
        var exit = Scene.Tween(dialog.gameObject, "exit");
        manager.currentDialog = dialog;
        manager.ShowDialog("Welcome back!");
        Assert.True(dialog.gameObject.activeSelf);
        Assert.Equal("Welcome back!", dialog.label.text);
        Assert.True(enter.isPlaying);
        manager.HideDialog();
        // With an exit tween present, HideDialog starts it.
        Assert.True(exit.isPlaying);

        // With both tweens removed, HideDialog must deactivate the dialog at once.
        UnityEngine.Object.Destroy(enter);
        UnityEngine.Object.Destroy(exit);
        manager.HideDialog();
        Assert.False(dialog.gameObject.activeSelf);
    }

    [Fact]
    public void DecorsShowWithThePopupAndHideWithIt()
    {
        var fields = new[] { "leftDecor", "rightDecor", "topDecor", "overlay" };
        // Each decor is a hidden object stored in the manager field of that name, and decors[3] is
        // the overlay.
        var decors = fields.Select(f => Scene.Decor(manager, f)).ToArray();
        var popup = Scene.Popup<GoodPopupWindow>("generic-popup", 1);
        var ended = new List<string>();
        GoodPopupManager.PopupEndedDelegate onEnded = ended.Add;
        GoodPopupManager.OnPopupEnded += onEnded;
        manager.ShowGenericPopup("generic-popup", "Title", "Body", "OK", pressed.Add,
            new List<PopupDecors> { PopupDecors.Left, PopupDecors.Right, PopupDecors.Top, PopupDecors.Overlay });
        Assert.All(decors, d => Assert.True(d.activeSelf));
        AssertPressHides(popup, 0);
        GoodPopupManager.OnPopupEnded -= onEnded;
        Assert.All(decors, d => Assert.False(d.activeSelf));
        // The popup's end raises OnPopupEnded four times: once with the prefab name and three
        // times with an empty string.
        Assert.Equal(new[] { "generic-popup", "", "", "" }, ended);

        // The overlay can also be shown and hidden on its own, without a popup.
        manager.ShowOverlay();
        Assert.True(decors[3].activeSelf);
        manager.HideOverlay();
        Assert.False(decors[3].activeSelf);
    }

    [Fact]
    public void PopupLocksTheLevelMapUntilItHides()
    {
        var popup = Scene.Popup<GoodPopupWindow>("generic-popup", 1);
        manager.MadLevelEnabled(false);
        var panel = new GameObject("Level map").AddComponent<MadPanel>();
        var drag = panel.gameObject.AddComponent<MadDragStopDraggable>();
        manager.ShowGenericPopup("generic-popup", "Title", "Body", "OK", pressed.Add);
        // While the popup is up, the map ignores input and its drag is disabled.
        Assert.True(panel.ignoreInput);
        Assert.False(drag.enabled);
        Scene.Press(popup, 0);
        // The press restores both at once, without waiting out the despawnDelay.
        Assert.False(panel.ignoreInput);
        Assert.True(drag.enabled);
    }
}
