/*
 * Async counterpart of the same storage, built on SQLiteAsyncConnection. The constructor blocks on
 * table creation with Wait, so the object is ready once it is built, at the cost of blocking the
 * calling thread.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SQLite;
using System.Linq;

namespace DraviTor.Data
{
    public class EADatabaseAsync
    {
        readonly SQLiteAsyncConnection _database;

        public EADatabaseAsync (string dbPath)
        {
            _database = new SQLiteAsyncConnection (dbPath);
            _database.CreateTableAsync<Models.Item> ().Wait ();
            _database.CreateTableAsync<Models.Login> ().Wait ();
        }


        public Task<List<Models.Item>> GetItemsAsync ()
        {
            return _database.Table<Models.Item> ().ToListAsync ();
        }

        public Task<List<Models.Item>> GetItemsNotDoneAsync ()
        {
            return _database.QueryAsync<Models.Item> ("SELECT * FROM [Item] ");
        }

        public Task<Models.Item> GetItemAsync (string id)
        {
            return _database.Table<Models.Item> ().Where (i => i.Id == id).FirstOrDefaultAsync ();
        }

        public async Task<int> SaveItemAsync (Models.Item item)
        {
            
            // Deletes by primary key without checking for an existing row, then inserts, so an
            // existing Id is replaced and a new one is simply added.
            await _database.DeleteAsync(item);
            return await _database.InsertAsync (item);
        }

        public Task<int> DeleteItemAsync (Models.Item item)
        {
            return _database.DeleteAsync (item);
        }

        public Task<Models.Login>GetLogin ()
        {
            return _database.Table<Models.Login> ().FirstOrDefaultAsync();
        }

        public async Task<int> SaveLogin (Models.Login item)
        {
            // Clears old logins before inserting, keeping the login table to one row.
            await _database.DeleteAllAsync<Models.Login>();
            return await _database.InsertAsync (item);
        }
    }
}
