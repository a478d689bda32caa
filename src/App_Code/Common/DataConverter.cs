/*
 * Turns text into an int and yields 0 for null, non-numeric or out-of-range input, because
 * TryParse leaves result at 0 on failure.
 */
namespace EvreTix.Common
{
    public static class DataConverter
    {
        /// <summary>
        /// 文本转为整数，不是数字时为 0
        /// </summary>
        public static int CLng(string input)
        {
            int result;
            int.TryParse(input, out result);
            return result;
        }
    }
}
