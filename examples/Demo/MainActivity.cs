/*
 * Builds the demo screen inside a delegate. OnCreate stores in RefreshUIAction a delegate that
 * creates a label and a button, adds both to MainPage and hooks up a tap counter. The delegate is
 * assigned before base.OnCreate runs, so that call already finds it set.
 */
using Android.App;
using Android.OS;
using Shared;

namespace Demo
{
    /// <summary>
    /// The app: a text and a button on MainPage; each tap on the button counts in the text.
    /// </summary>
    [Activity(MainLauncher = true)]
    public class MainActivity : BaseActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            RefreshUIAction = activity =>
            {
                var label = new TextView
                {
                    Y = Shared.Application.GetRealHeight(200),
                    Width = Shared.Application.GetRealWidth(600),
                    Height = Shared.Application.GetRealHeight(80),
                    Gravity = Gravity.CenterHorizontal,
                    Text = "Hello",
                };
                var button = new Button
                {
                    Width = Shared.Application.GetRealWidth(300),
                    Height = Shared.Application.GetRealHeight(100),
                    Gravity = Gravity.Center,
                    BackgroundColor = 0xFF3377FF,
                    TextID = 1,
                };
                // The counter is captured by the tap handler, so it lives as long as this button.
                // Each run of the delegate starts a new counter at 0.
                int taps = 0;
                // The prefix increment makes the first tap format 1 into string 2, the second tap
                // 2, and so on.
                button.MouseUpEventHandler += (sender, e) => label.Text = string.Format(Language.StringByID(2), ++taps);
                Shared.Application.MainPage.AddChidren(label);
                Shared.Application.MainPage.AddChidren(button);
            };
            base.OnCreate(savedInstanceState);
        }
    }
}
