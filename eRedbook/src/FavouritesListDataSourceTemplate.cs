/*
 * One row of the favourites list. The cell templates bind listLabel and backgroundColor, and
 * checkedToDelete marks the row for the bulk delete.
 */
using System;
using Xamarin.Forms;

namespace eRedbook
{
    public class FavouritesListDataSourceTemplate
    {
        public Boolean checkedToDelete { get; set; }
        public String listLabel { get; set; }
        public Color backgroundColor { get; set; }
        public FavouriteObject favouriteObject { get; set; }
    }

   
}
