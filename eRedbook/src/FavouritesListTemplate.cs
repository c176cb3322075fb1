/*
 * Builds the list cell used on iOS: a label bound to listLabel, inside a layout whose background
 * binds to backgroundColor, plus a destructive Delete context action. The action carries the
 * cell's bound row as its command parameter. The click handler passes that row to
 * ManageFavorites.DeleteFavoriteItem, which deletes it and reloads the current tab.
 */
using System;
using Xamarin.Forms;


namespace eRedbook
{
    public class FavouritesListTemplate : ViewCell
    {

        public FavouritesListTemplate()
        {
            var listLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TextColor = Color.Black,
                FontSize = Constants.generalFontSize
            };

            listLabel.SetBinding(Label.TextProperty, "listLabel");



            var mainLayout = new StackLayout
            {
                Children = {
                  listLabel,
                }
                ,
                Padding = Constants.favouritesPadding,
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,

            };

            mainLayout.SetBinding(VisualElement.BackgroundColorProperty, "backgroundColor");

            var deleteAction = new MenuItem { Text = "Delete", IsDestructive = true };
            // Binding(".") binds the whole binding context, the FavouritesListDataSourceTemplate
            // row, rather than one of its properties.
            deleteAction.SetBinding(MenuItem.CommandParameterProperty, new Binding("."));

            deleteAction.Clicked += DeleteAction_Clicked;

            this.ContextActions.Add(deleteAction);

            View = mainLayout;

        }

        private void DeleteAction_Clicked(object sender, EventArgs e)
        {
            var menuitem = (MenuItem)sender;
            // This cast relies on the binding above; any other context type throws
            // InvalidCastException here.
            var item = (FavouritesListDataSourceTemplate)menuitem.CommandParameter;

            ManageFavorites.DeleteFavoriteItem(item);
        }
    }
}
