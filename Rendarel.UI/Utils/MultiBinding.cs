/*
 * XAML markup for a value made of several bindings joined by a format (e.g. a value and its unit):
 * it hands on to Xamarin.Forms' MultiBinding.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Rendarel.Utils
{
    [ContentProperty(nameof(Bindings))]
    public class MultiBinding : IMarkupExtension<BindingBase>
    {
        public IList<BindingBase> Bindings { get; } = new List<BindingBase>();

        public string StringFormat { get; set; }

        public BindingBase ProvideValue(IServiceProvider serviceProvider)
        {
            return new Xamarin.Forms.MultiBinding { Bindings = Bindings, StringFormat = StringFormat };
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider)
        {
            return ProvideValue(serviceProvider);
        }
    }
}
