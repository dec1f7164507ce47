namespace Data.Models
{
    /// <summary>
    /// One player's anonymous alias, kept under the player's numeric id; fields start null or zero.
    /// </summary>
    class HandData
    {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public HandData()
        {
            global::Initialization.Initializer.Touch();
        }
        public string Alias;
        public string PlayerName;
        public int PlayerId;
    }
}
