using System;
using System.Linq;


namespace TorsaTec
{
    public class FilterUtils
    {
        // Maximum window size for the filter - this can be modified to suit the filter length.
        const int MAX_FILTER_WINDOW_SIZE = 600;
        const double INVALID_OUTLIER = -9999.99;
        const double NEARZERO = 0.0000001;

        /// <summary>
        /// Math.Acos(-1.0) is π.
        /// </summary>
        private readonly double PI = Math.Acos(-1.0);

        // Save the filtered data for display.

        public double[] filtereddata = new double[MAX_FILTER_WINDOW_SIZE];

        // This again is saved for the display, so the user can see which points are being used for
        // averaging and which points are not.

        public bool[] activemask = new bool[MAX_FILTER_WINDOW_SIZE];

        object filterObject = new object();

        public bool GaussianFilter(ref int size, ref double sigma, double[] filterarray)
        {
            // Error in odd number detection.
            if (size % 2 == 0)
                return (false);

            // Half size of the filter around the center.
            int halfsize = size / 2;

            // Run the filter 'size' times, from the center of the filter 
            // position to the end of the filter.
            for (int i = (-halfsize); i <= halfsize; i++)
            {
                // offset maps the signed position -halfsize..halfsize onto 0..size-1. For size 13,
                // i = -6 lands at index 0 and i = 6 at index 12.
                int offset = i + halfsize;
                double temp1 = (i * i);
                double temp2 = (sigma * sigma);
                // This is the normal density at i. The weights are not renormalised, so for a
                // small size relative to sigma they sum to less than 1.
                filterarray[offset] = (1.0 / (Math.Sqrt(2 * PI) * sigma)) * Math.Exp(-temp1 / (2 * temp2));
            }

            // Return filter.
            return (true);
        }


        public bool DoGFilter(ref int size, ref double sigma, double[] filterarray)
        {
            // Error in odd number detection.
            if (size % 2 == 0)
                return (false);

            // Half size of the filter around the center.
            int halfsize = size / 2;

            // Run the filter 'size' times, from the center of the filter 
            // position to the end of the filter.
            for (int i = (-halfsize); i <= halfsize; i++)
            {
                int offset = i + halfsize;
                double temp1 = (double)(i * i);
                double temp2 = sigma * sigma;
                // This is the derivative of the Gaussian with respect to i. Weights are positive
                // for negative i and negative for positive i, with zero at the center.
                filterarray[offset] = (1.0 /
                                     (Math.Sqrt(2 * PI) * sigma)) * (-i / temp2) * Math.Exp(-temp1 / (2 * temp2));
            }

            // Return filter.
            return (true);
        }


        public bool ConvFilter(ref int size, ref int filtersize,
                           double[] filterarray, double[] dataarray,
                           double[] resarray)
        {
            // Half size of the filter around center.
            int halfsize = filtersize / 2;

            // Error checking for filter overrun.
            if (size < 1)
                return (false);

            // Must be ODD number detection.
            if (filtersize % 2 == 0)
                return (false);

            for (int i = 0; i < size; i++)
            {
                uint index = (uint)i;

                double sum = 0;

                // Run the filter 'filtersize' times, from the center of the
                // filter position to the end of the filter.
                for (int j = (-halfsize); j <= halfsize; j++)
                {
                    // Positions past either end of the data contribute nothing, which acts as zero
                    // padding, so results near the edges are damped.
                    int index2 = i + j;
                    if ((index2 >= 0) && (index2 < size))
                    {
                        int offset = j + halfsize;
                        // The kernel is applied as written, not reversed: filterarray[j+halfsize]
                        // multiplies dataarray[i+j].
                        sum += filterarray[offset] * dataarray[index2];
                    }
                }
                resarray[(int)index] = sum;
            }

            // Return
            return (true);
        }

        /****************************************************/
        /* finds the average of the elements of  an array   */
        /* dataarray: array containing the data             */
        /* size: size of the array                          */
        /* returns the average or 0.0 if no element         */
        /* is used.  Only active                            */
        /* elements are used in computing the average       */
        /* if the active array is null, it is ignored and   */
        /* the average is computed with all elements in     */
        /* the dataarray                                    */
        /****************************************************/
        public double Avg(int size, double[] datarray, bool[] active)
        {
            double avg = 0.0;
            int count = 0;
            bool ignoreactive = false;

            if (active == null)
                ignoreactive = true;

            for (int i = 0; i < size; i++)
            {
                // When active is given, it must hold at least size entries.
                if (ignoreactive || active[i])
                {
                    avg = avg + datarray[i];
                    count++;
                }
            }

            // This returns 0 when no element is used, which cannot be told apart from a true
            // average of 0.
            if (count != 0)
                return (avg / ((double)count));
            else
                return (0);    // everything is erased
        }

