namespace Arthea.Globals
{
    public struct Levels
    {
        ///<summary>LEVEL_ADMIN, won't go higher then this.</summary>
        public const byte Admin = 101;

        ///<summary>LEVEL_MAX.  Maximum mortal level.</summary>
        public const byte Max = 100;

        ///<summary>LEVEL_START.  Starting level for a new player.</summary>
        public const byte Start = 1;
    }
}
