/*
 * Picks the boolean template for Parameters whose DataKind matches Boolean, and the text template
 * for every other Parameter.
 */
using System;
using ObvaVex.Commissioning.BusinessModels;
using ObvaVex.Targeting;
using Xamarin.Forms;

namespace Rendarel.UI.Converters
{
    public class ParameterDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate BoolParameterTemplate { get; set; }
        public DataTemplate TextParameterTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // An item that is not a Parameter throws here.
            var value = (Parameter)item;

            if (value.DataKind.MatchWith(DataKind.Boolean))
            {
                return BoolParameterTemplate;
            }

            return TextParameterTemplate;
        }
    }
}