        // average using stat 2 sigma
        public double AvgStat(int size, double[] datarray, double sigma_num = 2.0)
        {
            double avg = Avg(size, datarray, null);
            double stdev = Stdev(size, datarray, null);

            double avg2 = 0;
            int count = 0;
            for (int i = 0; i < size; i++)
            {
                // The limits are strict. If stdev is 0, no element passes and the plain average is
                // returned.
                if (datarray[i] > (avg - sigma_num * stdev) && datarray[i] < (avg + sigma_num * stdev))
                {
                    avg2 = avg2 + datarray[i];
                    count++;
                }
            }
            if (count != 0)
                return (avg2 / ((double)count));
            else
                return (avg);
        }


        /**********************************************/
        /* Computes the sample stdev of a accumulator */
        /* returns 0.0 if no element is used          */
        /* else returns the stdev                     */
        /**********************************************/
        public double Stdev(int size, double[] datarray, bool[] active)
        {
            // The first pass finds the mean of the used elements; the second sums squared
            // deviations around it.
            double avg = 0.0;
            int i; int count = 0;
            bool ignoreactive = false;

            if (active == null)
            {
                ignoreactive = true;
            }

            i = 0;
            while (i < size)
            {
                if (ignoreactive || active[i])
                {
                    avg += ((double)datarray[i]);
                    count++;
                }
                i++;
            }

            // sanity check to prevent DIV/0

            if (count == 0)
                return (0.0);

            avg = avg / ((double)count);

            // compute the stdev around the average

            count = 0;
            double std = 0.0;
            i = 0;

            while (i < size)
            {
                if (ignoreactive || active[i])
                {
                    std = std + ((double)datarray[i] - avg) * ((double)datarray[i] - avg);
                    count++;
                }
                i++;
            }
            // Divides by count - 1, giving the sample standard deviation rather than the
            // population one.
            return (Math.Sqrt(((double)std / ((double)count - 1))));
        }


        /********************************************/
        /* Returns false if the func. failed        */
        /* sets all elements outside of the band    */
        /* llimit < . < ulimit to false and         */
        /* replaces their values                    */
        /********************************************/
        public bool BandFilter(int size, double llimit, double ulimit,
                           ref double replacementvalue,
                           double[] dataarray, bool[] active)
        {

            // error checking

            if (size < 1)
                return (false);

            // llimit equal to ulimit is allowed; only values exactly equal to it are kept.
            if (llimit > ulimit)
                return (false);

            // Erase every thing outside of the limits

            int resize = 0;				// number of elements that have been removed

            for (int i = 0; i < size; i++)
            {
                if (active[i])
                {
                    // Values equal to either limit stay active.
                    if (dataarray[i] < llimit || dataarray[i] > ulimit)
                    {
                        // Elements already inactive are left untouched, so earlier replacements
                        // are kept.
                        active[i] = false;
                        dataarray[i] = replacementvalue;
                        resize++;
                    }
                }
                else
                    resize++;
            }
            return (true);
        }


        /*****************************************************/
        /* Boolean. false if error.                          */
        /* size: size of the arrays                          */
        /* muldev: band width in stdevs                      */
        /* iter: number of iterations                        */
        /* data: the data to filter                          */
        /* filtered_data: the rate computed.                 */
        /*****************************************************/
        public bool RateFilter(ref int size, ref double muldev, ref int iter,
                           double[] data, ref double filtered_data)
        {
            // Create the filter.
            int filtersize = 13;
            double[] filter = new double[filtersize];
            double sigma = 1.0;
            // A 13-point derivative-of-Gaussian kernel with sigma 1 covers ±6 samples, so it
            // reaches about six standard deviations on each side.
            if (DoGFilter(ref filtersize, ref sigma, filter) == false)
                return (false);

            // Reset the buffers.
            for (int i = 0; i < MAX_FILTER_WINDOW_SIZE; i++)
            {
                filtereddata[i] = 0.0;
                activemask[i] = true;
            }

            // Filter the data with the DG filter.
            if (ConvFilter(ref size, ref filtersize, filter, data, filtereddata) == false)
                return (false);

            // Turn off three elements in front and back, because
            // the first two are affected by the adjacent peaks, and
            // the third turned off as just a safe margin.

            activemask[0] = activemask[1] = activemask[2] = false;
            // size must be at least 3 and no more than MAX_FILTER_WINDOW_SIZE.
            activemask[size - 1] = activemask[size - 2] = activemask[size - 3] = false;

            // Remove all bad elements from the filtered data.

            double local_stdev = 0;
            local_stdev = Stdev(size, filtereddata, activemask);
            double avgdata = 0;
            avgdata = Avg(size, filtereddata, activemask);
            double lower, upper;
            lower = avgdata - (muldev) * local_stdev;
            upper = avgdata + (muldev) * local_stdev;

            // Points whose filtered slope lies outside avg ± muldev*stdev are masked. The same
            // mask is then applied to the raw data in the passes below.
            if (BandFilter(size, lower, upper, ref avgdata, filtereddata, activemask) == false)
                return (false);

            for (int i = 0; i < iter; i++)
            {
                // From here on the statistics are taken on the raw data, restricted to points
                // still active in the mask.
                local_stdev = Stdev(size, data, activemask);
                avgdata = Avg(size, data, activemask);
                lower = avgdata - (muldev) * local_stdev;
                upper = avgdata + (muldev) * local_stdev;

                // Band filter the original data.
                if (BandFilter(size, lower, upper,
                           ref avgdata, data, activemask) == false)
                    return (false);
            }

            // This returns 0 if every point has been masked out, because Avg returns 0 when
            // nothing is active.
            avgdata = Avg(size, data, activemask);
            filtered_data = avgdata;

            return (true);
        }

