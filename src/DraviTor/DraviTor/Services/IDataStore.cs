/*
 * Generic asynchronous data store contract with string ids; loading all items also takes a
 * progress bar and label for status output.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace DraviTor.Services
{
    public interface IDataStore<T>
    {
        Task<bool> AddItemAsync(T item);
        Task<bool> UpdateItemAsync(T item);
        Task<bool> DeleteItemAsync(string id);
        Task<T> GetItemAsync(string id);
        Task<IEnumerable<T>> GetItemsAsync(ProgressBar pg,Label lbInfo,bool forceRefresh = false);
    }
}
