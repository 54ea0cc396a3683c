/*
 * Holds one decoded snapshot of the laser unit's readings and exposes them as unsigned 32-bit
 * words in a fixed index order. CWinnerModule writes the public fields directly from the incoming
 * data streams. It then calls SetTotalData and ResetDataPoint and drains the values with
 * ReadSequenceData. That call reads the word at the cursor and then advances the cursor, wrapping
 * it back to zero. The indexer reads any position without touching the cursor. Reading index 11
 * also updates a static trigger-counter value that every instance shares.
 */
using System;

namespace XWindriver
{
   public class CNewLaserData
   {
      /// <summary>
      /// m_sCurrentData is the read cursor. m_sTotalData is its wrap length, so MoveNext keeps the
      /// cursor within 0 through m_sTotalData - 1.
      /// </summary>
      protected int m_sCurrentData;
      protected int m_sTotalData;
      public short m_sStrXX;
      public short m_sStrXXInt;
      public short m_sStrYY;
      public short m_sStrYYInt;
      public short m_sDutyCycle;
      public int m_sNoseTemp;
      public UInt16 m_sTubeTemp;
      public short m_sAQBSin;
      public short m_sAQBCos;
      public UInt32 m_dwRealTimeAQB;
      public Int32 m_lLatchedAQB;
      public Int32 m_lLatchedTimeStamp;
      public ushort m_usTrigCounter;
      public UInt16 m_sLaserStatus;
      public UInt16 m_sTubeInt;
      public Int32 m_sIntrTemp;
      public UInt32 m_lTimeStampLow;
      public UInt32 m_lTimeStampHigh;
      public Int32 m_sBaseTemp;
      public short m_sBaseDuty;
      
      public short m_sHardcheck;
      public short m_sAirPres;
      public Int32 m_lItnAirPres;
      public short m_sAirTemp;
      public short m_sMatTemp1;
      public short m_sMatTemp2;
      public short m_sMatTemp3;
      public short m_sHumidity;
      public UInt16 m_sTimeStamp;

      public short m_sLevelMeasure;
      public short m_sLevelRef;

      public short m_sAngAA;
      public short m_sAngAAInt;
      public short m_sAngBB;
      public short m_sAngBBInt;

      public short m_sBattery;

      public long m_lAQBAbsolute;


      /// <summary>
      /// Random access by position, using the same mapping as the sequential reads. It can still
      /// set the shared trigger-counter value when i is 11.
      /// </summary>
      public uint this[int i]
      {
         get {return (this.ReadByIndex(i));}
      }



      /// <summary>
      /// With 29 as the length, sequential reads cover indices 0 to 28 and then wrap back to index
      /// 0.
      /// </summary>
      public CNewLaserData()
      {
         m_sCurrentData = 0;
         m_sTotalData = 29;
         m_sAirPres = 0;
         m_sAirTemp = 0;
         m_sMatTemp1 = 0;
         m_sMatTemp2 = 0;
         m_sMatTemp3 = 0;
         m_sHumidity = 0;
         m_sTimeStamp = 0;
         m_sLaserStatus = 0;
      }




      /// <summary>
      /// Only the cursor, the length and the status word are set here. Every other field keeps its
      /// default of zero.
      /// </summary>
      public CNewLaserData(int sTotalData)
      {
         m_sCurrentData = 0;
         m_sTotalData = sTotalData;
         this.m_sLaserStatus = 0;
      }




      public void SetTotalData(int sTotalData)
      {
         m_sTotalData = sTotalData;
      }


      public int GetTotalData()
      {
         return(m_sTotalData);
      }



      public void ResetDataPoint()
      {
         m_sCurrentData = 0;
      }




      /// <summary>
      /// Static, so the first read of index 11 by any instance in the process consumes it. Only
      /// that first read copies the trigger counter into PRE_SYNC_TRIGGER_COUNTER.
      /// </summary>
      private static bool g_bFirstSYNC = true;
      /// <summary>
      /// Starts at all ones, a value no 16-bit counter can equal. CWinnerModule's first comparison
      /// therefore always reports a new trigger. CWinnerModule also overwrites this value whenever
      /// the counter changes.
      /// </summary>
      public static uint PRE_SYNC_TRIGGER_COUNTER = 0xFFFFFFFF;

