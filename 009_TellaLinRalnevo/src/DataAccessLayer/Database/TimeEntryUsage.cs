namespace TellaLin.Ralnevo.DataAccessLayer.Database
{
    /// <summary>
    /// Dicsribes what Key has been pressed to start entry of a time.
    /// </summary>
    public enum TimeEntryUsage
    {
        /// <summary>
        /// If <code>Undefined</code> is used, then something went wrong while processing the transaction. 
        /// Thereofre this Transaction should not be processed until an administrator checked the reasons.
        /// </summary>
        Undefined = 0,

        /// <summary>
        /// If <code>Start</code> is used, this means that the "Start" Key has been pressed. 
        /// This Information can be used to add a planned time befor the transaction time or to clalculate the Breaktime for the employee.
        /// </summary>
        Start = 1,

        /// <summary>
        /// If <code>End</code> has been used, this means that the "End" Key has been pressed.
        /// This Information can be used to add a planned time after the transaction time or to clalculate the Breaktime for the employee.
        /// </summary>
        End = 2,

        /// <summary>
        /// If <code>Entrance</code> has been used, this means that the "Entrance" Key has been pressed.
        /// This Information can be used to immediatly clock the T5 style transponder without any "Start", "End" Key pressed
        /// </summary>
        Entrance = 3
    }
}
