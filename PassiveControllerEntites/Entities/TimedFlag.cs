/*
 * Wraps a bool so a TimedFlag can stand in a condition and be assigned from a bool. Each
 * conversion from bool builds a new instance, and converting a null TimedFlag to bool throws
 * NullReferenceException.
 */
namespace Entities
{
    public class TimedFlag
    {
        public bool flag;
        private System.Timers.Timer timer;

        public TimedFlag()
        {
        }

        public TimedFlag(bool flag)
        {
            this.flag = flag;
        }

        public static implicit operator bool (TimedFlag tf)
        {
            return tf.isTrue();
        }

        private bool isTrue()
        {
            return flag;
        }

        private void TimerElapsedEventHandler(object sender, System.Timers.ElapsedEventArgs e)
        {
            flag = false;
        }

        public static implicit operator TimedFlag (bool flag)
        {
            return new TimedFlag(flag);
        }
    }
}
