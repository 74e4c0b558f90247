/*
 * Holds the company shown on the detail page and takes the title from NomEntreprise; a null item
 * gives a null title.
 */
using DraviTor.Models;

namespace DraviTor.ViewModels
{
    public class ItemDetailViewModel
    {
        public Item Item { get; set; }
        public string Title { get; set; }

        public ItemDetailViewModel(Item item = null)
        {
            Title = item?.NomEntreprise;
            Item = item;
        }
    }
}
