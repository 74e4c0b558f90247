/*
 * Keeps company items and a login record in a local SQLite file through one synchronous
 * connection. The constructor creates both tables, so every later call can assume they exist.
 * Saving an item replaces any row with the same Id. The login table is cleared on each save, so it
 * holds at most the last login saved, and GetLogin reads it.
 */
using System.Collections.Generic;
using System.Linq;
using SQLite;

namespace DraviTor.Data
{
    public class EADatabase
    {
        readonly SQLiteConnection _database;

        public EADatabase (string dbPath)
        {
            _database = new SQLiteConnection (dbPath);
            _database.CreateTable<Models.Item> ();
            _database.CreateTable<Models.Login> ();
        }


        public List<Models.Item> GetItems ()
        {
            return _database.Table<Models.Item> ().ToList ();
        }

        public List<Models.Item> GetItemsNotDone ()
        {
            return _database.Query<Models.Item> ("SELECT * FROM [Item] ");
        }

        public Models.Item GetItem (string id)
        {
            return _database.Table<Models.Item> ().Where (i => i.Id == id).FirstOrDefault ();
        }

        public int SaveItem (Models.Item item)
        {
            // When a row with this Id already exists, it is deleted by primary key before the
            // insert, so saving twice leaves one row rather than a key clash.
            if (_database.Table<Models.Item> ().Where (i => i.Id == item.Id).FirstOrDefault () != null)
            {
                _database.Delete (item);
            }
            return _database.Insert (item);
        }

        public int DeleteAllItem()
        {
            return _database.DeleteAll<Models.Item>();
        }

        public int DeleteItem (Models.Item item)
        {
            return _database.Delete (item);
        }

        public Models.Login GetLogin ()
        {
            return _database.Table<Models.Login>().FirstOrDefault () ;
        }

        public int SaveLogin (Models.Login item)
        {
            // Clearing the table first keeps it to a single row.
            _database.DeleteAll<Models.Login>();
            return _database.Insert (item);
        }
    }
}
