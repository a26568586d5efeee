// Stand-in for the phone's Silverlight controls: System.Windows.Controls, .Shapes, .Media and
// .Media.Imaging. Each control holds its state (text, image path, check state, offsets) and
// raises its events; nothing lays out or draws. See README.md.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;
using PhoneStandIn;

namespace System.Windows.Controls
{
    public class Panel : FrameworkElement
    {
        public List<UIElement> Children { get; } = new List<UIElement>();

        internal override IEnumerable<FrameworkElement> Kids { get { return Children.OfType<FrameworkElement>(); } }
    }

    public class Grid : Panel
    {
        public List<RowDefinition> RowDefinitions { get; } = new List<RowDefinition>();
    }

    public class RowDefinition { }

    public class StackPanel : Panel { }

    public class Canvas : Panel
    {
        public static void SetLeft(UIElement element, double length) { element.CanvasLeft = length; }
        public static void SetTop(UIElement element, double length) { element.CanvasTop = length; }
    }

    public class Image : FrameworkElement
    {
        public ImageSource Source { get; set; }
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; } = "";
    }

    public class Control : FrameworkElement
    {
        /// <summary>Takes the phone's focus: the element that had it gets LostFocus, this one GotFocus.</summary>
        public bool Focus()
        {
            // Focus always reports success here and never checks the control, unlike Silverlight's
            // Control.Focus, which returns false when the control cannot take focus, for example
            // when it is disabled or not visible.
            Phone.Current.Focus(this);
            return true;
        }
    }

    public class TextChangedEventArgs : RoutedEventArgs { }

    public class TextBox : Control
    {
        private string text = "";

        public string Text
        {
            get { return text; }
            set
            {
                if (text == value) return;
                text = value ?? "";
                Events.Raise(this, nameof(TextChanged), new TextChangedEventArgs());
            }
        }

        public InputScope InputScope { get; set; }
        internal int SelectionLength { get; private set; }
        public event EventHandler<TextChangedEventArgs> TextChanged;

        public void SelectAll() { SelectionLength = text.Length; }
    }

    public class ContentControl : Control
    {
        public object Content { get; set; }

        internal override IEnumerable<FrameworkElement> Kids { get { return Content is FrameworkElement e ? new[] { e } : Enumerable.Empty<FrameworkElement>(); } }
    }

    public class ScrollViewer : ContentControl
    {
        private double? pendingHorizontal, pendingVertical;

        public double HorizontalOffset { get; private set; }
        public double VerticalOffset { get; private set; }

        /// <summary>As in Silverlight, the offset changes at the next layout pass.</summary>
        public void ScrollToHorizontalOffset(double offset) { pendingHorizontal = offset; }
        public void ScrollToVerticalOffset(double offset) { pendingVertical = offset; }

        internal void ApplyPendingOffsets()
        {
            // Offsets are only kept at zero or above in this stub. Silverlight also caps them at
            // ScrollableWidth and ScrollableHeight, which nothing here computes, so a swipe can
            // scroll past the end.
            if (pendingHorizontal.HasValue) HorizontalOffset = Math.Max(0, pendingHorizontal.Value);
            if (pendingVertical.HasValue) VerticalOffset = Math.Max(0, pendingVertical.Value);
            pendingHorizontal = pendingVertical = null;
        }
    }

    public class ButtonBase : ContentControl
    {
        public event RoutedEventHandler Click;
    }

    public class Button : ButtonBase { }

    public class HyperlinkButton : ButtonBase { }

    public class CheckBox : ButtonBase
    {
        public bool? IsChecked { get; set; } = false;
    }
}

namespace System.Windows.Shapes
{
    public class Rectangle : FrameworkElement { }
}

namespace System.Windows.Media
{
    public abstract class Transform { }

    public class CompositeTransform : Transform { }

    public abstract class ImageSource { }
}

namespace System.Windows.Media.Imaging
{
    public class BitmapImage : ImageSource
    {
        public BitmapImage(Uri uriSource) { UriSource = uriSource; }

        public Uri UriSource { get; set; }
    }
}
