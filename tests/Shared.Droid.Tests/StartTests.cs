/*
 * Checks that launching runs the refresh action on the UI thread and sizes the main page to the
 * host screen.
 */
using Xunit;

namespace Shared.Droid.Tests
{
    public class StartTests
    {
        [Fact]
        public void LaunchRunsRefreshUIActionOnTheUiThreadWithAScreenSizedMainPage()
        {
            App.Run(() =>
            {
                Assert.Equal(App.UiThread, TestActivity.RefreshThread);
                Assert.Equal(Host.ScreenWidth, Shared.Application.MainPage.Width);
                Assert.Equal(Host.ScreenHeight, Shared.Application.MainPage.Height);
            });
        }
    }
}
