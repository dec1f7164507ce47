namespace Data.Models
{
    /// <summary>
    /// Plain holder for one hand value; fields are public and start null or zero.
    /// </summary>
    class HandData
    {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public HandData()
        {
            global::Initialization.Initializer.Touch();
        }
        public string PrimaryValue;
        public string SecondaryValue;
        public int Amount;
    }
}