      /// <summary>
      /// Returns the value at the cursor and then advances the cursor. N calls after ResetDataPoint
      /// return indices 0 through N-1, provided N does not exceed the total length.
      /// </summary>
      public UInt32 ReadSequenceData()
      {
         UInt32 val = this.ReadCurrentData();
         this.MoveNext();
         return val;
      }



      public UInt32 ReadCurrentData()
      {
         return (this.ReadByIndex(m_sCurrentData));
      }




      /// <summary>
      /// Maps a position to a field. Signed fields are cast to UInt32 with sign extension, so a
      /// short of -1 comes back as 0xFFFFFFFF. Any index outside 0 to 34 returns 0.
      /// </summary>
      private UInt32 ReadByIndex(int idx)
      {
         UInt32 val = 0;

         switch (idx)
         {
         case 0:
            val = this.m_dwRealTimeAQB;
            break;
         case 1:
            val = this.m_sTubeInt;
            break;
         case 2:
            val = this.m_sTubeTemp;
            break;
         case 3:
            val = (UInt32)this.m_sNoseTemp;
            break;
         case 4:
            val = (UInt32)this.m_sAQBSin;
            break;
         case 5:
            val = (UInt32)this.m_sAQBCos;
            break;
         case 6:
             val = (UInt32)this.m_sStrXX;
            break;
         case 7:
            val = (UInt32)this.m_sStrXXInt;
            break;
         case 8:
            val = (UInt32)this.m_sStrYY;
            break;
         case 9:
            val = (UInt32)this.m_sStrYYInt;
            break;
         case 10:
            val = this.m_sLaserStatus;
            break;
         case 11:
            val = (UInt32)this.m_usTrigCounter;
            // This side effect runs on the first read of index 11 in the process, whether the read
            // comes through the indexer or through the sequence.
            if (g_bFirstSYNC)
            {
               g_bFirstSYNC = false;
               PRE_SYNC_TRIGGER_COUNTER = val;
            }
            break;
         case 12:
            val = (UInt32)this.m_lLatchedTimeStamp;
            break;
         case 13:
            val = (UInt32)this.m_lLatchedAQB;
            break;
         case 14:
            val = (UInt32)this.m_sHardcheck;
            break;

         case 15:
            val = (UInt32)this.m_sAirPres;
            break;
         case 16:
            val = (UInt32)this.m_sAirTemp;
            break;
         case 17:
            val = (UInt32)this.m_sMatTemp1;
            break;
         case 18:
            val = (UInt32)this.m_sMatTemp2;
            break;
         case 19:
            val = (UInt32)this.m_sMatTemp3;
            break;
         case 20:
            val = (UInt32)this.m_sHumidity;
            break;

         case 21:
            val = (UInt32)this.m_sDutyCycle;
            break;

         case 22:
            val = (UInt32)this.m_sLevelMeasure;
            break;
         case 23:
            val = (UInt32)this.m_sLevelRef;
            break;
         
         case 24:
            val = (UInt32)this.m_sAngAA;
            break;
         case 25:
            val = (UInt32)this.m_sAngAAInt;
            break;
         case 26:
            val = (UInt32)this.m_sAngBB;
            break;
         case 27:
            val = (UInt32)this.m_sAngBBInt;
            break;
         


         case 28:
            val = (UInt32)this.m_sBattery;
            break;

         case 29:
            val = (UInt32)this.m_sIntrTemp;
            break;

         case 30:
            val = this.m_lTimeStampLow;
            break;   

         case 31:
            val = this.m_lTimeStampHigh;
            break;   

         case 32:
            val = (UInt32)this.m_sBaseTemp;
            break;

         case 33:
            val = (UInt32)this.m_sBaseDuty;
            break;
        
         case 34:
            val = m_sTimeStamp;
            break;

         default:
            break;

            
         }
         return val;
      }
      



      /// <summary>
      /// Advances the cursor or wraps it to 0. With length 34, the cursor goes 32, then 33, then
      /// back to 0. If the length is 0 or negative, the cursor stays at 0.
      /// </summary>
      public void MoveNext()
      {
         if (m_sCurrentData < (m_sTotalData - 1))
            m_sCurrentData++;
         else
            m_sCurrentData = 0;
      }
   }
}
