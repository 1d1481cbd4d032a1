/*
 * Provides a list adapter for choosing among multistate value labels. The row at SelectedIndex is
 * drawn with the selected text and background colors, and every other row with the unselected
 * ones. The colors are looked up from the Xamarin.Forms application resources each time a row is
 * bound.
 */
using System.Collections.Generic;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Rendarel.ViewModels.DataModel;
using View = Android.Views.View;

namespace Rendarel.Droid.Fragments
{
    public class CustomSelectViewHolder : Object
    {
        public TextView MultistateLabel { get; set; }
    }

    public class CustomSelectListAdapter : BaseAdapter<MultistateValueLabel>
    {
        List<MultistateValueLabel> multistateAssociation;
        /// <summary>
        /// Defaults to 0, so the first row looks selected until a caller sets it; a value outside
        /// 0..Count-1 highlights no row.
        /// </summary>
        public int SelectedIndex { get; set; }

        public CustomSelectListAdapter(List<MultistateValueLabel> association)
        {
            multistateAssociation = association;
        }

        public override MultistateValueLabel this[int position]
        {
            get { return multistateAssociation[position]; }
        }

        public override int Count
        {
            get { return multistateAssociation.Count; }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // A recycled view may have been styled as selected, so both branches below always
            // reset the text color and background.
            var view = convertView ?? LayoutInflater.From(parent.Context).Inflate(Resource.Layout.ChooseMultistateDialogCell, parent, false);
            var multistateLabel = view.FindViewById<TextView>(Resource.Id.ChooseMultistateDialogCell_label);

            if (SelectedIndex == position)
            {
                // Each key must exist in Application.Current.Resources as a Color; otherwise the
                // lookup or the cast throws.
                multistateLabel.SetTextColor(ColorExtensions.ToAndroid((Color)Xamarin.Forms.Application.Current.Resources["CustomInputDialog_Select_SelectedCell_TextColor"]));
                view.Background = new ColorDrawable(ColorExtensions.ToAndroid((Color)Xamarin.Forms.Application.Current.Resources["CustomInputDialog_Select_SelectedCell_BackgroundColor"]));
            }
            else
            {
                multistateLabel.SetTextColor(ColorExtensions.ToAndroid((Color)Xamarin.Forms.Application.Current.Resources["CustomInputDialog_Select_NotSelectedCell_TextColor"]));
                view.Background = new ColorDrawable(ColorExtensions.ToAndroid((Color)Xamarin.Forms.Application.Current.Resources["CustomInputDialog_Select_NotSelectedCell_BackgroundColor"]));
            }

            // A new holder is stored on every bind and is used only to set the label text.
            view.Tag = new CustomSelectViewHolder { MultistateLabel = multistateLabel };
            var viewHolder = (CustomSelectViewHolder)view.Tag;
            viewHolder.MultistateLabel.Text = multistateAssociation[position].Label;
            return view;
        }
    }
}
