/*
 * Publisher<T> sends each data item to every registered observer. A list fixes the call order, and
 * a dictionary maps each observer to its list index so removal needs no search. All three methods
 * lock the same object. A second registration of the same observer is ignored, matched by the
 * observer's own equality and hash code.
 */
using System.Collections.Generic;
using System.Linq;

namespace SwivelCheck.Common
{
    public class Publisher<T>
    {
        private List<IDataObserver<T>> observer_list_;
        private object observer_mtx_;
        private Dictionary<IDataObserver<T>, int> hash_map_;
        public Publisher()
        {
            observer_mtx_ = new object();
            observer_list_ = new List<IDataObserver<T>>();
            hash_map_ = new Dictionary<IDataObserver<T>, int>();
        }
        ~Publisher()
        {
            observer_list_.Clear();
        }
        public virtual void RegisterObserver(IDataObserver<T> observer)
        {
            lock (observer_mtx_)
            {
                if (hash_map_.ContainsKey(observer)) return;
                observer_list_.Add(observer);
                hash_map_[observer] = observer_list_.Count - 1;
            }
        }
        public virtual void RemoveObserver(IDataObserver<T> observer)
        {
            lock (observer_mtx_)
            {
                if (!hash_map_.ContainsKey(observer)) return;
                int last_index = hash_map_[observer];
                hash_map_.Remove(observer);
                // Removal swaps in the last element: removing A from [A,B,C] puts C at slot 0 and
                // drops the tail, giving [C,B]. Notification order can therefore change after a
                // removal.
                observer_list_[last_index] = observer_list_.Last();
                observer_list_.RemoveAt(observer_list_.Count - 1);
                // This is skipped when the removed observer was the last entry, since no element
                // moved.
                if (observer_list_.Count > last_index)
                {
                    hash_map_[observer_list_[last_index]] = last_index;
                }
            }
        }
        public virtual void NotifyObservers(T data)
        {
            // An unlocked early exit for the empty case; the loop checks the count again under the
            // lock.
            if (observer_list_.Count == 0) return;
            lock (observer_mtx_)
            {
                for (int i = 0; i < observer_list_.Count; ++i)
                {
                    observer_list_[i].Update(data);
                }
            }
        }
    }
}
