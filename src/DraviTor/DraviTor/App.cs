/*
 * Opens the app on the detail page of the first stored company. The database is created on first
 * access as DraviTor.db3 in the local application data folder and kept in a static field.
 */
using System;
using System.IO;
using System.Linq;
using DraviTor.Data;
using DraviTor.ViewModels;
using DraviTor.Views;
using Xamarin.Forms;

namespace DraviTor
{
    public class App : Application
    {
        static EADatabase database;

        // the local database of the member companies
        public static EADatabase Database
        {
            get
            {
                if (database == null)
                {
                    database = new EADatabase(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DraviTor.db3"));
                }
                return database;
            }
        }

        public App()
        {
            // On an empty table, FirstOrDefault gives null, so the page gets a view model with a
            // null item and a null title.
            MainPage = new ItemDetailPage(new ItemDetailViewModel(Database.GetItems().FirstOrDefault()));
        }
    }
}
