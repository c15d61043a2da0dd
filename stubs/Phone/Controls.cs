// Stand-in for the Windows Phone runtime: the controls, brushes and pictures the views use. It draws
// nothing and loads no picture.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Markup;
using System.Windows.Media;

namespace System.Windows.Controls
{
    [ContentProperty("Children")]
    public class StackPanel : FrameworkElement
    {
        public List<UIElement> Children { get; } = new List<UIElement>();
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; } = "";
        public Brush Foreground { get; set; }
    }

    public class TextBox : FrameworkElement
    {
        public string Text { get; set; } = "";
    }

    public class Image : FrameworkElement
    {
        public ImageSource Source { get; set; }
    }

    public class RadioButton : FrameworkElement
    {
        private bool? isChecked = false;

        public string GroupName { get; set; }

        // Checking a button unchecks the others of its group in the same view.
        public bool? IsChecked
        {
            get => isChecked;
            set
            {
                isChecked = value;
                // A button with no GroupName unchecks every other ungrouped button of the whole
                // view here, where Silverlight groups such buttons by their parent panel.
                if (value == true && Scope != null)
                    foreach (RadioButton other in Scope.names.Values.OfType<RadioButton>().Where(r => r != this && r.GroupName == GroupName))
                        other.isChecked = false;
            }
        }
    }
}

namespace System.Windows.Media
{
    public record struct Color(byte A, byte R, byte G, byte B);

    /// <summary>
    /// Only five colours, where the platform's Colors class has more.
    /// </summary>
    public static class Colors
    {
        public static Color Orange => new Color(255, 255, 165, 0);
        public static Color Green => new Color(255, 0, 128, 0);
        public static Color Red => new Color(255, 255, 0, 0);
        public static Color Blue => new Color(255, 0, 0, 255);
        public static Color White => new Color(255, 255, 255, 255);
    }

    public class Brush { }

    public class SolidColorBrush : Brush
    {
        public SolidColorBrush(Color color) { Color = color; }
        public Color Color { get; }
    }

    public class ImageSource { }
}

namespace System.Windows.Media.Imaging
{
    public class BitmapImage : ImageSource
    {
        public BitmapImage(Uri uriSource) { UriSource = uriSource; }
        public Uri UriSource { get; }
    }
}
