/*
 * Checks the synchronous EADatabase and the asynchronous EADatabaseAsync against the same rules.
 * Items are saved and read back by Id, and saving an Id again replaces that row. A missing Id
 * reads as null, deletes remove one row or all of them, and only the latest login is kept. Each
 * test opens its own file with a fresh GUID name in the temp folder, so tests share no rows and
 * can run in any order.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using DraviTor.Data;
using DraviTor.Models;
using Xunit;

namespace DraviTor.Tests
{
    public class DatabaseTests
    {
        static string NewFile()
        {
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db3");
        }

        [Fact]
        public void SavedItemIsReadBackById()
        {
            var database = new EADatabase(NewFile());
            database.SaveItem(new Item { Id = "1", NomEntreprise = "Boulangerie Martin" });

            Assert.Equal("Boulangerie Martin", database.GetItem("1").NomEntreprise);
            // An Id that was never saved gives null rather than throwing.
            Assert.Null(database.GetItem("9"));
        }

        [Fact]
        public void SavingAnIdAgainReplacesTheItem()
        {
            var database = new EADatabase(NewFile());
            database.SaveItem(new Item { Id = "1", NomEntreprise = "Ancien nom" });
            database.SaveItem(new Item { Id = "1", NomEntreprise = "Boulangerie Martin" });
            database.SaveItem(new Item { Id = "2", NomEntreprise = "Garage Durand" });

            Assert.Equal("Boulangerie Martin", database.GetItems().Single(i => i.Id == "1").NomEntreprise);
            // Both ids come back, so a freshly saved item counts as not done. The ids are sorted
            // because the query's order is not part of the check.
            Assert.Equal(new[] { "1", "2" }, database.GetItemsNotDone().Select(i => i.Id).OrderBy(id => id));
        }

        [Fact]
        public void DeleteRemovesOneItemAndDeleteAllTheRest()
        {
            var database = new EADatabase(NewFile());
            var first = new Item { Id = "1" };
            database.SaveItem(first);
            database.SaveItem(new Item { Id = "2" });

            database.DeleteItem(first);
            // Deleting the object saved as Id "1" leaves exactly the row with Id "2".
            Assert.Equal("2", database.GetItems().Single().Id);

            database.DeleteAllItem();
            Assert.Empty(database.GetItems());
        }

        [Fact]
        public void OnlyTheLatestLoginIsKept()
        {
            var database = new EADatabase(NewFile());
            // A new database holds no login, so GetLogin gives null before any save.
            Assert.Null(database.GetLogin());

            database.SaveLogin(new Login { UserName = "anne" });
            database.SaveLogin(new Login { UserName = "paul" });

            Assert.Equal("paul", database.GetLogin().UserName);
        }

        [Fact]
        public async Task AsyncDatabaseSavesReplacesListsAndDeletesItems()
        {
            var database = new EADatabaseAsync(NewFile());
            var first = new Item { Id = "1", NomEntreprise = "Ancien nom" };
            await database.SaveItemAsync(first);
            await database.SaveItemAsync(new Item { Id = "1", NomEntreprise = "Boulangerie Martin" });
            await database.SaveItemAsync(new Item { Id = "2", NomEntreprise = "Garage Durand" });

            Assert.Equal("Boulangerie Martin", (await database.GetItemAsync("1")).NomEntreprise);
            Assert.Null(await database.GetItemAsync("9"));
            // The count is 2 rather than 3, because the second save of Id "1" replaced the first.
            Assert.Equal(2, (await database.GetItemsAsync()).Count);
            Assert.Equal(new[] { "1", "2" }, (await database.GetItemsNotDoneAsync()).Select(i => i.Id).OrderBy(id => id));

            await database.DeleteItemAsync(first);
            Assert.Equal("2", (await database.GetItemsAsync()).Single().Id);
        }

        [Fact]
        public async Task AsyncDatabaseKeepsOnlyTheLatestLogin()
        {
            var database = new EADatabaseAsync(NewFile());
            // On EADatabaseAsync, GetLogin and SaveLogin return tasks and are awaited, though
            // their names lack the Async suffix.
            Assert.Null(await database.GetLogin());

            await database.SaveLogin(new Login { UserName = "anne" });
            await database.SaveLogin(new Login { UserName = "paul" });

            Assert.Equal("paul", (await database.GetLogin()).UserName);
        }
    }
}
