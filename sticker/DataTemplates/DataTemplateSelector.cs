/*
 * Picks each list item's cell: groups named "Ad" get the ad cell, and all others get the shared
 * SVG cell template.
 */
using Xamarin.Forms;

namespace sticker.DataTemplates
{
    public class DataTemplateSelector:Xamarin.Forms.DataTemplateSelector
    {
        private readonly DataTemplate _SVGListViewCell;
        private readonly DataTemplate _AdListViewCell;
        public DataTemplateSelector()
        {
            _SVGListViewCell = new DataTemplate(typeof(SVGListViewCell));
            _AdListViewCell = new DataTemplate(typeof(AdListViewCell));
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var emojiGroup = item as sticker.Models.ModelEmojiGroup;

            // The item must be a ModelEmojiGroup; otherwise the as-cast gives null and this line
            // throws.
            if(emojiGroup.groupname=="Ad")
            {
                return _AdListViewCell;
            }
           
            // This sets the value on the one shared template, so SVG cells get the binding context
            // of the most recent container.
            _SVGListViewCell.SetValue(SVGListViewCell.ParentBindingContextProperty, container.BindingContext);

            return _SVGListViewCell;
        }
    }
}
