using UnityEngine;
using Xunit;

public class SmokeTests : GameTest
{
    [Fact]
    public void Smoke()
    {
        StartMission();
        Assert.True(IsOpen(MenuScreenManager.ScreenNames.ControlSelection));
        TakeControl();
        Assert.False(MessagePopupHandler.Instance.MessageContainer.activeSelf);
        Assert.Equal(1f, Time.timeScale);
    }
}
