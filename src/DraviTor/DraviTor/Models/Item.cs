using Xamarin.Forms;
using SQLite;


namespace DraviTor.Models
{
    /// <summary>
    /// Enumeration of Home Menu Items.
    /// </summary>
    public enum MenuItemType
    {
        Browse,
        About,
        Login
    }
}
