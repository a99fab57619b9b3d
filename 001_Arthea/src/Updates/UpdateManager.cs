/*
 * Finds timer actions by reflection and drives them. The static constructor creates each
 * TimerAction subclass in the assembly that has a public parameterless constructor and registers
 * it in a shared TimerRegistry, and Update runs that registry once per call.
 */
using System;
using System.Reflection;


namespace Arthea.Updates
{
    public struct UpdateManager
    {
        #region Constants

        /// <summary>
        /// Pulse values are milliseconds built from PulseSecond, so PulseArea is 240 * 1000 =
        /// 240000.
        /// </summary>
        public const int PulseArea       = PulseSecond * 240; //240 seconds
        public const int PulseCharacters =  PulseSecond * 40;  //40 seconds
        public const int PulseCombat     = PulseSecond * 4;  //4 seconds
        public const int PulseItems      = PulseSecond * 40;  //40 seconds
        public const int PulseMinute     = PulseSecond * 60;  //60 seconds
        public const int PulseMobWander  = PulseSecond * 45;  //45 seconds
        public const int PulseSecond     = 1000;

        #endregion

        /// <summary>
        /// Runs before the first Update call or the first use of a static field. Reading the Pulse
        /// constants does not trigger it, since constants are compiled in.
        /// </summary>
        static UpdateManager()
        {
            #region Find all Update classes
            foreach (var type in Assembly.GetExecutingAssembly().GetTypes())
            {
                //Find all the timer actions
                if (type.IsSubclassOf(typeof(TimerAction)))
                {
                    //Find valid constructors
                    ConstructorInfo info = type.GetConstructor(Type.EmptyTypes);
                    if (info != null)
                    {
                        //Install tmr Actions
                        reg.AddTimerAction((TimerAction)info.Invoke(Type.EmptyTypes));
                    }
                }
            }
            #endregion
        }


        #region Static Methods

        public static void Update( )
        {
            #region Update the registry
            reg.Run(); 
            #endregion
        }
        #endregion

        #region Fields
        //The Registry
        private static readonly TimerRegistry reg = new TimerRegistry();
        #endregion
    }
}
