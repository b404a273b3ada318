/*
 * Raises events while shielding the caller from its handlers. Each method walks the delegate's
 * invocation list and calls every handler on its own. A handler whose target is a Control with a
 * created handle runs through Control.Invoke on that control's thread; any other handler runs
 * through DynamicInvoke. FireEventSync and FireCancelableEventSync do this on the calling thread,
 * and the cancelable one stops once a handler sets Cancel. FireEventAsync packs each handler with
 * its sender, args and log into a FireEventAsyncInfo and queues FireEventAsyncCallback on the
 * thread pool. Handler exceptions are caught and written to the log when one is given.
 */
using System;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Threading;
using System.Windows.Forms;
using SyriRen.Logging;
using System.Globalization;
using SyriRen.Controls;

namespace SyriRen.Evrotec.Utilities
{
    static class EventHelper
    {
        #region Public method

        /// <summary>
        /// An extension method on any reference type: TDelegate stands for the event's delegate
        /// type and is treated as a Delegate through an as-cast. A null delegate, meaning no
        /// subscribers, does nothing; otherwise handlers run in invocation-list order and the call
        /// returns after all of them.
        /// </summary>
        public static void FireEventSync<TDelegate, TArgs>(this TDelegate eventDelegate, object sender, TArgs eventArgs, SyriRen.Logging.ILog log)
            where TDelegate : class // Delegate restraint
            where TArgs : EventArgs
        {
            try
            {
                if (eventDelegate != null)
                {
                    // Iterating the invocation list instead of invoking the multicast delegate
                    // keeps one throwing handler from stopping the handlers after it.
                    foreach (Delegate handlerDelegate in (eventDelegate as Delegate).GetInvocationList())
                    {
                        try
                        {
                            Control ctl = handlerDelegate.Target as Control;
                            // IsHandleCreated is checked because Control.Invoke needs a window
                            // handle; a control without one has its handler run directly on the
                            // current thread.
                            if (ctl != null && ctl.IsHandleCreated)
                            {
                                // Invoke blocks until the handler has run on the control's thread,
                                // so the call stays synchronous for the caller.
                                ctl.Invoke(handlerDelegate, sender, eventArgs);
                            }
                            else
                            {
                                // DynamicInvoke wraps a handler's exception in
                                // TargetInvocationException, and that wrapper is what the log
                                // entry records.
                                handlerDelegate.DynamicInvoke(sender, eventArgs);
                            }
                        }
                        catch (Exception deve)
                        {
                            if (log != null)
                            {
                                log.Write(LogLevel.Error,
                                    string.Format(CultureInfo.InvariantCulture,
                                        "Unexpected exception in {0} with {1} targetting {2}: {3}",
                                            System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                handlerDelegate.Method.Name,
                                                    handlerDelegate.Target != null ? handlerDelegate.Target.GetType().FullName : "null",
                                                        deve));
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // This catch logs failures outside any single handler call, such as fetching the
                // invocation list.
                if (log != null)
                {
                    log.Write(LogLevel.Error,
                        string.Format(CultureInfo.InvariantCulture,
                            "Unexpected exception in {0} with {1}: {2}",
                                System.Reflection.MethodBase.GetCurrentMethod().Name,
                                    (eventDelegate as Delegate).Method.Name, e));
                }
            }
        }


        /// <summary>
        /// Dispatches like FireEventSync, but all handlers share one eventArgs object, which is
        /// checked after each handler. For handlers A, B and C where B sets Cancel, C is never
        /// called. The caller reads eventArgs.Cancel afterwards to decide whether to go on.
        /// </summary>
        public static void FireCancelableEventSync<TDelegate, TArgs>(this TDelegate eventDelegate, object sender, TArgs eventArgs, SyriRen.Logging.ILog log)
            where TDelegate : class // Delegate restraint
            where TArgs : System.ComponentModel.CancelEventArgs
        {
            try
            {
                if (eventDelegate != null)
                {
                    foreach (Delegate handlerDelegate in (eventDelegate as Delegate).GetInvocationList())
                    {
                        try
                        {
                            Control ctl = handlerDelegate.Target as Control;
                            if (ctl != null && ctl.IsHandleCreated)
                            {
                                ctl.Invoke(handlerDelegate, sender, eventArgs);
                            }
                            else
                            {
                                handlerDelegate.DynamicInvoke(sender, eventArgs);
                            }

                            // Cancel is checked only after a handler returns normally; a handler
                            // that throws is logged and the loop moves on to the next handler
                            // without this check.
                            if (eventArgs.Cancel)
                            {
                                // The event handler has signaled to stop the event.
                                // Note: The caller actually starts the process of canceling an event.
                                break;
                            }
                        }
                        catch (Exception deve)
                        {
                            if (log != null)
                            {
                                log.Write(LogLevel.Error,
                                    string.Format(CultureInfo.InvariantCulture,
                                        "Unexpected exception in {0} with {1} targetting {2}: {3}",
                                            System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                handlerDelegate.Method.Name,
                                                    handlerDelegate.Target != null ? handlerDelegate.Target.GetType().FullName : "null",
                                                        deve));
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                if (log != null)
                {
                    log.Write(LogLevel.Error,
                        string.Format(CultureInfo.InvariantCulture,
                            "Unexpected exception in {0} with {1}: {2}",
                                System.Reflection.MethodBase.GetCurrentMethod().Name,
                                    (eventDelegate as Delegate).Method.Name, e));
                }
            }
        }


        /// <summary>
        /// Returns once every handler has been queued, one thread-pool work item each. The handlers
        /// may therefore run concurrently and in any order, all sharing the same sender and
        /// eventArgs objects. Anything a handler writes into eventArgs may not be there yet when
        /// this returns.
        /// </summary>
        public static void FireEventAsync<TDelegate, TArgs>(this TDelegate eventDelegate, object sender, TArgs eventArgs, SyriRen.Logging.ILog log)
            where TDelegate : class // Delegate restraint
            where TArgs : EventArgs
        {
            if (eventDelegate != null)
            {
                foreach (Delegate handlerDelegate in (eventDelegate as Delegate).GetInvocationList())
                {
                    FireEventAsyncInfo fireEventAsyncInfo = new FireEventAsyncInfo(handlerDelegate, sender, eventArgs, log);

                    // QueueUserWorkItem takes a single state object, hence the FireEventAsyncInfo
                    // wrapper. A false return means the item was not queued, and that handler is
                    // skipped after logging.
                    bool queuedOK = ThreadPool.QueueUserWorkItem(FireEventAsyncCallback, fireEventAsyncInfo);

                    if (!queuedOK && log != null)
                    {
                        log.Write(LogLevel.Error,
                            string.Format(CultureInfo.InvariantCulture,
                                "Failed to queue FireEventAsyncCallback on a thread pool thread in {0} with {1} targetting {2}.",
                                    System.Reflection.MethodBase.GetCurrentMethod().Name,
                                        handlerDelegate.Method.Name,
                                            handlerDelegate.Target != null ? handlerDelegate.Target.GetType().FullName : "null"));
                    }
                }
            }
        }

        #endregion

        #region Proxy methods

        /// <summary>
        /// An immutable holder that carries one handler and its call arguments from FireEventAsync
        /// to FireEventAsyncCallback.
        /// </summary>
        private class FireEventAsyncInfo
        {
            #region Public constructor
            public FireEventAsyncInfo(Delegate handlerDelegate, object sender, object eventArgs, SyriRen.Logging.ILog log)
            {
                m_handlerDelegate = handlerDelegate;
                m_sender = sender;
                m_eventArgs = eventArgs;
                m_log = log;
            }

            #endregion

            #region Public properties

            public Delegate HandlerDelegate
            {
                get
                {
                    return m_handlerDelegate;
                }
            }

            public object Sender
            {
                get
                {
                    return m_sender;
                }
            }

            public object EventArgs
            {
                get
                {
                    return m_eventArgs;
                }
            }

            public SyriRen.Logging.ILog Log
            {
                get
                {
                    return m_log;
                }
            }


            #endregion

            #region Private data

            private Delegate m_handlerDelegate;
            private object m_sender;
            private object m_eventArgs;
            private SyriRen.Logging.ILog m_log;

            #endregion
        }

        #endregion

        #region Proxy methods

        [OneWay]
        private static void FireEventAsyncCallback(object state)
        {
            // The culture is set before anything else, so the handler runs under the culture
            // SyriRenCultureManager applies rather than whatever the pool thread last had.
            SyriRenCultureManager.SetThreadCulture();
            
            Delegate handlerDelegate = null;

            FireEventAsyncInfo fireEventAsyncInfo = (FireEventAsyncInfo)state;

            try
            {
                handlerDelegate = fireEventAsyncInfo.HandlerDelegate;
                object sender = fireEventAsyncInfo.Sender;
                object eventArgs = fireEventAsyncInfo.EventArgs;

                if (handlerDelegate != null)
                {
                    Control ctl = handlerDelegate.Target as Control;
                    if (ctl != null && ctl.IsHandleCreated)
                    {
                        // Invoke blocks this pool thread until the control's thread has run the
                        // handler.
                        ctl.Invoke(handlerDelegate, sender, eventArgs);
                    }
                    else
                    {
                        handlerDelegate.DynamicInvoke(sender, eventArgs);
                    }
                }
                else
                {
                    // FireEventAsync queues only entries taken from an invocation list, so a null
                    // handler is unexpected and logged as an error.
                    if (fireEventAsyncInfo.Log != null)
                    {
                        fireEventAsyncInfo.Log.Write(LogLevel.Error,
                            string.Format(CultureInfo.InvariantCulture,
                                "{0} unexpectedly received a null handlerDelegate",
                                    System.Reflection.MethodBase.GetCurrentMethod().Name));
                    }
                }
            }
            catch (Exception e)
            {
                if (fireEventAsyncInfo.Log != null)
                {
                    fireEventAsyncInfo.Log.Write(LogLevel.Error,
                        string.Format(CultureInfo.InvariantCulture,
                            "Unexpected exception in {0} with {1} targetting {2}: {3}",
                                System.Reflection.MethodBase.GetCurrentMethod().Name,
                                    handlerDelegate.Method.Name,
                                        handlerDelegate.Target != null ? handlerDelegate.Target.GetType().FullName : "null",
                                            e));
                }
            }
        }

        #endregion
    }
}
