// Stand-in for FontAwesome.WPF (the FontAwesome icon font for WPF, XAML namespace http://schemas.fontawesome.io/icons/):
// only what braraVia's XAML uses, the markup extension {fa:FontAwesome Kind=..., Size=...}. It yields a TextBlock that
// shows the icon's glyph of the FontAwesome 4 font (installed font "FontAwesome") in the given size.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://schemas.fontawesome.io/icons/", "FontAwesome.WPF")]
[assembly: XmlnsPrefix("http://schemas.fontawesome.io/icons/", "fa")]

namespace FontAwesome.WPF
{
    /// <summary>The icons used, each with its FontAwesome 4 code point.</summary>
    public enum FontAwesomeIcon
    {
        FileOutlined = 0xf016,
        EditOutlined = 0xf044,
        DeleteOutlined = 0xf1f8,
        SaveOutlined = 0xf0c7,
        OpenFolderOutlined = 0xf115,
        SearchOutlined = 0xf002,
    }

    /// <summary>Markup extension {fa:FontAwesome Kind=..., Size=...}: the icon as text in the FontAwesome font.</summary>
    [MarkupExtensionReturnType(typeof(TextBlock))]
    public class FontAwesomeExtension : MarkupExtension
    {
        public FontAwesomeIcon Kind { get; set; }

        public double Size { get; set; } = 16;

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return new TextBlock
            {
                Text = char.ConvertFromUtf32((int)Kind),
                FontFamily = new FontFamily("FontAwesome"),
                FontSize = Size,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
            };
        }
    }
}
