/*
 * Static helpers that scan a params array once and return its smallest or largest element, for
 * decimal and int values. A null or empty argument yields 0 instead of throwing, so callers cannot
 * tell that case from a real zero result.
 */
namespace DormeVo.Commons
{
    public class CalculateClass
    {
        /// <summary>
        /// 返回列表中最小的一个。
        /// </summary>
        /// <param name="numbers">任意个数的序列值（不能为空）</param>
        /// <returns>返回列表中最小的一个</returns>
        public static decimal Min(params decimal[] numbers)
        {
            // Stays 0 when numbers is null or has no elements; Min() called with no arguments
            // passes an empty array and so returns 0.
            decimal min = 0;
            if (numbers != null && numbers.Length > 0)
            {
                min = numbers[0];
                for (int i = 1; i < numbers.Length; i++)
                {
                    // Keeps the running minimum; for 5, -2, 3 it goes 5, then -2, then stays -2.
                    min = min < numbers[i] ? min : numbers[i];
                }
            }
            return min;
        }

        /// <summary>
        /// 返回列表中最大的一个。
        /// </summary>
        /// <param name="numbers">任意个数的序列值（不能为空）</param>
        /// <returns>返回列表中最大的一个</returns>
        public static decimal Max(params decimal[] numbers)
        {
            decimal max = 0;
            if (numbers != null && numbers.Length > 0)
            {
                max = numbers[0];
                for (int i = 1; i < numbers.Length; i++)
                {
                    max = max > numbers[i] ? max : numbers[i];
                }
            }
            return max;
        }

        /// <summary>
        /// 返回列表中最大的一个。
        /// </summary>
        /// <param name="numbers">任意个数的序列值（不能为空）</param>
        /// <returns>返回列表中最大的一个</returns>
        public static int Max(params int[] numbers)
        {
            int max = 0;
            if (numbers != null && numbers.Length > 0)
            {
                max = numbers[0];
                for (int i = 1; i < numbers.Length; i++)
                {
                    max = max > numbers[i] ? max : numbers[i];
                }
            }
            return max;
        }
    }
}