        public bool RateFilter2(int size, double muldev, int iter,
                            double[] data, ref double filtered_data)
        {
            // Reset the buffers.
            for (int i = 0; i < MAX_FILTER_WINDOW_SIZE; i++)
            {
                filtereddata[i] = 0.0;
                activemask[i] = true;
            }

            // This takes the 5-point Savitzky-Golay first derivative (smoothnum 1, derivnum 1) of
            // the raw data into filtereddata.
            DataSmoothSg(data, size, 1, 1, filtereddata);

            // Turn off two elements in front and back, because
            // they are affected by the adjacent peaks.

            activemask[0] = activemask[1] = false;
            // size must be at least 2 and no more than MAX_FILTER_WINDOW_SIZE, or these writes and
            // the buffer resets fall outside the arrays.
            activemask[size - 1] = activemask[size - 2] = false;

            // Remove all bad elements from the filtered data.

            double local_stdev = 0;
            local_stdev = Stdev(size, filtereddata, activemask);
            double avgdata = 0;
            avgdata = Avg(size, filtereddata, activemask);
            double lower, upper;
            lower = avgdata - (muldev) * local_stdev;
            upper = avgdata + (muldev) * local_stdev;

            // When the spread is effectively zero, the band would collapse onto the mean, so the
            // band step is skipped and the mask is left unchanged.
            if ( Math.Abs(local_stdev ) > NEARZERO )
            {
                if (BandFilter(size, lower, upper, ref avgdata, filtereddata, activemask) == false)
                    return (false);
            }

            // Each pass recomputes the mean and deviation from the points that survived the
            // previous pass, so the band narrows around the remaining data.
            for (int i = 0; i < iter; i++)
            {
                local_stdev = Stdev(size, data, activemask);
                avgdata = Avg(size, data, activemask);
                lower = avgdata - (muldev) * local_stdev;
                upper = avgdata + (muldev) * local_stdev;

                // Band filter the original data.
                if (Math.Abs(local_stdev) > NEARZERO)
                {
                    // Rejected entries of the caller's data array are overwritten with the current
                    // mean, so the input is modified in place.
                    if (BandFilter(size, lower, upper,
                               ref avgdata, data, activemask) == false)
                        return (false);
                }
            }

            avgdata = Avg(size, data, activemask);
            filtered_data = avgdata;

            return (true);
        }

