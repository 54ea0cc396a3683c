/*
 * Computes statistics over lists of doubles: the mean, the sample standard deviation, the mean
 * together with the root-mean-square, and a sigma filter. SigmaStandard builds on the others. It
 * takes a first mean from Average, removes out-of-band entries from the caller's list in place,
 * then calls StandardDeviation on what is left.
 */
using SwivelCheck.Common;
using System;
using System.Collections.Generic;

namespace SwivelCheck
{
    static class SwivelCheckGlobals
    {
        

        /// <summary>
        /// Null or empty input gives 0 instead of dividing by zero; {1, 2, 6} gives 9 / 3 = 3.
        /// </summary>
        internal static void Average(List<double> list, out double averaged)
        {
            if(list == null || list.Count == 0)
            {
                averaged = 0;
                return;
            }            
            double sum = 0;
            int i = 0;
            for(;i<list.Count;i++)
            {
                sum+= list[i];
            }
            averaged = sum / i;
        }

        /// <summary>
        /// Sample deviation with n-1 in the denominator; a single element leaves the deviation at
        /// 0. Example: {2, 4} has mean 3 and squared sum 2, so sqrt(2 / 1) ≈ 1.414.
        /// </summary>
        internal static void StandardDeviation(List<double> list, out double average, out double deviation)
        {
            average = 0;
            deviation = 0;
            if(list == null || list.Count == 0)
            {
                return;
            }
            Average(list,out average);
            double temp = 0;
            int i = 0;
            for(;i<list.Count;i++)
            {
                temp += (list[i] - average) * (list[i] - average);
            }
            if(i > 1)
            {
                deviation = Math.Sqrt(temp / (i-1));
            }
        }

        /// <summary>
        /// Reads list.Count with no null check. Entries outside average ± sigma × the population
        /// deviation (divided by n) are removed from the caller's list. Example with sigma 1: {1,
        /// 2, 3, 10} has mean 4 and deviation sqrt(50 / 4) ≈ 3.54, so 10 is dropped and {1, 2, 3}
        /// yields avg 2 and dev 1.
        /// </summary>
        internal static void SigmaStandard(List<double> list,double sigma, out double avg,out double dev) 
        {
	        double average = 0;
            double deviation = 0;
	        double ltemp = 0;
	        double gtemp = 0;
            Average(list, out average);
            double temp = 0;
            int i = 0;
            for (; i < list.Count; i++)
            {
                temp += (list[i] - average) * (list[i] - average);
            }
            if (i > 1)
            {
                deviation = Math.Sqrt(temp / i);
            }

            ltemp = average + sigma * deviation;
	        gtemp = average - sigma * deviation;
	        for( i =0;i<list.Count;i++) 
            {
		        if(list[i] < gtemp || list[i] > ltemp)  
                {
			        list.RemoveAt(i);
                    // Steps back so the element that RemoveAt shifted into slot i is checked as
                    // well.
                    i--;
                }
	        }

            StandardDeviation(list, out average, out deviation);
            dev = deviation;
            avg = average;
        }

        /// <summary>
        /// The RMS is taken about zero, not about the mean: {3, -3} gives average 0 and rms sqrt(18
        /// / 2) = 3.
        /// </summary>
        internal static void CalculateAverageAndRMS(List<double> list, out double averaged,out double rms_value)
        {
            averaged = 0;
            rms_value = 0;
            if(list == null || list.Count == 0)
            {
                return;
            }
            double sum = 0;
            double sq_sum = 0;
            int i = 0;
            for(;i<list.Count;i++)
            {
                sum += list[i];
                sq_sum += list[i] * list[i];
            }
            averaged = sum / i;
            rms_value = Math.Sqrt(sq_sum/ i);
        }
    }
}
