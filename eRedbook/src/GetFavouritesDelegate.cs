/*
 * Declares a callback type that takes one selected FavouriteObject and returns nothing.
 */
namespace eRedbook
{
    public delegate void GetFavouritesDelegate(FavouriteObject selectedFavorite);
}
