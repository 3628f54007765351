// Stands in for Sharpnado.Shadows' Shade and the SingleShade markup extension: one shadow's
// settings, and an extension that gives a list holding one such shade.
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Sharpnado.Shades
{
    public class Shade
    {
        public double BlurRadius { get; set; }

        public Point Offset { get; set; }

        public double Opacity { get; set; }

        public Color Color { get; set; }
    }

    public class SingleShadeExtension : IMarkupExtension<ReadOnlyCollection<Shade>>
    {
        public double BlurRadius { get; set; }

        public Point Offset { get; set; }

        public double Opacity { get; set; }

        public Color Color { get; set; }

        public ReadOnlyCollection<Shade> ProvideValue(IServiceProvider serviceProvider) =>
            new ReadOnlyCollection<Shade>(new[] { new Shade { BlurRadius = BlurRadius, Offset = Offset, Opacity = Opacity, Color = Color } });

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }
}
