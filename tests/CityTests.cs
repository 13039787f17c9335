using UnityEngine;
using Xunit;

public class CityTests
{
    [Fact]
    public void FuelBurnsInFlightThenTheFallEndsInACrash()
    {
        ChopperControls chopper = Scene.Chopper();
        chopper.FuelMax = 100f;
        chopper.Fuel = 21f;
        Scene.Run(0.5f);
        Assert.InRange(chopper.Fuel, 20.4f, 20.6f);
        Assert.False(chopper.LowOnFuelWarning.activeSelf);

        Scene.Run(1f);
        Assert.True(chopper.LowOnFuelWarning.activeSelf);
        chopper.Fuel = 0.1f;
        Scene.Run(0.5f);
        Assert.True(MenuManagerCity.instance.DieCycle);
        Assert.False(MenuManagerCity.instance.LosePanel.activeSelf);

        Quaternion before = chopper.transform.rotation;
        Scene.Run(2f);
        Assert.True(chopper.transform.position.y < 20f);
        Assert.NotEqual(before, chopper.transform.rotation);
        Scene.Run(9f);
        Assert.True(MenuManagerCity.instance.LosePanel.activeSelf);
        Assert.Equal(0f, Time.timeScale);
    }
}
