namespace Unity.JalvoDor.Utils
{
    public static class FloatExtensions
    {
        /// <summary>
        /// Lets a float clamp itself to 0..1 through Misc.Clamp, e.g. position.Clamp().
        /// </summary>
        public static float Clamp(this float value)
        {
            return Misc.Clamp(value);
        }
    }
}
