/*
 * Tests drive the fire scene from Scene.Fire through whole frames. They cover picking a mission,
 * the countdown running out, switching the water cannon by button and by key, the tank draining,
 * refilling and running dry, and watering the selected fire until the win panel opens. Each test
 * builds a fresh scene, so nothing carries over between them.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FireTests
{
    [Fact]
    public void FireOffersStartWeakAndPickingOneStartsItsTimer()
    {
        FireMissionGenerator fires = Scene.Fire();
        FireMissionGenerator.FirePlace offer = fires.AvailableFirePlaces[0];
        Assert.Equal(3, fires.AvailableFirePlaces.Length);
        Assert.Equal("Old Mill", offer.fireSingle.PlaceName);
        Assert.Equal("Put out the fire at Old Mill for no more than " + (int)offer.FireTime + " seconds", offer.Info);
        // The reward figure must appear in the first info text.
        Assert.Contains(offer.MoneyReward.ToString(), fires.MissionInfos[0].GetComponent<Text>().text);

        fires.BTN_SelectMission(0);
        FireSingle fire = fires.SelectedFireSingle;
        // Selecting a mission activates a separate fire object, and the offered template stays
        // inactive.
        Assert.NotSame(offer.fireSingle, fire);
        Assert.True(fire.gameObject.activeSelf);
        Assert.False(offer.fireSingle.gameObject.activeSelf);
        Assert.True(fires.FireIntensityBar.activeSelf);
        Scene.Run(1f);
        // After 50 frames the timer text shows the whole seconds left, so a FireTime of 30.7 would
        // read "29".
        Assert.Equal(((int)(offer.FireTime - 1f)).ToString(), fires.FireTimer.GetComponent<Text>().text);
        Assert.False(MenuManagerCity.instance.LosePanel.activeSelf);
    }

    [Fact]
    public void RunningOutOfTimeLosesTheFireMission()
    {
        FireMissionGenerator fires = Scene.Fire();
        fires.BTN_SelectMission(1);
        // Forcing the countdown down to half a second makes it expire within the next second of
        // frames, which opens the lose panel and sets the time scale to zero.
        fires.ui_Timer.timer = 0.5f;
        Scene.Run(1f);
        Assert.True(MenuManagerCity.instance.LosePanel.activeSelf);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void WaterCannonTogglesAndDrainsTheTank()
    {
        WaterBeam beam = Scene.Fire().waterBeams[0];
        ChopperControls chopper = ChopperControls.instance;
        beam.BTN_PressWaterCannon();
        Assert.Equal(Color.grey, beam.MyButton.color);
        Assert.True(beam.WaterHelper.activeSelf);
        Assert.Equal(20f, beam.partSyst.emission.rate.constant);
        Scene.Run(1f);
        // The narrow window around 495 pins how much water the tank lost over 50 frames of
        // spraying.
        Assert.InRange(chopper.Water, 494.9f, 495.1f);

        beam.BTN_PressWaterCannon();
        Assert.Equal(Color.white, beam.MyButton.color);
        Assert.False(beam.WaterHelper.activeSelf);
        Assert.Equal(0f, beam.partSyst.emission.rate.constant);

        // The beam needs one frame to read each key press: 1 turns the cannon on and 2 turns it
        // off.
        Host.PressKey(KeyCode.Alpha1);
        Host.Frame(0.02f);
        Assert.True(beam.WaterHelper.activeSelf);
        Host.PressKey(KeyCode.Alpha2);
        Host.Frame(0.02f);
        Assert.False(beam.WaterHelper.activeSelf);
    }

    [Fact]
    public void AnEmptyTankKeepsOrTurnsTheCannonOff()
    {
        WaterBeam beam = Scene.Fire().waterBeams[0];
        ChopperControls chopper = ChopperControls.instance;
        chopper.Water = 0f;
        beam.BTN_PressWaterCannon();
        // With an empty tank the press changes nothing, so the helper stays off and the button
        // stays white.
        Assert.False(beam.WaterHelper.activeSelf);
        Assert.Equal(Color.white, beam.MyButton.color);

        chopper.Water = 2f;
        beam.BTN_PressWaterCannon();
        Scene.Run(1f);
        Assert.False(beam.WaterHelper.activeSelf);
        // Two units run out well within the second, so the cannon switches itself off and the
        // level stops at exactly zero.
        Assert.Equal(0f, chopper.Water);
    }

    [Fact]
    public void TheTankRefillsBelowWaterHeightUpToItsMax()
    {
        ChopperControls chopper = Scene.Chopper(20f);
        chopper.Water = 400f;
        Scene.Run(1f);
        // At height 20 the tank refills, so 400 rises to about 407 over 50 frames, roughly seven
        // units a second.
        Assert.InRange(chopper.Water, 406.9f, 407.1f);
        chopper.Water = 499f;
        Scene.Run(1f);
        Assert.Equal(chopper.WaterMax, chopper.Water);
    }

    [Fact]
    public void WaterPutsOutTheSelectedFireAndWins()
    {
        FireMissionGenerator fires = Scene.Fire();
        fires.BTN_SelectMission(0);
        fires.waterBeams[0].BTN_PressWaterCannon();
        // Run(0.26f) gives 13 frames of water, which should leave the fire bar near half.
        Scene.Run(0.26f);
        Assert.InRange(fires.FireBar.fillAmount, 0.4f, 0.6f);
        Assert.True(fires.SelectedFireSingle.gameObject.activeSelf);

        // Turned off inside the fire and on again far from it, the cannon waters nothing.
        Transform player = ChopperControls.instance.transform;
        fires.waterBeams[0].BTN_PressWaterCannon();
        player.position += new Vector3(200f, 0f, 0f);
        Scene.Run(0.1f);
        fires.waterBeams[0].BTN_PressWaterCannon();
        Scene.Run(0.5f);
        Assert.InRange(fires.FireBar.fillAmount, 0.4f, 0.6f);
        player.position -= new Vector3(200f, 0f, 0f);

        // Back over the fire, 25 more frames finish it: the fire hides, the cannon switches off
        // and the win panel opens.
        Scene.Run(0.5f);
        Assert.False(fires.SelectedFireSingle.gameObject.activeSelf);
        Assert.False(fires.waterBeams[0].WaterHelper.activeSelf);
        Assert.True(MenuManagerCity.instance.WinPanel.activeSelf);
    }
}
