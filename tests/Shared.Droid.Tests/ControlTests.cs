/*
 * Drives each control of the shared UI library on the launched activity. It checks the native
 * Android view each control builds, or the canvas calls recorded when it draws. Controls are added
 * to Application.MainPage, which App.Run empties before each test, and touches, key presses and
 * typing come from the host on the UI thread. The expected numbers fit a 1080 by 1920 screen and a
 * native text size three times the one set. SavePng writes small bitmaps for the image properties,
 * and Sample reads a value again and again on the UI thread so animated progress can be checked
 * afterwards.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Views;
using Android.Widget;
using Xunit;
using Path = System.IO.Path;

namespace Shared.Droid.Tests
{
    public class ControlTests
    {
        /// <summary>
        /// Adds the view to the emptied MainPage and returns it, so building and adding fit in one
        /// expression.
        /// </summary>
        static T Add<T>(T view) where T : View
        {
            Application.MainPage.AddChidren(view);
            return view;
        }

        /// <summary>
        /// Writes a PNG filled pixel by pixel from the callback at RootPath/name and returns the
        /// full path. Control properties take the bare name, relative to the root path.
        /// </summary>
        static string SavePng(string name, int width, int height, System.Func<int, int, Color> pixel)
        {
            var bitmap = Bitmap.CreateBitmap(width, height, Bitmap.Config.Argb8888);
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                    bitmap.SetPixel(x, y, pixel(x, y));
            var path = Path.Combine(Application.RootPath, name);
            using (var file = File.Create(path))
                bitmap.Compress(Bitmap.CompressFormat.Png, 100, file);
            return path;
        }

        [Fact]
        public void ButtonSetsTextLooksAndSelection()
        {
            App.Run(() =>
            {
                // Text size 20 reads back as 60 on the native button, a factor of three, while the
                // wrapper keeps 20. IsMoreLines lifts the line limit to int.MaxValue.
                var button = Add(new Button { Width = 300, Height = 100, Text = "Go", TextSize = 20, FontName = "font.ttf", IsBold = true, IsMoreLines = true });
                var android = (Android.Widget.Button)button.AndroidView;
                Assert.Equal(new object[] { "Go", 60f, 20f, true, int.MaxValue }, new object[] { android.Text, android.TextSize, button.TextSize, android.Typeface.IsBold, android.MaxLines });
                Assert.Equal("font.ttf", button.FontName);
                // A font file that cannot be loaded is ignored, and the earlier font name stays.
                button.FontName = "missing.ttf";
                Assert.Equal("font.ttf", button.FontName);
                // GetTextWidth is the native paint's measured width with the fraction dropped.
                Assert.Equal((int)android.Paint.MeasureText("Go"), button.GetTextWidth());

                // TextAlignment values 0 to 8 go row by row (top, centre, bottom), each row
                // running left, centre, right.
                var gravities = new[] { GravityFlags.Top | GravityFlags.Left, GravityFlags.Top | GravityFlags.CenterHorizontal, GravityFlags.Top | GravityFlags.Right,
                    GravityFlags.CenterVertical | GravityFlags.Left, GravityFlags.Center, GravityFlags.CenterVertical | GravityFlags.Right,
                    GravityFlags.Bottom | GravityFlags.Left, GravityFlags.Bottom | GravityFlags.CenterHorizontal, GravityFlags.Bottom | GravityFlags.Right };
                for (int i = 0; i < 9; i++)
                {
                    button.TextAlignment = (TextAlignment)i;
                    Assert.Equal(gravities[i], android.Gravity);
                }

                // The selected colours replace the normal ones only while IsSelected is true; the
                // background is a GradientDrawable, whose colour is what gets checked.
                button.BackgroundColor = 0xFF0000FF;
                button.TextColor = 0xFF111111;
                button.SelectedBackgroundColor = 0xFFFF0000;
                button.SelectedTextColor = 0xFF222222;
                button.IsSelected = true;
                Assert.Equal(new[] { unchecked((int)0xFFFF0000), unchecked((int)0xFF222222) }, new[] { ((GradientDrawable)android.Background).Color, android.CurrentTextColor.ToArgb() });
                button.IsSelected = false;
                Assert.Equal(new[] { unchecked((int)0xFF0000FF), unchecked((int)0xFF111111) }, new[] { ((GradientDrawable)android.Background).Color, android.CurrentTextColor.ToArgb() });

                // An image replaces the colour background with a bitmap, so the 4 pixel wide image
                // shows its own width.
                SavePng("button.png", 4, 4, (x, y) => Color.Green);
                button.UnSelectedImagePath = "button.png";
                Assert.Equal(4, ((BitmapDrawable)android.Background).Bitmap.Width);
                button.ImageBytes = File.ReadAllBytes(Path.Combine(Application.RootPath, "button.png"));
                Assert.Equal(Color.Green.ToArgb(), ((BitmapDrawable)android.Background).Bitmap.GetPixel(0, 0));
                // With an image background, toggling selection still brings back the normal text
                // colour.
                button.IsSelected = true;
                button.IsSelected = false;
                Assert.Equal(unchecked((int)0xFF111111), android.CurrentTextColor.ToArgb());
            });
        }

        [Fact]
        public void TextViewSetsTextAndSwapsItsImageWhenSelected()
        {
            App.Run(() =>
            {
                SavePng("on.png", 2, 2, (x, y) => Color.Red);
                SavePng("off.png", 2, 2, (x, y) => Color.Blue);
                var text = Add(new TextView { Width = 200, Height = 50, Text = "a", TextColor = 0xFF00FF00, TextSize = 10, IsMoreLines = true, SelectedImagePath = "on.png", UnSelectedImagePath = "off.png" });
                var android = (Android.Widget.TextView)text.AndroidView;
                // TextSize 10 shows as 30 natively, and IsMoreLines turns SingleLine off.
                Assert.Equal(new object[] { "a", Color.Green, 30f, false }, new object[] { android.Text, android.CurrentTextColor, android.TextSize, android.SingleLine });
                // Assigning back the size just read does not apply the factor of three twice.
                text.TextSize = text.TextSize;
                Assert.Equal(new[] { 10f, 30f }, new[] { text.TextSize, android.TextSize });
                // Unselected, the background is off.png, which is blue; selecting swaps in on.png,
                // which is red.
                Assert.Equal(Color.Blue.ToArgb(), ((BitmapDrawable)android.Background).Bitmap.GetPixel(0, 0));
                text.IsSelected = true;
                Assert.Equal(Color.Red.ToArgb(), ((BitmapDrawable)android.Background).Bitmap.GetPixel(0, 0));

                // As on a device, a text view that is not clickable takes only the touch's start.
                var downs = 0;
                text.MouseDownEventHandler += (s, e) => downs++;
                // The tap lands at the middle of the 200 by 50 view.
                Host.Tap(100, 25);
                Assert.Equal(1, downs);
            });
        }

        [Fact]
        public void EditTextTakesTypingFocusImeActionsAndDelete()
        {
            App.Run(() =>
            {
                var field = Add(new EditText { Y = 300, Width = 400, Height = 100, PlaceholderText = "name", PlaceholderTextColor = 0xFF888888, TextColor = 0xFF000000 });
                var android = (Android.Widget.EditText)field.AndroidView;
                var seen = new List<string>();
                field.TextChangeEventHandler += (v, t) => seen.Add("text " + t);
                field.FoucsChanged += (v, e) => seen.Add("focus " + e.Focus);
                field.EditorEnterAction += v => seen.Add("enter");
                field.KeyEventAction += (v, k) => seen.Add("key " + k);

                // Setting Foucs shows the keyboard and stores the field's bottom, Y 300 plus
                // height 100, as FocusBottom.
                field.Foucs = true;
                Assert.True(Host.KeyboardShown);
                Assert.Equal(400, EditText.FocusBottom);
                // Each typed piece and the delete raise a text change carrying the whole text.
                // Enter raises EditorEnterAction and hides the keyboard.
                Host.TypeText("ab");
                Host.TypeText("c");
                Host.PressKey(Keycode.Del);
                Host.PressKey(Keycode.Enter);
                Assert.Equal(new[] { "focus True", "text ab", "text abc", "key Del", "text ab", "enter" }, seen);
                Assert.False(Host.KeyboardShown);
                Assert.Equal("ab", field.Text);

                Assert.Equal(new object[] { "name", Color.Argb(255, 136, 136, 136) }, new object[] { android.Hint, android.CurrentHintTextColor });
                // The native input type follows these properties: a number class, then text with
                // password variation, then plain text once the number keyboard is turned off.
                field.IsNumberKeyboardType = true;
                Assert.Equal(InputTypes.ClassNumber, android.InputType);
                field.SecureTextEntry = true;
                Assert.Equal(InputTypes.ClassText | InputTypes.TextVariationPassword, android.InputType);
                field.IsNumberKeyboardType = false;
                Assert.Equal(InputTypes.ClassText, android.InputType);

                // Tapping the second field at y 650 moves focus there. The first field reports
                // focus False, and FocusBottom becomes 600 plus 100.
                var other = Add(new EditText { Y = 600, Width = 400, Height = 100 });
                Host.Tap(100, 650);
                Assert.Equal(new[] { "focus False" }, seen.Skip(6));
                Assert.Equal(700, EditText.FocusBottom);
                // Clearing focus in code resets FocusBottom to 0.
                other.Foucs = false;
                Assert.Equal(new object[] { false, 0 }, new object[] { other.Foucs, EditText.FocusBottom });
                // An IME action such as Search is handled like Enter: it raises EditorEnterAction
                // and hides the keyboard shown just before.
                Host.ShowKeyboard(true);
                android.OnEditorAction(Android.Views.InputMethods.ImeAction.Search);
                Assert.Equal(new[] { "focus False", "enter" }, seen.Skip(6));
                Assert.False(Host.KeyboardShown);
            });
        }

        [Fact]
        public void EditTextViewTakesMultiLineTextAndFocus()
        {
            App.Run(() =>
            {
                var area = Add(new EditTextView { Y = 200, Width = 600, Height = 300 });
                // Multi-line with five lines, so Enter types a newline instead of raising an
                // action.
                area.SetSingleLine(false, 5);
                var texts = new List<string>();
                var focus = new List<bool>();
                area.TextChangeEventHandler += (v, t) => texts.Add(t);
                area.FoucsChanged += (v, e) => focus.Add(e.Focus);
                area.Foucs = true;
                Host.TypeText("one");
                Host.PressKey(Keycode.Enter);
                Host.TypeText("two");
                Assert.Equal("one\ntwo", area.Text);
                Assert.Equal("one\ntwo", texts.Last());
                Assert.Equal(new[] { true }, focus);
                // FocusBottom here is Y 200 plus height 300.
                Assert.Equal(500, EditTextView.FocusBottom);
                area.Foucs = false;
                Assert.Equal(new object[] { false, 0, false }, new object[] { area.Foucs, EditTextView.FocusBottom, focus.Last() });
                area.SecureTextEntry = false;
                Assert.False(area.SecureTextEntry);
                area.HideSoftInput();
                Assert.False(Host.KeyboardShown);
                // Without a line count the limit is lifted to int.MaxValue.
                area.SetSingleLine(false);
                Assert.Equal(int.MaxValue, ((Android.Widget.EditText)area.AndroidView).MaxLines);
            });
        }

        [Fact]
        public void TheKeyboardLiftsTheRootSoTheFocusedFieldStaysAboveIt()
        {
            App.Run(() =>
            {
                var root = Application.RootFrameLayout;
                // Both fields sit low on the 1920-high screen, and focusing one lifts the root to
                // a negative Y. Both expected lifts leave the field's bottom at 1090: 1500 minus
                // 410, and 1400 minus 310.
                var field = Add(new EditText { Y = 1400, Width = 400, Height = 100 });
                var area = Add(new EditTextView { Y = 1300, Width = 400, Height = 100 });
                field.Foucs = true;
                // The lift is applied by queued work, so RunPending must run before Y is read.
                Host.RunPending();
                Assert.Equal(-410, root.GetY());
                // Hiding the keyboard puts the root back at 0; the text area's own HideSoftInput
                // does the same below.
                Application.HideSoftInput();
                Host.RunPending();
                Assert.Equal(0, root.GetY());

                area.Foucs = true;
                Host.RunPending();
                Assert.Equal(-310, root.GetY());
                area.HideSoftInput();
                Host.RunPending();
                Assert.Equal(0, root.GetY());
            });
        }

        [Fact]
        public void ImageViewShowsDecodedImagesRoundedAndTakesTouches()
        {
            App.Run(() =>
            {
                // The left half is red and the right half blue, so pixel (15, 5) of the decoded
                // image is blue.
                SavePng("photo.png", 20, 10, (x, y) => x < 10 ? Color.Red : Color.Blue);
                var image = Add(new ImageView { Width = 200, Height = 100, ImagePath = "photo.png", Radius = 20 });
                var android = (Android.Widget.ImageView)image.AndroidView;
                Assert.Equal(Color.Blue.ToArgb(), ((BitmapDrawable)android.Drawable).Bitmap.GetPixel(15, 5));
                // Bytes replace the image loaded from the path, and the 3 by 3 image shows its
                // width.
                image.ImageBytes = File.ReadAllBytes(SavePng("bytes.png", 3, 3, (x, y) => Color.Green));
                Assert.Equal(3, ((BitmapDrawable)android.Drawable).Bitmap.Width);

                Host.RunPending();
                var canvas = new Canvas();
                android.Draw(canvas);
                Assert.Contains("RoundRect 0,0,200,100,20,20", canvas.Drawn);
                // With the radius on the top-left corner only, the radius 8 rounded rectangle is
                // drawn with three 8 by 8 squares that square off the top-right, bottom-left and
                // bottom-right corners.
                image.SetCornerWithSameRadius(8, RENVETOUtils.RectCornerTopLeft);
                canvas = new Canvas();
                android.Draw(canvas);
                Assert.Equal(new[] { "RoundRect 0,0,200,100,8,8", "Rect 192,0,200,8", "Rect 0,92,8,100", "Rect 192,92,200,100" }, canvas.Drawn);
                ((AndroidImageView)android).setType(AndroidImageView.TYPE_CIRCLE);
                Host.RunPending();
                canvas = new Canvas();
                android.Draw(canvas);
                // The circle type draws a single circle and no rectangles.
                Assert.Equal(new[] { "Circle 50,50,50" }, canvas.Drawn);

                int downs = 0;
                image.MouseDownEventHandler += (s, e) => downs++;
                Host.Tap(50, 50);
                Assert.Equal(1, downs);
            });
        }

        [Fact]
        public void SpinnerOpensItsListAndAPickClosesItAndSelects()
        {
            App.Run(() =>
            {
                // The first item shows before any pick.
                var spinner = Add(new Spinner { Width = 300, Height = 100, AdapterStr = new[] { "One", "Two", "Three" } });
                var picks = new List<int>();
                spinner.SelectedItemChanged += (v, i) => picks.Add(i);
                Assert.Equal("One", spinner.Text);
                var rootChildren = Application.RootFrameLayout.ChildCount;

                // Tapping the spinner adds its list to the root frame layout as one more child.
                Host.Tap(150, 50);
                Assert.Equal(rootChildren + 1, Application.RootFrameLayout.ChildCount);
                // The list sits at the bottom of the 1920-high screen with rows 123 high, so three
                // items start at 1551. Tapping 60 into the second row, at y 1734, picks index 1
                // and closes the list.
                int listTop = 1920 - 3 * 123;
                Host.Tap(540, listTop + 123 + 60);
                Assert.Equal(new[] { 1 }, picks);
                Assert.Equal("Two", spinner.Text);
                Assert.Equal(1, spinner.CurrentRow);
                Assert.Equal(rootChildren, Application.RootFrameLayout.ChildCount);

                // Tapping outside the open list, at y 200, closes it.
                Host.Tap(150, 50);
                Host.Tap(540, 200);
                Assert.Equal(rootChildren, Application.RootFrameLayout.ChildCount);
                // Setting CurrentRow in code updates the shown text.
                spinner.CurrentRow = 2;
                Assert.Equal("Three", spinner.Text);
            });
        }

        [Fact]
        public void DialogCentresItsContentOverADimLayerAndCloses()
        {
            App.Run(() =>
            {
                // Creating a Dialog already adds two hidden children to MainPage; the second one
                // holds the content.
                var dialog = new Dialog { Width = 400, Height = 200 };
                Assert.Equal(2, Application.MainPage.ChildrenCount);
                Assert.All(new[] { 0, 1 }, i => Assert.False(Application.MainPage.GetChildren(i).Visible));
                var content = new TextView { Text = "Sure?" };
                dialog.AddChidren(content);
                dialog.Show();
                // Show centres the 400 by 200 dialog: (1080 - 400) / 2 = 340 and (1920 - 200) / 2
                // = 860.
                Assert.Equal(new[] { 340, 860 }, new[] { dialog.X, dialog.Y });
                Assert.True(Application.MainPage.GetChildren(1).Visible);
                Assert.Same(content.Parent, Application.MainPage.GetChildren(1));
                // Close removes both children.
                dialog.Close();
                Assert.Equal(0, Application.MainPage.ChildrenCount);
            });
        }

        [Fact]
        public void AlertReportsTheButtonPressed()
        {
            App.Run(() =>
            {
                var results = new List<bool>();
                // The arguments are title, message and button texts; Cancel reports false and OK
                // reports true.
                var alert = new Alert("Delete", "Delete it?", "Cancel", "OK");
                alert.ResultEventHandler += (a, ok) => results.Add(ok);
                alert.Show();
                // The same native dialog is pressed again after the second Show. Each press closes
                // it, so no dialogs are left afterwards.
                var shown = (AlertDialog)Host.Dialogs.Last();
                Assert.Equal(new[] { "Delete", "Delete it?" }, new[] { shown.Title, shown.Message });
                Assert.True(shown.Press("Cancel"));
                alert.Show();
                Assert.True(shown.Press("OK"));
                Assert.Empty(Host.Dialogs);
                // A one-button alert shows only that button; it has no handler attached, so its
                // press adds nothing to results.
                new Alert("Note", "Done", "OK").Show();
                Assert.Equal(new[] { "OK" }, ((AlertDialog)Host.Dialogs.Last()).ButtonTexts);
                ((AlertDialog)Host.Dialogs.Last()).Press("OK");
                Assert.Empty(Host.Dialogs);
                Assert.Equal(new[] { false, true }, results);
            });
        }

        [Fact]
        public void TipShowsItsTextAsAToast()
        {
            App.Run(() =>
            {
                Host.Toasts.Clear();
                new Tip { Text = "Saved" }.Show(null);
                // IsTipLong is static and applies to every later Show, so it is reset to false
                // right after.
                Tip.IsTipLong = true;
                new Tip { Text = "Saved for long" }.Show(null);
                Tip.IsTipLong = false;
                Assert.Equal(new[] { "Saved", "Saved for long" }, Host.Toasts.Select(t => t.Text));
                Assert.Equal(new[] { "Short", "Long" }, Host.Toasts.Select(t => t.Duration.ToString()));
            });
        }

        [Fact]
        public void LoadingShowsOverThePageTakesTouchesAndHides()
        {
            App.Run(() =>
            {
                int ups = 0;
                // A full-screen layout under the loading overlay counts the touches that reach it.
                var under = Add(new FrameLayout { Width = 1080, Height = 1920 });
                under.MouseUpEventHandler += (s, e) => ups++;
                var loading = Add(new Loading { TextColor = 0xFFFF0000, TextSize = 16, LodingBackgroundColor = 0xFF336699 });
                Assert.False(loading.CurStatus);
                loading.Start("Wait");
                Assert.True(loading.CurStatus);
                Assert.Equal("Wait", loading.Text);
                // While shown, the overlay takes the tap, so nothing reaches the layout; after
                // Hide the tap gets through.
                Host.Tap(540, 960);
                Assert.Equal(0, ups);
                loading.Hide();
                Assert.False(loading.CurStatus);
                Host.Tap(540, 960);
                Assert.Equal(1, ups);
                // Start without text shows the default Loading...... text.
                loading.Start();
                Assert.Equal(new object[] { true, "Loading......" }, new object[] { loading.CurStatus, loading.Text });

                // The text box is the overlay's first native child. It grows with the text but
                // stops at 810 wide.
                var box = ((Android.Views.ViewGroup)loading.AndroidView).GetChildAt(0);
                Assert.InRange(box.Width, 300, 809);
                loading.Text = new string('x', 400);
                Assert.Equal(810, box.Width);
            });
        }

        [Fact]
        public void ProgressLoadingRunsToTheEndThenRemovesItself()
        {
            App.Run(() =>
            {
                var progress = Add(new ProgressLoading { Width = 100, Height = 100 });
                // Sampling starts before loading, so the animated values are caught as they
                // change.
                var seen = Sample(() => progress.Progress);
                // A 500 ms run reaches the end, takes the view off its parent and resets Progress
                // to 0.
                progress.StartLoading(500);
                Assert.True(Host.RunUntil(() => progress.Parent == null));
                Assert.Contains(seen, p => p > 0.5f);
                Assert.Equal(0, progress.Progress);

                var again = Add(new ProgressLoading { Width = 100, Height = 100 });
                // A 60 s run started twice is still going, and still on MainPage, 150 ms later;
                // HideLoading then stops it.
                again.StartLoading(60000);
                Host.Run(50);
                again.StartLoading(60000);
                Host.Run(100);
                Assert.Same(Application.MainPage, again.Parent);
                again.HideLoading();

                // With IsNeedRemove false the view stays after EndLoading. The second
                // StartLoading, with 500 ms, replaces the 60 s run, so progress passes one half
                // within 2 s.
                var kept = Add(new ProgressLoading { Width = 100, Height = 100, IsNeedRemove = false });
                var keptSeen = Sample(() => kept.Progress);
                kept.StartLoading(60000);
                kept.StartLoading(500);
                Assert.True(Host.RunUntil(() => keptSeen.Any(p => p > 0.5f), 2000));
                kept.EndLoading();
                // After EndLoading and 50 ms of pending work, Progress is 0 and the view is still
                // on MainPage.
                Host.Run(50);
                Assert.Equal(new object[] { 0f, Application.MainPage }, new object[] { kept.Progress, kept.Parent });
            });
        }

        /// <summary>Values read on the UI thread between the updates queued there, however late a busy machine runs them.</summary>
        static List<float> Sample(System.Func<float> value)
        {
            // The list is returned at once and keeps filling while the test runs.
            var seen = new List<float>();
            var end = System.DateTime.Now.AddSeconds(3);
            new System.Threading.Thread(() =>
            {
                // The background thread only posts the reads. Every read and every Add runs on the
                // UI thread, so the list is never written from two threads; posting stops after 3
                // seconds.
                while (System.DateTime.Now < end) { Application.RunOnMainThread(() => seen.Add(value())); System.Threading.Thread.Sleep(1); }
            }) { IsBackground = true }.Start();
            return seen;
        }

        [Fact]
        public void GradientMaskViewKeepsItsColorsAndTakesTouches()
        {
            App.Run(() =>
            {
                // Colours given as uint ARGB read back as signed ints on the native button.
                var mask = Add(new GradientMaskView { Width = 100, Height = 100, GradientColors = new uint[] { 0x00000000, 0xFF000000 } });
                var android = (GradientMaskView.GradientButton)mask.AndroidView;
                Assert.Equal(new[] { 0, unchecked((int)0xFF000000) }, android.GradientColors);
                var canvas = new Canvas();
                android.Draw(canvas);
                // When shown, the mask draws a rectangle over its whole 100 by 100 area. With
                // IsShow false it does not, yet it still takes the tap below.
                Assert.Contains("Rect 0,0,100,100", canvas.Drawn);
                mask.IsShow = false;
                canvas = new Canvas();
                android.Draw(canvas);
                Assert.DoesNotContain("Rect 0,0,100,100", canvas.Drawn);
                int downs = 0;
                mask.MouseDownEventHandler += (s, e) => downs++;
                Host.Tap(50, 50);
                Assert.Equal(1, downs);
            });
        }

        [Fact]
        public void ColorPickerReportsThePixelUnderTheFinger()
        {
            App.Run(() =>
            {
                // The left half is RGB 200,10,20 and the right half 5,6,7, so taps at x 10 and x
                // 90 land on different colours.
                SavePng("colors.png", 100, 100, (x, y) => x < 50 ? Color.Rgb(200, 10, 20) : Color.Rgb(5, 6, 7));
                var picker = Add(new ColorPicker { Width = 100, Height = 100 });
                picker.ColorImagePath = "colors.png";
                var colors = new List<string>();
                picker.ColorChaged += (v, rgb) => colors.Add(string.Join(",", rgb));
                Host.Tap(10, 50);
                Host.Tap(90, 50);
                // Each tap is expected to report its pixel twice, so two taps give four R,G,B
                // entries.
                Assert.Equal(new[] { "200,10,20", "200,10,20", "5,6,7", "5,6,7" }, colors);
            });
        }
    }
}
