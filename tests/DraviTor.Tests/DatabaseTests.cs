using System;
using System.IO;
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
        }
    }
}
