// Stand-in for the program's hidden-string table, whose text is not part of this repository.
// It decodes nothing: each id gets a placeholder of its own, the same through all three accessors.
// The placeholder is two copies of one caseless ideograph chosen by the id, a '|', then the same two
// again, so it is a valid regex, format string and file filter and is unchanged by ToUpper/ToLower.
namespace StringTable
{
    public static class StringTable
    {
        public static string mA9PHmqYTe(int id)
        {
            string pair = new string((char)(0x4E00 + id / 2), 2);
            return pair + "|" + pair;
        }

        public static string Get(int id)
        {
            return mA9PHmqYTe(id);
        }

        public static string GetString(int id)
        {
            return mA9PHmqYTe(id);
        }
    }
}
