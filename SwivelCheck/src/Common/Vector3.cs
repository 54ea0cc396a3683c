/*
 * Vector3<T> is a mutable three-component vector with componentwise addition and division by an
 * int. The operators go through dynamic, so whether T supports them is checked only at run time.
 */
namespace SwivelCheck.Common
{
    public class Vector3<T> where T : struct
    {
        public T x, y, z;

        #region constructors
        public Vector3()
        {
            this.x = new T();
            this.y = new T();
            this.z = new T();
        }

        public Vector3(T x1, T y1, T z1)
        {

            this.x = x1;
            this.y = y1;
            this.z = z1;
        }

        public Vector3(Vector3<T> other)
        {
            this.x = other.x;
            this.y = other.y;
            this.z = other.z;
        }
        #endregion

        #region Operator overlaodings
        public static Vector3<T> operator +(Vector3<T> me, Vector3<T> other)
        {
            Vector3<T> res = new Vector3<T>();
            res.x = (dynamic)me.x + other.x;
            res.y = (dynamic)me.y + other.y;
            res.z = (dynamic)me.z + other.z;
            return res;
        }

        public static Vector3<T> operator /(Vector3<T> me, int divisor)
        {
            Vector3<T> res = new Vector3<T>();
            // A zero divisor returns the default vector, with every component set to new T(),
            // instead of throwing. For integer T the division truncates: (7,8,9)/2 gives (3,4,4).
            if(divisor != 0)
            {
                res.x = (dynamic)me.x / divisor;
                res.y = (dynamic)me.y / divisor;
                res.z = (dynamic)me.z / divisor;
            }
            return res;
        }

        #endregion

    }
}
