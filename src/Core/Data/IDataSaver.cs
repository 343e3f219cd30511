/*
 * Generic contract to save, load and delete an IDataStore; Load reports success through its bool
 * result.
 */
using Core.Data;

namespace Core.Data 
{
    public interface IDataSaver<T> where T: IDataStore
    {
        void Save (T data);
        bool Load (out T data);
        void Delete ();
    }
}
