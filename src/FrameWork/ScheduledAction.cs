/*
 * Base class for one-shot timed jobs. Each task owns a System.Threading.Timer that calls the
 * owner's MyTimerCallback and passes the task itself as state. Subclasses implement OnTick and
 * re-arm the timer through Change.
 */
namespace KingAssist.FrameWork {
    using System;
    using System.Threading;

    abstract public class ScheduledAction : IDisposable{
        protected ActionHost m_User;
        protected Timer m_Timer;
        protected bool m_bDisposed;
        protected bool m_bStoped = true;

        protected ScheduledAction( ActionHost User ) {
            m_User = User;
            // Created disarmed, with infinite due time and period, so nothing runs until Change is
            // called.
            m_Timer = new Timer( new TimerCallback( m_User.MyTimerCallback ), this, Timeout.Infinite, Timeout.Infinite );
            m_User.AddAction( this );
        }

        ~ScheduledAction() {
            this.Dispose( false );
        }

        public abstract void OnTick();

        protected virtual void Dispose( bool manualdispos ) {
            if ( !m_bDisposed ) {
                if ( manualdispos ) {
                    if ( m_Timer != null ) {
                        m_Timer.Change(Timeout.Infinite, Timeout.Infinite);
                        m_Timer.Dispose();

                        // Only an explicit Dispose stops the timer and detaches the task from its
                        // owner; the finalizer path just drops references.
                        m_User.RemoveAction( this );
                    }
                }

                m_Timer = null;
                m_User = null;
                m_bDisposed = true;
            }
        }

        #region IDisposable 成员

        public void Dispose() {
            this.Dispose( true );
            GC.SuppressFinalize(this);
        }

        #endregion

        public void Change( int dueTime ) {
            // The period is infinite, so each call schedules exactly one callback, and passing -1
            // (Timeout.Infinite) disarms it. Must not be called after Dispose, because m_Timer is
            // null then.
            m_Timer.Change( dueTime, Timeout.Infinite );
        }
    }
}
