/*
 * Fixed-size ring buffer where Add overwrites the oldest item once full and Remove returns items
 * oldest first. head_ is the next write slot and tail_ the oldest item; full_ tells full from
 * empty when they are equal. A mutex serialises Add, Remove and Clear.
 */
namespace SwivelCheck.Common
{
    public class CircularBuffer<T> where T : new() {
        System.Threading.Mutex mtx_;

        T[] buffer_;
        int head_;
        int tail_;
        int size_;
	    bool full_;

	    public CircularBuffer(int size) {
            buffer_ = new T[size];
            size_ = size;
            head_ = 0;
            tail_ = 0;
            full_ = false;
            mtx_ = new System.Threading.Mutex();
        }

        ~CircularBuffer() {
        }

        public void Clear() {
            mtx_.WaitOne();
            head_ = tail_;
            full_ = false;
            mtx_.ReleaseMutex();
        }
    
        public bool IsEmpty() {
            return (!full_ && (head_ == tail_));
        }
    
        public bool IsFull() {
            return full_;
        }

        public void Add(T item) {
            mtx_.WaitOne();
            buffer_[head_] = item;
            // When full, the slot just written held the oldest item, so tail moves on; with size
            // 3, head=tail=1 becomes head=tail=2, still full.
            if (full_) {
                tail_ = (tail_ + 1) % size_;
            }
            head_ = (head_ + 1) % size_;
            full_ = (head_ == tail_);
            mtx_.ReleaseMutex();
        }

        public bool Remove(out T item) {
            mtx_.WaitOne();
            // On empty, returns false with default(T), releasing the mutex before returning.
            while (IsEmpty()) {
                item = default(T);
                mtx_.ReleaseMutex();
                return false;
            }
            item = buffer_[tail_];
            tail_ = (tail_ + 1) % size_;
            full_ = false;
            mtx_.ReleaseMutex();
            return true;
        }
    }
}
