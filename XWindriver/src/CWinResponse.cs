using System.Collections.Generic;
using System;

namespace XWindriver
{
   // all response from winnermodule will return in CResponse object first in first out buffer
   // this is achieved by queue.
   class FIFO<T>
   {
      /// <summary>
      /// Bounded queue that drops the oldest item when full, so Push always succeeds.
      /// </summary>
      Queue<T> gBuffer;
      int maxBufSize;
      /// <summary>
      /// Mirrors gBuffer.Count; it must change under the same lock as every enqueue and dequeue.
      /// </summary>
      int currentSize;
      public FIFO(int maxBufSize)
      {
         this.maxBufSize = maxBufSize;
         this.gBuffer = new Queue<T>(maxBufSize);
      }

      // add object into last buffer
      public bool Push(T indata )
      {
         bool rtVal = false;
         lock (this)
         {
            if (currentSize < maxBufSize) // buffer has not reached max size; still has some space
            {
               currentSize++;
            }
            else // buffer is full. discard first item
            {
               // A full buffer discards the oldest entry so the newest data is kept.
               gBuffer.Dequeue();
            }

            gBuffer.Enqueue(indata); // stuff the item into buffer

            rtVal = true;
         }
         return(rtVal);
      }

      // pop out oldest object in the buffer. return false if no data
      public bool Pop( out T outdata)
      {
         bool rtVal = false;
         lock (this)
         {

            if (currentSize > 0)
            {
               outdata = this.gBuffer.Dequeue();
               currentSize--;
               rtVal = true;
            }
            else
            {
               // An empty queue returns false, with the default value in outdata.
               outdata = default(T);
            }
         }
         return(rtVal);
      }


      // empty all data
      public void Flush()
      {
         lock (this)
         {
            this.gBuffer.Clear();
            this.currentSize = 0;
         }
      }


      public int QueueSize()
      {
         lock (this)
         {
            return currentSize;
         }
      }

   }






   public enum CommStatus
   {
      NORMAL_STATE,
      DATARDY,
      DATAWRONG,
      ERR_COMMUNICATION,
      ERR_UNKNOWN_HEADER,
      Succeed = DATARDY
   };

   public enum PowerType
   {
      AC,
      BATTERY,
      UNKNOWN
   };

   public enum TrigStatType
   {
      ENABLE,
      DISABLE,
      SYNC_TRIGGER,
   };

   public enum LaserStatType
   {
      ERRORS,
      OK
   };
   public enum BattStatType
   {
      NORMAL,
      LOW,
      DEAD
   };

   public enum WirelessStatType
   {
      WIRELESS_NOSIGNAL,
      WIRELESS_SIGNAL
   };

   public class CWinResponse
   {
      public CommStatus Status { get; set; }
      public Int32 NumParam { get; set; }
      public UInt32 DataTimeStamp { get; set; }

      public UInt32[] ArrParam { get; set; }
 
      public CWinResponse()
      {
         Status = CommStatus.NORMAL_STATE;
         NumParam = 0;
         DataTimeStamp = 0;
         ArrParam = null;
      }

      /// <summary>
      /// ArrParam is shared with the source, not copied.
      /// </summary>
      public void ReSetProperties(CWinResponse a)
      {
         Status = a.Status;
         NumParam = a.NumParam;
         DataTimeStamp = a.DataTimeStamp;
         ArrParam = a.ArrParam;
      }
      
   }

}
