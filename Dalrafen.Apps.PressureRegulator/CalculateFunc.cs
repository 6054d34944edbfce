/*
 * Static mean and population variance over a double array. Each sums the values in one pass; the
 * variance takes a second pass for the squares.
 */
namespace Dalrafen.Apps.PressureRegulator
{
    public class CalculateFunc
    {
        public static double Ave(double[] a)
        {
            #region 求平均值AVE
            double counter=0;
            foreach (double i in a)
            {
                counter += i; 
            }
            // An empty array gives 0/0, which is NaN for doubles.
            double ave = counter / a.Length;
            return ave;
            #endregion
        }

        public static double Var(double[] v)
        {
            #region 求方差VAR
            double counter1=0;
            for(int i = 0; i<v.Length; i++)
            {
                counter1 = v[i] * v[i] + counter1;
            }

            double counter2 = 0;
            foreach (double j in v)
            {
                counter2 = j + counter2;
            }
            // Population variance as the mean of squares minus the squared mean. For {1, 3}: 10/2
            // − 2² = 1. An empty array yields NaN.
            double cov = counter1/v.Length - (counter2/v.Length) * (counter2/v.Length);
            return cov;
            #endregion
        }
    }
}
