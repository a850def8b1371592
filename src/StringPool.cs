namespace EmbeddedResources
{
    /// <summary>
    /// The program's hidden string pool. Its strings are not part of these sources, so nothing is
    /// decoded here: each id gives the placeholder "[id]", never an empty string.
    /// </summary>
    public static class StringPool
    {
        public static string DecodeString(int id)
        {
            return "[" + id + "]";
        }
    }
}
