/*
 * Contract with two hooks, PreSave and PostLoad, for data handled by IDataSaver.
 */
namespace Core.Data
{
    public interface IDataStore
    {
        void PreSave ();
        void PostLoad ();
    }
}
