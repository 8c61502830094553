namespace ADMS19
{
    public static class IntExtension
    {
        /// <summary>
        /// 2のべき乗。例: (8).Power() は 256
        /// </summary>
        public static int Power(this int exponent)
        {
            return 1 << exponent;
        }
    }
}
