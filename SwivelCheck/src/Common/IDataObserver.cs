/*
 * Observer contract: implementers receive each pushed value of T through Update.
 */
namespace SwivelCheck.Common
{
    public interface IDataObserver<T>
    {
        void Update(T data);
    }
}