        /*********************************/
        /*       Savitzky-Golay          */
        /*     Filter Function           */
        /*********************************/
        /*
       c     this routine filters the data in DATASET using a
       c     Savitzky-Golay filter of order 2*SMOOTHNUM+3, where
       c     SMOOTHNUM is input.
       c          
       c     Method and program design based on:
       c     Savitzky & Golay,  Anal. Chem., 1964, 36, 1627.
       c     Steinier,  Termonia,  and Deltour,  Anal. Chem. 1972, 44, 1906.
       c     Edmonds,  Comp. & Chemis., 1988, 12, No.1, 1.  (FORTRAN program)
       c          
       c     Inputs:
       c          
       c     DATASET  The array containing the data.
       c          
       c     NUMDAT   The number of data points in DATASET.
       c          
       c     SMOOTHNUM  The filter order, which will be 2*SMOOTHNUM+3.
       c          
       c     DERIVNUM  Order of derivative desired.  (e.g. 0 smooth, 1 first derivative )
       c          
       c     Outputs:
       c          
       c     SMOOTHDATA    The array containing the smoothed data. 
       c          
       c     Notes:  end values are copied from their nearest computed neighbours.
       c
       */
        public void DataSmoothSg(double[] dataset, int numdat, int smoothnum, int derivnum,
            double[] smoothdata)
        {

            //fortran stores arrays differently than dotnet so the following
            //tables are actually transposes
            const int NOREDERIVCOEFCOLUMNS = 5;
            const int SMOOTHOPTIONS = 5;
            const int DERIVOPTIONS = 3;

            //these numbers are the actual Savitzky-Golay coefficients

            int[,,] smoothcoef = new int[DERIVOPTIONS, SMOOTHOPTIONS, 13] {
		{
		{-3,12,17,12,-3, 0,0,0,0,0,0,0,0},
		{-2, 3, 6, 7, 6, 3,-2,0,0,0,0,0,0},
		{-21,14,39,54,59,54,39,14,-21,0,0,0,0},
		{-36,9,44,69,84,89,84,69,44,9,-36,0,0},
		{-11,0,9,16,21,24,25,24,21,16,9,0,-11}
		},
		{
		{-2,-1,0,1,2,0,0,0,0,0,0,0,0},
		{-3,-2,-1,0,1,2,3,0,0,0,0,0,0},
		{-4,-3,-2,-1,0,1,2,3,4,0,0,0,0},
		{-5,-4,-3,-2,-1,0,1,2,3,4,5,0,0},
		{-6,-5,-4,-3,-2,-1,0,1,2,3,4,5,6}
		},
		{
		{2,-1,-2,-1,2, 0,0,0,0,0,0,0,0},
		{5,0,-3,-4,-3,0, 5,0,0,0,0,0,0},
		{28,7,-8,-17,-20,-17,-8,7,28,0,0,0,0},
		{15,6,-1, -6,-9,-10,-9,-6,-1,6,15,0,0},
		{22,11,2,-5,-10,-13,-14,-13,-10,-5,2,11,22}
		}
		};

            // These are the divisors for the integer coefficient rows, indexed [derivnum,
            // smoothnum-1]. For example, 5-point smoothing is (-3,12,17,12,-3)/35, and the 5-point
            // first derivative is (-2,-1,0,1,2)/10.
            int[,] smoothcoefnum = new int[3, 5]{
        {35,21,231,429,143},
        {10,28,60,110,182},
        {7,42,462,429,1001} };

            int halfsize;
            int i, j, limit, end;
            // For smoothnum outside 1..5 or derivnum outside 0..2, nothing is written and
            // smoothdata keeps its previous contents.
            if (smoothnum >= 1 && smoothnum <= SMOOTHOPTIONS &&
                derivnum >= 0 && derivnum <= DERIVOPTIONS - 1)
            {
                // The window is 2*smoothnum+3 points long. For smoothnum 1 that is 5 points with
                // halfsize 2; for smoothnum 5 it is 13 points with halfsize 6.
                halfsize = (2 * smoothnum + 3 - 1) / 2;
                limit = halfsize;
                end = numdat - limit - 1;

                for (i = 0; i <= numdat - 1; i++)
                    smoothdata[i] = 0.0;

                // Only indices with a full window on both sides are computed. numdat must be at
                // least the window length for any output to be produced.
                for (i = limit; i <= end; i++)
                {
                    // Only the first 2*smoothnum+3 entries of a coefficient row are read; the
                    // trailing zeros in the table pad shorter rows to 13.
                    for (j = 0; j <= 2 * smoothnum + 3 - 1; j++)
                        smoothdata[i] = smoothdata[i]
            + dataset[i - halfsize + j] * smoothcoef[derivnum, smoothnum - 1, j];

                    // With derivnum 1 the result is the slope per sample step. Dividing by the
                    // real spacing gives a rate per unit.
                    smoothdata[i] = smoothdata[i]
            / smoothcoefnum[derivnum, smoothnum - 1];
                }
                j = halfsize - 1;
                end = numdat - halfsize;

                // This walks outward from both computed ends, copying each edge value into the
                // halfsize uncomputed points. For halfsize 2 and numdat 10, it sets [1]=[2],
                // [0]=[1], [8]=[7] and [9]=[8].
                for (i = 0; i <= halfsize - 1; i++)
                {
                    smoothdata[j] = smoothdata[j + 1];
                    smoothdata[end] = smoothdata[end - 1];
                    j--;
                    end++;
                }
            }
        }
    }

}
